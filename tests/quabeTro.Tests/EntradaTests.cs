using System;
using System.Linq;
using System.Text.Json.Nodes;
using quabeTro.Services.Parametros;
using quabeTro.Views.Entrada;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// The entry screen, opened behind the licence gate on a logged-in store whose tables and
    /// parameters are written to the backend as the Programação screens would.
    /// </summary>
    public class EntradaTests : IClassFixture<MenuLogado>
    {
        private static readonly Random Sorteio = new Random();
        private static readonly string[] Dias = { "DOMINGO", "SEGUNDA", "TERCA", "QUARTA", "QUINTA", "SEXTA", "SABADO" };
        private const string DaLoja = "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1";
        private readonly MenuLogado _menu;
        private Loja Loja => _menu.Loja;

        public EntradaTests(MenuLogado menu)
        {
            _menu = menu;
            _menu.VoltaAoMenu();
            if (JsonNode.Parse(Loja.Pede("http://parkapi.example/GetAllTabela", DaLoja + "}")).AsArray().Count == 0)
                foreach (var (n, nome) in new[] { (1, "NORMAL"), (2, "DO DIA"), (3, "NOTURNA") })
                    Loja.Grava("http://parkapi.example/InsertTabela", DaLoja + $",\"TABELA\":{n},\"NOME_TABELA\":\"{nome}\",\"TEMPO_EM_MINUTOS\":60,\"P01_HORA_A\":10}}");
        }

        /// <summary>A plate no other car has (old form, ABC1234).</summary>
        private static string NovaPlaca()
        {
            lock (Sorteio)
                return new string(Enumerable.Range(0, 3).Select(_ => (char)('A' + Sorteio.Next(26))).ToArray()) + Sorteio.Next(1000, 10000);
        }

        /// <summary>
        /// Parameters saved as Programação -> Parâmetros would (every entry option off, table 1 on
        /// every day, then the test's values), and read back as the app's start reads them.
        /// </summary>
        private void Parametros(params (string campo, int valor)[] valores)
        {
            var p = JsonNode.Parse(Loja.Pede("http://parkapi.example/GetAllParametro", DaLoja + "}"));
            foreach (var campo in new[] { "ENTRADA_POR_SEQUENCIAL", "TIRA_FOTO", "PEDE_AVARIA", "CONTROLA_MARCA_MODELO", "PEDE_SO_FABRICANTE", "CONTROLA_VAGA_SALA",
                                          "CONTROLA_SERVICO", "CONTROLA_BOX", "CONTROLA_EVENTO", "PEDE_TAB_ENTRADA", "AVULSOS_SO_SERVICO", "TROCA_TABELA_APOS",
                                          "PERGUNTA_IMPRIME", "EMITE_2_ENTRADAS", "PEDE_DECLARACAO_OBJETOS", "VOLTA_INICIO_ENTRADA", "USA_VOZ_PEDE_PLACA", "EVENTO_COM_AVULSO" })
                p[campo] = 0;
            foreach (var dia in Dias)
                p["USA_TABELA_" + dia] = 1;
            foreach (var (campo, valor) in valores)
                p[campo] = valor;
            Loja.Grava("http://parkapi.example/UpdateParametro", p.ToJsonString());
            App.PARAMETROS = new ParametroRepository().GetAllParametro().Result;
        }

        private void AbreEntrada() => _menu.AbreAtrasDoPortao(() => new DetalheEntradaView(), "DetalheEntradaView");

        /// <summary>The store's cars in the yard with that plate.</summary>
        private JsonObject[] NoPatio(string placa) =>
            JsonNode.Parse(Loja.Pede("http://parking-api.example/GetAllEntrada", DaLoja + ",\"COM_FOTO\":1}")).AsArray()
                .Select(o => o.AsObject()).Where(o => (string)o["PLACA"] == placa).ToArray();

        private void Responde(string pergunta, string resposta)
        {
            _menu.Espera(pergunta);
            _menu.Tela.Send(resposta);
        }

        [Fact]
        public void By_plate_refuses_a_bad_plate_and_one_in_the_yard_charges_the_day_table_and_prints_the_ticket()
        {
            Parametros(("USA_TABELA_" + Dias[(int)DateTime.Now.DayOfWeek], 2));
            AbreEntrada();
            foreach (var ruim in new[] { "ABC123", "1BC1234" })
            {
                _menu.Tela.Send("type Digite Placa " + ruim);
                _menu.Tela.Send("tap Gravar Entrada");
                Responde("Favor informar a PLACA no formato correto", "OK");
            }

            string placa = NovaPlaca();
            _menu.Tela.Send("type Digite Placa " + placa);
            _menu.Tela.Send("tap Gravar Entrada");
            _menu.Espera("[MainPage]");
            var carro = Assert.Single(NoPatio(placa));
            Assert.Equal("DO DIA", (string)carro["NOME_TABELA"]);
            Assert.Equal(2, (int)carro["COBRA_QUE_TABELA"]);
            Assert.Equal(1, (int)carro["ENTROU_COMO"]);
            string cupom = _menu.Tela.Transcript;
            Assert.Contains("[printer] " + placa, cupom);
            Assert.Contains("Tabela: DO DIA", cupom);

            AbreEntrada();
            _menu.Tela.Send("type Digite Placa " + placa);
            _menu.Tela.Send("tap Gravar Entrada");
            Responde("Veículo JÁ Estacionado.", "OK");
            Assert.Single(NoPatio(placa));
        }
    }
}
