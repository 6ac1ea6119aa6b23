/*
 * Backs a page that shows and edits one TAB_AUTORIZADO record, the one for the current device
 * serial. Every bindable property reads and writes fields of the private _autorizado instance, and
 * the commands built in the constructor run load, update, delete, unlocking another device from a
 * scanned code, and emailing a request to the revenda. All operations share the IsBusy and
 * LoadingMessage pair for the busy overlay and read the current device and user from
 * App.AUTORIZADO and App.CLIENTERPS. Typing into DESBLOQUEADO_PELO_CNPJ starts a revenda lookup
 * once 11 or 14 digits are present. LoadAutorizadoCommand must run before editing, or the page
 * works on the blank record created in the constructor.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using quabeTro.Models;
using quabeTro.Validator.Autorizado;
using FluentValidation.Results;
using System.Diagnostics;
using Rg.Plugins.Popup.Extensions;
using System.Net.Mail;
using System.Net;
using quabeTro.Services.Revendas;
using quabeTro.Services.Autorizado;
using Plugin.Connectivity;
using System.Collections.Generic;
using quabeTro.Utils;
using Acr.UserDialogs;

namespace quabeTro.ViewModels.Autorizado
{
    /// <summary>
    /// Implements INotifyPropertyChanged by hand. Each property setter raises its own name, and
    /// bulk changes to _autorizado are announced by name in ExecuteLoadAutorizadoCommandAsync.
    /// </summary>
    public class AutorizadoViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The record behind all proxied properties. It is replaced on load and is the object
        /// passed to the validator, UpdateAutorizado and DeleteAutorizado.
        /// </summary>
        TAB_AUTORIZADO _autorizado;
        INavigation _navigation;
        AutorizadoValidador _autorizadoValidator;
        IAutorizadoRepository _autorizadoRepository;
        /// <summary>
        /// Holds the result of the last Procura_cpfcnpj lookup. The only use of its ID is as the
        /// found/not-found test.
        /// </summary>
        TAB_REVENDA _revenda;
        /// <summary>
        /// Set true after a lookup writes the formatted document back, so that later writes of a
        /// value that still has 11 or 14 digits do not start another lookup. It is reset only when
        /// the raw text drops below 10 characters.
        /// </summary>
        bool JA_FORMATADO;
        public ICommand UpdateAutorizadoCommand { get; private set; }
        public ICommand DeleteAllAutorizadoCommand { get; private set; }
        public ICommand LoadAutorizadoCommand { get; private set; }
        public ICommand LiberarCelularClienteCommand { get; private set; }
        public ICommand EnviaSMSRevendaCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }
        public ICommand LoginSiteCommand { get; private set; }
        /// <summary>
        /// Ignored while IsBusy is set, so the page cannot be left while an operation is still
        /// updating its properties.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
                quabeTro.Utils.BackToHome.VoltarNome(_navigation);
        }
        /// <summary>
        /// App.AUTORIZADO must already be set, because ATIVADO and the QR text are seeded from it
        /// here. mostrar_qrcode is written through its backing member, so no change is raised
        /// before the view binds.
        /// </summary>
        public AutorizadoViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _autorizadoValidator = new AutorizadoValidador();
            _autorizado = new TAB_AUTORIZADO();
            _autorizadoRepository = new AutorizadoRepository();
            _revenda = new TAB_REVENDA();

            // Command does not await its delegate, so each target method catches its own
            // exceptions and shows an alert instead of letting them escape.
            UpdateAutorizadoCommand = new Command(async () => await UpdateAutorizado());
            LoadAutorizadoCommand = new Command(async () => await ExecuteLoadAutorizadoCommandAsync());
            DeleteAllAutorizadoCommand = new Command(async () => await DeleteAutorizado());
            LiberarCelularClienteCommand = new Command(async () => await LiberarCelularClienteAsync());
            EnviaSMSRevendaCommand = new Command(async () => await EnviaSMSRevenda());
            BACKTOHOME = new Command(() => VoltarInicio());
            ATIVADO = App.AUTORIZADO.ATIVO;
            mostrar_qrcode = App.AUTORIZADO.SERIAL_APARELHO;
            HABILITA_TECLADO = true;
        }
        /// <summary>
        /// Sends an email, not an SMS, to the address stored after the first '|' in
        /// App.CLIENTERPS.NOME_REVENDA. It requires a phone number and that delimiter, and each
        /// missing piece shows a red toast and returns. Example: "LOJA X|a@b" has length 10 and '|'
        /// at index 6, so tamanho is 10-6-1 = 3 and Substring(7, 3) gives "a@b".
        /// </summary>
        async Task EnviaSMSRevenda()
        {
            string emailrevenda = string.Empty;
            try
            {
                if (App.CLIENTERPS.CELULAR == null)
                {
                    var toastConfig = new ToastConfig("É preciso ATUALIZAR o cadastro do Usuário e CADASTRAR um CELULAR para CONTATO");
                    toastConfig.SetDuration(3000);
                    toastConfig.Position = ToastPosition.Top;
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                    Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
                    return;
                }
                if (App.CLIENTERPS.NOME_REVENDA == null)
                {
                    var toastConfig = new ToastConfig("É preciso ATUALIZAR o cadastro do Usuário.");
                    toastConfig.SetDuration(3000);
                    toastConfig.Position = ToastPosition.Top;
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                    Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
                    return;
                }
                // If the text ends right after the '|', emailrevenda is empty. mail.To.Add then
                // throws inside the inner try, so the user sees the send-failure alert.
                if (App.CLIENTERPS.NOME_REVENDA.Length > 0 && App.CLIENTERPS.NOME_REVENDA.Contains("|"))
                {
                    int posicao = App.CLIENTERPS.NOME_REVENDA.IndexOf("|");
                    int tamanho = App.CLIENTERPS.NOME_REVENDA.Length - posicao - 1;
                    emailrevenda = App.CLIENTERPS.NOME_REVENDA.Substring(posicao + 1, tamanho);
                }
                else
                {
                    var toastConfig = new ToastConfig("É preciso ATUALIZAR o cadastro do Usuário.");
                    toastConfig.SetDuration(3000);
                    toastConfig.Position = ToastPosition.Top;
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                    Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);
                    return;
                }
                if (IsBusy)
                    return;
                IsBusy = true;
                LoadingMessage = "Enviando E-Mail...";
                // Awaiting the delay lets the busy overlay render before the synchronous send
                // below runs.
                await Task.Delay(App.DelayIsBusy);

                // This inner try gives mail failures their own alert. Anything thrown outside it
                // reaches the generic outer alert.
                try
                {
                    string mensagem = "Ativação quabeTro";
                    // The body draws on App.AUTORIZADO and App.CLIENTERPS, not on _autorizado, so
                    // unsaved edits on the page never reach the email.
                    string TEXTO = "Dados para ativação de quabeTro de cliente\r\nAvisar CLIENTE quando ativar\r\nCNPJ:" +
                        App.AUTORIZADO.CPF_CNPJ + "\r\nSERIAL APARELHO:" +
                        App.AUTORIZADO.SERIAL_APARELHO + "\r\nCELULAR PARA CONTATO:" +
                        App.CLIENTERPS.CELULAR;

                    // SmtpClient.Send is synchronous, so the method does not continue until the
                    // server accepts the message or throws.
                    MailMessage mail = new MailMessage();
                    SmtpClient SmtpServer = new SmtpClient("smtp.mail.example");

                    mail.From = new MailAddress("ativacao@mail.example");
                    mail.To.Add(emailrevenda);
                    mail.Subject = mensagem;
                    mail.Body = TEXTO;

                    // Port and SSL flag are parsed from string literals on each call:
                    // Convert.ToInt16("25") gives 25 and Convert.ToBoolean("false") gives false.
                    SmtpServer.Port = Convert.ToInt16("25");
                    SmtpServer.Credentials = new NetworkCredential("ativacao@mail.example", "<SMTP_PASSWORD>");
                    SmtpServer.EnableSsl = Convert.ToBoolean("false");

                    SmtpServer.Send(mail);
                    await Application.Current.MainPage.DisplayAlert("Enviado", "Email enviado, aguardar contato da lordaFen.", "OK");
                }
                catch
                {
                    await Application.Current.MainPage.DisplayAlert("Falha", "Erro ao enviar E-mail, melhor ligar para sua lordaFen.", "OK");
                }
                emailrevenda = null;
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro", "EnviarEMAILRevenda", "OK");
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
            return;
        }

        /// <summary>
        /// Reloads the record for App.AUTORIZADO.SERIAL_APARELHO. If none is found, the page is
        /// popped. Otherwise _autorizado is replaced wholesale, which bypasses the setters, so
        /// every proxied property name is raised explicitly afterwards.
        /// </summary>
        async Task ExecuteLoadAutorizadoCommandAsync()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                LoadingMessage = "Carregando...";
                await Task.Delay(App.DelayIsBusy);
                TAB_AUTORIZADO _autorizado_ = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false);
                if (_autorizado_ == null)
                {
                    await _navigation.PopAsync();
                }
                else
                {
                    _autorizado = _autorizado_;
                    // After this line the displayed CPF_CNPJ holds the mask characters.
                    // UpdateAutorizado overwrites CPF_CNPJ from App.AUTORIZADO before saving, so
                    // the masked text is not what gets stored.
                    _autorizado.CPF_CNPJ = formatar_string.Formatar(_autorizado.CPF_CNPJ, "##.###.###/####-##");
                }

                // These strings must match the property names exactly. A rename that misses one
                // leaves that binding showing stale data after a load.
                NotifyPropertyChanged("SERIAL_APARELHO");
                NotifyPropertyChanged("ATIVO");
                NotifyPropertyChanged("SOU_REVENDA");
                NotifyPropertyChanged("CPF_CNPJ");
                NotifyPropertyChanged("NOME_LOJA");
                NotifyPropertyChanged("NUMERO_LOJA");
                NotifyPropertyChanged("PERMITE_VER_LOJAS");
                NotifyPropertyChanged("SOLICITADO_POR");
                NotifyPropertyChanged("DATA_INCLUIDO");
                NotifyPropertyChanged("DATA_VALIDADE");
                NotifyPropertyChanged("DATA_ULTIMO_ACESSO");
                NotifyPropertyChanged("DESBLOQUEADO_PELO_CNPJ");
                NotifyPropertyChanged("DESBLOQUEADO_PELO_NOME");
                NotifyPropertyChanged("DESBLOQUEADO_PELO_SERIAL");
                NotifyPropertyChanged("NOME_REVENDA_DESBLOQUEOU");
                NotifyPropertyChanged("DATA_DESBLOQUEADO");
                // The two visibility flags are always opposite. They follow
                // App.AUTORIZADO.SOU_REVENDA, not the loaded record.
                if(!App.AUTORIZADO.SOU_REVENDA)
                {
                    SOMENTE_REVENDA = false;
                    SOMENTE_CLIENTE = true;
                }
                else
                {
                    SOMENTE_REVENDA = true;
                    SOMENTE_CLIENTE = false;
                }
                NotifyPropertyChanged("SOMENTE_REVENDA");
                NotifyPropertyChanged("SOMENTE_CLIENTE");
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "ExceuteLoadAutorizado", "OK");
                return;
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        /// <summary>
        /// Validates, asks for confirmation, then checks the chosen NUMERO_LOJA against the filiais
        /// of the current CNPJ. An unknown store needs a second confirmation. Example:
        /// App.AUTORIZADO has store 2, the user enters 5 and the filiais are 1 and 2, so two
        /// warnings appear; if the user confirms, the record is saved and, because 5 differs from
        /// 2, the process ends after the alert.
        /// </summary>
        async Task UpdateAutorizado()
        {
            if (IsBusy)
                return;
            try
            {
                var validationResult = _autorizadoValidator.Validate(_autorizado);
                if (validationResult.IsValid)
                {
                    var result = await Application.Current.MainPage.DisplayAlert("Detalhe deste Celular","Atualizar Cadastro ?", "OK", "Cancelar");
                    if (result)
                    {
                        LoadingMessage = "Alterando...";
                        IsBusy = true;
                        await Task.Delay(App.DelayIsBusy);
                        // The filiais are looked up by App.AUTORIZADO.CPF_CNPJ, not by the
                        // possibly masked value shown on the page.
                        List<TAB_AUTORIZADO> LISTAFILIAIS = await _autorizadoRepository.GetFiliais(App.AUTORIZADO.CPF_CNPJ);
                        bool JA_EXISTE_LOJA = false;
                        foreach (TAB_AUTORIZADO TR in LISTAFILIAIS)
                            if (TR.NUMERO_LOJA == _autorizado.NUMERO_LOJA)
                                JA_EXISTE_LOJA = true;
                        if (!JA_EXISTE_LOJA)
                        {
                            LoadingMessage = string.Empty;
                            IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert("Aviso !!!", "NÃO PODE ALTERAR PARA ESTA LOJA PORQUE ELA NÃO EXISTE MAIS, Era o único aparelho com essa Loja.", "OK");
                            result = await Application.Current.MainPage.DisplayAlert("Aviso !!!", "Deseja MESMO reconfigurar a Loja desejada ?", "OK", "Cancelar");
                            // A return inside try still passes through finally, so busy state is
                            // cleared on cancel.
                            if (!result) return;
                        }
                        // Replaces the display-masked document with the one held by App before the
                        // record becomes global and is saved.
                        _autorizado.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                        // The old store number must be captured before the next line, because
                        // afterwards App.AUTORIZADO and _autorizado are the same object and the
                        // comparison would always be equal.
                        int NLOJA = App.AUTORIZADO.NUMERO_LOJA;
                        App.AUTORIZADO = _autorizado;
                        await _autorizadoRepository.UpdateAutorizado(_autorizado);
                        if (_autorizado.NUMERO_LOJA != NLOJA)
                        {
                            await Application.Current.MainPage.DisplayAlert("Número da Loja foi ALTERADO !", "Abra novamente o Aplicativo !!!", "OK");
                            // Ending the process forces a fresh start, so everything loaded for
                            // the previous store is discarded.
                            Process.GetCurrentProcess().Kill();
                        }
                        await _navigation.PopAsync();
                    }
                }
                else
                {
                    // Reached only when validation fails, so this produces the validator errors,
                    // one per line.
                    string erroMessage = validationResult.IsValid ? "Success!" : string.Join(Environment.NewLine, validationResult.Errors);
                    await Application.Current.MainPage.DisplayAlert("Atualizar Celular", erroMessage, "Ok");
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "UpdateAutorizado", "OK");
                return;
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
        /// <summary>
        /// Unlike the other operations, this has no IsBusy guard. It deletes whatever _autorizado
        /// currently holds, which is the blank instance if load never ran.
        /// </summary>
        async Task DeleteAutorizado()
        {
            try
            {
                var result = await Application.Current.MainPage.DisplayAlert("Cadastro deste Celular", "Apaga Cadastro deste Celular ?", "OK", "Cancelar");
                if (result)
                {
                    await _autorizadoRepository.DeleteAutorizado(_autorizado);
                    await _navigation.PopAsync();
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "DeleteAutorizado", "OK");
                return;
            }
        }

        /// <summary>
        /// The private backing members are auto-properties. Each public wrapper raises
        /// PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        private string loadingMessage { get; set; }
        public string LoadingMessage
        {
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged("LoadingMessage");
            }
            get { return loadingMessage; }
        }

        private bool isbusy { get; set; }
        /// <summary>
        /// Every async operation checks, sets and clears this flag, and the view's busy overlay
        /// binds to it.
        /// </summary>
        public bool IsBusy { set { isbusy = value; NotifyPropertyChanged("IsBusy"); } get { return isbusy; } }
        
        private bool _habTeclado { get; set; }
        /// <summary>
        /// Toggled off and on by Procura_cpfcnpj around a delay before the lookup starts.
        /// </summary>
        public bool HABILITA_TECLADO { set { _habTeclado = value; NotifyPropertyChanged("HABILITA_TECLADO"); } get { return _habTeclado; } }

        private bool somenterevenda { get; set; }
        public bool SOMENTE_REVENDA { set { somenterevenda = value; NotifyPropertyChanged("SOMENTE_REVENDA"); } get { return somenterevenda; } }
        private bool somentecliente { get; set; }
        public bool SOMENTE_CLIENTE { set { somentecliente = value; NotifyPropertyChanged("SOMENTE_CLIENTE"); } get { return somentecliente; } }

        private bool _ativado { get; set; }
        public bool ATIVADO
        {
            set { _ativado = value; NotifyPropertyChanged("ATIVADO"); }
            get { return _ativado; }
        }

        public string SERIAL_APARELHO
        {
            // The serial is stored lowercase. Every string setter here calls ToLower or ToUpper on
            // the value, so it must be non-null or the setter throws.
            set { _autorizado.SERIAL_APARELHO = value.ToLower(); NotifyPropertyChanged("SERIAL_APARELHO"); }
            get { return _autorizado.SERIAL_APARELHO; }
        }
        public string CPF_CNPJ
        {
            set { _autorizado.CPF_CNPJ = value.ToUpper(); NotifyPropertyChanged("CPF_CNPJ"); }
            get { return _autorizado.CPF_CNPJ; }
        }
        public string NOME_LOJA
        {
            set { _autorizado.NOME_LOJA = value; NotifyPropertyChanged("NOME_LOJA"); }
            get { return _autorizado.NOME_LOJA; }
        }
        public int NUMERO_LOJA
        {
            set { _autorizado.NUMERO_LOJA = value; NotifyPropertyChanged("NUMERO_LOJA"); }
            get { return _autorizado.NUMERO_LOJA; }
        }
        public string SOLICITADO_POR
        {
            set { _autorizado.SOLICITADO_POR = value.ToUpper(); NotifyPropertyChanged("SOLICITADO_POR"); }
            get { return _autorizado.SOLICITADO_POR; }
        }
        public bool ATIVO
        {
            set { _autorizado.ATIVO = value; NotifyPropertyChanged("ATIVO"); }
            get { return _autorizado.ATIVO; }
        }
        public bool SOU_REVENDA
        {
            set { _autorizado.SOU_REVENDA = value; NotifyPropertyChanged("SOU_REVENDA"); }
            get { return _autorizado.SOU_REVENDA; }
        }
        public int PERMITE_VER_LOJAS
        {
            set { _autorizado.PERMITE_VER_LOJAS = value; NotifyPropertyChanged("PERMITE_VER_LOJAS"); }
            get { return _autorizado.PERMITE_VER_LOJAS; }
        }
        public DateTime DATA_INCLUIDO
        {
            set { _autorizado.DATA_INCLUIDO = value; NotifyPropertyChanged("DATA_INCLUIDO"); }
            get { return _autorizado.DATA_INCLUIDO; }
        }
        public DateTime DATA_VALIDADE
        {
            set { _autorizado.DATA_VALIDADE = value; NotifyPropertyChanged("DATA_VALIDADE"); }
            get { return _autorizado.DATA_VALIDADE; }
        }
        public DateTime DATA_ULTIMO_ACESSO
        {
            set { _autorizado.DATA_ULTIMO_ACESSO = value; NotifyPropertyChanged("DATA_ULTIMO_ACESSO"); }
            get { return _autorizado.DATA_ULTIMO_ACESSO; }
        }
        /// <summary>
        /// Stores the text uppercase and strips it to digits. Exactly 11 or 14 digits starts a
        /// lookup unless JA_FORMATADO is set. The reset test below uses raw length, mask characters
        /// included. Example: after a lookup writes "##.###.###/####-##" text (18 characters),
        /// deleting one digit leaves 13 digits and 17 characters, so the name stays until the text
        /// is 9 characters or shorter.
        /// </summary>
        public string DESBLOQUEADO_PELO_CNPJ
        {
            set
            {
                _autorizado.DESBLOQUEADO_PELO_CNPJ = value.ToUpper();
                NotifyPropertyChanged("DESBLOQUEADO_PELO_CNPJ");
                string CPFCNPJDEPESQ = formatar_string.retira_so_numericos(_autorizado.DESBLOQUEADO_PELO_CNPJ);
                if (CPFCNPJDEPESQ.Length == 11 || CPFCNPJDEPESQ.Length == 14)  // CPF e CNPJ são os ultimos a digitar
                {
                    if (JA_FORMATADO == false)
                    {
                        Procura_cpfcnpj(CPFCNPJDEPESQ);
                    }
                }
                else
                {
                    if (_autorizado.DESBLOQUEADO_PELO_CNPJ.Length < 10)
                    {
                        JA_FORMATADO = false;
                        DESBLOQUEADO_PELO_NOME = "";
                    }
                }
            }
            get { return _autorizado.DESBLOQUEADO_PELO_CNPJ; }
        }
        /// <summary>
        /// Runs as async void, so the setter that calls it does not wait and any exception is
        /// swallowed here. An 11-digit value is checked as CPF and a 14-digit value as CNPJ. Only
        /// the CNPJ branch warns when the check fails; an invalid CPF does nothing.
        /// </summary>
        public async void Procura_cpfcnpj(string CPFCNPJDIGITADO)
        {
            try
            {
                if (CPFCNPJDIGITADO.Length == 11)
                {
                    if (quabeTro.Utils.Valida.ValidaCPF(CPFCNPJDIGITADO) == true)
                    {
                        HABILITA_TECLADO = false;
                        await Task.Delay(App.DelayIsBusy);
                        HABILITA_TECLADO = true;
                        IsBusy = true;
                        LoadingMessage = "Procura Revenda";
                        await Task.Delay(App.DelayIsBusy);
                        // The repository is expected to return an object even when nothing
                        // matches, with a null ID meaning not found. A null return would throw and
                        // be discarded silently.
                        _revenda = await (new RevendaRepository() as IRevendaRepository).GetRevendaByCNPJ(CPFCNPJDIGITADO);  //pesquisa revenda
                        if (_revenda.ID != null)
                        {
                            DESBLOQUEADO_PELO_CNPJ = _revenda.CPF_CNPJ;
                            DESBLOQUEADO_PELO_NOME = _revenda.NOME;
                            NOME_REVENDA_DESBLOQUEOU = _revenda.NOME;
                            // Set before the formatted write below, so that write, which still has
                            // 11 digits, does not start another lookup.
                            JA_FORMATADO = true;
                            // The CPF mask is applied here; the CNPJ branch uses the 14-digit mask
                            // instead.
                            DESBLOQUEADO_PELO_CNPJ = quabeTro.Utils.formatar_string.Formatar(DESBLOQUEADO_PELO_CNPJ, "###.###.###-##");
                        }
                        else
                        {
                            IsBusy = false;
                            LoadingMessage = "";
                            // Clearing the text makes the setter see zero digits and fewer than 10
                            // characters, which also resets JA_FORMATADO and the name.
                            DESBLOQUEADO_PELO_CNPJ = "";
                            DESBLOQUEADO_PELO_NOME = "";
                            NOME_REVENDA_DESBLOQUEOU = "";
                            await Application.Current.MainPage.DisplayAlert("Erro !!", "Este CNPJ não é de uma Revenda nossa.\r\nPeça à Revenda para ser incluida neste App", "OK");
                        }
                        IsBusy = false;
                        LoadingMessage = "";
                    }
                }
                else if(CPFCNPJDIGITADO.Length == 14)
                { 
                    if (quabeTro.Utils.Valida.ValidaCNPJ(CPFCNPJDIGITADO) == true)
                    {
                        HABILITA_TECLADO = false;
                        await Task.Delay(App.DelayIsBusy);
                        HABILITA_TECLADO = true;
                        IsBusy = true;
                        LoadingMessage = "Procura Revenda";
                        await Task.Delay(App.DelayIsBusy);
                        _revenda = await (new RevendaRepository() as IRevendaRepository).GetRevendaByCNPJ(CPFCNPJDIGITADO);  //pesquisa revenda
                        if (_revenda.ID != null)
                        {
                            DESBLOQUEADO_PELO_CNPJ = _revenda.CPF_CNPJ;
                            DESBLOQUEADO_PELO_NOME = _revenda.NOME;
                            NOME_REVENDA_DESBLOQUEOU = _revenda.NOME;
                            JA_FORMATADO = true;
                            DESBLOQUEADO_PELO_CNPJ = quabeTro.Utils.formatar_string.Formatar(DESBLOQUEADO_PELO_CNPJ, "##.###.###/####-##");
                        }
                        else
                        {
                            IsBusy = false;
                            LoadingMessage = "";
                            DESBLOQUEADO_PELO_CNPJ = "";
                            DESBLOQUEADO_PELO_NOME = "";
                            NOME_REVENDA_DESBLOQUEOU = "";
                            await Application.Current.MainPage.DisplayAlert("Erro !!", "Este CNPJ não é de uma Revenda nossa.\r\nPeça à Revenda para ser incluida neste App", "OK");
                        }
                        IsBusy = false;
                        LoadingMessage = "";
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Aviso", "CNPJ está incorreto.", "OK");
                    }
                }
                // Raised once more so the entry refreshes after the reformatting writes above.
                NotifyPropertyChanged("DESBLOQUEADO_PELO_CNPJ");
                return;
            }
            catch(Exception e)
            {
                // The exception is discarded, and the user gets no message when a lookup fails
                // this way.
                e.ToString();
                return;
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        public string DESBLOQUEADO_PELO_NOME
        {
            set { _autorizado.DESBLOQUEADO_PELO_NOME = value.ToUpper(); NotifyPropertyChanged("DESBLOQUEADO_PELO_NOME"); }
            get { return _autorizado.DESBLOQUEADO_PELO_NOME; }
        }
        public string DESBLOQUEADO_PELO_SERIAL
        {
            set { _autorizado.DESBLOQUEADO_PELO_SERIAL = (value.ToUpper()); NotifyPropertyChanged("DESBLOQUEADO_PELO_SERIAL"); }
            get { return _autorizado.DESBLOQUEADO_PELO_SERIAL; }
        }
        public string NOME_REVENDA_DESBLOQUEOU
        {
            set { _autorizado.NOME_REVENDA_DESBLOQUEOU = value.ToUpper(); NotifyPropertyChanged("NOME_REVENDA_DESBLOQUEOU"); }
            get { return _autorizado.NOME_REVENDA_DESBLOQUEOU; }
        }
        public DateTime DATA_DESBLOQUEADO
        {
            set { _autorizado.DATA_DESBLOQUEADO = value; NotifyPropertyChanged("DATA_DESBLOQUEADO"); }
            get { return _autorizado.DATA_DESBLOQUEADO; }
        }

        /// <summary>
        /// Holds the scanned code set by the view. LiberarCelularClienteAsync reads it as the
        /// serial of the device to unlock.
        /// </summary>
        private string qrlido { get; set; }
        public string QrCodeLido { set { qrlido = value; NotifyPropertyChanged("QrCodeLido"); } get { return qrlido; } }
        private string mostrar_qrcode { get; set; }
        /// <summary>
        /// Starts as the current device serial, assigned in the constructor.
        /// </summary>
        public string Mostrar_QRCode { set { mostrar_qrcode = value; NotifyPropertyChanged("Mostrar_QRCode"); } get { return mostrar_qrcode; } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every call here passes an explicit name, so the CallerMemberName default is never used.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Looks up the record whose serial equals the scanned code and requires both Id and
        /// CPF_CNPJ on it. It then marks it ATIVO, stamps the unlocking device, document, revenda
        /// name and time, and saves it. The final message depends on ATIVO in the record returned
        /// by the save. A null code or a null record throws into the inner catch, which reports the
        /// code as invalid.
        /// </summary>
        public async Task LiberarCelularClienteAsync()
        {
            try
            {
                LoadingMessage = "Liberando...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                string QrCodeLido = this.QrCodeLido;
                // A fresh local repository shadows the field for this call.
                IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
                TAB_AUTORIZADO TAB_AUTORIZADO_CEL_CLIENTE = new TAB_AUTORIZADO();
                try
                {
                    TAB_AUTORIZADO_CEL_CLIENTE = await _autorizadoRepository.GetAutorizado(QrCodeLido, false);
                    if (TAB_AUTORIZADO_CEL_CLIENTE.Id != null && TAB_AUTORIZADO_CEL_CLIENTE.CPF_CNPJ != null)//achou o código e libera
                    {
                        TAB_AUTORIZADO_CEL_CLIENTE.ATIVO = true;
                        TAB_AUTORIZADO_CEL_CLIENTE.DESBLOQUEADO_PELO_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                        TAB_AUTORIZADO_CEL_CLIENTE.DESBLOQUEADO_PELO_NOME = "";
                        TAB_AUTORIZADO_CEL_CLIENTE.DESBLOQUEADO_PELO_SERIAL = App.AUTORIZADO.SERIAL_APARELHO;
                        // Copies the whole NOME_REVENDA text, including any part after '|'.
                        // EnviaSMSRevenda, by contrast, splits that value.
                        TAB_AUTORIZADO_CEL_CLIENTE.NOME_REVENDA_DESBLOQUEOU = App.CLIENTERPS.NOME_REVENDA;
                        TAB_AUTORIZADO_CEL_CLIENTE.DATA_DESBLOQUEADO = DateTime.Now;
                        // The local is replaced by what the repository returns, so the ATIVO check
                        // below reflects the saved result, not the value set just above.
                        TAB_AUTORIZADO_CEL_CLIENTE = await _autorizadoRepository.UpdateAutorizado(TAB_AUTORIZADO_CEL_CLIENTE);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro", "QrCode lido não localizado !!!", "Ok");
                        LoadingMessage = "";
                        IsBusy = false;
                        return;//não achou o código
                    }
                }
                catch
                {
                    await Application.Current.MainPage.DisplayAlert("Erro", "QrCode lido é inválido !!!", "Ok");
                    LoadingMessage = "";
                    IsBusy = false;
                    return;
                }
                // Busy state is cleared by hand on each path because this method has no finally
                // block.
                LoadingMessage = "";
                IsBusy = false;
                if (TAB_AUTORIZADO_CEL_CLIENTE.ATIVO)
                    await Application.Current.MainPage.DisplayAlert("Liberar App", "App no celular Liberado... pode utilizar quabeTro", "Ok");
                else
                    await Application.Current.MainPage.DisplayAlert("Erro Liberar", "Não foi possível liberar App. Utilizar o Gerenciador quabeTro", "Ok");
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "LiberarCelCliente", "OK");
                return;
            }
        }
    }
}
