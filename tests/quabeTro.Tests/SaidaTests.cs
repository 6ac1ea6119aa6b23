using System;
using System.Linq;
using System.Text.Json.Nodes;
using quabeTro.Services.Parametros;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// Exit and payment behind the licence gate: cars put in the yard as the entry screen leaves
    /// them, found on the exit screen and let out through the payment screen.
    /// </summary>
    public class SaidaTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _menu;
        private Loja Loja => _menu.Loja;
        private static int _placas;

        public SaidaTests(MenuLogado menu)
        {
            _menu = menu;
            _menu.VoltaAoMenu();
            Loja.Grava("http://parkapi.example/InsertTabela",
                "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"TABELA\":1,\"NOME_TABELA\":\"NORMAL\",\"TEMPO_EM_MINUTOS\":60,\"P01_HORA_A\":10,\"P02_HORA_A\":5,\"P03_HORA_A\":5,\"HORA_ADICIONAL\":5}");
        }

        /// <summary>Changes the store's parameters as the Parâmetros screen saves them.</summary>
        private void Parametros(Action<JsonNode> muda)
        {
            var p = JsonNode.Parse(Loja.Pede("http://parkapi.example/GetAllParametro", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}"));
            muda(p);
            Loja.Grava("http://parkapi.example/UpdateParametro", p.ToJsonString());
            App.PARAMETROS = new ParametroRepository().GetAllParametro().Result;
        }

        /// <summary>A car entered <paramref name="minutos"/> minutes ago, as the entry screen saves it; its row.</summary>
        private JsonNode Entra(int minutos, string extra = "")
        {
            int n = System.Threading.Interlocked.Increment(ref _placas);
            string placa = "TST" + (1000 + n * 7 % 9000).ToString();
            var data = DateTime.Now.AddMinutes(-minutos).ToString("yyyy-MM-ddTHH:mm:ss");
            return JsonNode.Parse(Loja.Pede("http://parking-api.example/InsertEntrada",
                "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"NUMERO_TERMINAL\":1,\"SEQUENCIAL_ENTRADA\":" + (100 + n) +
                ",\"PLACA\":\"" + placa + "\",\"ENTROU_COMO\":1,\"COBRA_QUE_TABELA\":1,\"DATA_ENTRADA\":\"" + data +
                "\",\"DATA_HORA_VALIDADO\":\"" + data + "\",\"CPF_CNPJ_CLIENTE\":\"\",\"DECLARACAO_OBJETOS\":\"\"" + extra + "}"));
        }

        private void AbreSaida() =>
            _menu.AbreAtrasDoPortao(() => new Views.Saida.DetalheSaidaView(null), "DetalheSaidaView");

        private void Localiza(JsonNode carro)
        {
            AbreSaida();
            _menu.Tela.Send("type Digite Placa " + (string)carro["PLACA"]);
            _menu.Tela.Send("tap Localizar");
            _menu.Espera((string)carro["PLACA"]);
        }

        private void Responde(string pergunta, string resposta)
        {
            _menu.Espera(pergunta);
            _menu.Tela.Send(resposta);
        }

        private JsonNode Caixa(JsonNode carro) =>
            JsonNode.Parse(Loja.Pede("http://parking-api.example/GetAllCaixa", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}"))
                .AsArray().Last(c => (int)c["SEQUENCIAL"] == (int)carro["SEQUENCIAL_ENTRADA"]);

        private bool NoPatio(JsonNode carro) =>
            JsonNode.Parse(Loja.Pede("http://parking-api.example/GetEntradaPlacaSequencial",
                "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"PLACA\":\"" + (string)carro["PLACA"] + "\"}"))["Id"] != null;

        [Fact]
        public void A_car_found_by_plate_leaves_paid_in_cash_with_change()
        {
            var carro = Entra(90);
            Localiza(carro);
            _menu.Espera("15.00");
            _menu.Tela.Send("tap Receber");
            _menu.Espera("[RecebimentoView]");
            _menu.Espera("15.00");
            _menu.Tela.Send("type Valor em Dinheiro 20");
            _menu.Tela.Send("tap Dinheiro");
            _menu.Espera("5.00");
            _menu.Tela.Send("tap Finalizar");
            Responde("Deseja imprimir o Recibo ?", "Sim");
            _menu.Espera("[printer] Troco");
            Responde("Deseja emitir RPS ?", "Não");
            _menu.Espera("[MainPage]");
            Assert.False(NoPatio(carro));
            var caixa = Caixa(carro);
            Assert.Equal(15m, (decimal)caixa["A_RECEBER"]);
            Assert.Equal(20m, (decimal)caixa["DINHEIRO"]);
            Assert.Equal(5m, (decimal)caixa["TROCO"]);
        }
    }
}
