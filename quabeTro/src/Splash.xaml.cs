/*
 * Runs the app's startup sequence on the first appearance of the page. It checks for internet
 * access, identifies the device by a stored or newly read device id, and fetches that device's
 * authorization record. If no client CPF/CNPJ is stored locally, or the record has none, a chain
 * of blocking prompts registers the device by inserting or updating the record. The resulting
 * record goes into the shared App.AUTORIZADO, then password, message, parameter, toll-tag, extras
 * and sequence settings are loaded or created with defaults into App's static fields before
 * LoginView is pushed. App.EVITA_ABRIR_SPLASH_2X keeps the sequence from running again on later
 * appearances.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics;
using Acr.UserDialogs;
using quabeTro.Models;
using Xamarin.Essentials;
using Plugin.DeviceInfo;
using quabeTro.Utils;
using quabeTro.Views.Login;
using quabeTro.Views.Ajuda;
using quabeTro.PedeSenha;
using quabeTro.Services.Sequencial;
using quabeTro.Services.Mensagens;
using quabeTro.Services.Senhas;
using quabeTro.Services.Parametros;
using quabeTro.Services.Extras;
using quabeTro.Services.SemParar;
using quabeTro.Services.Autorizado;

namespace quabeTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Splash : ContentPage
    {
        /// <summary>
        /// The constructor builds the page, records this launch with VersionTracking, and appends
        /// the current version to the VER label after storing it in App.VERSAO for the rest of the
        /// app.
        /// </summary>
        public Splash()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Binding to the page itself makes XAML bindings resolve against the page's own
            // properties.
            BindingContext = this;
            

            // Track registers this launch's version and build, so the VersionTracking properties
            // read below include the current run.
            VersionTracking.Track();
            var isFirstLaunchEver = VersionTracking.IsFirstLaunchEver;
            var isFirstLaunchForCurrentVersion = VersionTracking.IsFirstLaunchForCurrentVersion;
            var isFirstLaunchForCurrentBuild = VersionTracking.IsFirstLaunchForCurrentBuild;
            var currentVersion = VersionTracking.CurrentVersion;
            var currentBuild = VersionTracking.CurrentBuild;
            var previousVersion = VersionTracking.PreviousVersion;
            var previousBuild = VersionTracking.PreviousBuild;
            var firstInstalledVersion = VersionTracking.FirstInstalledVersion;
            var firstInstalledBuild = VersionTracking.FirstInstalledBuild;
            var versionHistory = VersionTracking.VersionHistory;
            var buildHistory = VersionTracking.BuildHistory;
            App.VERSAO = currentVersion;
            // Appends to whatever text VER already has from the XAML, so the label reads as that
            // text followed by the version string.
            VER.Text = VER.Text + App.VERSAO;

        }

        /// <summary>
        /// Runs every time the page appears, including on return from AjudaView or from pages
        /// pushed above it. Only the guard below decides whether the startup sequence actually
        /// runs.
        /// </summary>
        protected async override void OnAppearing()
        {
            var InputAlertDialog = new InputAlertDialogService();
            base.OnAppearing();



            // The flag is set before the first await. While the method is suspended in dialogs or
            // repository calls, any new appearance then finds it true and skips the sequence.
            if (!App.EVITA_ABRIR_SPLASH_2X)
            {
                App.EVITA_ABRIR_SPLASH_2X = true;

                //VERIFICA EXISTENCIA DE INTERNET
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // Only NetworkAccess.Internet passes; local-only or other access states show
                    // this alert and then end the process.
                    await Application.Current.MainPage.DisplayAlert("ATENÇÃO", "SEM INTERNET, VERIFIQUE E TENTE NOVAMENTE...", "OK");
                    Process.GetCurrentProcess().Kill();
                }

                IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
                TAB_AUTORIZADO TabAutorizado = new TAB_AUTORIZADO();

                // An empty serial means this install has not yet saved a device id, so the
                // device's own id is read and persisted. Later launches then query the server with
                // the same serial.
                App.AUTORIZADO.SERIAL_APARELHO = Preferences.Get("SERIAL_APARELHO", "");
                App.AUTORIZADO.CPF_CNPJ = Preferences.Get("CPF_CNPJ_CLIENTE", string.Empty);
                if (string.IsNullOrWhiteSpace(App.AUTORIZADO.SERIAL_APARELHO))
                {
                    App.AUTORIZADO.SERIAL_APARELHO = CrossDeviceInfo.Current.Id;
                    Preferences.Set("SERIAL_APARELHO", App.AUTORIZADO.SERIAL_APARELHO);
                }

                // With nothing stored, NUMERO_LOJA is 0 and LOJA_SELECIONADA falls back to it. For
                // example, a stored NUMERO_LOJA of 3 with no LOJA_SELECIONADA key yields 3 for
                // both.
                App.AUTORIZADO.NUMERO_LOJA = Preferences.Get("NUMERO_LOJA", 0);
                App.AUTORIZADO.LOJA_SELECIONADA = Preferences.Get("LOJA_SELECIONADA", App.AUTORIZADO.NUMERO_LOJA);

                try
                {
                    // ConfigureAwait(true) keeps the continuation on the UI context, which the
                    // DisplayAlert and Navigation calls that follow depend on. A record whose
                    // CPF_CNPJ is null is treated below as no registration for this serial.
                    TabAutorizado = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    // Any exception from the lookup ends the app after the alert, so the rest of
                    // the startup never runs without a server answer.
                    await Application.Current.MainPage.DisplayAlert("ATENÇÃO", "SEM ACESSO À NUVEM, tentar novamente...", "OK").ConfigureAwait(true);
                    Process.GetCurrentProcess().Kill();
                }

                App.AUTORIZADO.CPF_CNPJ = Preferences.Get("CPF_CNPJ_CLIENTE", string.Empty);
                // Registration runs when either side lacks the CNPJ. If Preferences hold none
                // while the server record has one, the prompts still run, and the existing record
                // is later updated rather than a new one inserted.
                if (string.IsNullOrWhiteSpace(App.AUTORIZADO.CPF_CNPJ) || TabAutorizado.CPF_CNPJ == null)
                {
                    // Answering Sim opens the help page and leaves this method; answering Não goes
                    // straight to the registration prompts.
                    if (await Application.Current.MainPage.DisplayAlert("Ajuda..", "Deseja ver vídeo de como Iniciar este programa ?", "Sim", "Não").ConfigureAwait(true))
                    {
                        await Application.Current.MainPage.DisplayAlert("Informação...", "Toque em 'Primeiros Passos', depois de ver o vídeo, toque em 'voltar' e responda 'não' e siga os passos.", "Ok").ConfigureAwait(true);
                        await Navigation.PushAsync(new AjudaView()).ConfigureAwait(true);
                        // Coming back from the help page runs this method again, so the question
                        // is asked once more.
                        App.EVITA_ABRIR_SPLASH_2X = false;
                        return;
                    }
                    // The loop only ends through one of the two breaks after a record is saved, or
                    // through ending the process. An invalid or missing CNPJ sends control back to
                    // the CNPJ prompt.
                    while (true)
                    {
                        // IsCancellable is false, so the prompt only returns through its confirm
                        // button. OnTextChanged upper-cases the text as it is typed.
                        PromptResult vm = await UserDialogs.Instance.PromptAsync(new PromptConfig
                        {
                            Title = "Digite o CNPJ para Cadastro inicial",
                            Message = "",
                            IsCancellable = false,
                            InputType = Acr.UserDialogs.InputType.Number,
                            OnTextChanged = (args) =>
                            {
                                args.Value = args.Value.ToUpper();
                            }
                        }).ConfigureAwait(true);
                        App.AUTORIZADO.CPF_CNPJ = vm.Text;
                        if (App.AUTORIZADO.CPF_CNPJ != null)
                        {
                            // Only input that Valida.valida_CPF_CNPJ accepts moves on to the store
                            // prompts.
                            if (Valida.valida_CPF_CNPJ(App.AUTORIZADO.CPF_CNPJ))
                            {
                                var cpf = 0;
                                // TryParse leaves cpf at 0 when the text is not a number, so the
                                // prompt repeats. For example, "abc" gives 0 and repeats, "12" is
                                // above 9 and repeats, and "4" ends the loop.
                                do
                                {
                                    PromptResult resultLoja = await UserDialogs.Instance.PromptAsync(new PromptConfig
                                    {
                                        Title = "Número desta Loja (1 a 9)",
                                        Message = "",
                                        IsCancellable = false,
                                        InputType = Acr.UserDialogs.InputType.Number,
                                        OnTextChanged = (args) =>
                                        {
                                            args.Value = args.Value.ToUpper();
                                        }
                                    }).ConfigureAwait(true);
                                    Int32.TryParse(resultLoja.Text, out cpf);
                                    App.AUTORIZADO.NUMERO_LOJA = cpf;
                                } while (App.AUTORIZADO.NUMERO_LOJA == 0 || App.AUTORIZADO.NUMERO_LOJA > 9);

                                Preferences.Set("NUMERO_LOJA", App.AUTORIZADO.NUMERO_LOJA);
                                // LOJA_SELECIONADA is saved under its own key, which the load
                                // above and the login read.
                                Preferences.Set("LOJA_SELECIONADA", App.AUTORIZADO.LOJA_SELECIONADA);

                                string NOME_LOJA = string.Empty;
                                // Store name and responsible person are each re-prompted until the
                                // text is non-empty.
                                do
                                {
                                    PromptResult loja = await UserDialogs.Instance.PromptAsync(new PromptConfig
                                    {
                                        Title = "Digite Nome da Loja (abreviado p/ tela principal)",
                                        Message = "",
                                        IsCancellable = false,
                                        InputType = Acr.UserDialogs.InputType.Default,
                                        OnTextChanged = (args) =>
                                        {
                                            args.Value = args.Value.ToUpper();
                                        }
                                    }).ConfigureAwait(true);
                                    NOME_LOJA = loja.Text;
                                } while (string.IsNullOrEmpty(NOME_LOJA));

                                string SOLICITADO_POR = string.Empty;
                                do
                                {
                                    PromptResult responsavel = await UserDialogs.Instance.PromptAsync(new PromptConfig
                                    {
                                        Title = "Nome do Responsável deste Aparelho",
                                        Message = "",
                                        IsCancellable = false,
                                        InputType = Acr.UserDialogs.InputType.Default,
                                        OnTextChanged = (args) =>
                                        {
                                            args.Value = args.Value.ToUpper();
                                        }
                                    }).ConfigureAwait(true);
                                    SOLICITADO_POR = responsavel.Text;
                                } while (string.IsNullOrEmpty(SOLICITADO_POR));
                                // Builds the record to insert when the server has none for this
                                // device. It starts inactive and allows viewing stores
                                // (PERMITE_VER_LOJAS = 1).
                                TAB_AUTORIZADO AUT = new TAB_AUTORIZADO();
                                AUT.ATIVO = false;
                                AUT.BLOQUEADO_PAGAMENTO = false;
                                AUT.SOU_REVENDA = false;
                                AUT.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                                AUT.DATA_INCLUIDO = DateTime.Now;
                                AUT.DATA_ULTIMO_ACESSO = DateTime.Now;
                                // Validity is counted from the time returned by the repository's
                                // PegaHoraLocal, not the device clock. For example, a returned
                                // time on the 10th gives a DATA_VALIDADE on the 17th.
                                var hoje = await _autorizadoRepository.PegaHoraLocal();
                                TimeSpan cli = hoje - App.AUTORIZADO.DATA_VALIDADE;
                                AUT.DATA_VALIDADE = hoje.AddDays(7);
                                AUT.NOME_LOJA = NOME_LOJA;
                                AUT.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                AUT.LOJA_SELECIONADA = App.AUTORIZADO.NUMERO_LOJA;
                                AUT.PERMITE_VER_LOJAS = 1;
                                AUT.SERIAL_APARELHO = App.AUTORIZADO.SERIAL_APARELHO;
                                AUT.SOLICITADO_POR = SOLICITADO_POR;
                                AUT.NOME_APP = App.NOME_APP;
                                AUT.DESBLOQUEADO_PELO_CNPJ = "11222333000181";
                                AUT.DESBLOQUEADO_PELO_NOME = "lordaFen";
                                await Application.Current.MainPage.DisplayAlert("Aguarde...", "Preparando tudo para uso (demora um pouco)....", "Ok").ConfigureAwait(true);
                                // The short delay after setting IsBusy yields to the UI loop
                                // before the repository calls start.
                                IsBusy = true;
                                await Task.Delay(100).ConfigureAwait(true);

                                // The server is queried again by serial, and AUT is inserted only
                                // if that lookup still finds no CNPJ. A record that now exists for
                                // this serial is reused instead of being inserted twice. The CNPJ
                                // is saved to Preferences only after this, so an interrupted
                                // registration asks again on the next launch.
                                if (TabAutorizado.CPF_CNPJ == null)
                                {
                                    TAB_AUTORIZADO AAA = new TAB_AUTORIZADO();
                                    AAA = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
                                    if (AAA.CPF_CNPJ == null)
                                    {
                                        AAA = await _autorizadoRepository.InsertAutorizado(AUT).ConfigureAwait(true);
                                    }
                                    Preferences.Set("CPF_CNPJ_CLIENTE", App.AUTORIZADO.CPF_CNPJ);
                                    App.AUTORIZADO = (TAB_AUTORIZADO)AAA.Clone();
                                    break;
                                }
                                else
                                {
                                    // The server already has a record for this serial, so the
                                    // typed CNPJ, store number, names and app name overwrite its
                                    // fields. The record returned by UpdateAutorizado becomes
                                    // App.AUTORIZADO.
                                    TabAutorizado.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                                    TabAutorizado.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    TabAutorizado.SOLICITADO_POR = SOLICITADO_POR;
                                    TabAutorizado.NOME_LOJA = NOME_LOJA;
                                    TabAutorizado.NOME_APP = "iPark";

                                    TAB_AUTORIZADO BBB = new TAB_AUTORIZADO();
                                    BBB = await _autorizadoRepository.UpdateAutorizado(TabAutorizado).ConfigureAwait(true);
                                    Preferences.Set("CPF_CNPJ_CLIENTE", App.AUTORIZADO.CPF_CNPJ);
                                    App.AUTORIZADO = (TAB_AUTORIZADO)BBB.Clone();
                                    break;
                                }
                            }
                            else
                            {
                                // Não ends the process; Sim restarts the loop at the CNPJ prompt.
                                if (!await Application.Current.MainPage.DisplayAlert("Erro !!", "CNPJ INVÁLIDO !!! Tentar de novo ?", "Sim", "Não").ConfigureAwait(true))
                                {
                                    Process.GetCurrentProcess().Kill();
                                }
                                continue;
                            }
                        }
                        else
                        {
                            // After Sim, control reaches the end of the loop body and the CNPJ
                            // prompt is shown again.
                            if (!await Application.Current.MainPage.DisplayAlert("Erro !!", "CNPJ NÃO INFORMADO !!! Tentar de novo ?", "Sim", "Não").ConfigureAwait(true))
                            {
                                Process.GetCurrentProcess().Kill();
                            }
                        }
                    }
                }
                else
                {
                    

                    // For an existing registration, the version, app name and last-access time are
                    // refreshed on the server. The update sends the store number from Preferences
                    // (1 when none is stored), and the returned record then gets back the number
                    // the server held before. For example, with 2 on the server and 5 in
                    // Preferences, 5 is sent but App.AUTORIZADO.NUMERO_LOJA ends as 2.
                    if (TabAutorizado.CPF_CNPJ != null)
                    {
                        TabAutorizado.VERSAOAPP = App.VERSAO;
                        TabAutorizado.NOME_APP = "iPark";
                        TabAutorizado.DATA_ULTIMO_ACESSO = DateTime.Now;
                        int NUMERO_LOJA = TabAutorizado.NUMERO_LOJA;
                        TabAutorizado.NUMERO_LOJA = Preferences.Get("NUMERO_LOJA", 1);
                        TabAutorizado = await _autorizadoRepository.UpdateAutorizado(TabAutorizado).ConfigureAwait(true);
                        TabAutorizado.NUMERO_LOJA = NUMERO_LOJA;
                    }
                    App.AUTORIZADO = (TAB_AUTORIZADO)TabAutorizado.Clone();
                }

                // A non-empty FRAUDE text on the record is shown to the user and the app ends
                // before any settings are loaded.
                if (!string.IsNullOrEmpty(App.AUTORIZADO.FRAUDE))
                {
                    await Application.Current.MainPage.DisplayAlert("Aviso !", App.AUTORIZADO.FRAUDE, "OK").ConfigureAwait(true);
                    Process.GetCurrentProcess().Kill();
                }


                // Devices allowed to view other stores work in LOJA_SELECIONADA; all others are
                // fixed to their own NUMERO_LOJA.
                if (App.AUTORIZADO.PERMITE_VER_LOJAS == 1)
                {
                    App.LOJA_SELECIONADA = App.AUTORIZADO.LOJA_SELECIONADA;
                }
                else
                {
                    App.LOJA_SELECIONADA = App.AUTORIZADO.NUMERO_LOJA;
                }



                ISenhaRepository _senhaRepository = new SenhaRepository();
                TAB_SENHAS TabSenhas = new TAB_SENHAS();

                // Each settings table below follows the same rule: a result whose IDENTIFICADOR is
                // null means nothing is stored, so the repository's default-creating method
                // supplies the value kept in App.
                TabSenhas = await _senhaRepository.GetAllSenha().ConfigureAwait(true);
                if (TabSenhas.IDENTIFICADOR == null)
                {
                    App.SENHAS = await _senhaRepository.CriaPadraoSenha().ConfigureAwait(true);
                }
                else
                {
                    App.SENHAS = TabSenhas;
                }

                IMensagemRepository _mensagemRepository = new MensagemRepository();
                TAB_MSG TabMSG = await _mensagemRepository.GetAllMensagem().ConfigureAwait(true);

                // Same rule for messages: a null IDENTIFICADOR means defaults are created through
                // CriaPadraoMSG.
                if (TabMSG.IDENTIFICADOR == null)
                {
                    App.MSG = await _mensagemRepository.CriaPadraoMSG().ConfigureAwait(true);
                }
                else
                {
                    App.MSG = TabMSG;
                }

                IParametroRepository _parametroRepository = new ParametroRepository();
                TAB_PARAMETROS TabParametro = await _parametroRepository.GetAllParametro().ConfigureAwait(true);

                // Parameters are loaded before the SemParar step because
                // App.PARAMETROS.USA_SEMPARAR decides whether it runs.
                if (TabParametro.IDENTIFICADOR == null)
                {
                    App.PARAMETROS = await _parametroRepository.CriaPadrao().ConfigureAwait(true);
                }
                else
                {
                    App.PARAMETROS = TabParametro;
                }

                // When USA_SEMPARAR is not 1, App.SemParar is left untouched by this method. Here
                // the empty test uses IsNullOrEmpty, so an empty IDENTIFICADOR also triggers the
                // defaults.
                if (App.PARAMETROS.USA_SEMPARAR == 1)
                {
                    ISemPararRepository _sempararRepository = new SemPararRepository();
                    App.SemParar = await _sempararRepository.GetSemParar().ConfigureAwait(true);

                    if (string.IsNullOrEmpty(App.SemParar.IDENTIFICADOR))
                    {
                        App.SemParar = await _sempararRepository.CriaPadraoSemParar().ConfigureAwait(true);
                    }
                }

                // The ConectCar settings are read at every entry (USA_CONECTCAR), so they are
                // always loaded, with the defaults (off) when none are stored.
                Services.ConectCar.ISempararRepository _conectCarRepository = new Services.ConectCar.ConectCarRepository();
                // An empty or null IDENTIFICADOR means no stored settings, so CriaPadraoConectCar
                // supplies the defaults.
                App.ConectCar = await _conectCarRepository.GetConectCar().ConfigureAwait(true);
                if (string.IsNullOrEmpty(App.ConectCar.IDENTIFICADOR))
                {
                    App.ConectCar = await _conectCarRepository.CriaPadraoConectCar().ConfigureAwait(true);
                }

                IExtrasRepository _extraRepository = new ExtrasRepository();
                TAB_EXTRAS TabExtras = await _extraRepository.GetAllExtra().ConfigureAwait(true);

                // Extras follow the same rule, with CriaPadraoExtras supplying the defaults when
                // nothing is stored.
                if (TabExtras.IDENTIFICADOR == null)
                {
                    App.EXTRAS = await _extraRepository.CriaPadraoExtras().ConfigureAwait(true);
                }
                else
                {
                    App.EXTRAS = TabExtras;
                }

                ISequencialRepository _sequencialRepository = new SequencialRepository();
                TAB_SEQUENCIAL TabSequencial = await _sequencialRepository.GetAllSequencial().ConfigureAwait(true);
                TAB_SEQUENCIAL RetornoSequencial = new TAB_SEQUENCIAL();

                // Only SEQUENCIAL_RZ from the stored or newly created sequence record is kept in
                // App.
                if (TabSequencial.IDENTIFICADOR == null)
                {
                    RetornoSequencial = await _sequencialRepository.CriaPadraoSequencial().ConfigureAwait(true);
                }
                else
                {
                    RetornoSequencial = TabSequencial;
                }
                App.SEQUENCIAL_RZ = RetornoSequencial.SEQUENCIAL_RZ;

                ImprimeRecibo imp = new ImprimeRecibo();
                // The printer is set up through ImprimeRecibo after all settings are in App and
                // before the login page opens.
                imp.Carrega_Impressora();

                // Holds the splash for two seconds before navigating.
                await Task.Delay(2000).ConfigureAwait(true);

                // LoginView is pushed on top of this page. If the user returns here, the flag set
                // at the start keeps the sequence from running again.
                await Navigation.PushAsync(new LoginView()).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// The exit button ends the process directly, with no navigation or saving.
        /// </summary>
        private void butt_sair_Clicked(object sender, EventArgs e)
        {
            Process.GetCurrentProcess().Kill();
        }

    }
}
