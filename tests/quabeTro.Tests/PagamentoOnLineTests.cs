/*
 * Tests the licence renewal screens by opening them as modal pages on the shared logged-in app,
 * with billing services that never confirm a payment. Each test starts at MainPage and walks the
 * screen's dialogs by sending taps and answers in order. It then checks what reached the billing
 * side: the order behind the browser link, the copied Pix code, and the holder or card data saved
 * in Preferences. Finally it checks that App.AUTORIZADO is still inactive and expired.
 */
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

        /// <summary>
        /// Sends the lines in the given order through the shared screen.
        /// </summary>
        private void Envia(params string[] linhas)
        {
            foreach (var l in linhas) _menu.Tela.Send(l);
        }

        private void LicencaRecusada()
        {
            // The refused state means not active and a validity date already in the past. The
            // unpaid flows must leave both unchanged.
            Assert.False(App.AUTORIZADO.ATIVO);
            Assert.True(App.AUTORIZADO.DATA_VALIDADE < DateTime.Now);
        }

        private void AbreMercadoPago()
        {
            // Fails early when the licence is marked GRATUITO, before the modal page is opened.
            Assert.Equal(0, App.AUTORIZADO.GRATUITO);
            _menu.AbreAtrasDoPortao(() => new Views.PagamentoOnLineView.PagamentoOnLineView(), "PagamentoOnLineView", modal: true);
            // Waiting for the 12-month price shows that the price list has loaded.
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
            // Takes the text after the first "[browser] open " in the transcript, up to the end of
            // that line. This is the test's own link only while no earlier browser open has been
            // logged in this fixture.
            string link = _menu.Tela.Transcript.Split("[browser] open ")[1].Split('\n')[0].Trim();
            // Fetches the order behind the link and parses it as JSON.
            var pedido = JsonNode.Parse(new HttpClient().GetStringAsync(link).Result);
            // Selecting "3 meses 169" must give an order total of 169.70.
            Assert.Equal(169.70m, (decimal)pedido["total_amount"]);
            // The reference is built from the device serial and ends with the month count, 3. The
            // status stays pending because nothing was paid.
            Assert.Equal(App.AUTORIZADO.SERIAL_APARELHO + "|IPARK|3", (string)pedido["external_reference"]);
            Assert.Equal("pending", (string)pedido["status"]);

            Envia("tap Verificar Pagto");
            // Checking the payment shows a validity line, but the licence stays refused because
            // the order is still pending.
            _menu.Espera("Licença válida até: ");
            LicencaRecusada();
            Envia("tap Pagar Depois");
            _menu.Espera("[MainPage]");
        }

        [Fact]
        public void MercadoPago_holder_sheet_refuses_missing_fields_one_word_names_and_bad_CPFs()
        {
            AbreMercadoPago();
            // Limpar clears any holder data kept from earlier tests, so the sheet starts empty.
            Envia("tap 1 mês", "tap Cartão", "tap Limpar", "tap Fazer Pagamento");
            _menu.Espera("preencha os dados do Titular");
            Envia("tap Confirmar Dados do Cartão");
            _menu.Espera("campos em Vermelho");
            // Typing the CEP fills in the address, and the test waits for the street before
            // filling the rest.
            Envia("Ok", "type Cep 01001000");
            _menu.Espera("Praça da Sé");
            Envia("type Número 100", "type Nome impresso no Cartão FULANO", "type CPF do titular do Cartão 11144477735", "tap Confirmar Dados do Cartão");
            _menu.Espera("Nome e SOBRENOME");
            // A one-word name is refused first. Then the same CPF with only its last digit changed
            // is tried.
            Envia("Ok", "type Nome impresso no Cartão FULANO DE TAL", "type CPF do titular do Cartão 11144477734", "tap Confirmar Dados do Cartão");
            // That CPF is refused and nothing is stored, so TITULAR_CPF stays empty.
            Assert.Equal("", Xamarin.Essentials.Preferences.Get("TITULAR_CPF", ""));
            Envia("type CPF do titular do Cartão 11144477735", "tap Confirmar Dados do Cartão");
            _menu.Espera("use o botão 'Fazer Pagamento'");
            // Only a confirmation that passes every check stores the holder, and the name is kept
            // in Preferences as typed.
            Assert.Equal("FULANO DE TAL", Xamarin.Essentials.Preferences.Get("TITULAR_NOME", ""));
            Envia("Ok", "tap Pagar Depois");
            _menu.Espera("[MainPage]");
        }

        [Fact]
        public void OrendaPay_refuses_the_card_copies_the_Pix_key_and_cancel_reverses_the_charge()
        {
            var pagina = new Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente();
            // The page is built before the push, so the test keeps its view model and can read the
            // field error flags the screen does not render.
            var vm = (ViewModels.PagamentoOnLineTransparenteViewModel.BasePagamentoOnLineTransparenteViewModel)pagina.BindingContext;
            _menu.AbreAtrasDoPortao(() => pagina, "PagamentoOnLineViewTransparente", modal: true);
            // This screen first tells how many days the licence has left, and Ok dismisses that
            // before the price list shows.
            _menu.Espera("Licença Vence em 1 dias");
            Envia("Ok");
            _menu.Espera("12 meses 299");

            Envia("tap 2 meses", "tap Cartão", "tap Limpar", "type Nome FULANO DE TAL", "type CPF 11144477735", "type CEP 01001000");
            _menu.Espera("Praça da Sé");
            Envia("type Número do endereço do cartão 100", "tap Confirmar Dados do Cartão");
            _menu.Espera("Informar os dados do Cartão");
            Envia("Ok", "type Número do Cartão 4111111111111112");
            // The first card number is flagged by the number check. The second is accepted and
            // shows the card brand image.
            Assert.True(vm.TITULAR_NUMERO_CARTAO_HasError);
            Envia("type Número do Cartão 4111111111111111", "type Validade 0120");
            _menu.Espera("image: card_visa.png");
            Assert.False(vm.TITULAR_NUMERO_CARTAO_HasError);
            // The first expiry typed is flagged as an error, and the next line types one the form
            // accepts.
            Assert.True(vm.TITULAR_VALIDADE_CARTAO_HasError);
            Envia("type Validade 1299", "type Código de segurança 12a");
            Assert.True(vm.TITULAR_CVV_CARTAO_HasError);
            Envia("type Código de segurança 123", "tap 3 X", "check Salvar dados do Cartão on", "tap Fazer Pagamento");
            // Tapping "3 X" sets the number of instalments in the view model to 3.
            Assert.Equal(3, vm.TITULAR_QTE_PARCELAS);
            _menu.Espera("Você escolheu Cartão de Crédito");
            Envia("Continuar");
            _menu.Espera("Pagamento Recusado");
            _menu.Espera("não autorizada pelo emissor");
            // With "Salvar dados do Cartão" on, the number is stored in Preferences.
            string salvo = Xamarin.Essentials.Preferences.Get("TITULAR_NUMERO_CARTAO", "");
            Assert.DoesNotContain("4111", salvo);
            // The stored value never holds the plain digits, and Class_Crypt.Decrypt gives them
            // back.
            Assert.Equal("4111111111111111", Utils.Class_Crypt.Decrypt(salvo));

            Envia("Ok", "tap Pix", "tap PIX - Obter QrCode");
            _menu.Espera("Aguarde o iNotas");
            Envia("Continuar");
            _menu.Espera("Não AGENDE");
            Envia("Continuar");
            _menu.Espera("Código PIX foi Copiado");
            // The Pix code copied to the clipboard is read from the transcript, after "[clipboard]
            // copy ".
            string chave = _menu.Tela.Transcript.Split("[clipboard] copy ")[1].Split('\n')[0].Trim();
            Assert.Contains("540559.80", chave);
            Envia("Ok", "tap Cancelar");
            _menu.Espera("Pagamento não foi concluido");
            Envia("Ok");
            _menu.Espera("[MainPage]");
            // The 36 characters after "/pix/" are taken as the charge code.
            string codigo = chave.Split("/pix/")[1].Substring(0, 36);
            // Asking the helper to reverse that charge again answers that it is already cancelled,
            // which shows Cancelar did the reversal.
            Assert.Contains("Cobrança já cancelada", new Helpers.HelpersOrendaPay().ORENDA_Estornar(codigo).Result.msg);
            LicencaRecusada();
        }
    }
}
