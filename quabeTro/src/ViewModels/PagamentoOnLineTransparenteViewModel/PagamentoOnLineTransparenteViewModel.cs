/*
 * Drives a modal screen where the user buys 1 to 12 months of license by credit card or PIX. The
 * constructor restores payer data and, if saving is on, an encrypted card from Preferences.
 * PegaMensalidades then loads the price table and checks the current license, keeping its expiry
 * in DATA_VALIDADE_ORIGINAL. Month selection fills TOTAL_PEDIDO. ExecutarConfirmarPagamentoCommand
 * validates inputs in a fixed order, builds a charge, sends it through OrendaPayRepository and, on
 * an accepted response, polls the license record until its expiry moves past that baseline. The
 * COM_CARTAO and COM_PIX setters keep the two methods exclusive, and ABORTAR_ESPERA_PIX, set by
 * cancel or back, ends the polling.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Acr.UserDialogs;
using quabeTro.ModelsOrendapay;
using quabeTro.Services.AtualizandoServidor;
using quabeTro.Services.Autorizado;
using quabeTro.Services.OrendaPay;
using quabeTro.Utils;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.ViewModels.PagamentoOnLineTransparenteViewModel
{
    /// <summary>
    /// View model for the payment page. IsBusy, LoadingMessage, the TITULAR_* fields with their
    /// _HasError flags, the commands and the two animated panels are inherited from
    /// BasePagamentoOnLineTransparenteViewModel.
    /// </summary>
    internal class PagamentoOnLineTransparenteViewModel : BasePagamentoOnLineTransparenteViewModel
    {
        /// <summary>
        /// Amount of the chosen plan. ExecutarMesSelecionadoCommand sets it from PRECO_MENSALIDADE,
        /// or to 0 when no valid month count is chosen, and it is sent as the charge value.
        /// </summary>
        decimal TOTAL_PEDIDO;

        /// <summary>
        /// Stop flag for Verifica_Pagou_Mensalidade. Cancel and VoltarInicio set it true so the
        /// polling loop returns "cancelado" on its next pass, and the payment flow sets it back to
        /// false after a result is handled.
        /// </summary>
        public bool ABORTAR_ESPERA_PIX;
        /// <summary>
        /// Last pix_chave returned by the gateway, kept after it is copied to the clipboard.
        /// </summary>
        public string CODIGO_CHAVE_PIX = "";

        /// <summary>
        /// Price table from GetPrecos. Its M01 to M12 values feed both the twelve month labels and
        /// TOTAL_PEDIDO.
        /// </summary>
        ModelsRelatorios.TAB_PRECOS PRECO_MENSALIDADE = new ModelsRelatorios.TAB_PRECOS();

        /// <summary>
        /// License expiry read by ExecutarVerificarLicencaCommand. Polling treats any later
        /// DATA_VALIDADE on the server as proof that the payment was credited, so this baseline has
        /// to be read before a payment is sent.
        /// </summary>
        DateTime DATA_VALIDADE_ORIGINAL = DateTime.Now;
        /// <summary>
        /// Charge code from the last gateway response that carried one. When it is non-empty,
        /// cancelling asks the repository to reverse that charge.
        /// </summary>
        string MP_IDPAGAMENTO = "";

        /// <summary>
        /// Backing fields of COM_CARTAO and COM_PIX. They are written only through SetProperty in
        /// those setters.
        /// </summary>
        bool _cartao, _pix;

        /// <summary>
        /// Last response from ORENDA_EnviaPedido, replaced on each payment attempt.
        /// </summary>
        ModelsOrendapay.RetornoCobranca result_debug = new ModelsOrendapay.RetornoCobranca();

        /// <summary>
        /// Wires the commands, restores saved payer and card data, and starts loading prices. Every
        /// payer field that comes back empty gets its _HasError flag set, so the form shows it as
        /// missing.
        /// </summary>
        public PagamentoOnLineTransparenteViewModel(INavigation navigation)
        {

            _navigation = navigation;

            ConfirmarPagamentoCommand = new Command(async () => await ExecutarConfirmarPagamentoCommand());
            FecharAgradecimentoCommand = new Command(async () => await ExecutarFecharAgradecimentoCommand());
            CancelarPagamentoCommand = new Command(async () => await ExecutarCancelarPagamentoCommand());

            PagadorLimparCommand = new Command(async () => await ExecuteTitularLimparCommand());
            PagadorConfirmarCommand = new Command(async () => await ExecuteTitularConfirmarCommand());
            FechaFormularioPagador = new Command(async () => await FechaFormularioPagadorCommand());

            LimpaCartaoCommand = new Command(() => { ExecuteLimpaCartaoCommandCommand(); });
            MesSelecionadoCommand = new Command(async () => await ExecutarMesSelecionadoCommand());

            _orendaPayRepository = new OrendaPayRepository();


            // The pay button starts disabled. Only the COM_CARTAO and COM_PIX setters turn it on,
            // once a payment method is picked.
            HABILITA_BOTAO_PAGAR = false;
            HABILITA_MOSTRAR_OPCOES_PAGTO = true;
            HABILITA_MOSTRAR_QRCODE = false;

            // Payer data saved by earlier confirmations or payments. A missing key yields "".
            this.TITULAR_CPF = Preferences.Get("TITULAR_CPF", "");
            this.TITULAR_NOME = Preferences.Get("TITULAR_NOME", "");
            this.TITULAR_NUMERO = Preferences.Get("TITULAR_NUMERO", "");
            this.TITULAR_RUA = Preferences.Get("TITULAR_RUA", "");
            this.TITULAR_CEP = Preferences.Get("TITULAR_CEP", "");
            this.TITULAR_CIDADE = Preferences.Get("TITULAR_CIDADE", "");
            this.TITULAR_ESTADO = Preferences.Get("TITULAR_ESTADO", "");

            this.SALVAR_DADOS_CARTAO = Preferences.Get("SALVAR_DADOS_CARTAO", false);


            TEXTO_BOTAO_PAGAMENTO = "Fazer Pagamento p/ OrendaPay";

            // IsNullOrEmpty also catches null, which is replaced by "" so the later string checks
            // always get a string.
            if (string.IsNullOrEmpty(this.TITULAR_CPF))
            {
                this.TITULAR_CPF = "";
                this.TITULAR_CPF_HasError = true;
            }
            if (string.IsNullOrEmpty(this.TITULAR_NOME))
            {
                this.TITULAR_NOME = "";
                this.TITULAR_NOME_HasError = true;
            }
            if (string.IsNullOrEmpty(this.TITULAR_NUMERO))
            {
                this.TITULAR_NUMERO = "";
                this.TITULAR_NUMERO_HasError = true;
            }
            if (string.IsNullOrEmpty(this.TITULAR_RUA))
            {
                this.TITULAR_RUA = "";
                this.TITULAR_RUA_HasError = true;
            }
            if (string.IsNullOrEmpty(this.TITULAR_CEP))
            {
                this.TITULAR_CEP = "";
                this.TITULAR_CEP_HasError = true;
            }
            if (string.IsNullOrEmpty(this.TITULAR_CIDADE))
            {
                this.TITULAR_CIDADE = "";
                this.TITULAR_CIDADE_HasError = true;
            }
            if (string.IsNullOrEmpty(this.TITULAR_ESTADO))
            {
                this.TITULAR_ESTADO = "";
                this.TITULAR_ESTADO_HasError = true;
            }

            PIX_SELECIONADO = false;
            CARTAO_SELECIONADO = false;
            CADASTRO_HABILITADO = false;
            HABILITA_CEP = true;

            AGUARDANDO_PIX = false;

            IMAGEM_BANDEIRA = "";

            MP_IDPAGAMENTO = "";

            CODIGO_QRCODE_PIX = "";

            // With saving on, card number and expiry were stored encrypted by Class_Crypt and are
            // decrypted here; an empty result flags the field. The CVV is never read back, so its
            // flag is set and the user has to type it again.
            if (SALVAR_DADOS_CARTAO)
            {
                string texto = Preferences.Get("TITULAR_NUMERO_CARTAO", "");
                this.TITULAR_NUMERO_CARTAO = Class_Crypt.Decrypt(texto);
                if (string.IsNullOrEmpty(this.TITULAR_NUMERO_CARTAO))
                {
                    TITULAR_NUMERO_CARTAO_HasError = true;
                }

                texto = Preferences.Get("TITULAR_VALIDADE_CARTAO", "");
                texto = Class_Crypt.Decrypt(texto);
                this.TITULAR_VALIDADE_CARTAO = texto;
                if (string.IsNullOrEmpty(this.TITULAR_VALIDADE_CARTAO))
                {
                    TITULAR_VALIDADE_CARTAO_HasError = true;
                }

                TITULAR_CVV_CARTAO_HasError = true;
            }
            else
            {
                // Without saving, all three card fields start empty and flagged.
                this.TITULAR_NUMERO_CARTAO = "";
                this.TITULAR_NUMERO_CARTAO_HasError = true;
                this.TITULAR_VALIDADE_CARTAO = "";
                this.TITULAR_VALIDADE_CARTAO_HasError = true;
                this.TITULAR_CVV_CARTAO = "";
                this.TITULAR_CVV_CARTAO_HasError = true;
            }

            // Loads prices and then checks the license. The call is not awaited, so the
            // constructor returns while it is still running.
            PegaMensalidades();
        }

        /// <summary>
        /// Clears only the card number; expiry and CVV keep their values.
        /// </summary>
        void ExecuteLimpaCartaoCommandCommand()
        {
            TITULAR_NUMERO_CARTAO = "";
        }


        /// <summary>
        /// Leaves the payment screen. When card saving is on, the current card number and expiry
        /// are first written back encrypted and the stored CVV is blanked.
        /// </summary>
        async Task ExecutarCancelarPagamentoCommand()
        {
            if (this.SALVAR_DADOS_CARTAO)
            {
                string texto = Class_Crypt.Encrypt(TITULAR_NUMERO_CARTAO);
                Preferences.Set("TITULAR_NUMERO_CARTAO", texto);

                texto = Class_Crypt.Encrypt(TITULAR_VALIDADE_CARTAO);
                Preferences.Set("TITULAR_VALIDADE_CARTAO", texto);

                Preferences.Set("TITULAR_CVV_CARTAO", "");
            }

            IsBusy = true;
            LoadingMessage = "Cancelando...";
            await Task.Delay(App.DelayIsBusy);

            // Setting the flag before the reversal call makes any running
            // Verifica_Pagou_Mensalidade loop return "cancelado" at its next check instead of
            // waiting for the license to change.
            ABORTAR_ESPERA_PIX = true;

            ModelsOrendapay.TAB_RETORNO_ESTORNO ESTORNO = new ModelsOrendapay.TAB_RETORNO_ESTORNO();
            // MP_IDPAGAMENTO is filled only after the gateway returned a charge code. A screen
            // closed before any charge skips the reversal.
            if (!string.IsNullOrEmpty(MP_IDPAGAMENTO))
            {
                await _orendaPayRepository.ORENDA_Estornar(MP_IDPAGAMENTO);
            }

            IsBusy = false;
            VoltarInicio();
        }

        /// <summary>
        /// Shared exit used by cancel and by closing the thank-you panel. It stops polling, then
        /// pops the modal page without awaiting it.
        /// </summary>
        void VoltarInicio()
        {
            ABORTAR_ESPERA_PIX = true;

            _navigation.PopModalAsync();
        }


        /// <summary>
        /// Fetches the "INFSE" price table and builds the twelve selector labels, each the month
        /// count followed by the price. The price is appended with decimal.ToString(), so its
        /// decimal separator follows the device culture.
        /// </summary>
        async Task PegaMensalidades()
        {
            IsBusy = true;
            LoadingMessage = "Aguarde";
            await Task.Delay(App.DelayIsBusy);

            PRECO_MENSALIDADE = await new AtualizandoRepository().GetPrecos("INFSE");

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

            // Starts the license check once prices are in. The call is not awaited, so IsBusy goes
            // false right away and the check shows its alert on its own.
            ExecutarVerificarLicencaCommand();

            IsBusy = false;
        }


        /// <summary>
        /// Refreshes App.AUTORIZADO from the server by device serial and keeps its expiry as the
        /// polling baseline. It then sets BLOQUEADO_PAGAMENTO and MOSTRA_LICENCA from the whole
        /// days elapsed since that expiry.
        /// </summary>
        async Task ExecutarVerificarLicencaCommand()
        {
            Models.TAB_AUTORIZADO res2 = await new AutorizadoRepository().GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false);

            App.AUTORIZADO = res2;

            DATA_VALIDADE_ORIGINAL = res2.DATA_VALIDADE;

            DateTime DATA_ATUAL = DateTime.Now;
            // Positive values mean DATA_VALIDADE is already past. The int cast truncates toward
            // zero, so any gap under one day either way counts as 0. For example, expiry 10 days
            // and 3 hours ago gives 10.125 and then 10, while expiry 20 hours ahead gives about
            // -0.83 and then 0.
            TimeSpan Intervalo = DATA_ATUAL - App.AUTORIZADO.DATA_VALIDADE;
            int DIAS_DESDE_VALIDADE = (int)Intervalo.TotalDays;

            MOSTRA_LICENCA = "Validade até: " + App.AUTORIZADO.DATA_VALIDADE.ToShortDateString();

            // Six or more whole days past expiry marks the license as blocked for payment and
            // shows how many days have passed.
            if(DIAS_DESDE_VALIDADE > 5)
            {
                App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
                MOSTRA_LICENCA = "Bloqueado, licença Vencida a " + DIAS_DESDE_VALIDADE.ToString() + " dias";

                await Application.Current.MainPage.DisplayAlert("Aviso", "Sua licença venceu. Considere renovar a mensalidade.", "Ok").ConfigureAwait(true);
            }
            else if(DIAS_DESDE_VALIDADE >= 0)
            {
                // From 0 to 5 days the license stays unblocked. A value of 0 gets the "today"
                // text, and 1 to 5 show the day count.
                if(DIAS_DESDE_VALIDADE == 0)
                {
                    App.AUTORIZADO.BLOQUEADO_PAGAMENTO = false;
                    MOSTRA_LICENCA = "Licença Vence Hoje";
                }
                else
                {
                    App.AUTORIZADO.BLOQUEADO_PAGAMENTO = false;
                    MOSTRA_LICENCA = "Licença Vence em " + DIAS_DESDE_VALIDADE.ToString() + " dias";
                }

                await Application.Current.MainPage.DisplayAlert("Aviso", MOSTRA_LICENCA, "Ok").ConfigureAwait(true);
            }
            else
            { 
                // Negative values mean the expiry is still ahead. The license stays unblocked and
                // the expiry date is shown.
                App.AUTORIZADO.BLOQUEADO_PAGAMENTO = false;
                MOSTRA_LICENCA = "Licença válida até: " + App.AUTORIZADO.DATA_VALIDADE.ToShortDateString();

                await Application.Current.MainPage.DisplayAlert("Aviso", MOSTRA_LICENCA, "Ok").ConfigureAwait(true);
            }
        }


        /// <summary>
        /// Maps QTE_MESES to its label and price. For example, 3 selects TRES_MESES and
        /// PRECO_MENSALIDADE.M03. Any value outside 1 to 12, including 0, resets TOTAL_PEDIDO to 0
        /// and shows the selection prompt.
        /// </summary>
        async Task ExecutarMesSelecionadoCommand()
        {
            await Task.Delay(App.DelayIsBusy);

            switch (QTE_MESES)
            {
                case 1:
                    this.MOSTRA_TOTAL = "Selecionado: " + UM_MES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M01;
                    break;
                case 2:
                    this.MOSTRA_TOTAL = "Selecionado: " + DOIS_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M02;
                    break;
                case 3:
                    this.MOSTRA_TOTAL = "Selecionado: " + TRES_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M03;
                    break;
                case 4:
                    this.MOSTRA_TOTAL = "Selecionado: " + QUATRO_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M04;
                    break;
                case 5:
                    this.MOSTRA_TOTAL = "Selecionado: " + CINCO_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M05;
                    break;
                case 6:
                    this.MOSTRA_TOTAL = "Selecionado: " + SEIS_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M06;
                    break;
                case 7:
                    this.MOSTRA_TOTAL = "Selecionado: " + SETE_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M07;
                    break;
                case 8:
                    this.MOSTRA_TOTAL = "Selecionado: " + OITO_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M08;
                    break;
                case 9:
                    this.MOSTRA_TOTAL = "Selecionado: " + NOVE_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M09;
                    break;
                case 10:
                    this.MOSTRA_TOTAL = "Selecionado: " + DEZ_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M10;
                    break;
                case 11:
                    this.MOSTRA_TOTAL = "Selecionado: " + ONZE_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M11;
                    break;
                case 12:
                    this.MOSTRA_TOTAL = "Selecionado: " + DOZE_MESES;
                    TOTAL_PEDIDO = PRECO_MENSALIDADE.M12;
                    break;
                default:
                    this.MOSTRA_TOTAL = "Selecionar quantidade de Meses";
                    TOTAL_PEDIDO = 0;
                    break;
            }
        }


        /// <summary>
        /// Runs the whole payment: validation, persistence, confirmation dialogs, the gateway call
        /// and the wait for the license to be extended. Each failed check shows a toast and returns
        /// without contacting the gateway. Checks run in this order: months, method, a combined
        /// holder check for card, then CPF, name, CEP, number, street, city and state, then card
        /// number, expiry and CVV.
        /// </summary>
        async Task ExecutarConfirmarPagamentoCommand()
        {
            // 0 is the unselected state; ExecutarMesSelecionadoCommand also maps it to a total of
            // 0.
            if(QTE_MESES == 0)
            {
                var toastConfig = new ToastConfig("Por favor, selecione a quantidade de meses para o licenciamento");
                toastConfig.Position = ToastPosition.Bottom;
                toastConfig.SetDuration(3000);
                toastConfig.SetBackgroundColor(System.Drawing.Color.Purple);
                UserDialogs.Instance.Toast(toastConfig);

                return;
            }

            // The setters keep COM_PIX and COM_CARTAO exclusive, so at most one of them is true
            // here.
            if((!COM_PIX)&&(!COM_CARTAO))
            {
                var toastConfig = new ToastConfig("Por favor, selecione como vai pagar, Cartão ou Pix");
                toastConfig.Position = ToastPosition.Bottom;
                toastConfig.SetDuration(5000);
                toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                UserDialogs.Instance.Toast(toastConfig);

                return;
            }

            // For card payments, a missing CEP, CPF, name, number or street opens the payer panel
            // at once. City and state are checked further down for both methods.
            if(COM_CARTAO)
            {
                if( (string.IsNullOrEmpty(TITULAR_CEP)) || (string.IsNullOrEmpty(TITULAR_CPF)) || (string.IsNullOrEmpty(TITULAR_NOME)) || (string.IsNullOrEmpty(TITULAR_NUMERO)) || (string.IsNullOrEmpty(TITULAR_RUA)) )
                {
                    var toastConfig = new ToastConfig("Por favor, preencha os dados do Titular do Cartão");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.SetDuration(5000);
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                    UserDialogs.Instance.Toast(toastConfig);

                    // MostraFormularioPagadorCommand toggles the panel. It expands the panel when
                    // the rendered height is 0 and collapses it otherwise.
                    await MostraFormularioPagadorCommand();
                    return;
                }
            }

            // A CPF that is empty or was flagged blocks payment. ExecuteTitularConfirmarCommand
            // sets the flag when Valida.valida_CPF_CNPJ rejects the value.
            if((string.IsNullOrEmpty(TITULAR_CPF))||(TITULAR_CPF_HasError == true))
            {
                CADASTRO_HABILITADO = true;
                TITULAR_CPF_HasError = true;

                if(TITULAR_CPF_HasError== true)
                {
                    var toastConfig = new ToastConfig("Por favor, corrija o CPF do pagador");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.SetDuration(3000);
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                    UserDialogs.Instance.Toast(toastConfig);
                }
                else
                {
                    var toastConfig = new ToastConfig("Por favor, informe o CPF do pagador");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.SetDuration(3000);
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                    UserDialogs.Instance.Toast(toastConfig);
                }

                MostraFormularioPagadorCommand();

                return;
            }
            // Each field that passes has its error flag cleared before the next field is checked,
            // so the form's red markers follow the first missing field.
            TITULAR_CPF_HasError = false;
            if(string.IsNullOrEmpty(TITULAR_NOME))
            {
                CADASTRO_HABILITADO = true;
                TITULAR_NOME_HasError = true;

                var toastConfig = new ToastConfig("Por favor, informe o Nome do pagador");
                toastConfig.Position = ToastPosition.Bottom;
                toastConfig.SetDuration(3000);
                toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                UserDialogs.Instance.Toast(toastConfig);

                MostraFormularioPagadorCommand();

                return;
            }
            TITULAR_NOME_HasError = false;
            if (string.IsNullOrEmpty(TITULAR_CEP))
            {
                CADASTRO_HABILITADO = true;
                TITULAR_CEP_HasError = true;

                var toastConfig = new ToastConfig("Por favor, informe o CEP do pagador");
                toastConfig.Position = ToastPosition.Bottom;
                toastConfig.SetDuration(3000);
                toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                UserDialogs.Instance.Toast(toastConfig);

                MostraFormularioPagadorCommand();
                return;
            }
            TITULAR_CEP_HasError = false;
            if (string.IsNullOrEmpty(TITULAR_NUMERO))
            {
                CADASTRO_HABILITADO = true;
                TITULAR_NUMERO_HasError = true;

                var toastConfig = new ToastConfig("Por favor, informe o Número do Endereço do pagador");
                toastConfig.Position = ToastPosition.Bottom;
                toastConfig.SetDuration(3000);
                toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                UserDialogs.Instance.Toast(toastConfig);

                MostraFormularioPagadorCommand();

                return;
            }

            TITULAR_NUMERO_HasError = false;
            if (string.IsNullOrEmpty(TITULAR_RUA))
            {
                CADASTRO_HABILITADO = true;
                TITULAR_RUA_HasError = true;

                var toastConfig = new ToastConfig("Por favor, informe o Endereço do pagador");
                toastConfig.Position = ToastPosition.Bottom;
                toastConfig.SetDuration(3000);
                toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                UserDialogs.Instance.Toast(toastConfig);

                MostraFormularioPagadorCommand();
                return;
            }

            TITULAR_RUA_HasError = false;
            if (string.IsNullOrEmpty(TITULAR_CIDADE))
            {
                CADASTRO_HABILITADO = true;
                TITULAR_CIDADE_HasError = true;

                var toastConfig = new ToastConfig("Por favor, informe a Cidade do pagador");
                toastConfig.Position = ToastPosition.Bottom;
                toastConfig.SetDuration(3000);
                toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                UserDialogs.Instance.Toast(toastConfig);

                MostraFormularioPagadorCommand();

                return;
            }

            TITULAR_CIDADE_HasError = false;
            if (string.IsNullOrEmpty(TITULAR_ESTADO))
            {
                CADASTRO_HABILITADO = true;
                TITULAR_ESTADO_HasError = true;

                var toastConfig = new ToastConfig("Por favor, informe o Estado (UF) do pagador");
                toastConfig.Position = ToastPosition.Bottom;
                toastConfig.SetDuration(3000);
                toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                UserDialogs.Instance.Toast(toastConfig);

                MostraFormularioPagadorCommand();

                return;
            }
            TITULAR_ESTADO_HasError = false;

            // All seven payer fields are non-empty at this point. They are saved before the card
            // checks, so they persist even if card validation fails.
            Preferences.Set("TITULAR_CPF", TITULAR_CPF);
            Preferences.Set("TITULAR_NOME", TITULAR_NOME);
            Preferences.Set("TITULAR_NUMERO", TITULAR_NUMERO);
            Preferences.Set("TITULAR_RUA", TITULAR_RUA);
            Preferences.Set("TITULAR_CEP", TITULAR_CEP);
            Preferences.Set("TITULAR_CIDADE", TITULAR_CIDADE);
            Preferences.Set("TITULAR_ESTADO", TITULAR_ESTADO);

            if (COM_CARTAO)
            {
                // Card details are checked only for the card method; a PIX charge skips this
                // block.
                if (string.IsNullOrEmpty(TITULAR_NUMERO_CARTAO))
                {
                    TITULAR_NUMERO_CARTAO_HasError = true;

                    var toastConfig = new ToastConfig("Por favor, preencha o número do Cartão");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.SetDuration(3000);
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                    UserDialogs.Instance.Toast(toastConfig);

                    return;
                }
                TITULAR_NUMERO_CARTAO_HasError = false;
                // Expiry is typed as four digits without the slash, two for the month and two for
                // the year, for example "0426". Empty input or any other length is rejected.
                if ((string.IsNullOrEmpty(TITULAR_VALIDADE_CARTAO))||(TITULAR_VALIDADE_CARTAO.Length != 4))
                {
                    TITULAR_VALIDADE_CARTAO_HasError = true;

                    var toastConfig = new ToastConfig("Por favor, preencha a data de validade do Cartão (ex: 04/26)");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.SetDuration(3000);
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                    UserDialogs.Instance.Toast(toastConfig);

                    return;
                }

                try
                {
                    string novo_tit_validade = TITULAR_VALIDADE_CARTAO.Substring(0, 2) + "/" + TITULAR_VALIDADE_CARTAO.Substring(2, 2);
                    TITULAR_VALIDADE_CARTAO_HasError = false;
                }
                catch
                {
                    TITULAR_VALIDADE_CARTAO_HasError = true;

                    var toastConfig = new ToastConfig("Por favor, preencha a data de validade do Cartão (ex: 04/26)");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.SetDuration(3000);
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                    UserDialogs.Instance.Toast(toastConfig);

                    return;
                }

                if (TITULAR_VALIDADE_CARTAO_HasError)
                { 
                    return; 
                }

                // The CVV is only checked for being non-empty.
                if (string.IsNullOrEmpty(TITULAR_CVV_CARTAO))
                {
                    TITULAR_CVV_CARTAO_HasError = true;

                    var toastConfig = new ToastConfig("Por favor, preencha o código de segurança do Cartão");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.SetDuration(3000);
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                    UserDialogs.Instance.Toast(toastConfig);

                    return;
                }
                TITULAR_CVV_CARTAO_HasError = false;
            }

            // The card values are copied before the save branch below, because without saving that
            // branch blanks the fields. The charge is built from these copies.
            string numero_cartao = TITULAR_NUMERO_CARTAO;
            string validade_cartao = TITULAR_VALIDADE_CARTAO;
            string cvv_cartao = TITULAR_CVV_CARTAO;

            // With saving on, number and expiry are stored encrypted and the CVV key is stored
            // empty.
            if(this.SALVAR_DADOS_CARTAO)
            {
                string texto = Class_Crypt.Encrypt(TITULAR_NUMERO_CARTAO);
                Preferences.Set("TITULAR_NUMERO_CARTAO", texto);

                texto = Class_Crypt.Encrypt(TITULAR_VALIDADE_CARTAO);
                Preferences.Set("TITULAR_VALIDADE_CARTAO", texto);

                Preferences.Set("TITULAR_CVV_CARTAO", "");
            }
            else
            {
                // Without saving, the fields are cleared and the encrypted forms of the empty
                // strings overwrite any card stored earlier. The CVV is flagged again for the next
                // attempt.
                TITULAR_NUMERO_CARTAO = "";
                TITULAR_VALIDADE_CARTAO  = "";
                TITULAR_CVV_CARTAO = "";

                TITULAR_CVV_CARTAO_HasError = true;

                string texto = Class_Crypt.Encrypt(TITULAR_NUMERO_CARTAO);
                Preferences.Set("TITULAR_NUMERO_CARTAO", texto);

                texto = Class_Crypt.Encrypt(TITULAR_VALIDADE_CARTAO);
                Preferences.Set("TITULAR_VALIDADE_CARTAO", texto);

                Preferences.Set("TITULAR_CVV_CARTAO", "");
            }


            bool btn_confirm;

            // Card and PIX get different confirmation texts. Declining clears the chosen method
            // and hides the payer form.
            if(COM_CARTAO)
            {
                btn_confirm = await Application.Current.MainPage.DisplayAlert("Pagar !", "Você escolheu Cartão de Crédito", "Continuar", "Cancelar").ConfigureAwait(true);
            }
            else
            {
                btn_confirm = await Application.Current.MainPage.DisplayAlert("Pagar !", "Após fazer o PIX, volte aqui\r\n\r\nAguarde o iNotas receber seu PIX automaticamente", "Continuar", "Cancelar").ConfigureAwait(true);
            }
            
            

            if (btn_confirm == false)
            {
                // Setting COM_CARTAO and COM_PIX to false runs their setters. Once both are false,
                // the setters clear the selection flags and disable the pay button.
                this.COM_CARTAO = false;
                this.COM_PIX = false;
                this.CARTAO_SELECIONADO = false;
                this.DEBITO_SELECIONADO = false;
                this.PIX_SELECIONADO = false;
                this.CADASTRO_HABILITADO = false;
                return;
            }
            

            // PIX needs a second confirmation before the charge is created.
            if (this.COM_PIX)
            {
                btn_confirm = await Application.Current.MainPage.DisplayAlert("PIX ", "Não AGENDE Pagamento PIX\r\n\r\nPagar para Orenda Pay", "Continuar", "Cancelar").ConfigureAwait(true);
                if(btn_confirm==false)
                {
                    this.COM_CARTAO = false;
                    this.COM_PIX = false;
                    this.CARTAO_SELECIONADO = false;
                    this.DEBITO_SELECIONADO = false;
                    this.PIX_SELECIONADO = false;
                    this.CADASTRO_HABILITADO = false;
                    return;
                }
            }

            IsBusy = true;

            // Only the PIX path sets HABILITA_MOSTRAR_QRCODE. That flag later decides whether the
            // QR code view and the QR wording in the alerts are used.
            if (COM_CARTAO)
                LoadingMessage = "Aguarde processamento";
            else
            {
                HABILITA_MOSTRAR_QRCODE = true;
                LoadingMessage = "Gerando QrCode e Código PIX";
            }

            await Task.Delay(App.DelayIsBusy);


            ModelsOrendapay.TAB_COBRANCA_ORENDA TAB_COBRANCA_GETNET = new ModelsOrendapay.TAB_COBRANCA_ORENDA();

            // The reference is built from the device serial, a fixed marker and the month count,
            // each followed by '|'. For example, serial S with 3 months gives S, the marker and 3,
            // each ended by a bar.
            TAB_COBRANCA_GETNET.seu_codigo = App.AUTORIZADO.SERIAL_APARELHO + "|IPARK|" + this.QTE_MESES.ToString() + "|";    /*Codigo do seu sistema*/
            TAB_COBRANCA_GETNET.descricao = "Mensalidade aplicativo iPark";  /*Descricao da sua cobrança*/

            // The due date comes from PegaHoraLocal rather than the device clock. It is sent as
            // dd/MM/yyyy, so the charge is due on that same day.
            DateTime DATA_ATUAL = await new AtualizandoRepository().PegaHoraLocal();

            TAB_COBRANCA_GETNET.vencimento = DATA_ATUAL.ToString("dd/MM/yyyy");
            // Interest, fine and punctuality discount are sent as zero, written as strings with a
            // dot separator.
            TAB_COBRANCA_GETNET.juros = "0.00";
            TAB_COBRANCA_GETNET.multa = "0.00";
            TAB_COBRANCA_GETNET.desconto_pontualidade = "0.00";

            // RemoverAcentuacao is applied to the free-text fields. CPF, CEP and e-mail are sent
            // as stored, and the phone keeps only its digits via retira_so_numericos.
            TAB_COBRANCA_GETNET.cliente_grupo = formatar_string.RemoverAcentuacao("lordaFen aplicativo iPark");
            
            TAB_COBRANCA_GETNET.cliente_nome = formatar_string.RemoverAcentuacao(TITULAR_NOME);
            TAB_COBRANCA_GETNET.cliente_cpf_cnpj = TITULAR_CPF;
            TAB_COBRANCA_GETNET.cliente_telefone = formatar_string.retira_so_numericos(App.CLIENTERPS.CELULAR);
            TAB_COBRANCA_GETNET.cliente_email = App.CLIENTERPS.EMAIL_CONTATO;
            
            TAB_COBRANCA_GETNET.cliente_endereco = formatar_string.RemoverAcentuacao(this.TITULAR_RUA + ", " + this.TITULAR_NUMERO);
            TAB_COBRANCA_GETNET.cliente_cidade = formatar_string.RemoverAcentuacao(this.TITULAR_CIDADE);
            TAB_COBRANCA_GETNET.cliente_uf = formatar_string.RemoverAcentuacao(this.TITULAR_ESTADO);
            TAB_COBRANCA_GETNET.cliente_cep = this.TITULAR_CEP;

            // The card fields default to empty, so a PIX charge carries no card data; the card
            // branch below overwrites them.
            TAB_COBRANCA_GETNET.cartao_numero = "";
            TAB_COBRANCA_GETNET.cartao_nome = "";
            TAB_COBRANCA_GETNET.cartao_validade = "";
            TAB_COBRANCA_GETNET.cartao_codigo = "";
            
            // These gateway options are sent as the strings "0" and "1", not as booleans.
            TAB_COBRANCA_GETNET.pre_autorizar = "0";
            TAB_COBRANCA_GETNET.RECORRENCIA = "0";
            TAB_COBRANCA_GETNET.ENVIAR_EMAIL = "0";
            TAB_COBRANCA_GETNET.ENVIAR_SMS = "1";
            TAB_COBRANCA_GETNET.ENVIO_IMEDIATO = "1";

            TAB_COBRANCA_GETNET.URL_CALLBACK = "https://vsicobrar.example/api/webhooks/incoming/genericjson/b?code=YOUR_WEBHOOK_CODE";

            TAB_COBRANCA_GETNET.UTILIZACAO      = "ECOMMERCE";

            if (COM_CARTAO)
            {
                // The value is formatted with en-US "N2": two decimals, a dot separator and comma
                // grouping. So 49.9 becomes "49.90" and 1234.5 becomes "1,234.50".
                TAB_COBRANCA_GETNET.valor = TOTAL_PEDIDO.ToString("N2", new CultureInfo("en-US"));
                TAB_COBRANCA_GETNET.NUMERO_PARCELAS = "1";

                TAB_COBRANCA_GETNET.TIPO = "credit";

                TAB_COBRANCA_GETNET.cartao_numero = numero_cartao;
                // The name on the card is taken from the payer name in the form.
                TAB_COBRANCA_GETNET.cartao_nome = TITULAR_NOME;
                // Inserts the slash into the four-character copy checked above, so "0426" becomes
                // "04/26".
                string valida_t = validade_cartao.Substring(0, 2) + "/" + validade_cartao.Substring(2, 2);
                TAB_COBRANCA_GETNET.cartao_validade = valida_t;
                TAB_COBRANCA_GETNET.cartao_codigo = cvv_cartao;

                TAB_COBRANCA_GETNET.pre_autorizar = "0";
            }
            else
            {
                TAB_COBRANCA_GETNET.valor = TOTAL_PEDIDO.ToString("N2", new CultureInfo("en-US"));
                TAB_COBRANCA_GETNET.TIPO = "pix";
                TAB_COBRANCA_GETNET.NUMERO_PARCELAS = "1";

            }

            ModelsOrendapay.TAB_SPLIT_ORENDA TAB_SPLIT_ORENDA = new ModelsOrendapay.TAB_SPLIT_ORENDA();
            List<ModelsOrendapay.TAB_SPLIT_ORENDA> LISTA_SPLIT_GETNET = new List<ModelsOrendapay.TAB_SPLIT_ORENDA>();

            TAB_COBRANCA_GETNET.SPLIT_TIPO = "D";

            OrendaPayRepository _orendaPayRepository = new OrendaPayRepository();

            result_debug = new ModelsOrendapay.RetornoCobranca();

            // Sends the charge. The response is kept in result_debug and read through result
            // below.
            result_debug = await _orendaPayRepository.ORENDA_EnviaPedido(TAB_COBRANCA_GETNET);

            var result = result_debug;

            LoadingMessage = "";
            IsBusy = false;


            // A null codigo means no charge was created, which the final else reports.
            if (result.codigo != null)
            {
                HABILITA_BOTAO_PAGAR = false;
                HABILITA_MOSTRAR_OPCOES_PAGTO = false;
                // The code is stored before the outcome is checked, so a later cancel can reverse
                // this charge.
                MP_IDPAGAMENTO = result.codigo;

                // A card charge counts as accepted when situacao_cartao is "OK" and the details
                // contain the authorization text. A PIX charge counts as accepted when both status
                // fields are empty strings. Any other response that carries a code goes to the
                // rejection branch.
                if ( ((COM_CARTAO)&&(result.situacao_cartao == "OK") && (result.situacao_cartao_detalhes.Contains("O pagamento foi autorizado"))) || ((COM_PIX) && (result.situacao_cartao == "") && (result.situacao_cartao_detalhes == "")))
                {
                    

                    if((COM_CARTAO)&&result.situacao_cartao=="OK"&&result.situacao_cartao_detalhes.Contains("O pagamento foi autorizado"))
                    {
                        HABILITA_BOTAO_CANCELAR = false;
                        IsBusy = true;
                        LoadingMessage = "Pagamento Recebido...";
                    }
                    else
                    {
                        IsBusy = true;
                        LoadingMessage = "Copiando Código PIX...";
                    }

                    await Task.Delay(App.DelayIsBusy);

                    // In both paths the PIX key is bound to the QR view and copied to the
                    // clipboard. For card payments it is whatever the gateway put in pix_chave.
                    CODIGO_QRCODE_PIX = result.pix_chave;


                    CODIGO_CHAVE_PIX = result.pix_chave;

                    await Clipboard.SetTextAsync(CODIGO_CHAVE_PIX);

                    if (HABILITA_MOSTRAR_QRCODE)
                    {
                        MOSTRA_QR_CODE = true;
                    }
                    else
                    {
                        MOSTRA_QR_CODE = false;
                    }

                    if (COM_CARTAO)
                    {
                        // Even after the card is authorized, the flow waits for the server to
                        // extend the license before thanking the user.
                        await Task.Delay(500);

                        string res = await Verifica_Pagou_Mensalidade();

                        // "pago" means the server's DATA_VALIDADE moved past
                        // DATA_VALIDADE_ORIGINAL. The thank-you panel animation is then queued on
                        // the main thread.
                        if (res == "pago")
                        {
                            ABORTAR_ESPERA_PIX = true;

                            MOSTRA_LICENCA = "Licença válida até: " + App.AUTORIZADO.DATA_VALIDADE.ToShortDateString();

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Mostra_Agradecimento();
                            });
                        }
                        else if (res == "timeout")
                        {
                            

                            await Application.Current.MainPage.DisplayAlert("Erro !", "Pagamento não foi concluido. Tente novamente", "Ok").ConfigureAwait(true);

                        }
                        else if (res == "cancelado" || res == "erro")
                        {
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Pagamento não foi concluido. Tente novamente", "Ok").ConfigureAwait(true);
                        }
                        
                    }
                    else
                    {
                        IsBusy = false;
                        LoadingMessage = "";

                        if (HABILITA_MOSTRAR_QRCODE)
                        {
                            await Application.Current.MainPage.DisplayAlert("PIX", "Código PIX foi Copiado\r\n\r\nAbra o app do Banco para pagar na opção 'Copia e Cola'\r\n\r\nOu em OUTRO aparelho, pague por este 'QrCode'.", "Ok").ConfigureAwait(true);
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("PIX", "Código PIX foi Copiado\r\n\r\nAbra o app do Banco para pagar na opção 'Copia e Cola'.", "Ok").ConfigureAwait(true);
                        }

                        // With PIX the user pays outside the app. The screen hides the options and
                        // polls until the server records the extension or the user cancels.
                        AGUARDANDO_PIX = true;

                        HABILITA_BOTAO_PAGAR = false;
                        HABILITA_MOSTRAR_OPCOES_PAGTO = false;

                        await Task.Delay(500);

                        string res = await Verifica_Pagou_Mensalidade();

                        if (res == "pago")
                        {
                            ABORTAR_ESPERA_PIX = true;

                            MOSTRA_LICENCA = "Licença válida até: " + App.AUTORIZADO.DATA_VALIDADE.ToShortDateString();

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Mostra_Agradecimento();
                            });
                        }
                        else if (res == "timeout")
                        {
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Pagamento não foi concluido. Tente novamente", "Ok").ConfigureAwait(true);

                        }
                        else if (res == "cancelado" || res == "erro")
                        {
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Pagamento não foi concluido. Tente novamente", "Ok").ConfigureAwait(true);
                        }
                    }


                    // The selection is reset whatever the outcome. The setters turn
                    // HABILITA_BOTAO_PAGAR off once both methods are false, so it is set back to
                    // true afterwards. ABORTAR_ESPERA_PIX is set to false for the next attempt.
                    this.COM_CARTAO = false;
                    this.COM_PIX = false;
                    this.CARTAO_SELECIONADO = false;
                    this.DEBITO_SELECIONADO = false;
                    this.PIX_SELECIONADO = false;
                    this.CADASTRO_HABILITADO = false;
                    ABORTAR_ESPERA_PIX = false;
                    HABILITA_BOTAO_PAGAR = true;

                    HABILITA_MOSTRAR_OPCOES_PAGTO = true;
                }
                else
                {
                    HABILITA_BOTAO_PAGAR = true;
                    HABILITA_MOSTRAR_OPCOES_PAGTO = true;

                    // A status of "erro" carries the gateway's reason in situacao_cartao_detalhes,
                    // which is shown to the user; any other status gets a generic message.
                    if(result.situacao_cartao == "erro")
                    { 
                        await Application.Current.MainPage.DisplayAlert("Pagamento Recusado", "Seu pedido não foi concluido.\r\nErro: " + result.situacao_cartao_detalhes + "\r\nTente pagar com outro Cartão ou outro modo de pagamento", "Ok").ConfigureAwait(true);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !!", "Erro no processamento, Servidor Orenda não respondeu.\r\nTente novamente ou\r\nTente pagar com outro modo de pagamento.\r\nEm caso de falha, favor contactar o Organizador do Evento.", "Ok").ConfigureAwait(true);
                    }
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Erro !!", "Erro ao processar o Pagamento, Servidor Orenda não respondeu.\r\nTente novamente ou mude forma de pagamento", "Ok").ConfigureAwait(true);
            }

            LoadingMessage = "";
            IsBusy = false;
        }

        /// <summary>
        /// Polls the license record every 2 seconds and compares its DATA_VALIDADE with the
        /// baseline from ExecutarVerificarLicencaCommand, replacing App.AUTORIZADO on every pass.
        /// It returns "cancelado" when ABORTAR_ESPERA_PIX is true at the start of a pass. It
        /// returns "pago" once the refreshed expiry is later than DATA_VALIDADE_ORIGINAL and then
        /// clears BLOQUEADO_PAGAMENTO. An unchanged expiry keeps the loop going; one moved a month
        /// ahead ends it.
        /// </summary>
        private async Task<string> Verifica_Pagou_Mensalidade()
        { 
            string RESULTADO_VERIFICA = "erro";

            do
            {
                // The flag is checked before the delay, so a cancel can take up to one 2-second
                // wait plus one server call to be noticed.
                if (ABORTAR_ESPERA_PIX)
                {
                    RESULTADO_VERIFICA = "cancelado";
                    return RESULTADO_VERIFICA;
                }

                await Task.Delay(2000);

                Models.TAB_AUTORIZADO res2 = await new AutorizadoRepository().GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false);
                App.AUTORIZADO = res2;

            }
            while (App.AUTORIZADO.DATA_VALIDADE <= DATA_VALIDADE_ORIGINAL);

            App.AUTORIZADO.BLOQUEADO_PAGAMENTO = false;
            RESULTADO_VERIFICA = "pago";

            return RESULTADO_VERIFICA;
        }


        /// <summary>
        /// Selecting card sets the card wording for the payer form, clears any PIX QR code, turns
        /// PIX off and opens the payer panel. SetProperty runs first, so when COM_PIX = false runs
        /// the other setter, _cartao is already true and that setter's "both off" reset is skipped.
        /// </summary>
        public bool COM_CARTAO
        {
            get { return _cartao; }
            set
            {
                SetProperty(ref _cartao, value);
                if (value)
                {
                    LABEL1 = "Muito Importante para aceitação do Cartão";
                    LABEL2 = "Preencher com os dados do Cartão que será usado para Pagar";
                    BASE_CPF = "CPF do titular do Cartão";
                    BASE_NOME = "Nome impresso no Cartão";
                    BASE_CEP = "Digite o CEP do endereço do cartão";
                    BASE_NUMERO = "Número do endereço do cartão";
                    BASE_BOTAO_CONFIRMAR = "Confirmar Dados do Cartão";
                    TEXTO_BOTAO_PAGAMENTO = "Fazer Pagamento";

                    COM_PIX = false;

                    MOSTRA_AVISO = true;
                    MOSTRA_IMAGEM = true;
                    PIX_SELECIONADO = false;
                    MOSTRA_QR_CODE = false;
                    HABILITA_BOTAO_PAGAR = true;
                    CADASTRO_HABILITADO = true;
                    CARTAO_SELECIONADO = true;
                    CODIGO_QRCODE_PIX = "";

                    CK_PARCELA_1X = false;
                    CK_PARCELA_2X = false;
                    CK_PARCELA_3X = false;
                    CK_PARCELA_4X = false;
                    MostraFormularioPagadorCommand();
                }
                else
                {
                    // Runs on deselect. The reset happens only when neither method is selected, so
                    // switching straight to the other method keeps its UI state.
                    if ((!COM_CARTAO) && (!COM_PIX))
                    {
                        CODIGO_QRCODE_PIX = "";
                        MOSTRA_QR_CODE = false;
                        PIX_SELECIONADO = false;
                        CARTAO_SELECIONADO = false;
                        DEBITO_SELECIONADO = false;
                        CADASTRO_HABILITADO = false;
                        HABILITA_BOTAO_PAGAR = false;
                        HABILITA_BOTAO_CANCELAR = true;
                    }
                }
            }
        }

        /// <summary>
        /// Selecting PIX mirrors COM_CARTAO: it sets the PIX wording and turns card off. Unlike
        /// card, it opens the payer panel only when a payer field is still empty.
        /// </summary>
        public bool COM_PIX
        {
            get { return _pix; }
            set
            {
                SetProperty(ref _pix, value);
                if (value)
                {
                    LABEL1 = "Muito Importante para aceitação do Pagador";
                    LABEL2 = "Preencher com os dados do Pagador";
                    BASE_CPF = "CPF do titular do Pagador";
                    BASE_NOME = "Nome no Pagador";
                    BASE_CEP = "Digite o CEP do endereço do Pagador";
                    BASE_NUMERO = "Número do endereço do Pagador";
                    BASE_BOTAO_CONFIRMAR = "Confirmar Dados do Pagador";
                    TEXTO_BOTAO_PAGAMENTO = "PIX - Obter QrCode e Código Copia e Cola";


                    COM_CARTAO = false;

                    MOSTRA_AVISO = true;
                    MOSTRA_IMAGEM = false;
                    PIX_SELECIONADO = true;
                    HABILITA_BOTAO_PAGAR = true;
                    DEBITO_SELECIONADO = false;
                    CARTAO_SELECIONADO = false;
                    CADASTRO_HABILITADO = true;

                    Task.Delay(100);

                    // All seven payer fields, including city and state, are checked here before
                    // the panel is opened.
                    if ((string.IsNullOrEmpty(TITULAR_CPF))|| (string.IsNullOrEmpty(TITULAR_NOME))|| (string.IsNullOrEmpty(TITULAR_CEP))|| (string.IsNullOrEmpty(TITULAR_NUMERO))|| (string.IsNullOrEmpty(TITULAR_RUA))|| (string.IsNullOrEmpty(TITULAR_CIDADE))|| (string.IsNullOrEmpty(TITULAR_ESTADO)))
                    {
                        MostraFormularioPagadorCommand();
                    }
                }
                else
                {
                    if ((!COM_CARTAO) && (!COM_PIX))
                    {
                        CODIGO_QRCODE_PIX = "";
                        MOSTRA_QR_CODE = false;
                        PIX_SELECIONADO = false;
                        CARTAO_SELECIONADO = false;
                        DEBITO_SELECIONADO = false;
                        CADASTRO_HABILITADO = false;
                        HABILITA_BOTAO_PAGAR = false;
                        HABILITA_BOTAO_CANCELAR = true;
                    }
                }
            }
        }





        /// <summary>
        /// Toggles the thank-you panel ESTE_PANCAKE. From height 0 it grows to the display height
        /// with CubicOut; otherwise it shrinks to 0 with SinOut. The animation runs 500 ms at 32 ms
        /// per frame, about 16 steps, and exceptions are caught and dropped.
        /// </summary>
        async Task Mostra_Agradecimento()
        {
            try
            {
                DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                double height = mainDisplayInfo.Height;


                // Height is the rendered height, so a panel caught mid-animation counts as open
                // and will be collapsed.
                if (ESTE_PANCAKE.Height == 0)
                {
                    Action<double> callback = input => ESTE_PANCAKE.HeightRequest = input;
                    double start = 0;
                    double end = height;
                    uint rate = 32;
                    uint length = 500;
                    Easing easing = Easing.CubicOut;
                    ESTE_PANCAKE.Animate("anim", callback, start, end, rate, length, easing, null, null);
                }
                else
                {
                    Action<double> callback = input => ESTE_PANCAKE.HeightRequest = input;
                    double start = height;
                    double end = 0;
                    uint rate = 32;
                    uint length = 500;
                    Easing easing = Easing.SinOut;
                    ESTE_PANCAKE.Animate("anim", callback, start, end, rate, length, easing, null, null);
                };
                await Task.Delay(100);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Closes the thank-you panel by animating it from full display height to 0, then leaves
        /// through VoltarInicio. The animation is not awaited, so the page pop starts while it is
        /// still running.
        /// </summary>
        async Task ExecutarFecharAgradecimentoCommand()
        {
            IsBusy = true;
            LoadingMessage = "Obrigado";
            await Task.Delay(App.DelayIsBusy);

            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            double height = mainDisplayInfo.Height;

            Action<double> callback = input => ESTE_PANCAKE.HeightRequest = input;
            double start = height;
            double end = 0;
            uint rate = 32;
            uint length = 500;
            Easing easing = Easing.SinOut;
            ESTE_PANCAKE.Animate("anim", callback, start, end, rate, length, easing, null, null);

            VoltarInicio();
        }




        /// <summary>
        /// Clears CPF, CEP, name, street and number. City and state are kept, and no error flags
        /// change.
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
        /// Validates the payer panel in three steps. First the five required fields must be filled.
        /// Then the name must split into at least two parts on single spaces: "Ana" fails, "Ana
        /// Souza" passes. Finally Valida.valida_CPF_CNPJ must accept the CPF. Only when all pass
        /// are the seven fields saved, the panel closed and the next step explained for the chosen
        /// method.
        /// </summary>
        async Task ExecuteTitularConfirmarCommand()
        {
            await Task.Delay(1);

            TITULAR_CPF_HasError = string.IsNullOrEmpty(TITULAR_CPF);
            TITULAR_NOME_HasError = string.IsNullOrEmpty(TITULAR_NOME);
            TITULAR_CEP_HasError = string.IsNullOrEmpty(TITULAR_CEP);
            TITULAR_RUA_HasError = string.IsNullOrEmpty(TITULAR_RUA);
            TITULAR_NUMERO_HasError = string.IsNullOrEmpty(TITULAR_NUMERO);

            if ((TITULAR_CPF_HasError)||(TITULAR_NOME_HasError)||(TITULAR_CEP_HasError)||(TITULAR_RUA_HasError)||(TITULAR_NUMERO_HasError))
            {
                await Application.Current.MainPage.DisplayAlert("Faltam dados", "Favor preencher campos em Vermelho.", "Ok").ConfigureAwait(true);
            }
            else
            {
                if (TITULAR_NOME.Split(' ').Length < 2)
                {
                    await Application.Current.MainPage.DisplayAlert("Faltam dados", "Favor preencher seu Nome com Nome e SOBRENOME.", "Ok").ConfigureAwait(true);
                    TITULAR_NOME_HasError = true;
                    return;
                }

                // A CPF rejected by the validator only marks the field red; no alert is shown.
                if(!Valida.valida_CPF_CNPJ(TITULAR_CPF))
                {
                    TITULAR_CPF_HasError = true;
                    return;
                }

                Preferences.Set("TITULAR_CEP", TITULAR_CEP);
                Preferences.Set("TITULAR_CPF", TITULAR_CPF);
                Preferences.Set("TITULAR_NOME", TITULAR_NOME);
                Preferences.Set("TITULAR_NUMERO", TITULAR_NUMERO);
                Preferences.Set("TITULAR_RUA", TITULAR_RUA);
                Preferences.Set("TITULAR_CIDADE", TITULAR_CIDADE);
                Preferences.Set("TITULAR_ESTADO", TITULAR_ESTADO);

                await FechaFormularioPagadorCommand();

                if (COM_PIX)
                {
                    if (HABILITA_MOSTRAR_QRCODE)
                    {
                        await Application.Current.MainPage.DisplayAlert("Continuar", "Toque no botão\r\n'PIX - Obter QrCode e Código Copia e Cola.\r\nLeia as instruções de como Pagar.", "Ok").ConfigureAwait(true);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Continuar", "Toque no botão\r\n'PIX - Obter Código Copia e Cola.\r\nLeia as instruções de como Pagar.", "Ok").ConfigureAwait(true);
                    }

                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Continuar", "Informar os dados do Cartão e use o botão 'Fazer Pagamento'.", "Ok").ConfigureAwait(true);
                    
                }
            }
        }



        /// <summary>
        /// Toggles the payer panel based on its current rendered Height. A height of 0 opens it to
        /// the display height, and any other value closes it with the same 500 ms timing.
        /// Exceptions are caught and ignored.
        /// </summary>
        private async Task MostraFormularioPagadorCommand()
        {
            try
            {
                DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                double height = mainDisplayInfo.Height;

                if (PANCAKE_DADOS_PAGADOR.Height == 0)
                {
                    Action<double> callback = input => PANCAKE_DADOS_PAGADOR.HeightRequest = input;
                    double start = 0;
                    double end = height;
                    uint rate = 32;
                    uint length = 500;
                    Easing easing = Easing.CubicOut;
                    PANCAKE_DADOS_PAGADOR.Animate("anim", callback, start, end, rate, length, easing, null, null);
                }
                else
                {
                    Action<double> callback = input => PANCAKE_DADOS_PAGADOR.HeightRequest = input;
                    double start = height;
                    double end = 0;
                    uint rate = 32;
                    uint length = 500;
                    Easing easing = Easing.SinOut;
                    PANCAKE_DADOS_PAGADOR.Animate("anim", callback, start, end, rate, length, easing, null, null);
                }
                    
                await Task.Delay(100);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Collapses the payer panel from display height to 0 after the busy delay, whatever its
        /// current height.
        /// </summary>
        private async Task FechaFormularioPagadorCommand()
        {
            await Task.Delay(App.DelayIsBusy);

            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            double height = mainDisplayInfo.Height;

            Action<double> callback = input => PANCAKE_DADOS_PAGADOR.HeightRequest = input;
            double start = height;
            double end = 0;
            uint rate = 32;
            uint length = 500;
            Easing easing = Easing.SinOut;
            PANCAKE_DADOS_PAGADOR.Animate("anim", callback, start, end, rate, length, easing, null, null);
        }
    }
}
