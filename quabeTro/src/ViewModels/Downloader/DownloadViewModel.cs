/*
 * Runs a page with two actions. EnviaSMSRevendaCommand emails the entered MENSAGEM_REVENDA over
 * SMTP, together with shop and contact details read from App. DownloadApiFabricanteCommand first
 * confirms with a warning that stored manufacturers and models will be replaced, then runs the
 * repository's cloud download. Both actions show progress through IsBusy and LoadingMessage and
 * close the page with PopAsync. The email action closes it on every exit; the download closes it
 * only when the repository call does not throw.
 */
using quabeTro.Models;
using quabeTro.Services.Fabricante;
using quabeTro.Services.Modelo;
using System;
using System.Net;
using System.Net.Mail;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Downloader
{
    public class DownloadViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Its NOME_FABRICANTE is used as the message of the download-failure alert.
        /// </summary>
        public TAB_FABRICANTES _fabricante;
        public TAB_MODELO _modelo;
        public INavigation _navigation;
        public IFabricanteRepository _fabricanteRepository;
        public IModeloRepository _modeloRepository;

        private string msg_revenda;
        public string MENSAGEM_REVENDA
        {
            get => msg_revenda; set
            {
                msg_revenda = value;
                NotifyPropertyChanged();
            }
        }

        private string loadingMessage;
        public string LoadingMessage
        {
            get => loadingMessage; set
            {
                loadingMessage = value;
                NotifyPropertyChanged();
            }
        }

        private bool isbusy;
        public bool IsBusy
        {
            get => isbusy; set
            {
                isbusy = value;
                NotifyPropertyChanged();
            }
        }

        public ICommand DownloadApiFabricanteCommand { get; private set; }
        public ICommand EnviaSMSRevendaCommand { get; private set; }

        public DownloadViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _fabricante = new TAB_FABRICANTES();
            _modelo = new TAB_MODELO();
            _fabricanteRepository = new FabricanteRepository();
            _modeloRepository = new ModeloRepository();
            DownloadApiFabricanteCommand = new Command(async () => await ExecuteAPIFabricanteCommandAsync().ConfigureAwait(true));
            EnviaSMSRevendaCommand = new Command(async () => await EnviaSMSRevenda().ConfigureAwait(true));
            IsBusy = false;
            LoadingMessage = string.Empty;
        }

        #region ENVIAR SMS REVENDA
        /// <summary>
        /// There is no IsBusy check here, so each tap starts its own send.
        /// </summary>
        private async System.Threading.Tasks.Task EnviaSMSRevenda()
        {
            try
            {
                this.IsBusy = true;
                LoadingMessage = "Enviando E-Mail...";
                await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);
                #region EnviarEMAILRevenda
                // This inner try covers building and sending the message, and its alert gives a
                // contact phone number. The outer catch sees only failures outside it, such as the
                // busy pause.
                try
                {
                    string email_subject = "quabeTro Download Fabricante Modelo";
                    // Labels and values are joined into CR LF separated lines.
                    string email_body = "Cliente:" + App.AUTORIZADO.NOME_LOJA + "\r\nCliente:" + App.AUTORIZADO.NUMERO_LOJA + "\r\nSolicitado:" + App.AUTORIZADO.SOLICITADO_POR + "\r\nCELULAR PARA CONTATO:" + App.CLIENTERPS.CELULAR + "\r\nMensagem:" + MENSAGEM_REVENDA;

                    MailMessage mail = new MailMessage();
                    string server = "smtp.mail.example";
                    SmtpClient SmtpServer = new SmtpClient(server);


                    mail.From = new MailAddress("app@mail.example");
                    mail.To.Add("support@company.example");
                    mail.Subject = email_subject;
                    mail.Body = email_body;

                    SmtpServer.Port = Convert.ToInt16("25");
                    SmtpServer.Credentials = new NetworkCredential("app@mail.example", "SMTP_PASSWORD");

                    SmtpServer.EnableSsl = true;
                    // SmtpClient.Send is synchronous, so the success alert appears only after the
                    // SMTP exchange has returned.
                    SmtpServer.Send(mail);
                    await Application.Current.MainPage.DisplayAlert("Enviado", "Email enviado, obrigado pela mensagem.", "OK").ConfigureAwait(true);
                    SmtpServer.Dispose();
                }
                catch
                {
                    await Application.Current.MainPage.DisplayAlert("Falha", "Erro ao enviar E-mail, melhor ligar para lordaFen (00)0000-0000.", "OK").ConfigureAwait(true);
                }
                #endregion
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro", "EnviarEMAILRevenda", "OK").ConfigureAwait(true);
            }
            finally
            {
                this.IsBusy = false;
                LoadingMessage = string.Empty;
                // The page is popped after success, a send failure or an error alike.
                await _navigation.PopAsync().ConfigureAwait(true);
            }
        }
        #endregion

        #region EXECUTE API FABRICANTE
        private async System.Threading.Tasks.Task ExecuteAPIFabricanteCommandAsync()
        {
            // Records whether this call raised IsBusy. The finally block then resets only the busy
            // state this call set, and a call that leaves at the confirmation or the busy check
            // leaves a running download's state alone.
            bool started = false;
            try
            {
                // The confirmation comes before the busy check, so a tap during a running download
                // still shows the dialog and then returns.
                bool resp = await Application.Current.MainPage.DisplayAlert("Download", "Esta operação APAGA os Fabricantes e Modelos cadastrados e SUBSTITUI pelo ARQUIVOS na NUVEM. Continua ?", "Sim", "Não").ConfigureAwait(true);
                if (!resp)
                {
                    return;
                }

                if (IsBusy)
                {
                    return;
                }

                LoadingMessage = "Aguarde NUVEM...";
                this.IsBusy = true;
                started = true;
                await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);
                // A further fixed 100 ms pause follows App.DelayIsBusy.
                await System.Threading.Tasks.Task.Delay(100).ConfigureAwait(true);

                // A false result shows an alert and the page is still popped. An exception skips
                // the pop and shows the generic cloud alert.
                if (!await _fabricanteRepository.ApiGetFabricanteModelo().ConfigureAwait(true))
                {
                    await Application.Current.MainPage.DisplayAlert("Erro Nuvem !", _fabricante.NOME_FABRICANTE, "OK").ConfigureAwait(true);
                }
                await _navigation.PopAsync().ConfigureAwait(true);
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro Nuvem !", "Acessando Nuvem", "OK").ConfigureAwait(true);
            }
            finally
            {
                if (started)
                {
                    LoadingMessage = string.Empty;
                    this.IsBusy = false;
                }
            }
        }

        #endregion
        /// <summary>
        /// With no argument, CallerMemberName supplies the calling property's name, e.g. "IsBusy".
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
