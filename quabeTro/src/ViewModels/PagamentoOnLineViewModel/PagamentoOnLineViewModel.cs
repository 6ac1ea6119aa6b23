/*
 * Drives a payment screen that sells a monthly license. It loads a price table for 1 to 12 months,
 * lets the user pick a month count and either card or Pix, and collects card-holder details in a
 * slide-in panel. It then builds a Mercado Pago checkout preference and opens the returned payment
 * link in the system browser. The month choice sets TOTAL_PEDIDO, which becomes the single item's
 * price, while COM_CARTAO and COM_PIX stay mutually exclusive and decide which payment types are
 * excluded and which payer fields are filled. Card-holder data saved to Preferences on confirm is
 * read back by the constructor, and the Verificar command reloads the license and slides in a
 * thank-you panel whose close command leaves the modal page.
 */
using Acr.UserDialogs;
using quabeTro.Helpers;
using quabeTro.ModelsMercadopago;
using quabeTro.ModelsRelatorios;
using quabeTro.Services.Autorizado;
using quabeTro.Services.AtualizandoServidor;
using quabeTro.Utils;
using quabeTro.Views.Login;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;

namespace quabeTro.ViewModels.PagamentoOnLineViewModel
{
    /// <summary>
    /// The animated panels ESTE_PANCAKE and PANCAKE_DADOS_CARTAO and the bound properties such as
    /// QTE_MESES and the TITULAR_* fields are inherited from BasePagamentoOnLineViewModel.
    /// </summary>
    public class PagamentoOnLineViewModel : BasePagamentoOnLineViewModel
    {

        /// <summary>
        /// Price of the chosen period. It stays zero until ExecutarMesSelecionadoCommand maps
        /// QTE_MESES 1–12 to a price, and it is sent as the item's unit price.
        /// </summary>
        decimal TOTAL_PEDIDO;
        /// <summary>
        /// Backing fields for COM_CARTAO and COM_PIX; the setters clear the other flag whenever one
        /// is set to true.
        /// </summary>
        bool _cartao = false;
        bool _pix = false;
        /// <summary>
        /// Starts as an empty table so the month switch can read it before the asynchronous price
        /// load finishes; PegaMensalidades replaces it.
        /// </summary>
        TAB_PRECOS PRECO_MENSALIDADE = new TAB_PRECOS();

        public PagamentoOnLineViewModel(INavigation navigation)
        {
            _navigation = navigation;
            // Each command wraps an async method of this class; CancelarPagamentoCommand only pops
            // the modal page.
            ConfirmarPagamentoCommand = new Command(async () => await ExecutarConfirmarPagamentoCommand());
            FecharAgradecimentoCommand = new Command(async () => await ExecutarFecharAgradecimentoCommand());
            CancelarPagamentoCommand = new Command(() => VoltarInicio());

            VerificarCommand = new Command(async () => await ExecutarVerificarCommand());

            MesSelecionadoCommand = new Command(async () => await ExecutarMesSelecionadoCommand());

            TitularLimparCommand = new Command(async () => await ExecuteTitularLimparCommand());
            TitularConfirmarCommand = new Command(async () => await ExecuteTitularConfirmarCommand());
            FechaFormularioTitularCartao = new Command(async () => await FechaFormularioTitularCartaoCommand());



            // Restores card-holder details saved by ExecuteTitularConfirmarCommand, so the form
            // comes back pre-filled; each falls back to an empty string when nothing was saved.
            TITULAR_CPF = Preferences.Get("TITULAR_CPF", "");
            TITULAR_NOME = Preferences.Get("TITULAR_NOME", "");
            TITULAR_NUMERO = Preferences.Get("TITULAR_NUMERO", "");
            TITULAR_RUA = Preferences.Get("TITULAR_RUA", "");
            TITULAR_CEP = Preferences.Get("TITULAR_CEP", "");
            MOSTRA_TOTAL = "Selecionar quantidade de Meses";
            TOTAL_PEDIDO = default(decimal);
            MOSTRA_DADOS_PEDIDO = "";
            MOSTRA_LICENCA = "";
            NOME_CLIENTE = App.AUTORIZADO.NOME_LOJA;
            // Reseller accounts get a button labelled as test mode; the same flag later switches
            // the pre-payment alert to include test-card instructions.
            if (App.AUTORIZADO.SOU_REVENDA)
            {
                TEXTO_BOTAO_PAGAMENTO = "Fazer Pagamento (modo Teste)";
            }
            else
            {
                TEXTO_BOTAO_PAGAMENTO = "Fazer Pagamento";
            }
            // Started without await, so the constructor returns while prices load and the month
            // labels fill in when the fetch completes.
            PegaMensalidades();
        }

        private void VoltarInicio()
        {
            // Pops the modal page; the returned task is not awaited.
            _navigation.PopModalAsync();
        }

        async Task ExecutarVerificarCommand()
        {
            IAutorizadoRepository _baseAutorizado = new AutorizadoRepository();
            // Replaces App.AUTORIZADO with a fresh record for this device's serial, so any flag
            // set on the old object would be lost; that is why BLOQUEADO_PAGAMENTO is cleared only
            // after the reload.
            App.AUTORIZADO = await _baseAutorizado.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO,false);
            App.AUTORIZADO.BLOQUEADO_PAGAMENTO = false;
            // Shows the validity date from the reloaded record in the current culture's short date
            // pattern.
            MOSTRA_LICENCA = "Licença válida até: " + App.AUTORIZADO.DATA_VALIDADE.ToShortDateString();
            // Slides in the thank-you panel; its close command then leaves this page.
            await Mostra_Agradecimento();
        }

        /// <summary>
        /// Loads the price table under a fixed product key and builds the twelve option labels,
        /// each the month count followed by its price in the current culture's decimal format; for
        /// example an M03 of 59.90 becomes "3 meses 59.90" or "3 meses 59,90" depending on culture.
        /// </summary>
        async Task PegaMensalidades()
        {
            IsBusy = true;
            LoadingMessage = "Aguarde";

            await Task.Delay(App.DelayIsBusy);
            IAtualizandoRepository _repositorio = new AtualizandoRepository();
            PRECO_MENSALIDADE = await _repositorio.GetPrecos("IPARK");
            UM_MES = "1 mês " + PRECO_MENSALIDADE.M01.ToString();
            DOIS_MESES = "2 meses " + PRECO_MENSALIDADE.M02.ToString();
            TRES_MESES = "3 meses " + PRECO_MENSALIDADE.M03.ToString();
            QUATRO_MESES = "4 meses " + PRECO_MENSALIDADE.M04.ToString();
            CINCO_MESES = "5 meses " + PRECO_MENSALIDADE.M05.ToString();
            SEIS_MESES = "6 meses " + PRECO_MENSALIDADE.M06.ToString();
            SETE_MESES = "7 meses " + PRECO_MENSALIDADE.M07.ToString();
            OITO_MESES = "8 meses " + PRECO_MENSALIDADE.M08.ToString();
            NOVE_MESES = "9 meses " + PRECO_MENSALIDADE.M09.ToString();
            DEZ_MESES = "10 meses " + PRECO_MENSALIDADE.M10.ToString();
            ONZE_MESES = "11 meses " + PRECO_MENSALIDADE.M11.ToString();
            DOZE_MESES = "12 meses " + PRECO_MENSALIDADE.M12.ToString();
            IsBusy = false;


        }

        /// <summary>
        /// Maps QTE_MESES to both the display text and the order total. With QTE_MESES = 3 it shows
        /// "Selecionado: " plus the 3-month label and sets TOTAL_PEDIDO to M03. Any value outside
        /// 1–12 restores the prompt text and zeroes the total.
        /// </summary>
        private async Task ExecutarMesSelecionadoCommand()
        {
            await Task.Delay(10);
            switch (QTE_MESES)
            {
                case 1:
                    MOSTRA_TOTAL = "Selecionado: " + UM_MES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M01;
                    break;
                case 2:
                    MOSTRA_TOTAL = "Selecionado: " + DOIS_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M02;
                    break;
                case 3:
                    MOSTRA_TOTAL = "Selecionado: " + TRES_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M03;
                    break;
                case 4:
                    MOSTRA_TOTAL = "Selecionado: " + QUATRO_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M04;
                    break;
                case 5:
                    MOSTRA_TOTAL = "Selecionado: " + CINCO_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M05;
                    break;
                case 6:
                    MOSTRA_TOTAL = "Selecionado: " + SEIS_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M06;
                    break;
                case 7:
                    MOSTRA_TOTAL = "Selecionado: " + SETE_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M07;
                    break;
                case 8:
                    MOSTRA_TOTAL = "Selecionado: " + OITO_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M08;
                    break;
                case 9:
                    MOSTRA_TOTAL = "Selecionado: " + NOVE_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M09;
                    break;
                case 10:
                    MOSTRA_TOTAL = "Selecionado: " + DEZ_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M10;
                    break;
                case 11:
                    MOSTRA_TOTAL = "Selecionado: " + ONZE_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M11;
                    break;
                case 12:
                    MOSTRA_TOTAL = "Selecionado: " + DOZE_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M12;
                    break;

                default:
                    MOSTRA_TOTAL = "Selecionar quantidade de Meses";
                    TOTAL_PEDIDO = default(decimal);
                    break;

            }
        }

        /// <summary>
        /// Runs checkout in stages and stops at the first unmet condition: a month count, a payment
        /// method, complete card-holder data when paying by card, and the user's confirmation of a
        /// warning. Only after all of these does it build the preference, send it and open the
        /// returned link.
        /// </summary>
        async Task ExecutarConfirmarPagamentoCommand()
        {
            MP_PREFERENCES_RETURN MP_RESPOSTA;

            // Zero means no month count was picked. Each validation failure shows a toast at the
            // top and returns without calling the server.
            if (QTE_MESES == 0)
            {
                ToastConfig tostClienteVazio = new ToastConfig("Por favor, selecione a quantidade de meses para o licenciamento");
                tostClienteVazio.Position = Acr.UserDialogs.ToastPosition.Top;
                tostClienteVazio.SetDuration(3000);
                tostClienteVazio.SetBackgroundColor(System.Drawing.Color.FromName("Purple"));
                Acr.UserDialogs.UserDialogs.Instance.Toast(tostClienteVazio);
            }
            else if (COM_PIX == false && COM_CARTAO == false)
            {
                ToastConfig tostClienteVazio = new ToastConfig("Por favor, selecione como vai pagar, Cartão ou Pix");
                tostClienteVazio.Position = Acr.UserDialogs.ToastPosition.Top;
                tostClienteVazio.SetDuration(5000);
                tostClienteVazio.SetBackgroundColor(System.Drawing.Color.FromName("Blue"));
                Acr.UserDialogs.UserDialogs.Instance.Toast(tostClienteVazio);
            }
            else
            {
                // For card payments all five holder fields must be non-empty, otherwise the holder
                // panel is toggled so the user can fill it in; the Pix path skips this check.
                if (COM_CARTAO && (string.IsNullOrEmpty(TITULAR_CEP) || string.IsNullOrEmpty(TITULAR_CPF) || string.IsNullOrEmpty(TITULAR_NOME)
                    || string.IsNullOrEmpty(TITULAR_NUMERO) || string.IsNullOrEmpty(TITULAR_RUA)))
                {
                    ToastConfig tostClienteVazio = new ToastConfig("Por favor, preencha os dados do Titular do Cartão");
                    tostClienteVazio.Position = Acr.UserDialogs.ToastPosition.Top;
                    tostClienteVazio.SetDuration(5000);
                    tostClienteVazio.SetBackgroundColor(System.Drawing.Color.FromName("Blue"));
                    Acr.UserDialogs.UserDialogs.Instance.Toast(tostClienteVazio);
                    // MostraFormularioTitularCartaoCommand toggles by current height, so it opens
                    // the panel only if it is currently collapsed.
                    await MostraFormularioTitularCartaoCommand();
                }
                else
                {
                    bool RESPOSTA_AVISO = false;
                    // Resellers paying by card get extra test-card instructions; everyone else
                    // gets only the reminder to come back and tap "Verificar".
                    if (App.AUTORIZADO.SOU_REVENDA && COM_CARTAO)
                    {
                        RESPOSTA_AVISO = await Application.Current.MainPage.DisplayAlert("Aviso!", "Após fazer o pagamento, feche o navegador, e volte aqui."
                        + "\r\nToque no botão 'Verificar' para verificar Vencimento da Licença.\r\n\r\nPara pagamento em Cartão no modo teste use este Cartão."
                        + "\r\n5031 4332 1540 6351\r\nNo nome digite: APRO\r\nNa validade: 11/25\r\nNo CVV: 123\r\n ", "Continuar", "Cancelar").ConfigureAwait(true);
                    }
                    else
                    {
                        RESPOSTA_AVISO = await Application.Current.MainPage.DisplayAlert("Aviso!", "Após fazer o pagamento, feche o navegador, e volte aqui."
                        + "\r\nToque no botão 'Verificar' para verificar Vencimento da Licença.", "Continuar", "Cancelar").ConfigureAwait(true);
                    }
                    // Cancelling the warning clears both payment choices in the else branch, so
                    // the user has to select a method again.
                    if (RESPOSTA_AVISO)
                    {
                        if (COM_PIX)
                        {
                            // Extra notice for Pix only; it has just an Ok button, so it cannot
                            // cancel the flow.
                            await Application.Current.MainPage.DisplayAlert("PIX", "Não AGENDE Pagamento PIX"
                                + "\r\nVocê tem 15 min para pagar.", "Ok").ConfigureAwait(true);

                        }
                        IsBusy = true;
                        LoadingMessage = "Pagamento";
                        await Task.Delay(App.DelayIsBusy);

                        // Time from the repository, not DateTime.Now, anchors the link's expiry
                        // window below.
                        DateTime HORA_LOCAL = await new AtualizandoRepository().PegaHoraLocal();

                        MP_PREFERENCES MP_PREFERENCES = new MP_PREFERENCES();
                        MP_PREFERENCES.items = new System.Collections.Generic.List<Item>();
                        Item ITEM_MP = new Item();
                        Payer PAYER_MP = new Payer();
                        Phone PHONE_MP = new Phone();
                        Identification ID_MP = new Identification();
                        PaymentMethods PAYMENTMETHODS_MP = new PaymentMethods();
                        Address ADDRESS_MP = new Address();
                        ExcludedPaymentType EXCLUDED_MP = new ExcludedPaymentType();
                        System.Collections.Generic.List<ExcludedPaymentType> LISTA_EXCLUDED_MP = new System.Collections.Generic.List<ExcludedPaymentType>();

                        // "ticket" is excluded in every case. The second exclusion depends on the
                        // method: Pix hides "credit_card" and card hides "bank_transfer", leaving
                        // only the chosen kind in the checkout.
                        EXCLUDED_MP.id = "ticket";
                        LISTA_EXCLUDED_MP.Add(EXCLUDED_MP);

                        if (COM_PIX)
                        {
                            ExcludedPaymentType NOVO_MP = new ExcludedPaymentType();
                            NOVO_MP.id = "credit_card";
                            LISTA_EXCLUDED_MP.Add(NOVO_MP);
                        }
                        else if (COM_CARTAO)
                        {
                            ExcludedPaymentType NOVO_MP = new ExcludedPaymentType();
                            NOVO_MP.id = "bank_transfer";
                            LISTA_EXCLUDED_MP.Add(NOVO_MP);
                        }

                        // Card payments are limited to a single installment.
                        PAYMENTMETHODS_MP.installments = 1;
                        PAYMENTMETHODS_MP.excluded_payment_types = LISTA_EXCLUDED_MP;
                        MP_PREFERENCES.payment_methods = PAYMENTMETHODS_MP;

                        MP_PREFERENCES.marketplace_fee = default(decimal);
                        MP_PREFERENCES.notification_url = "https://cobranca.example/api/webhooks/incoming/genericjson/a?code=YOUR_WEBHOOK_CODE";
                        // Joins the device serial, a fixed product tag and the month count with
                        // "|"; for 3 months the reference ends in "|3". This ties the payment to a
                        // device and a period.
                        MP_PREFERENCES.external_reference = App.AUTORIZADO.SERIAL_APARELHO + "|IPARK|" + QTE_MESES;
                        // With expires set, the link is valid from HORA_LOCAL to 30 minutes later,
                        // both written in ISO-8601 with the local UTC offset from "zzz".
                        // binary_mode asks the service for an approved or rejected outcome without
                        // a pending state.
                        MP_PREFERENCES.expires = true;
                        MP_PREFERENCES.binary_mode = true;
                        MP_PREFERENCES.expiration_date_from = HORA_LOCAL.ToString("yyyy-MM-ddTHH:mm:sszzz");
                        MP_PREFERENCES.expiration_date_to = HORA_LOCAL.AddMinutes(30).ToString("yyyy-MM-ddTHH:mm:sszzz");

                        MP_PREFERENCES.statement_descriptor = "Mensalidade de software iPark lordaFen";

                        // A single item with quantity 1 carries the whole price, so the amount
                        // charged equals TOTAL_PEDIDO in BRL.
                        ITEM_MP.title = "Mensalidade do aplicativo lordaFen iPark";
                        ITEM_MP.quantity = 1;
                        ITEM_MP.currency_id = "BRL";
                        ITEM_MP.unit_price = TOTAL_PEDIDO;
                        MP_PREFERENCES.items.Add(ITEM_MP);

                        // Expects a non-null contact email on App.CLIENTERPS; surrounding spaces
                        // are trimmed.
                        PAYER_MP.email = App.CLIENTERPS.EMAIL_CONTATO.Trim();

                        // The payer name comes from the card holder when paying by card, otherwise
                        // from the store name. Splitting with a limit of 2 keeps everything after
                        // the first space as the last name: "Maria da Silva" gives first "Maria"
                        // and last "da Silva", and a single word sets only first_name.
                        if (COM_CARTAO && !string.IsNullOrEmpty(TITULAR_NOME))
                        {
                            var names = TITULAR_NOME.Split(new char[] { ' ' }, 2);
                            int name_parts = names.Length;
                            try
                            {
                                if (name_parts > 0) PAYER_MP.first_name = names[0];
                                if (name_parts > 1) PAYER_MP.last_name = names[1];
                            }
                            catch
                            { }
                        }
                        else
                        {
                            var names = App.AUTORIZADO.NOME_LOJA.Split(new char[] { ' ' }, 2);
                            int name_parts = names.Length;
                            try
                            {
                                if (name_parts > 0) PAYER_MP.first_name = names[0];
                                if (name_parts > 1) PAYER_MP.last_name = names[1];
                            }
                            catch
                            { }
                        }
                        // Payer history dates are fixed offsets from the device clock: created two
                        // years ago, registered one year ago, last purchase one month ago, all in
                        // the same ISO-8601 format.
                        PAYER_MP.date_created = DateTime.Now.AddYears(-2).ToString("yyyy-MM-ddTHH:mm:sszzz");
                        PAYER_MP.registration_date = DateTime.Now.AddYears(-1).ToString("yyyy-MM-ddTHH:mm:sszzz");
                        PAYER_MP.last_purchase = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-ddTHH:mm:sszzz");
                        PAYER_MP.is_first_purchase_online = false;
                        PAYER_MP.is_prime_user = true;

                        // The CPF is sent only for card payments; Pix payers get an empty number
                        // under the same type.
                        ID_MP.identification_type = "CPF";
                        if (COM_CARTAO && !string.IsNullOrEmpty(TITULAR_CPF))
                        {
                            ID_MP.identification_number = TITULAR_CPF;
                        }
                        else
                            ID_MP.identification_number = "";
                        PAYER_MP.identification = ID_MP;

                        // Expects CELULAR to start with a two-digit area code: "11987654321"
                        // splits into "11" and "987654321". A value shorter than two characters
                        // would make Substring throw.
                        PHONE_MP.area_code = App.CLIENTERPS.CELULAR.Substring(0, 2);
                        PHONE_MP.number = App.CLIENTERPS.CELULAR.Substring(2, App.CLIENTERPS.CELULAR.Length - 2);
                        PAYER_MP.phone = PHONE_MP;

                        // Like the CPF, the address fields are filled only for card payments with
                        // non-empty values and are otherwise sent as empty strings.
                        if (COM_CARTAO && !string.IsNullOrEmpty(TITULAR_CEP))
                        {
                            ADDRESS_MP.zip_code = TITULAR_CEP;
                        }
                        else
                            ADDRESS_MP.zip_code = "";
                        if (COM_CARTAO && !string.IsNullOrEmpty(TITULAR_RUA))
                        {
                            ADDRESS_MP.street_name = TITULAR_RUA;
                        }
                        else
                            ADDRESS_MP.street_name = "";
                        if (COM_CARTAO && !string.IsNullOrEmpty(TITULAR_NUMERO))
                        {
                            ADDRESS_MP.street_number = TITULAR_NUMERO;
                        }
                        else
                            ADDRESS_MP.street_number = "";

                        PAYER_MP.address = ADDRESS_MP;

                        MP_PREFERENCES.payer = PAYER_MP;
                        // MP_EnviaPedido sends the preference. The reply counts as success when
                        // its notification_url is non-empty, and init_point is the checkout link
                        // that is opened.
                        MP_RESPOSTA = await new HelpersMercadopago().MP_EnviaPedido(MP_PREFERENCES);

                        if (!string.IsNullOrEmpty(MP_RESPOSTA.notification_url))
                        {
                            IsBusy = true;
                            LoadingMessage = "Aguarde";
                            await Task.Delay(App.DelayIsBusy);
                            IsBusy = false;
                            // Not awaited, so the method goes on to clear IsBusy while the
                            // preferred system browser opens.
                            Browser.OpenAsync(MP_RESPOSTA.init_point, BrowserLaunchMode.SystemPreferred);
                        }
                        else
                        {
                            // An empty notification_url in the reply is treated as a failure to
                            // create the payment link.
                            ToastConfig tostClienteVazio = new ToastConfig("Ops... Ocorreu erro na geração do Link de Pagamento,\r\naguarde um instante e tente novamente.");
                            tostClienteVazio.Position = Acr.UserDialogs.ToastPosition.Top;
                            tostClienteVazio.SetDuration(4000);
                            tostClienteVazio.SetBackgroundColor(System.Drawing.Color.FromName("Purple"));
                            Acr.UserDialogs.UserDialogs.Instance.Toast(tostClienteVazio);
                        }
                        // Clears the busy overlay after both the success and the failure branch.
                        IsBusy = false;
                    }
                    else
                    {
                        COM_CARTAO = false;
                        COM_PIX = false;
                    }
                }
            }
        }

        /// <summary>
        /// Choosing card clears Pix and toggles the card-holder panel; assigning false has no side
        /// effect. The toggle runs on every assignment of true, and its task is not awaited.
        /// </summary>
        public bool COM_CARTAO
        {
            get
            {
                return _cartao;
            }
            set
            {
                SetProperty(ref _cartao, value);
                if (value == true)
                {
                    COM_PIX = false;
                    MostraFormularioTitularCartaoCommand();
                }
            }
        }

        /// <summary>
        /// Choosing Pix clears card. COM_CARTAO's setter reacts only to true, so this assignment
        /// does not cascade back into COM_PIX.
        /// </summary>
        public bool COM_PIX
        {
            get
            {
                return _pix;
            }
            set
            {
                SetProperty(ref _pix, value);
                if (value == true)
                {
                    COM_CARTAO = false;
                }
            }
        }

        /// <summary>
        /// Toggles the thank-you panel. When its height is zero it grows to the display height over
        /// 500 ms, with frames every 32 ms; otherwise it shrinks back to zero. Exceptions are
        /// caught and discarded.
        /// </summary>
        async Task Mostra_Agradecimento()
        {
            try
            {
                DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;
                double TELA = displayInfo.Height;

                if (ESTE_PANCAKE.Height == 0)
                {
                    Action<double> callback = input => ESTE_PANCAKE.HeightRequest = input;
                    double startHeight = 0;
                    double endHeight = TELA * 1;
                    uint rate = 32;
                    uint length = 500;
                    Easing easing = Easing.CubicOut;
                    ESTE_PANCAKE.Animate("anim", callback, startHeight, endHeight, rate, length, easing);
                }
                else
                {
                    Action<double> callback = input => ESTE_PANCAKE.HeightRequest = input;
                    double startHeight = TELA * 1;
                    double endHeight = 0;
                    uint rate = 32;
                    uint length = 500;
                    Easing easing = Easing.SinOut;
                    ESTE_PANCAKE.Animate("anim", callback, startHeight, endHeight, rate, length, easing);
                }

                await Task.Delay(100);

            }
            catch (Exception erro)
            {
                erro.ToString();
            }



        }

        /// <summary>
        /// Collapses the thank-you panel from full display height to zero, then pops the modal page
        /// without waiting for the 500 ms animation. IsBusy is set here and not cleared in this
        /// method.
        /// </summary>
        async Task ExecutarFecharAgradecimentoCommand()
        {
            IsBusy = true;
            LoadingMessage = "Obrigado";
            await Task.Delay(App.DelayIsBusy);
            DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;
            double TELA = displayInfo.Height;

            Action<double> callback = input => ESTE_PANCAKE.HeightRequest = input;
            double startHeight = TELA * 1;
            double endHeight = 0;
            uint rate = 32;
            uint length = 500;
            Easing easing = Easing.SinOut;
            ESTE_PANCAKE.Animate("anim", callback, startHeight, endHeight, rate, length, easing);
            VoltarInicio();

        }

        /// <summary>
        /// Clears the five holder fields in memory only; the values saved in Preferences stay until
        /// the next successful confirm.
        /// </summary>
        async Task ExecuteTitularLimparCommand()
        {
            await Task.Delay(1);
            TITULAR_CPF = string.Empty;
            TITULAR_CEP = string.Empty;
            TITULAR_NOME = string.Empty;
            TITULAR_RUA = string.Empty;
            TITULAR_NUMERO = string.Empty;
        }

        /// <summary>
        /// Validates the holder form in order: every field non-empty, then a name with at least two
        /// parts, then a valid CPF or CNPJ. Only when all checks pass are the values saved, the
        /// panel closed and the user told to continue.
        /// </summary>
        async Task ExecuteTitularConfirmarCommand()
        {
            await Task.Delay(1);
            // Every flag is recomputed from emptiness, so all empty fields are marked red at once
            // rather than only the first.
            TITULAR_CPF_HasError = string.IsNullOrEmpty(TITULAR_CPF);
            TITULAR_NOME_HasError = string.IsNullOrEmpty(TITULAR_NOME);
            TITULAR_CEP_HasError = string.IsNullOrEmpty(TITULAR_CEP);
            TITULAR_RUA_HasError = string.IsNullOrEmpty(TITULAR_RUA);
            TITULAR_NUMERO_HasError = string.IsNullOrEmpty(TITULAR_NUMERO);

            if (TITULAR_CPF_HasError || TITULAR_NOME_HasError || TITULAR_CEP_HasError || TITULAR_RUA_HasError || TITULAR_NUMERO_HasError)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Faltam dados", "Favor preencher campos em Vermelho.", "Ok").ConfigureAwait(true);
            }
            else
            {
                var names = TITULAR_NOME.Split(new char[] { ' ' }, 2);
                int name_parts = names.Length;
                // "Maria" alone yields one part and is rejected, while "Maria Silva" yields two.
                if (name_parts < 2)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Faltam dados", "Favor preencher seu Nome com Nome e SOBRENOME.", "Ok").ConfigureAwait(true);
                    TITULAR_NOME_HasError = true;
                }
                else
                {
                    // An invalid CPF/CNPJ only raises the field's error flag; no alert is shown.
                    if (!Valida.valida_CPF_CNPJ(TITULAR_CPF))
                    {
                        TITULAR_CPF_HasError = true;
                    }
                    else
                    {
                        // These saved values are what the constructor reads back the next time
                        // this view model is created.
                        Preferences.Set("TITULAR_CEP", TITULAR_CEP);
                        Preferences.Set("TITULAR_CPF", TITULAR_CPF);
                        Preferences.Set("TITULAR_NOME", TITULAR_NOME);
                        Preferences.Set("TITULAR_NUMERO", TITULAR_NUMERO);
                        Preferences.Set("TITULAR_RUA", TITULAR_RUA);
                        await FechaFormularioTitularCartaoCommand();
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Continuar", "Leias as informações e use o botão 'Fazer Pagamento'.", "Ok").ConfigureAwait(true);
                    }
                }
            }
        }

        /// <summary>
        /// Same toggle as Mostra_Agradecimento, applied to the card-holder panel: it opens when
        /// collapsed and closes when open, so two calls return it to its starting state.
        /// </summary>
        async Task MostraFormularioTitularCartaoCommand()
        {
            try
            {
                DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;
                double TELA = displayInfo.Height;

                if (PANCAKE_DADOS_CARTAO.Height == 0)
                {
                    Action<double> callback = input => PANCAKE_DADOS_CARTAO.HeightRequest = input;
                    double startHeight = 0;
                    double endHeight = TELA * 1;
                    uint rate = 32;
                    uint length = 500;
                    Easing easing = Easing.CubicOut;
                    PANCAKE_DADOS_CARTAO.Animate("anim", callback, startHeight, endHeight, rate, length, easing);
                }
                else
                {
                    Action<double> callback = input => PANCAKE_DADOS_CARTAO.HeightRequest = input;
                    double startHeight = TELA * 1;
                    double endHeight = 0;
                    uint rate = 32;
                    uint length = 500;
                    Easing easing = Easing.SinOut;
                    PANCAKE_DADOS_CARTAO.Animate("anim", callback, startHeight, endHeight, rate, length, easing);
                }

                await Task.Delay(100);

            }
            catch (Exception erro)
            {
                erro.ToString();
            }



        }

        /// <summary>
        /// Waits App.DelayIsBusy, then always animates the card-holder panel from full display
        /// height down to zero, whether or not it was open.
        /// </summary>
        async Task FechaFormularioTitularCartaoCommand()
        {
            await Task.Delay(App.DelayIsBusy);
            DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;
            double TELA = displayInfo.Height;

            Action<double> callback = input => PANCAKE_DADOS_CARTAO.HeightRequest = input;
            double startHeight = TELA * 1;
            double endHeight = 0;
            uint rate = 32;
            uint length = 500;
            Easing easing = Easing.SinOut;
            PANCAKE_DADOS_CARTAO.Animate("anim", callback, startHeight, endHeight, rate, length, easing);
        }
    }
}
