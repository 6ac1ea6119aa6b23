/*
 * Main menu screen logic for the app. The constructor reads printer settings from
 * Xamarin.Essentials Preferences and sets App.USA_IMPRESSORA. It then starts the startup check
 * through ChecaMovimentoAbertoCommand and may print an opening receipt on a background task. Most
 * menu handlers share one order of steps: set IsBusy, wait App.DelayIsBusy, reload the
 * authorization record for the device serial, clear IsBusy, refuse an expired or payment-blocked
 * license or an incomplete customer record, ask for a password if configured, then push the target
 * page. The startup check updates the local database version, can import a remote database,
 * uploads tables, renews reseller validity and stores payment notices, all through static App
 * state (AUTORIZADO, PARAMETROS, SENHAS, CLIENTERPS). IsBusy and LoadingMessage raise
 * PropertyChanged so the page can show a loading state.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using Xamarin.Essentials;
using quabeTro.Helpers;
using System.IO;
using quabeTro.Models;
using quabeTro.PedeSenha;
using quabeTro.Services.Autorizado;
using quabeTro.Services.Sequencial;
using quabeTro.Services.DataBaseInfo;
using quabeTro.Utils;
using System.Text;
using System.Collections.Generic;
using System.Net.Http;
using quabeTro.Views.Ajuda;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace quabeTro.ViewModels.Main
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Shown by the menu handlers when the reloaded authorization has a validity date before
        /// the device clock or is flagged as blocked for payment.
        /// </summary>
        private string MSG_ERRO = "Celular não ativado, entre em PROGRAMAÇÃO, faça o cadastro e contacte a lordaFen.";
        /// <summary>
        /// Stored as a notice by the startup check when the remaining days are negative or the
        /// record is blocked for payment.
        /// </summary>
        private string FALTA_PAGTO = "Celular temporariamente bloqueado por falta de Pagamento";
        /// <summary>
        /// Shown when Check_Cadastro_cliente finds a required customer field empty.
        /// </summary>
        private string MSG_FAZER_CADASTRO = "Vá PROGRAMAÇÃO->Cad Usuário e ATUALIZAR, vá em Det Licença (dig CNPJ Revenda) e ATUALIZAR";
        /// <summary>
        /// Stored as a notice by the startup check for a non-reseller device whose AVISAR_VENCENDO
        /// flag ended up true.
        /// </summary>
        private string VENCENDO_MENSALIDADE = "Mensalidade VENCENDO, se deseja continuar usando, RENOVE sua Licença";
        /// <summary>
        /// The four printer settings below are filled from Preferences in the constructor and read
        /// only there and in the opening-receipt block.
        /// </summary>
        private string NOME_IMPRESSORA_BLUETOOTH;
        private string LINHAS_RODAPE;
        private bool USA_WIFI;
        /// <summary>
        /// Marks the opening receipt as handled for this instance; it is set before the print task
        /// is started.
        /// </summary>
        private bool JA_IMPRIMI_CUPOM_ABERTURA = false;
        private string IP_WIFI;
        /// <summary>
        /// Set by ExecutaProgramacaoCommand when 0 to 5 days remain and by the startup check when
        /// the validity is within five days. The startup check reads it to decide whether to store
        /// the VENCENDO_MENSALIDADE notice.
        /// </summary>
        private bool AVISAR_VENCENDO = false;

        /// <summary>
        /// Navigation stack used by every handler to push its page; it must be assigned before the
        /// startup check runs, because that check can push a modal page.
        /// </summary>
        public INavigation _navigation;
        private string loadingMessage;
        private  bool isbusy;

        /// <summary>
        /// Only the constructor assigns this command, and it runs it once per instance.
        /// </summary>
        public ICommand ChecaMovimentoAbertoCommand { get; private set; }
        public ICommand EntradaCommand { get; set; }
        public ICommand SaidaCommand { get; set; }
        public ICommand ConsultaCommand { get; set; }
        public ICommand RelatorioCommand { get; set; }
        public ICommand RecebimentosCommand { get; set; }
        public ICommand PagamentosCommand { get; set; }
        public ICommand ProgramacaoCommand { get; set; }
        public ICommand Emite_RPSCommand { get; set; }
        public ICommand AvariasCommand { get; set; }
        public ICommand tool_ajudaCommand { get; set; }
        public ICommand Nosso_SiteCommand { get; set; }
        public ICommand ToolbarItemCommand { get; set; }
        public ICommand tool_ExcluirContaCommand { get; set; }

        /// <summary>
        /// Receives the page's navigation object; all command handlers push pages through it.
        /// </summary>
        public MainViewModel(INavigation xNavigation)
        {
            IsBusy = false;
            LoadingMessage = "";
            _navigation = xNavigation;

            // Command.Execute runs the async lambda without awaiting it, so the caller continues
            // at once and exceptions from a handler are not returned to whoever executed the
            // command.
            ChecaMovimentoAbertoCommand = new Command(async () => await ChecaMovimentoAbertoExecuteCommand().ConfigureAwait(true));
            ChecaMovimentoAbertoCommand = new Command(async () => await ChecaMovimentoAbertoExecuteCommand().ConfigureAwait(true));
            // Each button command is bound to the handler named in its lambda; follow that method,
            // not the command name, when tracing what a button does.
            EntradaCommand = new Command(async () => await Check_Servidor().ConfigureAwait(true));
            SaidaCommand = new Command(async () => await InicializaTudo().ConfigureAwait(true));
            ConsultaCommand = new Command(async () => await OnAppearingAsync().ConfigureAwait(true));
            RelatorioCommand = new Command(async () => await Repo_Carrega_Autorizado().ConfigureAwait(true));
            RecebimentosCommand = new Command(async () => await InitAsync().ConfigureAwait(true));
            PagamentosCommand = new Command(async () => await RunSafe().ConfigureAwait(true));
            // Opens the programming page behind the SENHA_TECLA_PROG password rule.
            ProgramacaoCommand = new Command(async () => await ExecutaProgramacaoCommand().ConfigureAwait(true));
            Emite_RPSCommand = new Command(async () => await VerificaAutorizado().ConfigureAwait(true));
            AvariasCommand = new Command(async () => await NavigateToAvariaView().ConfigureAwait(true));
            // The toolbar commands (help, delete account, site, exit) skip the license and
            // registration checks the menu handlers use.
            tool_ajudaCommand = new Command(async () => await Executatool_ajudaCommand().ConfigureAwait(true));
            tool_ExcluirContaCommand = new Command(async () => await Executatool_ExcluirContaCommand().ConfigureAwait(true));
            Nosso_SiteCommand = new Command(async () => await ExecutaNosso_SiteCommand().ConfigureAwait(true));
            ToolbarItemCommand = new Command(async () => await ExecutaToolbarItemCommand().ConfigureAwait(true));


            // Defaults apply when nothing is stored: no printer name, three footer lines, Wi-Fi
            // off, empty IP.
            NOME_IMPRESSORA_BLUETOOTH = Preferences.Get("NOME_IMPRESSORA_BLUETOOTH", "");
            LINHAS_RODAPE = Preferences.Get("LINHAS_RODAPE", "3");
            USA_WIFI = Preferences.Get("USA_WIFI", false);
            IP_WIFI = Preferences.Get("IP_WIFI", "");

            // A printer counts as in use only when a name is stored and it is not the sentinel
            // "NENHUMA". The print failure paths below write that sentinel back, so after a failed
            // print the next construction sets USA_IMPRESSORA to false.
            if (NOME_IMPRESSORA_BLUETOOTH.Length > 0 && NOME_IMPRESSORA_BLUETOOTH != "NENHUMA")
            {
                App.USA_IMPRESSORA = true;
            }
            else
            {
                App.USA_IMPRESSORA = false;
            }

            // Starts the startup check; because Execute does not wait, the opening-receipt block
            // below can run while the check is still in progress.
            ChecaMovimentoAbertoCommand.Execute(null);


            // The receipt is printed only when the parameter IMPRIME_CUPOM_ABERTURA is 1, it has
            // not been handled yet, and a printer is in use.
            if (App.PARAMETROS.IMPRIME_CUPOM_ABERTURA == 1 
                && JA_IMPRIMI_CUPOM_ABERTURA == false 
                && App.USA_IMPRESSORA == true )
            {
                JA_IMPRIMI_CUPOM_ABERTURA = true;
                // A missing footer setting, or Wi-Fi mode without an IP, counts as an incomplete
                // printer setup. In that case a red toast points to the printer configuration and
                // nothing is printed.
                if (NOME_IMPRESSORA_BLUETOOTH == null ||
                    string.IsNullOrEmpty(LINHAS_RODAPE) ||
                    (USA_WIFI == true && string.IsNullOrEmpty(IP_WIFI))
                    )
                    {
                        UserDialogs.Instance.Toast(new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora")
                        .SetDuration(3000)
                        .SetPosition(ToastPosition.Bottom)
                        .SetBackgroundColor(System.Drawing.Color.Red));
                    }
                    else
                    {
                        // Printing runs on a pool thread and the constructor returns without
                        // waiting for it. Exceptions thrown inside this task are not observed
                        // here.
                        Task.Run(async () =>
                        {
                            ImprimeRecibo IMPR = new ImprimeRecibo();
                            ISequencialRepository _sequencialRepository = new SequencialRepository();
                            // The sequence record supplies the counters passed to the printer
                            // methods.
                            TAB_SEQUENCIAL _sequencial = await _sequencialRepository.GetAllSequencial().ConfigureAwait(true);

                            UserDialogs.Instance.Toast(new ToastConfig("Imprimindo Cupom de Abertura")
                            .SetDuration(3000)
                            .SetPosition(ToastPosition.Bottom)
                            .SetBackgroundColor(System.Drawing.Color.Green));
                            // With GERA_RPS equal to 1, the RPS series is printed from the whole
                            // sequence record. Otherwise an opening coupon is printed from
                            // SEQUENCIAL_ABERTURA, and only that branch advances a counter.
                            if (App.PARAMETROS.GERA_RPS == 1)
                            {
                                if (await IMPR.Imprime_Serie_RPS(_sequencial).ConfigureAwait(true) == false)
                                {
                                    // A false print result writes the "NENHUMA" sentinel, so later
                                    // instances treat the printer as not in use until it is
                                    // configured again.
                                    Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "NENHUMA");
                                    UserDialogs.Instance.Toast(new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora")
                                    .SetDuration(3000)
                                    .SetBackgroundColor(System.Drawing.Color.Red));
                                };
                            }
                            else
                            {
                                if (await IMPR.Cupom_Abertura(_sequencial.SEQUENCIAL_ABERTURA).ConfigureAwait(true) == false)
                                {
                                    Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "NENHUMA");
                                    UserDialogs.Instance.Toast(new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora")
                                    .SetDuration(3000)
                                    .SetBackgroundColor(System.Drawing.Color.Red));
                                };
                                // The increment and save run whether or not the coupon print
                                // returned true; for example, a counter of 41 is printed as 41 and
                                // stored as 42.
                                _sequencial.SEQUENCIAL_ABERTURA++;
                                await _sequencialRepository.UpdateSequencial(_sequencial).ConfigureAwait(true);
                            }

                        });
                    }

            }

        }


        /// <summary>
        /// Checks the license and customer registration, then asks for a password when
        /// SENHA_ENTRADA is 1, and finally opens the entry detail page.
        /// </summary>
        private async Task ExecutaEntradaCommand()
        {

            IsBusy = true;
            // Yields after IsBusy is set, so the bound indicator can update before the repository
            // lookup.
            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
            // The record is fetched again for this device serial on every call, so the later
            // checks use current data and not the copy in App.AUTORIZADO.
            TAB_AUTORIZADO _parametros = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);

            IsBusy = false;
            // Compares against the device clock, including the time of day; a validity of 10:00
            // today is already refused at 10:01.
            if (_parametros.DATA_VALIDADE < DateTime.Now || _parametros.BLOQUEADO_PAGAMENTO == true)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_ERRO, "OK").ConfigureAwait(true);
                return;
            }
            if (!Check_Cadastro_cliente())
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_FAZER_CADASTRO, "OK").ConfigureAwait(true);
                return;
            }

            // DisplayPromptAsync returns null when the user presses Cancel, and the handler then
            // returns without a message.
            if (App.PARAMETROS.SENHA_ENTRADA == 1)
            {
                var result1 = await Application.Current.MainPage.DisplayPromptAsync("Autorização", "Digite a Senha:", "OK", "Cancelar");
                if (result1 == null)
                {
                    return;
                }
                // The password is accepted if it equals any of the six supervisor passwords or the
                // master password.
                if (result1 != App.SENHAS.SENHA_SUPERVISOR_1 && result1 != App.SENHAS.SENHA_SUPERVISOR_2
                     && result1 != App.SENHAS.SENHA_SUPERVISOR_3 && result1 != App.SENHAS.SENHA_SUPERVISOR_4
                     && result1 != App.SENHAS.SENHA_SUPERVISOR_5 && result1 != App.SENHAS.SENHA_SUPERVISOR_6
                     && result1 != App.SENHAS.SENHA_MESTRE)
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Senha Inválida, acesso negado.")
                    .SetDuration(3000)
                    .SetPosition(ToastPosition.Bottom)
                    .SetBackgroundColor(System.Drawing.Color.Green));
                    return;
                }
            }
            // The second argument animates the page transition.
            await _navigation.PushAsync(new Views.Entrada.DetalheEntradaView(),true);
            
        }

        /// <summary>
        /// Same license and registration gate as the entry handler, without a password step, and
        /// then it opens the exit detail page.
        /// </summary>
        private async Task ExecutaSaidaCommand()
        {
            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
            TAB_AUTORIZADO _parametros = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);

            IsBusy = false;
            // Refused on the same rule as the other handlers: validity earlier than the device
            // clock, or blocked for payment.
            if (_parametros.DATA_VALIDADE < DateTime.Now || _parametros.BLOQUEADO_PAGAMENTO == true)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_ERRO, "OK").ConfigureAwait(true);
                return;
            }
            if (!Check_Cadastro_cliente())
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_FAZER_CADASTRO, "OK").ConfigureAwait(true);
                return;
            }

            await _navigation.PushAsync(new Views.Saida.DetalheSaidaView(null),true);
        }
        /// <summary>
        /// Same gate as the exit handler, and then it opens the yard query page.
        /// </summary>
        private async Task ExecutaConsultaCommand()
        {

            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
            TAB_AUTORIZADO _parametros = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
            IsBusy = false;

            if (_parametros.DATA_VALIDADE < DateTime.Now || _parametros.BLOQUEADO_PAGAMENTO == true)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_ERRO, "OK").ConfigureAwait(true);
                return;
            }
            if (!Check_Cadastro_cliente())
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_FAZER_CADASTRO, "OK").ConfigureAwait(true);
                return;
            }

            await _navigation.PushAsync(new Views.ConsultaPatio.ConsultaPatioView());

        }
        /// <summary>
        /// Same gate, and then it opens the report page.
        /// </summary>
        private async Task ExecutaRelatorioCommand()
        {
            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
            TAB_AUTORIZADO _parametros = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
            IsBusy = false;

            if (_parametros.DATA_VALIDADE < DateTime.Now || _parametros.BLOQUEADO_PAGAMENTO == true)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_ERRO, "OK").ConfigureAwait(true);
                return;
            }
            if (!Check_Cadastro_cliente())
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_FAZER_CADASTRO, "OK").ConfigureAwait(true);
                return;
            }

            await _navigation.PushAsync(new Page_Relatorio());
        }
        /// <summary>
        /// Same gate, but the password is required when SENHA_APAGAR_REGISTROS is 1, not
        /// SENHA_ENTRADA; it then opens the receipts page.
        /// </summary>
        private async Task ExecutaRecebimentosCommand()
        {

            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
            TAB_AUTORIZADO _parametros = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
            IsBusy = false;

            if (_parametros.DATA_VALIDADE < DateTime.Now || _parametros.BLOQUEADO_PAGAMENTO == true)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_ERRO, "OK").ConfigureAwait(true);
                return;
            }
            if (!Check_Cadastro_cliente())
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_FAZER_CADASTRO, "OK").ConfigureAwait(true);
                return;
            }

            // Cancel (null) returns quietly; a wrong password shows a toast and returns.
            if (App.PARAMETROS.SENHA_APAGAR_REGISTROS == 1)
            {
                var result1 = await Application.Current.MainPage.DisplayPromptAsync("Autorização", "Digite a Senha:", "OK", "Cancelar");
                if (result1 == null)
                {
                    return;
                }
                if (result1 != App.SENHAS.SENHA_SUPERVISOR_1 && result1 != App.SENHAS.SENHA_SUPERVISOR_2
                     && result1 != App.SENHAS.SENHA_SUPERVISOR_3 && result1 != App.SENHAS.SENHA_SUPERVISOR_4
                     && result1 != App.SENHAS.SENHA_SUPERVISOR_5 && result1 != App.SENHAS.SENHA_SUPERVISOR_6
                     && result1 != App.SENHAS.SENHA_MESTRE)
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Senha Inválida, acesso negado.")
                    .SetDuration(3000)
                    .SetPosition(ToastPosition.Bottom)
                    .SetBackgroundColor(System.Drawing.Color.Green));
                    return;
                }
            }
            await _navigation.PushAsync(new Page_Recebimentos());
        }
        /// <summary>
        /// Same as the receipts handler, including the SENHA_APAGAR_REGISTROS password rule, but it
        /// opens the payments page.
        /// </summary>
        private async Task ExecutaPagamentosCommand()
        {
            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
            TAB_AUTORIZADO _parametros = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
            IsBusy = false;

            if (_parametros.DATA_VALIDADE < DateTime.Now || _parametros.BLOQUEADO_PAGAMENTO == true)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_ERRO, "OK").ConfigureAwait(true);
                return;
            }
            if (!Check_Cadastro_cliente())
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_FAZER_CADASTRO, "OK").ConfigureAwait(true);
                return;
            }

            if (App.PARAMETROS.SENHA_APAGAR_REGISTROS == 1)
            {
                var result1 = await Application.Current.MainPage.DisplayPromptAsync("Autorização", "Digite a Senha:", "OK", "Cancelar");
                if (result1 == null)
                {
                    return;
                }
                if (result1 != App.SENHAS.SENHA_SUPERVISOR_1 && result1 != App.SENHAS.SENHA_SUPERVISOR_2
                     && result1 != App.SENHAS.SENHA_SUPERVISOR_3 && result1 != App.SENHAS.SENHA_SUPERVISOR_4
                     && result1 != App.SENHAS.SENHA_SUPERVISOR_5 && result1 != App.SENHAS.SENHA_SUPERVISOR_6
                     && result1 != App.SENHAS.SENHA_MESTRE)
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Senha Inválida, acesso negado.")
                    .SetDuration(3000)
                    .SetPosition(ToastPosition.Bottom)
                    .SetBackgroundColor(System.Drawing.Color.Green));
                    return;
                }
            }
            await _navigation.PushAsync(new Views.PagRecDiversos.PagamentosView());
        }
        /// <summary>
        /// Unlike the other menu handlers, this one never refuses an expired license. It stores the
        /// reloaded record in App.AUTORIZADO, works out the remaining days, renews an expired
        /// reseller, and then applies the SENHA_TECLA_PROG password rule before opening the
        /// programming page.
        /// </summary>
        private async Task ExecutaProgramacaoCommand()
        {

            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
            App.AUTORIZADO = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);

            // The time from PegaHoraLocal is used here instead of DateTime.Now for the day count
            // and any renewal date.
            DateTime DTHORA = await _autorizadoRepository.PegaHoraLocal();

            IsBusy = false;

            // The cast truncates toward zero. A validity 2.7 days ahead gives 2, which sets the
            // warning. A validity half a day past gives -0.5, truncated to 0, so it is not yet
            // treated as expired.
            int DIAS = (int)(App.AUTORIZADO.DATA_VALIDADE - DTHORA).TotalDays;
            AVISAR_VENCENDO = false;
            // A negative count sets the blocked flag on the in-memory record. A count from 0 to 5
            // sets AVISAR_VENCENDO, which is reset to false first on each call.
            if (DIAS < 0)
            {
                App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
            }
            else if (DIAS <= 5)
            {
                AVISAR_VENCENDO = true;
            }

            // An expired reseller gets a validity one month after the fetched time. The record is
            // saved, and the returned record replaces App.AUTORIZADO.
            if (DIAS < 0)
            {
                if (App.AUTORIZADO.SOU_REVENDA)
                {
                    App.AUTORIZADO.DATA_VALIDADE = DTHORA.AddMonths(1);
                    App.AUTORIZADO = await _autorizadoRepository.UpdateAutorizado(App.AUTORIZADO);
                }
            }

            // Without a password record, the programming page cannot be protected, so the handler
            // stops with a message.
            if (App.SENHAS == null)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "Cadastrar Senhas !!!", "OK").ConfigureAwait(true);
                return;
            }

            // SENHA_TECLA_PROG 0 opens the page directly. With 1, any supervisor password or the
            // master password is accepted; with 2, only the master password. Any other value still
            // shows the dialog with an empty title, then the default case returns without opening
            // anything.
            if (App.SENHAS.SENHA_TECLA_PROG != 0)
            {
                string Titulo = string.Empty;
                switch (App.SENHAS.SENHA_TECLA_PROG)
                {
                    case 1:
                        Titulo = "Digite a Senha de Supervisor";
                        break;
                    case 2:
                        Titulo = "Digite a Senha Mestre";
                        break;
                }

                // A null result means the dialog was cancelled, and the handler then does nothing
                // further.
                string result = await ((IInputAlertDialogService)new InputAlertDialogService()).OpenCancellableTextInputAlertDialog(
                 Titulo,
                "Digite a Senha..",
                "OK",
                "Cancelar",
                "Ops! É necessário uma SENHA !").ConfigureAwait(true);
                if (result != null)
                {
                    bool PROG = false;
                    switch (App.SENHAS.SENHA_TECLA_PROG)
                    {
                        case 1:
                            if (result == App.SENHAS.SENHA_SUPERVISOR_1 || result == App.SENHAS.SENHA_SUPERVISOR_2
                                || result == App.SENHAS.SENHA_SUPERVISOR_3 || result == App.SENHAS.SENHA_SUPERVISOR_4
                                || result == App.SENHAS.SENHA_SUPERVISOR_5 || result == App.SENHAS.SENHA_SUPERVISOR_6
                                || result == App.SENHAS.SENHA_MESTRE)
                            {
                                PROG = true;
                            }
                            break;
                        case 2:
                            if (result == App.SENHAS.SENHA_MESTRE)
                            {
                                PROG = true;
                            }
                            break;
                        default:
                            return;
                    }

                    if (PROG)
                    {
                        await _navigation.PushAsync(new Page_Programacao()).ConfigureAwait(true);
                    }
                    else
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);

                    }
                }

            }
            else
            {
                await _navigation.PushAsync(new Page_Programacao()).ConfigureAwait(true);
            }

        }
        /// <summary>
        /// Same license and registration gate, and then it opens the RPS emission page.
        /// </summary>
        private async Task ExecutaEmite_RPSCommand()
        {
            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
            TAB_AUTORIZADO _parametros = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
            IsBusy = false;

            if (_parametros.DATA_VALIDADE < DateTime.Now || _parametros.BLOQUEADO_PAGAMENTO == true)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_ERRO, "OK").ConfigureAwait(true);
                return;
            }
            if (!Check_Cadastro_cliente())
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_FAZER_CADASTRO, "OK").ConfigureAwait(true);
                return;
            }

            await _navigation.PushAsync(new Views.RPS.EmiteRPSView());
        }
        /// <summary>
        /// Same license and registration gate, and then it opens the damage page with a null
        /// argument.
        /// </summary>
        private async Task ExecutaAvariasCommand()
        {
            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
            TAB_AUTORIZADO _parametros = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
            IsBusy = false;

            if (_parametros.DATA_VALIDADE < DateTime.Now || _parametros.BLOQUEADO_PAGAMENTO == true)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_ERRO, "OK").ConfigureAwait(true);
                return;
            }
            if (!Check_Cadastro_cliente())
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", MSG_FAZER_CADASTRO, "OK").ConfigureAwait(true);
                return;
            }

            await _navigation.PushAsync(new Views.Avaria.AvariaView(null));
        }
        /// <summary>
        /// Help opens with no license or password check.
        /// </summary>
        private async Task Executatool_ajudaCommand()
        {
            await _navigation.PushAsync(new AjudaView()).ConfigureAwait(true);
        }
        /// <summary>
        /// After two confirmations, it deletes the local database files, runs
        /// Verifica_Atualizando_Servidor, posts a request with COD_PROG 99 to the server, shows a
        /// final message and ends the process.
        /// </summary>
        private async Task Executatool_ExcluirContaCommand()
        {
            if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("ATENÇÃO !!!", $"DESEJA MESMO APAGAR SUA CONTA EM DEFINITIVO ?",
              "Sim", "Não").ConfigureAwait(true))
            {
                if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("ATENÇÃO !!!", $"TEM CERTEZA ? PODE VOLTAR RECADASTRANDO TUDO NOVAMENTE.",
                  "Sim", "Não").ConfigureAwait(true))
                {
                    try
                    {
                        int erro = 0;
                        try
                        {
                            IsBusy = true;
                            LoadingMessage = "Apagando Cadastro e Movimentos";
                            await Task.Delay(App.DelayIsBusy);

                            // The file named App.NOME_APP under the mobile services database path
                            // is removed first, and then every remaining "*.db" file in that
                            // folder.
                            string _DadosLocal = Path.Combine(MobileServiceClient.DefaultDatabasePath, App.NOME_APP);
                            if (File.Exists(_DadosLocal))
                            {
                                File.Delete(_DadosLocal);
                            }
                            string[] arquivos = Directory.GetFiles(MobileServiceClient.DefaultDatabasePath, "*.db");
                            foreach (var file in arquivos)
                            {
                                File.Delete(file);
                            }
                            DatabaseHelper dbHelper = new DatabaseHelper();
                            await dbHelper.Verifica_Atualizando_Servidor();

                            //ATUALIZA SERVIDOR
                            string _local = "http://api.parking.example/APAGA_TUDO";

                            // Both IDENTIFICADOR and CPF_CNPJ are taken from the authorization
                            // record's CPF_CNPJ; both dates are set to the current time.
                            var cons = new PEDE_REL_CAIXA();
                            cons.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                            cons.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                            cons.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                            cons.COD_PROG = 99;
                            cons.DIA_PER = 0;
                            cons.EXECUTAR_FECHAMENTO = 0;
                            cons.DATA_INICIO = DateTime.Now;
                            cons.DATA_FINAL = DateTime.Now;

                            var client = new HttpClient();
                            List<TAB_CAIXA> retorno = new List<TAB_CAIXA>();
                            // The body is indented JSON with UTC date handling, so the two dates
                            // are sent converted to UTC.
                            var json = JsonConvert.SerializeObject(cons, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
                            {
                                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
                            });

                            var content = new StringContent(json, Encoding.UTF8, "application/json");

                            // .Result blocks the current thread until the POST completes. A
                            // success status body is parsed as a list of TAB_CAIXA.
                            var result = client.PostAsync(_local, content).Result;
                            if (result.IsSuccessStatusCode)
                            {
                                retorno = JsonConvert.DeserializeObject<List<TAB_CAIXA>>(result.Content.ReadAsStringAsync().Result);
                            }
                            else
                            {
                                // A non-success status clears the busy state, shows a cloud error
                                // and ends the process.
                                var result_string = await result.Content.ReadAsStringAsync().ConfigureAwait(true);
                                IsBusy = false;
                                LoadingMessage = "";
                                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro", "Ocorreu erro na Nuvem.", "Ok").ConfigureAwait(true);
                                System.Diagnostics.Process.GetCurrentProcess().Kill();
                            }
                            IsBusy = false;
                            LoadingMessage = "";
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Zeramento", "SEU CADASTRO FOI APAGADO,FAVOR DESINSTALAR ESTE APLICATIVO.", "Ok").ConfigureAwait(true);
                            // Kill ends the process, so nothing after it runs on the success path.
                            // The catch and finally below matter when an exception is raised
                            // before this point.
                            System.Diagnostics.Process.GetCurrentProcess().Kill();
                        }
                        catch
                        {
                            // Any exception from file deletion, the HTTP call or JSON parsing ends
                            // up here and is reported as a cloud error.
                            erro = 1;
                        }
                        if (erro == 1)
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro", "Ocorreu erro na Nuvem.", "Ok").ConfigureAwait(true);
                        }

                    }
                    finally
                    {
                        // Clears the loading state whenever the delete attempt returns to the app
                        // instead of ending the process.
                        IsBusy = false;
                        LoadingMessage = "";
                    }
                }

            }
        }
        private async Task ExecutaNosso_SiteCommand()
        {
            // Opens the page in the browser the system prefers.
            await Browser.OpenAsync("https://www.parking.example/atualizacoesApp_ipark.html", BrowserLaunchMode.SystemPreferred);
        }
        /// <summary>
        /// Ends the whole process after a Yes answer; a No answer leaves everything unchanged.
        /// </summary>
        private async Task ExecutaToolbarItemCommand()
        {
            if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Fechar!!", $"Deseja sair do Programa ?",
            "Sim", "Não").ConfigureAwait(true))
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Returns true only when all five customer fields are non-null and non-empty. An empty
        /// EMAIL_CONTATO gives false, while a value made only of spaces still passes.
        /// </summary>
        private bool Check_Cadastro_cliente()
        {
            if (string.IsNullOrEmpty(App.CLIENTERPS.NOME_REVENDA) ||
                string.IsNullOrEmpty(App.CLIENTERPS.NOME) ||
                string.IsNullOrEmpty(App.CLIENTERPS.CPF_CNPJ) ||
                string.IsNullOrEmpty(App.CLIENTERPS.CELULAR) ||
                string.IsNullOrEmpty(App.CLIENTERPS.EMAIL_CONTATO)
                )
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs the startup sync, uploads and license checks, and stores notices. Any exception,
        /// including the "Tempo Excedido" ones raised here, is caught at the end and shown as a
        /// cloud error.
        /// </summary>
        private async Task ChecaMovimentoAbertoExecuteCommand()
        {
            // RESULT keeps the last value from Atualiza_Versao_BaseDados and is shown in the error
            // alert. A -2 there means no version check returned another value before the failure.
            int RESULT = -2;


            try
            {
                // When automatic update is off, the version sync and import run here for every
                // device. When it is on, the same steps run further down, only for non-resellers,
                // inside the validity branch.
                if (!App.USA_ATUALIZACAO_AUTOMATICA)
                {

                    // With USA_TEMPOS_BI, the start tick is recorded and GetEnterprise receives it
                    // with a label. A positive return is thrown as a "Tempo Excedido" exception.
                    var TempoCmd = -1;
                    if (App.USA_TEMPOS_BI)
                    {
                        TempoCmd = Environment.TickCount;
                    }
                    DatabaseHelper dbHelper = new DatabaseHelper();
                    IDataBaseInfoRepository _databaseInfoRepository = new DataBaseInfoRepository();
                    ISequencialRepository _sequencialRepository = new SequencialRepository();


                    // Results -2 and -1 skip the version step. Otherwise Opcional runs only when
                    // the stored version is lower; a stored 5 and a result of 7 runs Opcional and
                    // stores 7, while a result of 5 does nothing.
                    RESULT = await dbHelper.Atualiza_Versao_BaseDados();
                    if (RESULT != -2 && RESULT != -1)
                    {
                        TAB_DATABASE _local = await _databaseInfoRepository.GetAllDataBaseInfo().ConfigureAwait(false);

                        if (_local.Version < RESULT)
                        {
                            dbHelper.Opcional();
                            _local.Version = RESULT;
                            await _databaseInfoRepository.UpdateDataBaseInfo(_local).ConfigureAwait(false);
                        }
                    }

                    await dbHelper.Verifica_Atualizando_Servidor();
                    if (App.USA_TEMPOS_BI)
                    {
                        int LOG_EXCEPTION = App.FoxTimeUtils.GetEnterprise("SINCRONIZA BASE DADOS ", TempoCmd);
                        if (LOG_EXCEPTION > 0)
                        {
                            throw new Exception($"Tempo Excedido {LOG_EXCEPTION}");
                        }
                    }
                    // IMP_AUTOMATICA equal to 1 enables a one-time import of a remote database
                    // file named after App.NOME_APP.
                    TAB_SEQUENCIAL TB = await _sequencialRepository.GetAllSequencial().ConfigureAwait(false);
                    if (TB.IMP_AUTOMATICA == 1)
                    {
                        // Builds an eight-digit year-month-day string from the validity date; it
                        // is saved with the import and sent as DIA_PER after Convert.ToInt32.
                        string yyyymmdd = App.AUTORIZADO.DATA_VALIDADE.ToString("yyyy") + App.AUTORIZADO.DATA_VALIDADE.ToString("MM") + App.AUTORIZADO.DATA_VALIDADE.ToString("dd");
                        string PATH = @"http://files.parking.example/UPLOADS/SQLITE/" + App.NOME_APP;

                        // The import runs only when the stored path differs from the current one.
                        // The path and date are saved before importing, so a failed import is not
                        // repeated on the next start.
                        if (TB.PATH_IMP_AUTOMATICA != PATH)
                        {
                            TB.DATA_IMP_AUTOMATICA = yyyymmdd;
                            TB.PATH_IMP_AUTOMATICA = PATH;
                            await _sequencialRepository.UpdateSequencial(TB).ConfigureAwait(false);

                            // UriBuilder switches the path to https and Port -1 drops any explicit
                            // port, so Importa receives the https form of the same path.
                            dbHelper.Importa(new UriBuilder(PATH) { Scheme = Uri.UriSchemeHttps, Port = -1 }.Uri.AbsoluteUri, true);
                            // Passwords are reloaded after the import so the later password checks
                            // read the freshly imported table.
                            App.SENHAS = await new Services.Senhas.SenhaRepository().GetAllSenha().ConfigureAwait(false);

                            //ATUALIZA SERVIDOR
                            string _local = "http://api.parking.example/APAGA_TUDO";

                            var cons = new PEDE_REL_CAIXA();
                            cons.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                            cons.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                            cons.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                            // COD_PROG 8 and the date number tell the server which operation to
                            // run.
                            cons.COD_PROG = 8;
                            cons.DIA_PER = Convert.ToInt32(yyyymmdd);
                            cons.EXECUTAR_FECHAMENTO = 0;
                            cons.DATA_INICIO = DateTime.Now;
                            cons.DATA_FINAL = DateTime.Now;

                            // Any failure of this notification is swallowed, so the import stays
                            // recorded whether or not the server call worked.
                            try
                            {
                                var client = new HttpClient();
                                List<TAB_CAIXA> retorno = new List<TAB_CAIXA>();
                                var json = JsonConvert.SerializeObject(cons, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
                                {
                                    DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
                                });

                                var content = new StringContent(json, Encoding.UTF8, "application/json");

                                var result = client.PostAsync(_local, content).Result;
                                if (result.IsSuccessStatusCode)
                                {
                                    retorno = JsonConvert.DeserializeObject<List<TAB_CAIXA>>(result.Content.ReadAsStringAsync().Result);
                                }
                                else
                                {
                                    var result_string = result.Content.ReadAsStringAsync().Result;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // Uploads run only when MD5KEY is set and AUTORIZA_UPLOAD is 1. Each table from
                // GetAllServerSync(false) is sent in turn, and only tables with a positive count
                // are added to the log text, for example a table returning 3 adds "name-3
                // registros;".
                if (!string.IsNullOrEmpty(App.AUTORIZADO.MD5KEY) && App.PARAMETROS.AUTORIZA_UPLOAD == 1)
                {

                    string _Registros_Tabelas = string.Empty;
                    var TempoCmd = -1;
                    if (App.USA_TEMPOS_BI)
                    {
                        TempoCmd = Environment.TickCount;
                    }

                    foreach (var Tab in GetAllServerSync(false))
                    {
                        var _result = await UploadTableData(Tab.TableName).ConfigureAwait(false);
                        if (_result > 0)
                        {
                            _Registros_Tabelas += $"{Tab.TableName}-{_result} registros;";
                        }
                    }

                    if (App.USA_TEMPOS_BI)
                    {
                        int LOG_EXCEPTION = App.FoxTimeUtils.GetEnterprise("AGUARDANDO UPLOAD TABELAS " + _Registros_Tabelas, TempoCmd);

                        if (LOG_EXCEPTION > 0)
                        {
                            throw new Exception($"Tempo Excedido {LOG_EXCEPTION}");
                        }
                    }
                }

                // The warning window starts five days before the validity date and is compared
                // with the date part of DTHORA.
                DateTime VENCIMENTO = App.AUTORIZADO.DATA_VALIDADE.AddDays(-5);

                // Uses the device clock unless a TOKEN_AUTHENTICATION is present; in that case the
                // time comes from PegaHoraLocal.
                DateTime DTHORA = DateTime.Now;
                if (!string.IsNullOrEmpty(App.AUTORIZADO.TOKEN_AUTHENTICATION))
                {
                    IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
                    DTHORA = await _autorizadoRepository.PegaHoraLocal();

                    // Inside the window, an already expired reseller is renewed for one month from
                    // DTHORA and saved without a warning. Any other device in the window, for
                    // example a client three days before validity, gets AVISAR_VENCENDO set.
                    if (VENCIMENTO <= DTHORA.Date)
                    {
                        if (App.AUTORIZADO.DATA_VALIDADE < DTHORA && App.AUTORIZADO.SOU_REVENDA == true)
                        {
                            AVISAR_VENCENDO = false;

                            App.AUTORIZADO.DATA_VALIDADE = DTHORA.AddMonths(1);
                            App.AUTORIZADO = await _autorizadoRepository.UpdateAutorizado(App.AUTORIZADO);
                        }
                        else
                        {
                            AVISAR_VENCENDO = true;
                        }
                    }

                }

                // The rest of the checks run only while the license is valid or the device is a
                // reseller; an expired client skips them all, including the payment notice.
                if (App.AUTORIZADO.DATA_VALIDADE > DTHORA || App.AUTORIZADO.SOU_REVENDA == true)
                {
                    // With CONSULTA_VEICULO_SAIDA equal to 1, a non-null result from ChecaTabCaixa
                    // is bound to the vehicle query page. The page is pushed modally on the main
                    // thread, because earlier ConfigureAwait(false) awaits may have moved this
                    // method off it.
                    if (App.PARAMETROS.CONSULTA_VEICULO_SAIDA == 1)
                    {
                        DatabaseHelper dbhelper = new DatabaseHelper();
                        var _checoncaixa = await dbhelper.ChecaTabCaixa().ConfigureAwait(true);
                        if (_checoncaixa != null)
                        {
                            var configure_page = new Pg_consulta_Veiculo();
                            configure_page.BindingContext = _checoncaixa;
                            await Device.InvokeOnMainThreadAsync(() => _navigation.PushModalAsync(configure_page));
                        }
                    }

                    // The flag is cleared while this sync runs and set back in the finally block,
                    // even when an exception escapes to the outer catch.
                    if (App.USA_ATUALIZACAO_AUTOMATICA)
                    {
                        App.USA_ATUALIZACAO_AUTOMATICA = false;
                        try
                        {
                            //AUTORIZADOS
                            if (App.AUTORIZADO.SOU_REVENDA == false)
                            {
                                var TempoCmd = -1;
                                if (App.USA_TEMPOS_BI)
                                {
                                    TempoCmd = Environment.TickCount;
                                }
                                DatabaseHelper dbHelper = new DatabaseHelper();
                                IDataBaseInfoRepository _databaseInfoRepository = new DataBaseInfoRepository();
                                ISequencialRepository _sequencialRepository = new SequencialRepository();


                                RESULT = await dbHelper.Atualiza_Versao_BaseDados();
                                if (RESULT != -2 && RESULT != -1)
                                {
                                    TAB_DATABASE _local = await _databaseInfoRepository.GetAllDataBaseInfo().ConfigureAwait(false);

                                    if (_local.Version < RESULT)
                                    {
                                        dbHelper.Opcional();
                                        _local.Version = RESULT;
                                        await _databaseInfoRepository.UpdateDataBaseInfo(_local).ConfigureAwait(false);
                                    }
                                }

                                await dbHelper.Verifica_Atualizando_Servidor();
                                if (App.USA_TEMPOS_BI)
                                {
                                    int LOG_EXCEPTION = App.FoxTimeUtils.GetEnterprise("SINCRONIZA BASE DADOS ", TempoCmd);

                                    if (LOG_EXCEPTION > 0)
                                    {
                                        throw new Exception($"Tempo Excedido {LOG_EXCEPTION}");
                                    }
                                }
                                TAB_SEQUENCIAL TB = await _sequencialRepository.GetAllSequencial().ConfigureAwait(false);
                                if (TB.IMP_AUTOMATICA == 1)
                                {
                                    string yyyymmdd = App.AUTORIZADO.DATA_VALIDADE.ToString("yyyy") + App.AUTORIZADO.DATA_VALIDADE.ToString("MM") + App.AUTORIZADO.DATA_VALIDADE.ToString("dd");
                                    string PATH = @"http://files.parking.example/UPLOADS/SQLITE/" + App.NOME_APP;

                                    if (TB.PATH_IMP_AUTOMATICA != PATH)
                                    {
                                        TB.DATA_IMP_AUTOMATICA = yyyymmdd;
                                        TB.PATH_IMP_AUTOMATICA = PATH;
                                        await _sequencialRepository.UpdateSequencial(TB).ConfigureAwait(false);

                                        dbHelper.Importa(new UriBuilder(PATH) { Scheme = Uri.UriSchemeHttps, Port = -1 }.Uri.AbsoluteUri, true);
                                        App.SENHAS = await new Services.Senhas.SenhaRepository().GetAllSenha().ConfigureAwait(false);

                                        //ATUALIZA SERVIDOR
                                        string _local = "http://api.parking.example/APAGA_TUDO";

                                        var cons = new PEDE_REL_CAIXA();
                                        cons.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        cons.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                                        cons.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        cons.COD_PROG = 8;
                                        cons.DIA_PER = Convert.ToInt32(yyyymmdd);
                                        cons.EXECUTAR_FECHAMENTO = 0;
                                        cons.DATA_INICIO = DateTime.Now;
                                        cons.DATA_FINAL = DateTime.Now;

                                        try
                                        {
                                            var client = new HttpClient();
                                            List<TAB_CAIXA> retorno = new List<TAB_CAIXA>();
                                            var json = JsonConvert.SerializeObject(cons, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
                                            {
                                                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
                                            });

                                            var content = new StringContent(json, Encoding.UTF8, "application/json");

                                            var result = client.PostAsync(_local, content).Result;
                                            if (result.IsSuccessStatusCode)
                                            {
                                                retorno = JsonConvert.DeserializeObject<List<TAB_CAIXA>>(result.Content.ReadAsStringAsync().Result);
                                            }
                                            else
                                            {
                                                var result_string = result.Content.ReadAsStringAsync().Result;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }

                            // Same upload loop and timing check as the manual path, run for
                            // resellers and clients alike.
                            if (!string.IsNullOrEmpty(App.AUTORIZADO.MD5KEY) && App.PARAMETROS.AUTORIZA_UPLOAD == 1)
                            {
                                string _Registros_Tabelas = string.Empty;
                                var TempoCmd = -1;
                                if (App.USA_TEMPOS_BI)
                                {
                                    TempoCmd = Environment.TickCount;
                                }

                                foreach (var Tab in GetAllServerSync(false))
                                {
                                    var _result = await UploadTableData(Tab.TableName).ConfigureAwait(false);
                                    if (_result > 0)
                                    {
                                        _Registros_Tabelas += $"{Tab.TableName}-{_result} registros;";
                                    }
                                }

                                if (App.USA_TEMPOS_BI)
                                {
                                    int LOG_EXCEPTION = App.FoxTimeUtils.GetEnterprise("AGUARDANDO UPLOAD TABELAS " + _Registros_Tabelas, TempoCmd);

                                    if (LOG_EXCEPTION > 0)
                                    {
                                        throw new Exception($"Tempo Excedido {LOG_EXCEPTION}");
                                    }
                                }
                            }
                        }
                        finally
                        {
                            App.USA_ATUALIZACAO_AUTOMATICA = true;
                        }

                        //AUTORIZADOS
                        if (App.AUTORIZADO.SOU_REVENDA == false && AVISAR_VENCENDO == true)
                        {
                            TAB_AVISOS _aviso = new TAB_AVISOS();
                            _aviso.MENSAGEM = VENCENDO_MENSALIDADE;
                            _aviso.EXECUTADO = 0;
                            _aviso.DTINCLUSAO = DateTime.Now;
                            _aviso.DTVISUALIZADO = DateTime.Now;

                            DatabaseHelper dataBaseHelper = new DatabaseHelper();
                            // Both dates on the notice are set to the current time before it is
                            // stored.
                            await dataBaseHelper.InsertWithConflictAvisos(_aviso);
                        }
                    }

                    // Math.Round uses banker's rounding on the days between the validity and the
                    // date part of PegaHoraBanco. For example, 1.5 days rounds to 2 and 2.5 rounds
                    // to 2.
                    double DIAS_RESTANTES = Math.Round((App.AUTORIZADO.DATA_VALIDADE - App.FoxTimeUtils.PegaHoraBanco().Date).TotalDays);
                    // A negative count or the blocked flag stores the FALTA_PAGTO notice.
                    if (DIAS_RESTANTES < 0 || App.AUTORIZADO.BLOQUEADO_PAGAMENTO == true)
                    {
                        TAB_AVISOS _aviso = new TAB_AVISOS();
                        _aviso.MENSAGEM = FALTA_PAGTO;
                        _aviso.EXECUTADO = 0;
                        _aviso.DTINCLUSAO = DateTime.Now;
                        _aviso.DTVISUALIZADO = DateTime.Now;

                        DatabaseHelper dataBaseHelper = new DatabaseHelper();
                        await dataBaseHelper.InsertWithConflictAvisos(_aviso);
                    }
                }
            }
            catch (Exception e)
            {
                // The alert is marshalled to the main thread and includes RESULT and the full
                // exception text.
                await Device.InvokeOnMainThreadAsync(() => Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro na Nuvem", $"Usar Botão SAIR para desconectar.{RESULT}.{e}", "Ok")).ConfigureAwait(true);
            }
        }


        /// <summary>
        /// Each set raises PropertyChanged, even when the new value equals the old one.
        /// </summary>
        public string LoadingMessage
        {
            get { return loadingMessage; }
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged("LoadingMessage");
            }
        }
        /// <summary>
        /// Bound by the page to show a busy state; every handler sets it before its repository call
        /// and clears it before any dialog.
        /// </summary>
        public bool IsBusy
        {
            get { return isbusy; }
            set
            {
                isbusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills the name when it is omitted; the two setters above pass their
        /// names explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
