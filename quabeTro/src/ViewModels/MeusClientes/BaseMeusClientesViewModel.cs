/*
 * Binds one TAB_AUTORIZADO client record to a Xamarin.Forms page and drives its edit, removal and
 * website-login actions. BaseMeusClientesViewModel wraps the shared _autorizado instance so that
 * most bindable properties read and write straight through to it and raise PropertyChanged. The
 * login and CNPJ fields live only in the view model. DetalheMeusClientesViewModel builds one
 * Command per action in its constructor, then starts loading the client's contact email and
 * formatted CPF/CNPJ. Each login action first looks the email up with LoginExiste and branches on
 * whether an Id came back and on app_usuario, and every outcome ends in an alert.
 */
using quabeTro.Models;
using quabeTro.Services.Autorizado;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using quabeTro.Utils;
using System.Windows.Input;
using quabeTro.Views.MeusClientes;
using System.Threading.Tasks;
using quabeTro.Services.ClienteRPS;
using Newtonsoft.Json;
using System.Net.Mail;
using System.Net;

namespace quabeTro.ViewModels.MeusClientes
{
    /// <summary>
    /// Shared base for the list and detail view models: it holds the bound state and the
    /// change-notification helper but loads nothing itself.
    /// </summary>
    class BaseMeusClientesViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Record being shown; every pass-through property below dereferences it on get and set, so
        /// a subclass must assign it before the page binds to those properties.
        /// </summary>
        public TAB_AUTORIZADO _autorizado;
        /// <summary>
        /// Used to leave the page, through BackToHome.VoltarNome or PopAsync.
        /// </summary>
        public INavigation _navigation;
        string loadingMessage;
        bool isbusy;
        public string LoadingMessage
        {
            get
            {
                return loadingMessage;
            }
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged("LoadingMessage");
            }
        }
        public bool IsBusy
        {
            get
            {
                return isbusy;
            }
            set
            {
                isbusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }
        DateTime selecteddate { get; set; }
        /// <summary>
        /// Setting the date also writes DATA_VALIDADE, so picking a date changes the validity held
        /// in _autorizado, which UpdateMeuCliente later saves.
        /// </summary>
        public DateTime SelectedDate
        {
            get
            {
                return selecteddate;
            }
            set
            {
                selecteddate = value;
                DATA_VALIDADE = value;
                PropertyChanged(this, new PropertyChangedEventArgs("SelectedDate"));
            }
        }

        List<TAB_AUTORIZADO> _meusclientesList { get; set; }
        /// <summary>
        /// The whole list is replaced rather than edited in place, because a List&lt;T&gt; raises
        /// no change events of its own; only this setter tells the view to refresh.
        /// </summary>
        public List<TAB_AUTORIZADO> MeusClientesList
        {
            get { return _meusclientesList; }
            set
            {
                _meusclientesList = value;
                NotifyPropertyChanged("MeusClientesList");
            }
        }
        /// <summary>
        /// Assigned by each subclass constructor before any command can run.
        /// </summary>
        public IAutorizadoRepository _autorizadoRepository;
        public string SERIAL_APARELHO
        {
            get { return _autorizado.SERIAL_APARELHO; }
            set
            {
                _autorizado.SERIAL_APARELHO = value;
                NotifyPropertyChanged("SERIAL_APARELHO");
            }
        }
        public bool ATIVO
        {
            get { return _autorizado.ATIVO; }
            set
            {
                _autorizado.ATIVO = value;
                NotifyPropertyChanged("ATIVO");
            }
        }
        public bool BLOQUEADO_PAGAMENTO
        {
            get { return _autorizado.BLOQUEADO_PAGAMENTO; }
            set
            {
                _autorizado.BLOQUEADO_PAGAMENTO = value;
                NotifyPropertyChanged("BLOQUEADO_PAGAMENTO");
            }
        }
        public bool SOU_REVENDA
        {
            get { return _autorizado.SOU_REVENDA; }
            set
            {
                _autorizado.SOU_REVENDA = value;
                NotifyPropertyChanged("SOU_REVENDA");
            }
        }
        public string CPF_CNPJ
        {
            get { return _autorizado.CPF_CNPJ; }
            set
            {
                _autorizado.CPF_CNPJ = value;
                NotifyPropertyChanged("CPF_CNPJ");
            }
        }
        public string NOME_LOJA
        {
            get { return _autorizado.NOME_LOJA; }
            set
            {
                _autorizado.NOME_LOJA = value;
                NotifyPropertyChanged("NOME_LOJA");
            }
        }
        public int NUMERO_LOJA
        {
            get { return _autorizado.NUMERO_LOJA; }
            set
            {
                _autorizado.NUMERO_LOJA = value;
                NotifyPropertyChanged("NUMERO_LOJA");
            }
        }
        public int LOJA_SELECIONADA
        {
            get { return _autorizado.LOJA_SELECIONADA; }
            set
            {
                _autorizado.LOJA_SELECIONADA = value;
                NotifyPropertyChanged("LOJA_SELECIONADA");
            }
        }
        public int PERMITE_VER_LOJAS
        {
            get { return _autorizado.PERMITE_VER_LOJAS; }
            set
            {
                _autorizado.PERMITE_VER_LOJAS = value;
                NotifyPropertyChanged("PERMITE_VER_LOJAS");
            }
        }
        public string SOLICITADO_POR
        {
            get { return _autorizado.SOLICITADO_POR; }
            set
            {
                _autorizado.SOLICITADO_POR = value;
                NotifyPropertyChanged("SOLICITADO_POR");
            }
        }

        public DateTime DATA_INCLUIDO
        {
            get { return _autorizado.DATA_INCLUIDO; }
            set
            {
                _autorizado.DATA_INCLUIDO = value;
                NotifyPropertyChanged("DATA_INCLUIDO");
            }
        }
        public DateTime DATA_VALIDADE
        {
            get { return _autorizado.DATA_VALIDADE; }
            set
            {
                _autorizado.DATA_VALIDADE = value;
                NotifyPropertyChanged("DATA_VALIDADE");
            }
        }
        public DateTime DATA_ULTIMO_ACESSO
        {
            get { return _autorizado.DATA_ULTIMO_ACESSO; }
            set
            {
                _autorizado.DATA_ULTIMO_ACESSO = value;
                NotifyPropertyChanged("DATA_ULTIMO_ACESSO");
            }
        }

        public string DESBLOQUEADO_PELO_CNPJ
        {
            get { return _autorizado.DESBLOQUEADO_PELO_CNPJ; }
            set
            {
                _autorizado.DESBLOQUEADO_PELO_CNPJ = value;
                NotifyPropertyChanged("DESBLOQUEADO_PELO_CNPJ");
            }
        }
        public string DESBLOQUEADO_PELO_NOME
        {
            get { return _autorizado.DESBLOQUEADO_PELO_NOME; }
            set
            {
                _autorizado.DESBLOQUEADO_PELO_NOME = value;
                NotifyPropertyChanged("DESBLOQUEADO_PELO_NOME");
            }
        }
        public string DESBLOQUEADO_PELO_SERIAL
        {
            get { return _autorizado.DESBLOQUEADO_PELO_SERIAL; }
            set
            {
                _autorizado.DESBLOQUEADO_PELO_SERIAL = value;
                NotifyPropertyChanged("DESBLOQUEADO_PELO_SERIAL");
            }
        }
        public string NOME_REVENDA_DESBLOQUEOU
        {
            get { return _autorizado.NOME_REVENDA_DESBLOQUEOU; }
            set
            {
                _autorizado.NOME_REVENDA_DESBLOQUEOU = value;
                NotifyPropertyChanged("NOME_REVENDA_DESBLOQUEOU");
            }
        }
        public DateTime DATA_DESBLOQUEADO
        {
            get { return _autorizado.DATA_DESBLOQUEADO; }
            set
            {
                _autorizado.DATA_DESBLOQUEADO = value;
                NotifyPropertyChanged("DATA_DESBLOQUEADO");
            }
        }
        /// <summary>
        /// EMAIL_LOGIN, SENHA_LOGIN, CNPJ_AUTORIZADO and NOME_CNPJ_AUTORIZADO are not stored in
        /// _autorizado; they exist only here and feed the login and CNPJ requests built below.
        /// </summary>
        string _email;
        public string EMAIL_LOGIN
        {
            get { return _email; }
            set
            {
                _email = value;
                NotifyPropertyChanged("EMAIL_LOGIN");
            }
        }
        string _senha;
        public string SENHA_LOGIN
        {
            get { return _senha; }
            set
            {
                _senha = value;
                NotifyPropertyChanged("SENHA_LOGIN");
            }
        }
        string _cnpjautorizado;
        public string CNPJ_AUTORIZADO
        {
            get { return _cnpjautorizado; }
            set
            {
                _cnpjautorizado = value;
                NotifyPropertyChanged("CNPJ_AUTORIZADO");
            }
        }
        string _nomecnpjautorizado;
        public string NOME_CNPJ_AUTORIZADO
        {
            get { return _nomecnpjautorizado; }
            set
            {
                _nomecnpjautorizado = value;
                NotifyPropertyChanged("NOME_CNPJ_AUTORIZADO");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName would supply the calling property's name, but every call in this file
        /// passes the name explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    class DetalheMeusClientesViewModel : BaseMeusClientesViewModel
    {
        public ICommand UpdateMeuClienteCommand { get; private set; }
        public ICommand RemoverClienteCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }
        public object MessagingPlugin { get; private set; }

        public ICommand InicializaData { get; private set; }
        public ICommand CadastrarLoginSiteCommand { get; private set; }
        public ICommand BloquearLoginSiteCommand { get; private set; }
        public ICommand LiberarLoginSiteCommand { get; private set; }
        public ICommand CadastrarCNPJLOJACommand { get; set; }

        /// <summary>
        /// Validity date as it was when the page opened, kept so InicializaData can restore it
        /// after SelectedDate has overwritten _autorizado.DATA_VALIDADE.
        /// </summary>
        DateTime VALIDADE;
        /// <summary>
        /// Starts as an empty record, so ExecutarCadastrarCNPJLOJACommand can read cli.CPF_CNPJ
        /// even before PegaEmailCliente has replaced it.
        /// </summary>
        TAB_CLIENTE_RPS cli = new TAB_CLIENTE_RPS();
        public DetalheMeusClientesViewModel(INavigation navigation, TAB_AUTORIZADO selectedCliente)
        {
            _navigation = navigation;
            // The selected item itself is kept, not a copy, so edits made through the properties
            // change the same object the caller passed in.
            _autorizado = selectedCliente;
            VALIDADE = selectedCliente.DATA_VALIDADE;
            _autorizadoRepository = new AutorizadoRepository();
            UpdateMeuClienteCommand = new Command(async () => await UpdateMeuCliente());
            RemoverClienteCommand = new Command(async () => await RemoverCliente());
            // ConfigureAwait(true) keeps each continuation on the UI context, which the alerts and
            // the bound-property updates inside these methods rely on.
            CadastrarLoginSiteCommand = new Command(async () => await ExecutarLoginSiteCommand().ConfigureAwait(true));
            BloquearLoginSiteCommand = new Command(async () => await ExecutarBloquearLoginSiteCommand().ConfigureAwait(true));
            LiberarLoginSiteCommand = new Command(async () => await ExecutarLiberarLoginSiteCommand().ConfigureAwait(true));
            CadastrarCNPJLOJACommand = new Command(async () => await ExecutarCadastrarCNPJLOJACommand().ConfigureAwait(true));
            InicializaData = new Command(() => InicializaDataCommand());
            BACKTOHOME = new Command(() => VoltarInicio());
            // Not awaited: the lookup continues after the constructor returns, and EMAIL_LOGIN and
            // CNPJ_AUTORIZADO appear through change notifications when it finishes.
            PegaEmailCliente();
        }
        /// <summary>
        /// Fills EMAIL_LOGIN and CNPJ_AUTORIZADO from the client repository record for
        /// _autorizado.CPF_CNPJ, and stops with an alert at the first missing value.
        /// </summary>
        private async Task PegaEmailCliente()
        {
            IClienteRPSRepository _clienteusuarioRepository = new ClienteRPSRepository();
            cli = await _clienteusuarioRepository.GetEmailClienteRPS(_autorizado.CPF_CNPJ);
            // EMAIL_CONTATO takes priority over EMAIL; if both are empty the method alerts and
            // returns, leaving CNPJ_AUTORIZADO unset.
            if (!string.IsNullOrEmpty(cli.EMAIL_CONTATO))
            {
                EMAIL_LOGIN = cli.EMAIL_CONTATO;
            } else if(!string.IsNullOrEmpty(cli.EMAIL))
            {
                EMAIL_LOGIN = cli.EMAIL;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Esse cliente não possui o EMAIL de CONTATO cadastrado.\r\nPeça a ele para preencher " +
                    " PROGRAMAÇÃO-> 'CADASTRO DO USUARIO DESTE PROGRAMA'", "OK").ConfigureAwait(true);
                return;
            }
            string _cpf_cnpj = "";
            if (!string.IsNullOrEmpty(cli.CPF_CNPJ))
            {
                // Exactly 11 characters gets the CPF-shaped mask; any other length, 14 or not,
                // gets the CNPJ-shaped one.
                if (cli.CPF_CNPJ.Length == 11)
                {
                    _cpf_cnpj = formatar_string.Formatar(cli.CPF_CNPJ, "###.###.###-##");
                }
                else
                {
                    _cpf_cnpj = formatar_string.Formatar(cli.CPF_CNPJ, "##.###.###/####-##");
                }
            } else
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Esse cliente não possui o CNPJ cadastrado.\r\nPeça a ele para preencher " +
                  " PROGRAMAÇÃO-> 'CADASTRO DO USUARIO DESTE PROGRAMA'", "OK").ConfigureAwait(true);
                return;
            }
            // Reached only when both an email and a CPF/CNPJ were found.
            CNPJ_AUTORIZADO = _cpf_cnpj;
        }
        /// <summary>
        /// Creates a website login for EMAIL_LOGIN with SENHA_LOGIN, but only when no login with
        /// that email exists yet.
        /// </summary>
        async Task ExecutarLoginSiteCommand()
        {
            // The email must be non-empty and the password must contain more than whitespace;
            // either gap shows the same password alert.
            if (string.IsNullOrEmpty(EMAIL_LOGIN) || string.IsNullOrWhiteSpace(SENHA_LOGIN))
                await Application.Current.MainPage.DisplayAlert("Erro !", "Informe uma SENHA desejada para acesso ao site da lordaFen", "OK").ConfigureAwait(true);
            else
            {
                IAutorizadoRepository _repo = new AutorizadoRepository();
                    TAB_LOGIN LOGIN = new TAB_LOGIN();
                    LOGIN.senha = SENHA_LOGIN;
                    LOGIN.email = EMAIL_LOGIN;
                    LOGIN.app_usuario = 1; // 1 para confrontentar em que tabela pesquisar.
                    LOGIN.ATIVO = 1;
                    // An empty Id in the lookup result means no login exists for this email; any
                    // other Id leads to a notice instead of an insert, so a second login for the
                    // same email is never created here.
                    TAB_LOGIN APP_USER = await _repo.LoginExiste(LOGIN);
                    if (string.IsNullOrEmpty(APP_USER.Id))
                    {
                        // The returned login replaces the request object; an empty Id on it is
                        // taken as a failed insert.
                        LOGIN = await _repo.InsertLogin(LOGIN);
                        if(string.IsNullOrEmpty(LOGIN.Id))
                        {
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Erro ao cadastrar Login, tente novamente ou contacte a lordaFen.", "OK").ConfigureAwait(true);
                        } else
                        {
                            await Application.Current.MainPage.DisplayAlert("Sucesso !", "Login cadastrado. Anote a SENHA cadastrada.", "OK").ConfigureAwait(true);
                        }
                    } else
                    {
                        // app_usuario 1 matches the value this page writes; any other value gets
                        // the REVENDA notice.
                        if(APP_USER.app_usuario == 1)
                        {
                            await Application.Current.MainPage.DisplayAlert("Aviso !", "Esse EMAIL já está cadastrado.", "OK").ConfigureAwait(true);
                        } else
                        {
                            await Application.Current.MainPage.DisplayAlert("Aviso !", "Esse EMAIL já está cadastrado e é de REVENDA", "OK").ConfigureAwait(true);
                        }
                    }
                }
        }
        /// <summary>
        /// Blocks an existing login by setting ATIVO to 0 on the stored record returned by the
        /// lookup, not on the request object, so its other stored fields are sent back with the
        /// change.
        /// </summary>
        async Task ExecutarBloquearLoginSiteCommand()
        {
            if (string.IsNullOrEmpty(EMAIL_LOGIN))
                await Application.Current.MainPage.DisplayAlert("Erro !", "Informe EMAIL desejado para bloqueio ao acesso ao site da lordaFen", "OK").ConfigureAwait(true);
            else
            {
                IAutorizadoRepository _repo = new AutorizadoRepository();
                TAB_LOGIN LOGIN = new TAB_LOGIN();
                LOGIN.senha = SENHA_LOGIN;
                LOGIN.email = EMAIL_LOGIN;
                LOGIN.app_usuario = 1; // 1 para confrontentar em que tabela pesquisar.
                LOGIN.ATIVO = 1;
                TAB_LOGIN APP_USER = await _repo.LoginExiste(LOGIN);
                if (string.IsNullOrEmpty(APP_USER.Id))
                {
                    await Application.Current.MainPage.DisplayAlert("Erro !", "Esse EMAIL não existe, contacte a lordaFen para esta operação.", "OK").ConfigureAwait(true);
                }
                else
                {
                    // Logins with app_usuario 0 are refused and never updated from this page.
                    if (APP_USER.app_usuario == 0)
                    {
                        await Application.Current.MainPage.DisplayAlert("Ops..", "Esse EMAIL é de REVENDA e não pode ser alterado.", "OK").ConfigureAwait(true);
                    }
                    else
                    {
                        APP_USER.ATIVO = 0;
                        // UpdateLogin returns false on failure, which shows the error alert; true
                        // shows success.
                        if (!await _repo.UpdateLogin(APP_USER))
                        {
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Erro ao bloquear esse EMAIL, contacte a lordaFen para esta operação.", "OK").ConfigureAwait(true);
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Sucesso !", "EMAIL foi bloqueado", "OK").ConfigureAwait(true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same lookup and checks as the block action but sets ATIVO back to 1.
        /// </summary>
        async Task ExecutarLiberarLoginSiteCommand()
        {
            if (string.IsNullOrEmpty(EMAIL_LOGIN))
                await Application.Current.MainPage.DisplayAlert("Erro !", "Informe EMAIL desejado para bloqueio ao acesso ao site da lordaFen", "OK").ConfigureAwait(true);
            else
            {
                IAutorizadoRepository _repo = new AutorizadoRepository();
                TAB_LOGIN LOGIN = new TAB_LOGIN();
                LOGIN.senha = SENHA_LOGIN;
                LOGIN.email = EMAIL_LOGIN;
                LOGIN.app_usuario = 1; // 1 para confrontentar em que tabela pesquisar.
                LOGIN.ATIVO = 1;

                TAB_LOGIN APP_USER = await _repo.LoginExiste(LOGIN);
                if (string.IsNullOrEmpty(APP_USER.Id))
                {
                    await Application.Current.MainPage.DisplayAlert("Erro !", "Esse EMAIL não existe, contacte a lordaFen para esta operação.", "OK").ConfigureAwait(true);
                }
                else
                {
                    if (APP_USER.app_usuario == 0)
                    {
                        await Application.Current.MainPage.DisplayAlert("Ops..", "Esse EMAIL é de REVENDA e não pode ser alterado.", "OK").ConfigureAwait(true);
                    }
                    else
                    {
                        APP_USER.ATIVO = 1;
                       if (!await _repo.UpdateLogin(APP_USER))
                        {
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Erro ao Liberar esse EMAIL, contacte a lordaFen para esta operação.", "OK").ConfigureAwait(true);
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Sucesso !", "EMAIL foi Liberado", "OK").ConfigureAwait(true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Links the client's CPF/CNPJ to an existing login as a TAB_CNPJ_AUTORIZADOS entry. It
        /// requires a display name and an email, a login that exists and is not app_usuario 0, and
        /// no matching entry already present.
        /// </summary>
        async Task ExecutarCadastrarCNPJLOJACommand()
        {
            if (string.IsNullOrEmpty(NOME_CNPJ_AUTORIZADO))
                await Application.Current.MainPage.DisplayAlert("Erro !", "Informe nome amigável para aparecer no site da lordaFen", "OK").ConfigureAwait(true);
            else
            {
                if (string.IsNullOrEmpty(EMAIL_LOGIN))
                {
                    await Application.Current.MainPage.DisplayAlert("Erro !", "Informe o EMAIL deste LOGIN", "OK").ConfigureAwait(true);
                        return;
                }
                IAutorizadoRepository _repo = new AutorizadoRepository();
                // Only the email is set on this request; app_usuario and ATIVO keep their
                // defaults, unlike the other login actions.
                TAB_LOGIN LOGIN = new TAB_LOGIN();
                LOGIN.email = EMAIL_LOGIN;
                TAB_LOGIN APP_USER = await _repo.LoginExiste(LOGIN);
                if (string.IsNullOrEmpty(APP_USER.Id))
                {
                    await Application.Current.MainPage.DisplayAlert("Erro !", "Esse EMAIL de LOGIN ainda não existe, cadastre ANTES de autorizar esse CNPJ.", "OK").ConfigureAwait(true);
                }
                else
                {
                    if (APP_USER.app_usuario == 0)
                    {
                        await Application.Current.MainPage.DisplayAlert("Ops..", "Esse EMAIL é de REVENDA portanto este CNPJ não pode ser cadastrado.", "OK").ConfigureAwait(true);
                    }
                    else
                    {
                        TAB_CNPJ_AUTORIZADOS CNPJ_AUTORIZADOS = new TAB_CNPJ_AUTORIZADOS();
                        CNPJ_AUTORIZADOS.Id = APP_USER.Id;
                        // Uses the raw cli.CPF_CNPJ, not the formatted CNPJ_AUTORIZADO; if
                        // PegaEmailCliente has not finished, this is still the value from the
                        // empty record.
                        CNPJ_AUTORIZADOS.cnpj_autorizado = cli.CPF_CNPJ;
                        // The application tag is the same fixed value for every entry this page
                        // writes.
                        CNPJ_AUTORIZADOS.app_qual_aplicativo = "IPARK";
                        CNPJ_AUTORIZADOS.cnpj_nome_loja = NOME_CNPJ_AUTORIZADO;
                        // Checked before inserting so the same CNPJ entry is not added twice.
                        if (await _repo.ExisteCnpjAutorizados(CNPJ_AUTORIZADOS))
                        {
                            await Application.Current.MainPage.DisplayAlert("Ops..", "Esse CNPJ já está cadastrado.", "OK").ConfigureAwait(true);
                            return;
                        }
                        CNPJ_AUTORIZADOS = await _repo.InsertCnpjAutorizados(CNPJ_AUTORIZADOS);
                        // An Id of "erro" on the returned entry is what marks a failed insert.
                        if (CNPJ_AUTORIZADOS.Id == "erro")
                        {
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Erro ao autorizar este CNPJ, contacte a lordaFen para esta operação.", "OK").ConfigureAwait(true);
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Sucesso !", "CNPJ foi Liberado para acesso ao site lordaFen", "OK").ConfigureAwait(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the picker to the validity captured in the constructor; going through
        /// SelectedDate also writes that value back into DATA_VALIDADE.
        /// </summary>
        void InicializaDataCommand()
        {
            SelectedDate = VALIDADE;
        }
        /// <summary>
        /// Ignored while IsBusy is set, so the page cannot be left in the middle of a save or
        /// removal.
        /// </summary>
        void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        /// <summary>
        /// After confirmation, overwrites the four unlock fields on _autorizado with fixed values,
        /// saves it, then clears NOME_REVENDA on the record GetClienteRPS returns. Leaves the page
        /// only if both steps succeed.
        /// </summary>
        async Task RemoverCliente()
        {
            if (await Application.Current.MainPage.DisplayAlert("Remover Cliente", "Deseja mesmo remover este Cliente: " + _autorizado.NOME_LOJA + " ?", "OK", "Cancelar").ConfigureAwait(true))
            {
                try
                {
                    LoadingMessage = "Atualizando...";
                    IsBusy = true;
                    // IsBusy is already raised, so the loading state is showing while this delay
                    // runs.
                    await Task.Delay(App.DelayIsBusy);
                    _autorizado.NOME_REVENDA_DESBLOQUEOU = "lordaFen";
                    _autorizado.DESBLOQUEADO_PELO_NOME = "lordaFen";
                    _autorizado.DESBLOQUEADO_PELO_CNPJ = "00000000000000";
                    _autorizado.DESBLOQUEADO_PELO_SERIAL = "0000000000000000";

                    await _autorizadoRepository.UpdateAutorizado(_autorizado).ConfigureAwait(true);

                    IClienteRPSRepository _clienteusuarioRepository = new ClienteRPSRepository();
                    // GetClienteRPS takes no key, so NOME_REVENDA is cleared on whichever record
                    // it returns, not one looked up by this client's CPF/CNPJ.
                    TAB_CLIENTE_RPS cliente = await _clienteusuarioRepository.GetClienteRPS().ConfigureAwait(true);
                    cliente.NOME_REVENDA = "";
                    await _clienteusuarioRepository.UpdateClienteRPS(cliente);
                }
                catch
                {
                    // The return skips the success alert and navigation below, while finally still
                    // clears the busy state.
                    await Application.Current.MainPage.DisplayAlert("Erro !", "RemoverCliente", "OK").ConfigureAwait(true);
                    return;
                }
                finally
                {
                    LoadingMessage = string.Empty;
                    IsBusy = false;
                }
                // Reached only when both updates completed without throwing.
                await Application.Current.MainPage.DisplayAlert("Excluido !", "Este Cliente e seus dados foram excluidos.", "OK").ConfigureAwait(true);
                BackToHome.VoltarNome(_navigation);
            }
        }
        /// <summary>
        /// Saves _autorizado with any edits made through the bound properties, sends a mail with
        /// the record as JSON, then pops the page.
        /// </summary>
        async Task UpdateMeuCliente()
        {
            try
            {
                LoadingMessage = "Alterando...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                await _autorizadoRepository.UpdateAutorizado(_autorizado).ConfigureAwait(true);
                // The inner catch swallows any mail failure, so the page still pops after a
                // successful save; only a failed save or pop reaches the outer alert.
                try
                {
                    string subject = "Licenciamento iPark";
                    string body = JsonConvert.SerializeObject(_autorizado);
                    // Every comma becomes a line break, including commas inside string values, so
                    // the mail body shows roughly one field per line.
                    body = body.Replace(",", "\r\n");
                    MailMessage mail = new MailMessage();
                    mail.To.Add("suporte@empresa.example");
                    mail.Subject = subject;
                    mail.Body = body;
                    SmtpClient smtpClient = new SmtpClient("smtp.empresa.example");
                    mail.From = new MailAddress("licencas@empresa.example");
                    smtpClient.Port = 25;
                    smtpClient.Credentials = new NetworkCredential("licencas@empresa.example", "SMTP_PASSWORD_PLACEHOLDER");
                    smtpClient.EnableSsl = true;
                    // Send is synchronous, so the calling thread waits here until the SMTP
                    // exchange finishes or throws.
                    smtpClient.Send(mail);
                }
                catch (Exception)
                {
                }
                // Runs only after the save succeeded, returning to the previous page.
                await _navigation.PopAsync().ConfigureAwait(true);
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "UpdatemeusClientes", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
