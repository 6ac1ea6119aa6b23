using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using quabeTro.Models;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>The price due, as the exit screen shows it for cars entered at chosen times.</summary>
    public class PrecoTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _m;
        private static int _seq = 500;
        public PrecoTests(MenuLogado m) { _m = m; _m.VoltaAoMenu(); }

        /// <summary>Digits of a shown amount read as cents, whatever the culture: "R$ 12,34" = 1234.</summary>
        public static long Centavos(string valor) => long.Parse("0" + Regex.Replace(valor, @"\D", ""));

        /// <summary>The line shown under a label.</summary>
        public static string Abaixo(string tela, string rotulo)
        {
            var linhas = tela.Split('\n').Select(l => l.Trim()).ToList();
            return linhas[linhas.IndexOf(rotulo) + 1];
        }

        private void Grava(string url, string json) => _m.Loja.Grava(url, "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1," + json + "}");

        /// <summary>A price table as its form stores it: P01 (A and B), then the same A and B for P02..P23.</summary>
        private void Tabela(int numero, int minutos, string p01, string demais, string resto) =>
            Grava("http://parkapi.example/InsertTabela", $"\"TABELA\":{numero},\"NOME_TABELA\":\"T{numero}\",\"TEMPO_EM_MINUTOS\":{minutos},{resto}," +
                string.Join(",", Enumerable.Range(1, 23).Select(i => Regex.Replace(i == 1 ? p01 : demais, "P", $"\"P{i:00}_HORA_"))));

        /// <summary>
        /// A car entered (as the entry screen stores it) the given minutes ago, opened on the exit
        /// screen; gives the screen once the bill is shown, or null when the exit was booked at once.
        /// </summary>
        private string Saida(int minutos, int tabela, int entrouComo = 1, string mensalista = null, decimal servico = 0)
        {
            _m.VoltaAoMenu();
            var e = new TAB_ENTRADA { PLACA = "PRC" + (++_seq), SEQUENCIAL_ENTRADA = _seq, ENTROU_COMO = entrouComo, COBRA_QUE_TABELA = tabela,
                                      CPF_CNPJ_MENSALISTA = mensalista, DATA_ENTRADA = DateTime.Now.AddMinutes(-minutos) };
            e = new Services.Entrada.EntradaRepository().InsertEntrada(e).Result;
            if (servico > 0)
                new Services.EntradaServicos.EntradaServicoRepository().InsertEntradaServico(new TAB_ENTRADA_SERVICOS
                    { ID_TAB_ENTRADA = e.Id, IDENTIFICADOR = e.IDENTIFICADOR, NUMERO_LOJA = 1, SEQ_ENTRADA = e.SEQUENCIAL_ENTRADA, CODIGO_SERVICO = 1, DESCRICAO_SERVICO = "LAVAGEM", QTE_SERVICO = 1, VALOR_SERVICO = servico }).Wait();
            _m.AbreAtrasDoPortao(() => new Views.Saida.DetalheSaidaView(e), "DetalheSaidaView");
            for (int i = 0; i < 120; i++)
            {
                Thread.Sleep(500);
                string tela = _m.Tela.Render();
                if (tela.Contains("[MainPage]")) return null;
                if (tela.Contains("= " + e.PLACA) && !tela.Contains("(working...)")) return tela;
            }
            throw new TimeoutException(_m.Tela.Render());
        }

        private long Conta(int minutos, int tabela, decimal servico = 0) => Centavos(Abaixo(Saida(minutos, tabela, servico: servico), "Total a Pagar:"));

        /// <summary>The cash row the exit booked at once for the last car.</summary>
        private JsonNode Caixa() => JsonNode.Parse(_m.Loja.Pede("http://parking-api.example/GetAllCaixa", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}"))
            .AsArray().Last(c => (int)c["SEQUENCIAL"] == _seq);

        [Fact]
        public void Price_due_at_exit_follows_the_table_and_the_parameters()
        {
            // Parameters as saved by their screen, read by the app when the screen opens.
            var p = JsonNode.Parse(_m.Loja.Pede("http://parkapi.example/GetAllParametro", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}"));
            p["TOLERANCIA_ENTRADA"] = 12; p["TOLERANCIA_MINUTOS_SAIDA"] = 7; p["USA_PROMOCAO"] = 1; p["TEMPO_PROMOCAO"] = 30;
            p["VALOR_DESCONTO_PROMOCAO"] = 2; p["TABELA_LIMITA_VALOR_MAXIMO_CONTA"] = 100; p["EMITE_RECIBO"] = 0; p["CONTROLA_SERVICO"] = 1;
            _m.Loja.Grava("http://parkapi.example/UpdateParametro", p.ToJsonString());
            _m.AbreAtrasDoPortao(() => new Views.Parametros.DetalheParametrosView(0), "DetalheParametrosView");

            Tabela(1, 60, "PA\":10", "PA\":2", "\"HORA_ADICIONAL\":3");
            Tabela(2, 60, "PA\":10", "PA\":5", "\"COBRA_24HRS\":1,\"LIMITA_VALOR_MAXIMO\":20");
            Tabela(3, 30, "PA\":4,PB\":3", "PA\":2,PB\":1", "\"HORA_ADICIONAL\":2");
            Tabela(4, 15, "PA\":3,PB\":1", "PA\":2,PB\":1", "\"HORA_ADICIONAL\":1");

            // Entry tolerance: no charge, booked at once as code 7.
            Assert.Null(Saida(10, 1));
            Assert.Equal(7, (int)Caixa()["TIPO_OPERACAO"]);
            Assert.Equal(0m, (decimal)Caixa()["ESTADIA"]);
            // Promotion inside its time; exit tolerance per started period; periods.
            Assert.Equal(800, Conta(20, 1));
            Assert.Equal(1000, Conta(65, 1));
            Assert.Equal(1200, Conta(70, 1));
            // Additional hours after P23; the parameters' maximum.
            Assert.Equal(5400 + 900, Conta(25 * 60 + 30, 1));
            Assert.Equal(10000, Conta(48 * 60 + 5, 1));
            // Every 24 h the table starts again, its own maximum per day.
            Assert.Equal(2000 + 1500, Conta(26 * 60 + 5, 2));
            // Half-hour and minutes tables: A first period of the hour, B the others.
            Assert.Equal(400 + 300 + 200, Conta(95, 3));
            Assert.Equal(300 + 100 + 100, Conta(50, 4));
            // Services stored with the entry.
            Assert.Equal(1200 + 1550, Conta(125, 1, 15.5m));
            // Free minutes of an agreement chosen at payment: its share is the stay before less after.
            Grava("http://parking-api.example/InsertConvenio", "\"NOME\":\"CONV1H\",\"DESCONTO_TEMPO\":60");
            Saida(125, 1);
            _m.Tela.Send("tap Receber");
            _m.Espera("[RecebimentoView]");
            _m.Tela.Send("pick Selecione o Convênio CONV1H");
            _m.Espera("Valor do Convênio) = 2");

            // Monthly customer: only the time outside the contracted hours, past its tolerance.
            int fora = (DateTime.Now.Hour + 12) % 24 == 0 ? 1 : (DateTime.Now.Hour + 12) % 24;
            Grava("https://api.parking.example/InsertMensalista", $"\"CPF_CNPJ\":\"11144477735\",\"NOME\":\"FORA\",\"HORA_ENTRADA\":{fora},\"HORA_SAIDA\":{fora},\"TOL_ENTRADA_SAIDA\":30,\"SERVICO_E_EXCED_PAGA_MENS\":1");
            Grava("https://api.parking.example/InsertMensalista", "\"CPF_CNPJ\":\"52998224725\",\"NOME\":\"DENTRO\",\"HORA_ENTRADA\":0,\"HORA_SAIDA\":23,\"SERVICO_E_EXCED_PAGA_MENS\":1");
            Assert.Null(Saida(125, 1, 2, "11144477735"));
            Assert.Equal(12m, (decimal)Caixa()["ESTADIA"]);
            Assert.Null(Saida(20, 1, 2, "11144477735"));
            Assert.Equal(0m, (decimal)Caixa()["ESTADIA"]);
            Assert.Null(Saida(125, 1, 2, "52998224725"));
            Assert.Equal(0m, (decimal)Caixa()["ESTADIA"]);
        }
    }
}
