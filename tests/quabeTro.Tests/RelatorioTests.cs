/*
 * Checks the Relatórios e Zeramentos screen against stored data. RelatorioTests seeds one day
 * through the app's repositories and helpers, guarded by a static flag so both facts see the same
 * totals. Each report is then opened by code through Relatorio, which answers the supervisor
 * password, and Mostra awaits its grid lines. RelatorioFechamentoTests runs the closing, code 90,
 * and checks the RZ and sequences on the server. RelatorioApagaTests runs the deletions in a fixed
 * order, each assertion relying on what the earlier deletions left.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using quabeTro.Models;
using Xamarin.Forms;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// Relatórios e Zeramentos, opened behind the licence gate on a day's work booked with the app's
    /// own repositories: each report row asks the supervisor password and shows its grid.
    /// </summary>
    public class RelatorioTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _m;
        public RelatorioTests(MenuLogado m) { _m = m; _m.VoltaAoMenu(); }

        /// <summary>
        /// Static because xUnit builds a new instance per test: the day is seeded once per run, so
        /// a second fact does not double the totals.
        /// </summary>
        private static bool _dia;

        /// <summary>
        /// The day's till: exits in cash (with change), card, Pix and agreement, a float, a payout
        /// and a monthly fee; a service sold and an RPS.
        /// </summary>
        private void Dia()
        {
            if (_dia) return;
            _dia = true;
            var caixa = new Services.Caixa.CaixaRepository();
            // Builds one till row: A_RECEBER is the net of all means, ESTADIA is set only for
            // types below 30, and card, agreement and event names appear only when their amount is
            // positive; e.g. din 50, troco 30 gives A_RECEBER and ESTADIA 20.
            void C(int tipo, decimal din = 0, decimal troco = 0, decimal crt = 0, decimal pix = 0, decimal conv = 0, string placa = "", decimal evento = 0) =>
                caixa.InsertCaixa(new TAB_CAIXA { DATA_MOVIMENTO = DateTime.Now, DATA_ENTRADA = DateTime.Now.AddHours(-2), TIPO_OPERACAO = tipo, DINHEIRO = din, TROCO = troco,
                    CARTAO = crt, COD_CARTAO = crt > 0 ? 7 : 0, NOME_CARTAO = crt > 0 ? "VISA" : null, CHEQUE = pix, CONVENIO = conv, NOME_CONVENIO = conv > 0 ? "ACME" : null,
                    COD_CONVENIO = conv > 0 ? "3" : null, A_RECEBER = din - troco + crt + pix + conv, ESTADIA = tipo < 30 ? din - troco + crt + pix + conv : 0, PLACA = placa,
                    TABELA_COBRADA = tipo == 1 ? 1 : 0, TOTAL_TEMPO_UTILIZADO = tipo == 1 ? 25 * 60 : 0, NOME_TABELA = "T1", OPERADOR = 1, NOME_OPERADOR = "OPERADOR",
                    EVENTO = evento, COD_EVENTO = evento > 0 ? 5 : 0, NOME_EVENTO = evento > 0 ? "SHOW" : null }).Wait();
            // Three single exits net 20 + 15 + 10 = 45, the awaited "Carros Avulso: 3" and "Total
            // | 45,00".
            C(1, din: 50, troco: 30, placa: "REL1A11");
            C(1, crt: 15, placa: "REL2B22");
            C(1, pix: 10, placa: "REL3C33");
            C(8, conv: 12, placa: "REL4D44");
            // Two event rows of 30 each give "SHOW | 2 | 60,00" in report 29.
            C(4, din: 30, evento: 30, placa: "REL5E55");
            C(4, pix: 30, evento: 30, placa: "REL6F66");
            // With these, cash is 20 + 30 + 100 − 40 + 200 = 310 and Total Geral 310 + 40 Pix + 15
            // card = 365; ESTADIA sums 20+15+10+12+30+30 = 117.
            C(32, din: 100);
            C(31, din: -40);
            C(33, din: 200);
            new Services.ServicosVendidos.ServicoVendidoRepository().InsertServicoVendido(new TAB_SERVICOS_VENDIDOS
                { DATA_SERVICO = DateTime.Now, CODIGO_SERVICO = 1, DESCRICAO_SERVICO = "LAVAGEM", QTE_SERVICO = 2, VALOR_SERVICO = 25, TOTAL_SERVICO = 50 }).Wait();
            // A ConectCar holder's car paid at the exit with its tag.
            var cc = new Helpers.ConectCarHelper();
            App.ConectCar = cc.GetConectCar().Result;
            (App.ConectCar.USA_CONECTCAR, App.ConectCar.USUARIO, App.ConectCar.SENHA, App.ConectCar.CODIGOCONVENIADO) = (true, "LOJA", "S", 77);
            // Inserts the tag settings when none are stored yet, otherwise updates them, so reruns
            // keep one record.
            if (App.ConectCar.IDENTIFICADOR == null) cc.InsertConectCar(App.ConectCar).Wait(); else cc.UpdateConectCar(App.ConectCar).Wait();
            // Stores a plate with token 4321, then asks authorisation for its entry 88 with the
            // same token; report 10 later expects "TAG7G77 | 88".
            _m.Loja.Grava("https://conectcarapigateway-qa.azure-api.net/autorizador/estacionamento/api/v1/clientes", "{\"Placa\":\"TAG7G77\",\"Token\":\"4321\"}");
            new Helpers.ConectCarHelper().SolicitarAutorizacao(new TAB_ENTRADA { PLACA = "TAG7G77", SEQUENCIAL_ENTRADA = 88, DATA_ENTRADA = DateTime.Now.AddHours(-1) }, 4321).Wait();
            for (int i = 0; i < 3; i++) Utils.GravaOcorrencia.Grava_Ocorrencia(1, 10).Wait();
            // Report 25 shows this RPS with its CPF formatted as 529.982.247-25.
            new Services.RPS.RPSRepository().InsertRPS(new TAB_RPS { DATA_RPS = DateTime.Now, SERIE = "A", NUMERO = 7, CPF_CNPJ = "52998224725", VALOR = 50 }).Wait();
        }

        /// <summary>Opens a report row and gives the supervisor password (and the closing's answer).</summary>
        public static void Relatorio(MenuLogado m, int codigo, string fechamento = null)
        {
            m.Licencia();
            m.AbreAtrasDoPortao(() => new Page_Relatorio(), "Page_Relatorio");
            // Finds the bracketed row index followed by the code as a whole word, so \b keeps code
            // 2 from matching row 21.
            m.Tela.Send("row " + Regex.Match(m.Tela.Render(), @"\[(\d+)\]\s*" + codigo + @"\b").Groups[1].Value);
            m.Espera("Digite a Senha de Supervisor");
            m.Tela.Send("1");
            // Only the day position and the closing ask "Fechamento Efetivo"; callers passing null
            // must not use those codes.
            if (fechamento != null)
            {
                m.Espera("Fechamento Efetivo");
                m.Tela.Send(fechamento);
            }
        }

        /// <summary>The report's grid shows each line.</summary>
        private void Mostra(int codigo, params string[] linhas)
        {
            // Code 1 asks whether the closing is effective; "Não" keeps it a preview so the till
            // stays open for later reports.
            Relatorio(_m, codigo, codigo == 1 ? "Não" : null);
            // The "] " prefix matches grid rows, which the render puts after a bracket, rather
            // than the same text elsewhere on the page.
            foreach (var l in linhas) _m.Espera("] " + l);
            _m.VoltaAoMenu();
        }

        [Fact]
        public void Day_and_period_reports_sum_the_days_payments()
        {
            Dia();
            Mostra(1, "POSICAO DO DIA", "Carros Avulso: 3", "Total | 45,00", "Carros em Convenio: 1", "Dinheiro | -40,00",
                   "Dinheiro | 310,00", "Pix | 40,00", "Cartao | 15,00", "Total Geral | 365,00", "Total Estadia | 117,00", "Convenio quitou | 12,00");
            Mostra(21, "POSICAO DO PERIODO", "Total Geral | 365,00", "Total | 7 | 50,00");
            Mostra(2, "1 | LAVAGEM | 2 | 50,00", "Total Servicos | 50,00");
            Mostra(23, "Carros Avulso: 3 | 45,00", "Sangria de Caixa: 1 | -40,00", "Total | 365,00");
            Mostra(4, "Total Tabelas | 45,00");
            Mostra(25, "A | 7 | 529.982.247-25 | 50,00", "Total RPS | 50,00");
            Mostra(6, "VISA | 1 | 15,00", "Total Cartão | 15,00");
            Mostra(27, "ACME | 1 | 12,00", "Total Convênio | 12,00");
            Mostra(8, "Contas Avulso | 3");
            Mostra(10, "TAG7G77 | 88 | ", "Total | 1");
            Mostra(29, "POSICAO DO PERIODO", "SHOW | 2 | 60,00", "Total Listado | 2 | 60,00");
        }
            /// <summary>
            /// Unlike RecebimentosTests, campos here must not start with a comma.
            /// </summary>
            private void Grava(string url, string campos) =>
            _m.Loja.Grava(url, "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1," + campos + "}");

        [Fact]
        public void Histories_payments_and_overdue_lists_show_the_stored_records()
        {
            Dia();
            string hoje = DateTime.Now.ToString("s"), atraso = DateTime.Today.AddDays(-10).ToString("s");
            Grava("http://parking-api.example/InsertMensalidadePaga", $"\"CPF_CNPJ_MENSALISTA\":\"52998224725\",\"NOME\":\"JOAO PAGOU\",\"DATA_PAGAMENTO\":\"{hoje}\",\"VALOR_PAGO\":200,\"DATA_VALIDO_ATE\":\"{DateTime.Today.AddMonths(1):s}\"");
            Grava("http://parkapi.example/InsertMensalSalaPaga", $"\"NUMERO_SALA\":12,\"NOME_SALA\":\"SALA PAGOU\",\"DATA_PAGAMENTO\":\"{hoje}\",\"VALOR_PAGO\":300");
            Grava("http://parkapi.example/InsertConvenioPago", $"\"CPF_CNPJ_CONVENIO\":\"11222333000181\",\"NOME\":\"ACME PAGOU\",\"DATA_PAGAMENTO\":\"{hoje}\",\"VALOR_PAGO\":25");
            Grava("https://api.parking.example/InsertMensalista", $"\"CPF_CNPJ\":\"11144477735\",\"NOME\":\"MARIA ATRASADA\",\"VALOR_MENSALIDADE\":90,\"DATA_VALIDO_ATE\":\"{atraso}\"");
            Grava("http://parking-api.example/InsertSala", $"\"NUMERO_SALA\":13,\"NOME_SALA\":\"SALA ATRASADA\",\"MENSALIDADE_SALA\":150,\"DATA_VALIDO_ATE\":\"{atraso}\"");
            Grava("http://parkapi.example/InsertConvenioDebito", $"\"CPF_CNPJ_CODIGO_CONV\":\"11222333000181\",\"NOME\":\"ACME DEVE\",\"PLACA\":\"REL4D44\",\"VALOR_DEBITO\":12.5,\"DATA_HORA\":\"{hoje}\"");
            Grava("https://parking-api.example/GravaLOG", $"\"SERIAL_APARELHO\":\"X\",\"DATA\":\"{hoje}\",\"PLACA\":\"FOT0A12\",\"FABRICANTE\":\"FIAT\",\"MODELO\":\"UNO\",\"COR\":\"AZUL\"");
            Relatorio(_m, 40);
            _m.Espera("Digite a placa desejada");
            _m.Tela.Send("REL1A11");
            _m.Espera("] HISTÓRICO DA PLACA REL1A11");
            // REL1A11 used 25 * 60 minutes, shown as 25:00, and netted 20,00.
            _m.Espera(" | 25:00 | 20,00");
            _m.VoltaAoMenu();
            // 41: every car of the range, not the float, payout and receipt rows.
            Mostra(41, "REL1A11 | ", "REL6F66 | ", "Total | 6 | 117,00");
            // Shows today's date in dd/MM/yyyy next to the plate's make and model.
            Mostra(42, "FOT0A12 | " + DateTime.Today.ToString("dd/MM/yyyy") + " | FIAT | UNO", "Total | 1");
            Mostra(44, "529.982.247-25 | JOAO PAGOU | ", "Total | 1 | 200,00");
            Mostra(46, "12 | SALA PAGOU | ", "Total | 1 | 300,00");
            Mostra(47, "11.222.333/0001-81 | ACME PAGOU | ", "Total | 1 | 25,00");
            // The member overdue ten days appears with its validity date.
            Mostra(50, "111.444.777-35 | MARIA ATRASADA | " + DateTime.Today.AddDays(-10).ToString("dd/MM/yyyy"));
            Mostra(51, "13 | SALA ATRASADA | 150,00");
            Mostra(52, "ACME DEVE | 0 | REL4D44 | ", "Total | 1 | 12,50");
        }
    }

    /// <summary>The day's closing (90) on a store of its own: printed, closed on the server, sequences moved.</summary>
    public class RelatorioFechamentoTests : IClassFixture<MenuLogado>
    {
        private const string Loja1 = "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}";
        private readonly MenuLogado _m;
        public RelatorioFechamentoTests(MenuLogado m) { _m = m; _m.VoltaAoMenu(); }

        private JsonNode Pede(string url) => JsonNode.Parse(_m.Loja.Pede(url, Loja1));

        [Fact]
        public void Closing_prints_the_till_sets_the_RZ_advances_it_resets_the_entry_sequence_and_the_next_starts_the_day_after()
        {
            // One till row, 30 cash + 12 card = 42, the awaited Total Geral.
            new Services.Caixa.CaixaRepository().InsertCaixa(new TAB_CAIXA { DATA_MOVIMENTO = DateTime.Now, TIPO_OPERACAO = 1, DINHEIRO = 30, CARTAO = 12, A_RECEBER = 42 }).Wait();
            var seq = Pede("http://parking-api.example/GetAllSequencial");
            // Setting the entry sequence to 57 makes its reset to 1 visible.
            seq["SEQUENCIAL"] = 57;
            _m.Loja.Grava("http://parking-api.example/UpdateSequencial", seq.ToJsonString());
            int rz = (int)seq["SEQUENCIAL_RZ"];
            // As the parameters screen leaves it: reset the entry sequence at the closing.
            Device.InvokeOnMainThreadAsync(() => App.PARAMETROS.ZERA_SEQ_ENTRADA = 1).Wait();

            // "Sim" makes the closing effective, so the server state changes.
            RelatorioTests.Relatorio(_m, 90, "Sim");
            _m.Espera("] FECHAMENTO");
            _m.Espera("] Total Geral | 42,00");
            _m.Tela.Send("tap Imprimir");
            _m.Espera("[printer] Cartão                               12,00");
            _m.Espera("[printer] Total Geral                          42,00");
            _m.Espera("[Page_Relatorio]");
            // Every till row is closed with RZ 1, including rows left by other tests in this
            // store.
            Assert.All(Pede("http://parking-api.example/GetAllCaixa").AsArray(), c => Assert.Equal(1, (int)c["RZ"]));
            seq = Pede("http://parking-api.example/GetAllSequencial");
            Assert.Equal(rz + 1, (int)seq["SEQUENCIAL_RZ"]);
            Assert.Equal(1, (int)seq["SEQUENCIAL"]);
            _m.VoltaAoMenu();

            // After the closing, the next preview starts on the following day and has no totals.
            RelatorioTests.Relatorio(_m, 90, "Não");
            _m.Espera(DateTime.Today.AddDays(1).ToString("dd/MM/yyyy"));
            Assert.DoesNotContain("Total Geral", _m.Tela.Render());
        }
    }

    /// <summary>The deletions and the RPS recovery, on a store of their own: each removes only its rows.</summary>
    public class RelatorioApagaTests : IClassFixture<MenuLogado>
    {
        private const string PA = "http://parking-api.example/", PK = "http://parkapi.example/", AP = "https://api.parking.example/";
        private readonly MenuLogado _m;
        public RelatorioApagaTests(MenuLogado m) { _m = m; _m.VoltaAoMenu(); }

        private JsonArray Linhas(string url) => JsonNode.Parse(_m.Loja.Pede(url, "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}")).AsArray();

        private void Grava(string url, string campos) =>
            _m.Loja.Grava(url, "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1," + campos + "}");

        /// <summary>Runs a deletion row: its confirmation, the master password, the answer.</summary>
        private void Apaga(int codigo)
        {
            // Each deletion asks for confirmation, then the master password, then reports
            // "Executado !", answered in that order.
            _m.Licencia();
            _m.AbreAtrasDoPortao(() => new Page_Relatorio(), "Page_Relatorio");
            _m.Tela.Send("row " + Regex.Match(_m.Tela.Render(), @"\[(\d+)\]\s*" + codigo + @"\b").Groups[1].Value);
            _m.Espera("Executar o programa " + codigo);
            _m.Tela.Send("Sim");
            _m.Espera("Digite a Senha Mestre");
            _m.Tela.Send("123456");
            _m.Espera("Executado !");
            _m.Tela.Send("OK");
            _m.VoltaAoMenu();
        }

        [Fact]
        public void Each_deletion_removes_only_its_rows()
        {
            string hoje = DateTime.Now.ToString("s");
            Grava(PK + "InsertConvenioDebito", $"\"CPF_CNPJ_CODIGO_CONV\":\"11222333000181\",\"NOME\":\"ACME\",\"VALOR_DEBITO\":5,\"DATA_HORA\":\"{hoje}\"");
            Grava(PK + "InsertConvenioPago", $"\"CPF_CNPJ_CONVENIO\":\"11222333000181\",\"NOME\":\"ACME\",\"VALOR_PAGO\":5,\"DATA_PAGAMENTO\":\"{hoje}\"");
            Grava(PA + "InsertCaixa", $"\"TIPO_OPERACAO\":1,\"DINHEIRO\":10,\"DATA_MOVIMENTO\":\"{hoje}\"");
            // Seven months old, so deletion 97 removes it and keeps today's 10.
            Grava(PA + "InsertCaixa", $"\"TIPO_OPERACAO\":1,\"DINHEIRO\":20,\"DATA_MOVIMENTO\":\"{DateTime.Now.AddMonths(-7):s}\"");
            Grava(PA + "InsertOcorrencia", $"\"DATA_OCORRENCIA\":\"{hoje}\",\"N_CONTA_AVULSO\":2");
            Grava(PK + "InsertRPS", $"\"NUMERO\":1,\"GERADO\":1,\"VALOR\":5,\"DATA_RPS\":\"{hoje}\"");
            Grava(PK + "InsertRPS", $"\"NUMERO\":2,\"GERADO\":1,\"VALOR\":5,\"DATA_RPS\":\"{DateTime.Now.AddYears(-1):s}\"");
            Grava(AP + "InsertMensalista", "\"CPF_CNPJ\":\"11144477735\",\"NOME\":\"MARIA\"");

            Apaga(61);
            // Deletion 61 clears GERADO only on today's RPS, number 1, and leaves the year-old one
            // at 1.
            Assert.Equal(new[] { 0, 1 }, Linhas(PK + "GetAllRPS").OrderBy(r => (int)r["NUMERO"]).Select(r => (int)r["GERADO"]));
            // Deletion 70 removes agreement debts but keeps paid agreements.
            Apaga(70);
            Assert.Empty(Linhas(PK + "GetAllConvenioDebito"));
            Assert.Single(Linhas(PK + "GetAllConvenioPago"));
            Apaga(96);
            Assert.Empty(Linhas(PA + "GetAllOcorrencia"));
            Apaga(97);
            Assert.Equal(10m, Linhas(PA + "GetAllCaixa").Single()["DINHEIRO"].GetValue<decimal>());
            // Deletion 98 empties the till but leaves the members.
            Apaga(98);
            Assert.Empty(Linhas(PA + "GetAllCaixa"));
            Assert.Single(Linhas(AP + "GetAllMensalista"));
            // Deletion 99 removes the members and the remaining RPS.
            Apaga(99);
            Assert.Empty(Linhas(AP + "GetAllMensalista"));
            Assert.Empty(Linhas(PK + "GetAllRPS"));
        }
    }
}
