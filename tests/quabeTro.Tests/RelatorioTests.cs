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
            void C(int tipo, decimal din = 0, decimal troco = 0, decimal crt = 0, decimal pix = 0, decimal conv = 0, string placa = "") =>
                caixa.InsertCaixa(new TAB_CAIXA { DATA_MOVIMENTO = DateTime.Now, DATA_ENTRADA = DateTime.Now.AddHours(-2), TIPO_OPERACAO = tipo, DINHEIRO = din, TROCO = troco,
                    CARTAO = crt, COD_CARTAO = crt > 0 ? 7 : 0, NOME_CARTAO = crt > 0 ? "VISA" : null, CHEQUE = pix, CONVENIO = conv, NOME_CONVENIO = conv > 0 ? "ACME" : null,
                    COD_CONVENIO = conv > 0 ? "3" : null, A_RECEBER = din - troco + crt + pix + conv, ESTADIA = tipo < 30 ? din - troco + crt + pix + conv : 0, PLACA = placa,
                    TABELA_COBRADA = tipo == 1 ? 1 : 0, NOME_TABELA = "T1", OPERADOR = 1, NOME_OPERADOR = "OPERADOR" }).Wait();
            C(1, din: 50, troco: 30, placa: "REL1A11");
            C(1, crt: 15, placa: "REL2B22");
            C(1, pix: 10, placa: "REL3C33");
            C(8, conv: 12, placa: "REL4D44");
            C(32, din: 100);
            C(31, din: -40);
            C(33, din: 200);
            new Services.ServicosVendidos.ServicoVendidoRepository().InsertServicoVendido(new TAB_SERVICOS_VENDIDOS
                { DATA_SERVICO = DateTime.Now, CODIGO_SERVICO = 1, DESCRICAO_SERVICO = "LAVAGEM", QTE_SERVICO = 2, VALOR_SERVICO = 25, TOTAL_SERVICO = 50 }).Wait();
            for (int i = 0; i < 3; i++) Utils.GravaOcorrencia.Grava_Ocorrencia(1, 10).Wait();
            new Services.RPS.RPSRepository().InsertRPS(new TAB_RPS { DATA_RPS = DateTime.Now, SERIE = "A", NUMERO = 7, CPF_CNPJ = "52998224725", VALOR = 50 }).Wait();
        }

        /// <summary>Opens a report row and gives the supervisor password (and the closing's answer).</summary>
        public static void Relatorio(MenuLogado m, int codigo, string fechamento = null)
        {
            m.Licencia();
            m.AbreAtrasDoPortao(() => new Page_Relatorio(), "Page_Relatorio");
            m.Tela.Send("row " + Regex.Match(m.Tela.Render(), @"\[(\d+)\]\s*" + codigo + @"\b").Groups[1].Value);
            m.Espera("Digite a Senha de Supervisor");
            m.Tela.Send("1");
            if (fechamento != null)
            {
                m.Espera("Fechamento Efetivo");
                m.Tela.Send(fechamento);
            }
        }

        /// <summary>The report's grid shows each line.</summary>
        private void Mostra(int codigo, params string[] linhas)
        {
            Relatorio(_m, codigo, codigo == 1 ? "Não" : null);
            foreach (var l in linhas) _m.Espera("] " + l);
            _m.VoltaAoMenu();
        }

        [Fact]
        public void Day_and_period_reports_sum_the_days_payments()
        {
            Dia();
            Mostra(1, "POSICAO DO DIA", "Carros Avulso: 3", "Total | 45,00", "Carros em Convenio: 1", "Dinheiro | -40,00",
                   "Dinheiro | 280,00", "Pix | 10,00", "Cartao | 15,00", "Total Geral | 305,00", "Total Estadia | 57,00", "Convenio quitou | 12,00");
            Mostra(21, "POSICAO DO PERIODO", "Total Geral | 305,00", "Total | 7 | 50,00");
            Mostra(2, "1 | LAVAGEM | 2 | 50,00", "Total Servicos | 50,00");
            Mostra(23, "Carros Avulso: 3 | 45,00", "Sangria de Caixa: 1 | -40,00", "Total | 305,00");
            Mostra(4, "Total Tabelas | 45,00");
            Mostra(25, "A | 7 | 529.982.247-25 | 50,00", "Total RPS | 50,00");
            Mostra(6, "VISA | 1 | 15,00", "Total Cartão | 15,00");
            Mostra(27, "ACME | 1 | 12,00", "Total Convênio | 12,00");
            Mostra(8, "Contas Avulso | 3");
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
            new Services.Caixa.CaixaRepository().InsertCaixa(new TAB_CAIXA { DATA_MOVIMENTO = DateTime.Now, TIPO_OPERACAO = 1, DINHEIRO = 30, CARTAO = 12, A_RECEBER = 42 }).Wait();
            var seq = Pede("http://parking-api.example/GetAllSequencial");
            seq["SEQUENCIAL"] = 57;
            _m.Loja.Grava("http://parking-api.example/UpdateSequencial", seq.ToJsonString());
            int rz = (int)seq["SEQUENCIAL_RZ"];
            // As the parameters screen leaves it: reset the entry sequence at the closing.
            Device.InvokeOnMainThreadAsync(() => App.PARAMETROS.ZERA_SEQ_ENTRADA = 1).Wait();

            RelatorioTests.Relatorio(_m, 90, "Sim");
            _m.Espera("] FECHAMENTO");
            _m.Espera("] Total Geral | 42,00");
            _m.Tela.Send("tap Imprimir");
            _m.Espera("[printer] Cartão                               12,00");
            _m.Espera("[printer] Total Geral                          42,00");
            _m.Espera("[Page_Relatorio]");
            Assert.All(Pede("http://parking-api.example/GetAllCaixa").AsArray(), c => Assert.Equal(1, (int)c["RZ"]));
            seq = Pede("http://parking-api.example/GetAllSequencial");
            Assert.Equal(rz + 1, (int)seq["SEQUENCIAL_RZ"]);
            Assert.Equal(1, (int)seq["SEQUENCIAL"]);
            _m.VoltaAoMenu();

            RelatorioTests.Relatorio(_m, 90, "Não");
            _m.Espera(DateTime.Today.AddDays(1).ToString("dd/MM/yyyy"));
            Assert.DoesNotContain("Total Geral", _m.Tela.Render());
        }
    }
}
