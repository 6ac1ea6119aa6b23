using System;
using System.Net.Http;
using System.Text.Json.Nodes;
using Xamarin.Forms;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// The licence renewal screens, opened as the main menu's payment gate opens them (the licence
    /// server keeps the licence blocked for payment); billing stand-ins answer unpaid.
    /// </summary>
    public class PagamentoOnLineTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _menu;
        public PagamentoOnLineTests(MenuLogado menu) { _menu = menu; _menu.VoltaAoMenu(); }

        private void Envia(params string[] linhas)
        {
            foreach (var l in linhas) _menu.Tela.Send(l);
        }

        private void LicencaRecusada()
        {
            Assert.False(App.AUTORIZADO.ATIVO);
            Assert.True(App.AUTORIZADO.DATA_VALIDADE < DateTime.Now);
        }

        private void AbreMercadoPago()
        {
            Assert.Equal(0, App.AUTORIZADO.GRATUITO);
            _menu.AbreAtrasDoPortao(() => new Views.PagamentoOnLineView.PagamentoOnLineView(), "PagamentoOnLineView", modal: true);
            _menu.Espera("12 meses 599");
        }

        [Fact]
        public void MercadoPago_posts_the_months_total_opens_the_browser_and_the_licence_stays_refused()
        {
            AbreMercadoPago();
            Envia("tap Fazer Pagamento");
            _menu.Espera("selecione a quantidade de meses");
            Envia("tap 3 meses");
            _menu.Espera("Selecionado: 3 meses 169");
            Envia("tap Fazer Pagamento");
            _menu.Espera("selecione como vai pagar");

            Envia("tap Pix", "tap Fazer Pagamento");
            _menu.Espera("Toque no botão 'Verificar'");
            Envia("Continuar");
            _menu.Espera("Não AGENDE");
            Envia("Ok");
            _menu.Espera("[browser] open ");
            string link = _menu.Tela.Transcript.Split("[browser] open ")[1].Split('\n')[0].Trim();
            var pedido = JsonNode.Parse(new HttpClient().GetStringAsync(link).Result);
            Assert.Equal(169.70m, (decimal)pedido["total_amount"]);
            Assert.Equal(App.AUTORIZADO.SERIAL_APARELHO + "|IPARK|3", (string)pedido["external_reference"]);
            Assert.Equal("pending", (string)pedido["status"]);

            Envia("tap Verificar Pagto");
            _menu.Espera("Licença válida até: ");
            LicencaRecusada();
            Envia("tap Pagar Depois");
            _menu.Espera("[MainPage]");
        }

        [Fact]
        public void MercadoPago_holder_sheet_refuses_missing_fields_one_word_names_and_bad_CPFs()
        {
            AbreMercadoPago();
            Envia("tap 1 mês", "tap Cartão", "tap Limpar", "tap Fazer Pagamento");
            _menu.Espera("preencha os dados do Titular");
            Envia("tap Confirmar Dados do Cartão");
            _menu.Espera("campos em Vermelho");
            Envia("Ok", "type Cep 01001000");
            _menu.Espera("Praça da Sé");
            Envia("type Número 100", "type Nome impresso no Cartão FULANO", "type CPF do titular do Cartão 11144477735", "tap Confirmar Dados do Cartão");
            _menu.Espera("Nome e SOBRENOME");
            Envia("Ok", "type Nome impresso no Cartão FULANO DE TAL", "type CPF do titular do Cartão 11144477734", "tap Confirmar Dados do Cartão");
            Assert.Equal("", Xamarin.Essentials.Preferences.Get("TITULAR_CPF", ""));
            Envia("type CPF do titular do Cartão 11144477735", "tap Confirmar Dados do Cartão");
            _menu.Espera("use o botão 'Fazer Pagamento'");
            Assert.Equal("FULANO DE TAL", Xamarin.Essentials.Preferences.Get("TITULAR_NOME", ""));
            Envia("Ok", "tap Pagar Depois");
            _menu.Espera("[MainPage]");
        }
    }
}
