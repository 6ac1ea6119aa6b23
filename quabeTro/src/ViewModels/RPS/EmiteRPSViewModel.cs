/*
 * Drives a screen that issues a standalone RPS or NFSe from a plate, a CPF/CNPJ and an amount.
 * FINALIZARCOMMAND validates these fields. It then shows a busy message while
 * Emite_RPS_NFSE.Emite_Nota runs, and finally returns to the home screen. App.PARAMETROS.GERA_RPS
 * chooses the wording of the messages and whether confirmations are asked: the user is asked to
 * confirm a missing plate or CPF/CNPJ only when it equals 1. IsBusy and LoadingMessage are shared
 * by the emit flow and the back command, so going back is ignored while an emission is running.
 */
using quabeTro.Helpers;
using quabeTro.Services.Caixa;
using quabeTro.Services.RPS;
using quabeTro.Utils;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.RPS
{
    public class EmiteRPSViewModel : INotifyPropertyChanged
    {
        private INavigation _navigation;
        public ICommand BACKTOHOME { get; set; }
        public ICommand FINALIZARCOMMAND { get; set; }
        private IRPSRepository _rpsRepository;
        private ICaixaRepository _caixaRepository;
        private string loadingMessage;
        bool isbusy;

        /// <summary>
        /// The header text and the zero amount are assigned through the properties rather than the
        /// backing members, so bound views receive their starting values through PropertyChanged.
        /// </summary>
        public EmiteRPSViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _rpsRepository = new RPSRepository();
            _caixaRepository = new CaixaRepository();
            BACKTOHOME = new Command(() => VoltarInicio());
            FINALIZARCOMMAND = new Command(async () => await ExecuteFinalizarCommand());
            EMITEOQUE = "Emissão de RPS Avulso";
            VALOR_RPS = 0.00m;
        }

        /// <summary>
        /// Back requests are dropped while IsBusy is true, so the page cannot be left while an
        /// emission is still in progress.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        /// <summary>
        /// Each read builds a new Command. It clears plate, document and amount through their
        /// setters, so the view is notified of each reset.
        /// </summary>
        public ICommand LIMPARCOMMAND
        {
            get
            {
                return new Command(() =>
                {
                    PLACA = string.Empty;
                    CPF_CNPJ = string.Empty;
                    VALOR_RPS = 0.00m;
                });
            }
        }

        /// <summary>
        /// A validation failure returns from inside the try. That still runs the finally, but it
        /// skips the navigation at the end, so the user stays on the form to correct the input. A
        /// completed emission and a caught exception both fall through to BackToHome.
        /// </summary>
        public async Task ExecuteFinalizarCommand()
        {
            try
            {
                // A zero amount stops the flow before anything else is checked. The message says
                // RPS when GERA_RPS is 1 and NFSe for any other value.
                if (VALOR_RPS == 0.00m)
                {
                    if (App.PARAMETROS.GERA_RPS == 1)
                        await App.Current.MainPage.DisplayAlert("Erro !", "Deve ser informado um valor para este RPS", "OK");
                    else
                        await App.Current.MainPage.DisplayAlert("Erro !", "Deve ser informado um valor para esta NFSe", "OK");
                    return;
                }
                else
                {
                    if (string.IsNullOrEmpty(PLACA) && App.PARAMETROS.GERA_RPS == 1)
                    {
                        if (!await App.Current.MainPage.DisplayAlert("Placa", "PLACA não foi informada. Deseja gerar RPS mesmo assim ?", "Sim", "Não"))
                            return;
                    }

                    // An empty document is accepted silently unless GERA_RPS is 1, in which case
                    // the user must confirm. A non-empty document must pass Valida.valida_CPF_CNPJ
                    // or the flow stops.
                    if (string.IsNullOrEmpty(CPF_CNPJ))
                    {
                        if (App.PARAMETROS.GERA_RPS == 1)
                        {
                            if (!await App.Current.MainPage.DisplayAlert("CPF / CNPJ", "CPF CNPJ não foi informado. Deseja gerar RPS mesmo assim ?", "Sim", "Não"))
                                return;
                        }
                    }
                    else
                    {
                        if (!Valida.valida_CPF_CNPJ(CPF_CNPJ))
                        {
                            await App.Current.MainPage.DisplayAlert("Ops!!", "CNPJ INVÁLIDO !!, corrija e tente novamente.", "OK");
                            return;
                        }
                    }

                    // The delay gives the busy indicator and message a chance to render before the
                    // emission work starts.
                    IsBusy = true;
                    LoadingMessage = "Emitindo RPS";
                    await Task.Delay(App.DelayIsBusy);

                    Emite_RPS_NFSE _emite_RPS_NFSE = new Emite_RPS_NFSE();
                    await _emite_RPS_NFSE.Emite_Nota(CPF_CNPJ, VALOR_RPS, PLACA);

                    // The busy state is cleared here and again in finally, so it is reset whether
                    // Emite_Nota completes or throws.
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                    await Task.Delay(30);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                // Any exception, from a dialog or from the emission, shows a generic alert.
                // Execution then continues to the navigation home.
                await App.Current.MainPage.DisplayAlert("Erro!!", "FinalizarRPS", "OK");
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
            BackToHome.VoltarNome(_navigation);
        }

        string Placa { get; set; }
        public string PLACA
        {
            get { return Placa; }
            set
            {
                // The plate is stored upper-cased, so an entry of "abc1234" is kept and shown as
                // "ABC1234".
                Placa = value.ToUpper();
                NotifyPropertyChanged("PLACA");
            }
        }

        string Cpfcnpj { get; set; }
        public string CPF_CNPJ
        {
            get { return Cpfcnpj; }
            set
            {
                // The value is stored exactly as typed. Its format is checked only when
                // finalizing.
                Cpfcnpj = value;
                NotifyPropertyChanged("CPF_CNPJ");
            }
        }

        decimal Valor { get; set; }
        public decimal VALOR_RPS
        {
            get { return Valor; }
            set
            {
                Valor = value;
                NotifyPropertyChanged("VALOR_RPS");
            }
        }

        string Emiteoque { get; set; }
        public string EMITEOQUE
        {
            get { return Emiteoque; }
            set
            {
                Emiteoque = value;
                NotifyPropertyChanged("EMITEOQUE");
            }
        }

        public string LoadingMessage
        {
            get { return loadingMessage; }
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged("LoadingMessage");
            }
        }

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
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
