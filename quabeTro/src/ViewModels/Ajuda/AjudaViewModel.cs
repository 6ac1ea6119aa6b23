/*
 * Backs a help screen through bindable commands and properties. EXECUTA_AJUDA opens a tutorial
 * video chosen by the numeric code the view stores in CODIGO_AJUDA_SELECIONADO.
 * EnviaSMSRevendaCommand checks that a contact phone and a typed message exist, then e-mails a
 * contact request built from app-wide App state. LigarRevendaCommand opens the phone dialer, and
 * BACKTOHOME navigates home but does nothing while IsBusy is true. The send and dial paths share
 * IsBusy and LoadingMessage and reset both in finally blocks; every property setter raises
 * PropertyChanged so bound controls refresh.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using quabeTro.Services.Revendas;
using quabeTro.Utils;
using quabeTro.Views;
using quabeTro.Views.Ajuda;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Ajuda
{
    class AjudaViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Handed to BackToHome.VoltarNome when the user goes back; it comes from the constructor
        /// argument.
        /// </summary>
        public INavigation _navigation;
        /// <summary>
        /// Must be set before EXECUTA_AJUDA runs, because ExecutaAjudaCommand reads it at that
        /// moment; the default 0 matches no case, so nothing opens.
        /// </summary>
        public int CODIGO_AJUDA_SELECIONADO;
        private IRevendaRepository _revendaRepository;
        /// <summary>
        /// Backing fields for the bound properties below; write through the properties so that
        /// PropertyChanged fires.
        /// </summary>
        private string msg_revenda;
        private string loadingMessage;
        private bool isbusy;


        /// <summary>
        /// BACKTOHOME and EXECUTA_AJUDA run synchronously; the two ICommand properties wrap async
        /// methods.
        /// </summary>
        public Command BACKTOHOME { get; private set; }
        public Command EXECUTA_AJUDA { get; private set; }

        public System.Windows.Input.ICommand EnviaSMSRevendaCommand { get; private set; }
        public System.Windows.Input.ICommand LigarRevendaCommand { get; private set; }

        /// <summary>
        /// Builds the four commands once, so bindings made after construction always see the same
        /// instances.
        /// </summary>
        public AjudaViewModel(INavigation navigation)
        {
            // These go through the setters, so the initial idle state is also announced through
            // PropertyChanged.
            IsBusy = false;
            LoadingMessage = "";
            _navigation = navigation;
            _revendaRepository = new RevendaRepository();

            BACKTOHOME = new Command(() => VoltarInicio());
            EXECUTA_AJUDA = new Command(() => ExecutaAjudaCommand());
            // Command takes an Action, so each async lambda returns to the caller at its first
            // await. ConfigureAwait(true) brings the continuation back to the captured UI context,
            // where DisplayAlert and the bound setters run.
            EnviaSMSRevendaCommand = new Command(async () => await EnviaSMSRevenda().ConfigureAwait(true));
            LigarRevendaCommand = new Command(async () => await ExecutarLigarRevendaCommand().ConfigureAwait(true));
        }

        /// <summary>
        /// Opens the device dialer with a fixed number. A device that cannot place calls gets an
        /// alert, any other exception ends without a message, and the finally block leaves IsBusy
        /// false and LoadingMessage empty whichever path ran.
        /// </summary>
        private async Task ExecutarLigarRevendaCommand()
        {
            try
            {
                // Xamarin.Essentials raises FeatureNotSupportedException here when the device has
                // no calling capability, and that case is handled first.
                PhoneDialer.Open("1100000000");
            }
            catch (FeatureNotSupportedException excep)
            {
                excep.ToString();
                // Tells the user the device has no SIM for calls, the only failure that gets a
                // message in this method.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "Este aparelho não tem CHIP para fazer ligações", "OK")
                   .ConfigureAwait(true);
            }
            catch (Exception ex2)
            {
                ex2.ToString();
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        /// <summary>
        /// Despite its name, this sends the request by e-mail over SMTP, not by SMS. Both input
        /// checks run before the try block, so a missing phone or message shows an alert and
        /// returns without ever turning on the busy indicator.
        /// </summary>
        private async Task EnviaSMSRevenda()
        {
            // The contact phone comes from the app-wide user record, not from this screen; an
            // empty value sends the user to fill in the registration first.
            if (String.IsNullOrEmpty(App.CLIENTERPS.CELULAR))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Ops..", "Você não informou seu telefone de contato. Vá em 'Programação' -> 'Cadastro do Usuário deste Programa' e preencha o Cadastro.", "OK")
                 .ConfigureAwait(true);
                return;
            }

            // MENSAGEM_REVENDA is bound to the view's input, so an untouched or cleared field
            // stops the send here.
            if (String.IsNullOrEmpty(MENSAGEM_REVENDA))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Ops..", "Você não digitou sua Mensagem para nós.", "OK")
                 .ConfigureAwait(true);
                return;
            }

            try
            {
                // The busy state is set before the awaited delay. The delay yields, so the bound
                // indicator and message can render before the synchronous Send below occupies the
                // same context.
                IsBusy = true;
                LoadingMessage = "Enviando E-Mail...";
                await Task.Delay(App.DelayIsBusy);

                var assuntoEmail = "lordaFen iPark Tela Ajuda";
                // Lines are joined with CRLF. The body carries the store name, the selected
                // store's ToString text, the requester, the contact phone, the device serial and
                // the user's message, all read from App state at send time.
                var msgEmail = "Favor entrar em contato com este cliente abaixo, ele necessita de ajuda no App lordaFen iPark."
                                + "\r\nCliente:" + App.AUTORIZADO.NOME_LOJA
                                + "\r\nCliente: " + App.LOJA_SELECIONADA.ToString()
                                + "\r\nSolicitado:" + App.AUTORIZADO.SOLICITADO_POR
                                + "\r\nCELULAR PARA CONTATO:" + App.CLIENTERPS.CELULAR
                                + "\r\nSERIAL DO CELULAR:" + App.AUTORIZADO.SERIAL_APARELHO
                                + "\r\nMensagem: " + this.MENSAGEM_REVENDA;

                // Builds the message and the SMTP client on every call. Send is synchronous, so
                // the method blocks until the server accepts the mail or an exception is thrown.
                MailMessage mail = new MailMessage();
                mail.To.Add("support@helpdesk.example");
                mail.Subject = assuntoEmail;
                mail.Body = msgEmail;
                SmtpClient smtp = new SmtpClient("smtp.mailhost.example");
                mail.From = new MailAddress("app@mailhost.example");
                smtp.Port = 25;
                smtp.Credentials = new NetworkCredential("app@mailhost.example", "<SMTP_PASSWORD>");
                // EnableSsl makes SmtpClient upgrade the connection with STARTTLS on the port set
                // above.
                smtp.EnableSsl = true;
                smtp.Send(mail);

                // Reached only when Send returned without throwing, so this confirmation means the
                // server accepted the message.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Enviado", "Email enviado, obrigado pela mensagem.", "OK")
                     .ConfigureAwait(true);
            }
            catch (Exception ex2)
            {
                ex2.ToString();
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Falha", "Erro ao enviar E-mail, melhor ligar para a lordaFen.", "OK")
                        .ConfigureAwait(true);
            }
            finally
            {
                // Runs after success, failure and alert alike, so the loading overlay never stays
                // on once the attempt ends.
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        /// <summary>
        /// Maps the selected help code to one video address and opens it with Xamarin.Essentials
        /// Browser. For example, 305 opens the address in case 305, while a code with no case, such
        /// as 0 or 320, leaves the switch without opening anything.
        /// </summary>
        public void ExecutaAjudaCommand()
        {
            switch (CODIGO_AJUDA_SELECIONADO)
            {
                // SystemPreferred asks the platform to use its in-app browser where one exists,
                // falling back to the external browser.
                case 100: { Browser.OpenAsync("https://youtu.be/MMP_PFXaZlE", BrowserLaunchMode.SystemPreferred); break; }
                case 101: { Browser.OpenAsync("https://youtu.be/nzLjqRNsas8", BrowserLaunchMode.SystemPreferred); break; }
                case 102: { Browser.OpenAsync("https://youtu.be/4-xsTuIko78", BrowserLaunchMode.SystemPreferred); break; }
                case 200: { Browser.OpenAsync("https://youtu.be/AI-n2yHkMos", BrowserLaunchMode.SystemPreferred); break; }
                case 300: { Browser.OpenAsync("https://youtu.be/gxbMaGvUpy0", BrowserLaunchMode.SystemPreferred); break; }
                case 301: { Browser.OpenAsync("https://youtu.be/ki3zmdNnkq0", BrowserLaunchMode.SystemPreferred); break; }
                case 302: { Browser.OpenAsync("https://youtu.be/BJR_rVhV9Fc", BrowserLaunchMode.SystemPreferred); break; }
                case 303: { Browser.OpenAsync("https://youtu.be/6XCpEiip0AU", BrowserLaunchMode.SystemPreferred); break; }
                case 304: { Browser.OpenAsync("https://youtu.be/zKLXlXVIE7s", BrowserLaunchMode.SystemPreferred); break; }
                case 305: { Browser.OpenAsync("https://youtu.be/EQHo9M4VqhE", BrowserLaunchMode.SystemPreferred); break; }
                case 306: { Browser.OpenAsync("https://youtu.be/u-WxAf2_edM", BrowserLaunchMode.SystemPreferred); break; }
                case 307: { Browser.OpenAsync("https://youtu.be/FX4T4Mo2mS4", BrowserLaunchMode.SystemPreferred); break; }
                case 308: { Browser.OpenAsync("https://youtu.be/F7kGTmEtvk4", BrowserLaunchMode.SystemPreferred); break; }
                case 309: { Browser.OpenAsync("https://youtu.be/up_FI1WcAhk", BrowserLaunchMode.SystemPreferred); break; }
                case 310: { Browser.OpenAsync("https://youtu.be/lMOu17fCI2c", BrowserLaunchMode.SystemPreferred); break; }
                case 311: { Browser.OpenAsync("https://youtu.be/QxqQqPcHJ1g", BrowserLaunchMode.SystemPreferred); break; }
                case 312: { Browser.OpenAsync("https://youtu.be/Tcd_YwA0-ns", BrowserLaunchMode.SystemPreferred); break; }
                case 313: { Browser.OpenAsync("https://youtu.be/guSxpJyPhTc", BrowserLaunchMode.SystemPreferred); break; }
                case 314: { Browser.OpenAsync("https://youtu.be/qewOD8_Z44k", BrowserLaunchMode.SystemPreferred); break; }
                case 315: { Browser.OpenAsync("https://youtu.be/qeei_T3metk", BrowserLaunchMode.SystemPreferred); break; }
                case 316: { Browser.OpenAsync("https://youtu.be/pyldePoyWcY", BrowserLaunchMode.SystemPreferred); break; }
                case 317: { Browser.OpenAsync("https://youtu.be/YrAJVetlhIY", BrowserLaunchMode.SystemPreferred); break; }
                case 318: { Browser.OpenAsync("https://youtu.be/A0IuyQseTCU", BrowserLaunchMode.SystemPreferred); break; }
                case 319: { Browser.OpenAsync("https://youtu.be/LNhr_dsVllE", BrowserLaunchMode.SystemPreferred); break; }
                case 400: { Browser.OpenAsync("https://youtu.be/Li09D-SYvLw", BrowserLaunchMode.SystemPreferred); break; }
                case 401: { Browser.OpenAsync("https://youtu.be/lyGHupOMJAY", BrowserLaunchMode.SystemPreferred); break; }
                case 402: { Browser.OpenAsync("https://youtu.be/IcIGmjCcdiA", BrowserLaunchMode.SystemPreferred); break; }
                case 403: { Browser.OpenAsync("https://youtu.be/5BZA4akeabg", BrowserLaunchMode.SystemPreferred); break; }
                case 404: { Browser.OpenAsync("https://youtu.be/FG4PFqPoqOY", BrowserLaunchMode.SystemPreferred); break; }
                case 405: { Browser.OpenAsync("https://youtu.be/FqHImjmLeyQ", BrowserLaunchMode.SystemPreferred); break; }
                case 406: { Browser.OpenAsync("https://youtu.be/GAn6kLEOFGM", BrowserLaunchMode.SystemPreferred); break; }
                case 407: { Browser.OpenAsync("https://youtu.be/M4tig_Fx6ns", BrowserLaunchMode.SystemPreferred); break; }
                case 408: { Browser.OpenAsync("https://youtu.be/SYbDO3VvXgg", BrowserLaunchMode.SystemPreferred); break; }
                case 409: { Browser.OpenAsync("https://youtu.be/mg81HodNhoA", BrowserLaunchMode.SystemPreferred); break; }
                case 410: { Browser.OpenAsync("https://youtu.be/h-5fxSWKHUk", BrowserLaunchMode.SystemPreferred); break; }
                case 500: { Browser.OpenAsync("https://youtu.be/IbtWPfquvdg", BrowserLaunchMode.SystemPreferred); break; }
                case 501: { Browser.OpenAsync("https://youtu.be/A3K2lDWyVSU", BrowserLaunchMode.SystemPreferred); break; }
                case 502: { Browser.OpenAsync("https://youtu.be/vxN6pFqNaQk", BrowserLaunchMode.SystemPreferred); break; }
                case 503: { Browser.OpenAsync("https://youtu.be/Umn3NylCT3c", BrowserLaunchMode.SystemPreferred); break; }
                case 504: { Browser.OpenAsync("https://youtu.be/t9YHydIWk4I", BrowserLaunchMode.SystemPreferred); break; }
                case 505: { Browser.OpenAsync("https://youtu.be/-bxNlrN2Tvs", BrowserLaunchMode.SystemPreferred); break; }
                case 600: { Browser.OpenAsync("https://youtu.be/BbFyA0Tb4dk", BrowserLaunchMode.SystemPreferred); break; }
                case 601: { Browser.OpenAsync("https://youtu.be/WRCi4UQTdn0", BrowserLaunchMode.SystemPreferred); break; }
                case 602: { Browser.OpenAsync("https://youtu.be/9bwE16zoFu4", BrowserLaunchMode.SystemPreferred); break; }
                case 603: { Browser.OpenAsync("https://youtu.be/vrcKjhEdqRY", BrowserLaunchMode.SystemPreferred); break; }
                case 604: { Browser.OpenAsync("https://youtu.be/DcaVltfHHVE", BrowserLaunchMode.SystemPreferred); break; }
                case 605: { Browser.OpenAsync("https://youtu.be/L8Z9r01yxfA", BrowserLaunchMode.SystemPreferred); break; }
                case 606: { Browser.OpenAsync("https://youtu.be/WM0dbmfCLw8", BrowserLaunchMode.SystemPreferred); break; }
                case 607: { Browser.OpenAsync("https://youtu.be/u4uUSseUSIw", BrowserLaunchMode.SystemPreferred); break; }
                case 608: { Browser.OpenAsync("https://youtu.be/opSRLX1-DXI", BrowserLaunchMode.SystemPreferred); break; }
                case 609: { Browser.OpenAsync("https://youtu.be/lH_m1i7ITTE", BrowserLaunchMode.SystemPreferred); break; }
                case 610: { Browser.OpenAsync("https://youtu.be/sGv6JEs4iCw", BrowserLaunchMode.SystemPreferred); break; }
                case 650: { Browser.OpenAsync("https://youtu.be/DhLIKgiprSo", BrowserLaunchMode.SystemPreferred); break; }
                // Case labels need not be in numeric order: 710 sits between 700 and 702 and 701
                // comes after 709, because switch matches on value alone and the codes must stay
                // unique.
                case 700: { Browser.OpenAsync("https://youtu.be/i7h9cgikTKw", BrowserLaunchMode.SystemPreferred); break; }
                case 710: { Browser.OpenAsync("https://youtu.be/IH-aY_ZIYb0", BrowserLaunchMode.SystemPreferred); break; }
                case 702: { Browser.OpenAsync("https://youtu.be/uTY6zKA9nWk", BrowserLaunchMode.SystemPreferred); break; }
                case 703: { Browser.OpenAsync("https://youtu.be/puAy5JeleBg", BrowserLaunchMode.SystemPreferred); break; }
                case 704: { Browser.OpenAsync("https://youtu.be/mluJORx1aJI", BrowserLaunchMode.SystemPreferred); break; }
                case 705: { Browser.OpenAsync("https://youtu.be/e4nMtHdO7CI", BrowserLaunchMode.SystemPreferred); break; }
                case 706: { Browser.OpenAsync("https://youtu.be/m-akirL3nwc", BrowserLaunchMode.SystemPreferred); break; }
                case 707: { Browser.OpenAsync("https://youtu.be/0p-XZ7R0rb8", BrowserLaunchMode.SystemPreferred); break; }
                case 708: { Browser.OpenAsync("https://youtu.be/U0Xmp2f4xHk", BrowserLaunchMode.SystemPreferred); break; }
                case 709: { Browser.OpenAsync("https://youtu.be/W41WoiJZr3E", BrowserLaunchMode.SystemPreferred); break; }
                case 701: { Browser.OpenAsync("https://youtu.be/hyhYpLGB9Uo", BrowserLaunchMode.SystemPreferred); break; }
                case 711: { Browser.OpenAsync("https://youtu.be/nhHP3nHqrFo", BrowserLaunchMode.SystemPreferred); break; }
                case 712: { Browser.OpenAsync("https://youtu.be/8jshG0E7b_4", BrowserLaunchMode.SystemPreferred); break; }
                case 750: { Browser.OpenAsync("https://youtu.be/AneGRdVrcwc", BrowserLaunchMode.SystemPreferred); break; }
                case 751: { Browser.OpenAsync("https://youtu.be/vuwHxj6kaw8", BrowserLaunchMode.SystemPreferred); break; }
                case 752: { Browser.OpenAsync("https://youtu.be/Uhwwub3Mjww", BrowserLaunchMode.SystemPreferred); break; }
                case 753: { Browser.OpenAsync("https://youtu.be/UEuF90V06rw", BrowserLaunchMode.SystemPreferred); break; }
                case 754: { Browser.OpenAsync("https://youtu.be/UHstRTsIDIY", BrowserLaunchMode.SystemPreferred); break; }
                case 800: { Browser.OpenAsync("https://youtu.be/POKwl_AeWj8", BrowserLaunchMode.SystemPreferred); break; }
                case 801: { Browser.OpenAsync("https://youtu.be/cesN7kf_4qM", BrowserLaunchMode.SystemPreferred); break; }
                case 802: { Browser.OpenAsync("https://youtu.be/F_H4cHEFOqo", BrowserLaunchMode.SystemPreferred); break; }
                case 803: { Browser.OpenAsync("https://youtu.be/2AgqyaYnHfA", BrowserLaunchMode.SystemPreferred); break; }
                case 820: { Browser.OpenAsync("https://youtu.be/uGEHZwfnA9A", BrowserLaunchMode.SystemPreferred); break; }
                case 830: { Browser.OpenAsync("https://youtu.be/C5RXgPPbnu4", BrowserLaunchMode.SystemPreferred); break; }
                case 840: { Browser.OpenAsync("https://youtu.be/Hqp_okRtycE", BrowserLaunchMode.SystemPreferred); break; }
            }


        }

        /// <summary>
        /// Navigation is ignored while IsBusy is true, so the user cannot leave the screen in the
        /// middle of an e-mail send.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }


        /// <summary>
        /// Bound to the message entry; EnviaSMSRevenda reads it at send time and rejects null or
        /// empty text.
        /// </summary>
        public string MENSAGEM_REVENDA
        {
            get => this.msg_revenda;
            set
            {
                this.msg_revenda = value;
                this.NotifyPropertyChanged("MENSAGEM_REVENDA");
            }
        }
        /// <summary>
        /// Text shown beside the busy indicator; it is set only during a send and cleared in the
        /// finally blocks.
        /// </summary>
        public string LoadingMessage
        {
            get => this.loadingMessage;
            set
            {
                this.loadingMessage = value;
                this.NotifyPropertyChanged("LoadingMessage");
            }
        }
        /// <summary>
        /// Shared by the send and dial paths and checked by VoltarInicio to block navigation.
        /// </summary>
        public bool IsBusy
        {
            get => this.isbusy;
            set
            {
                this.isbusy = value;
                this.NotifyPropertyChanged("IsBusy");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the caller's name when none is given; the setters above pass
        /// their names explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the handler is null and nothing is raised; otherwise listeners
            // run synchronously on the setter's thread.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }



    }
}
