/*
 * Lets the user reset the RPS series and sequence number held in a single sequence record.
 * PEGA_TAB_SEQUENCIAL loads that record into _sequencialTemp, or creates a default one when the
 * record has no IDENTIFICADOR. It also copies the stored series and number into the bound
 * properties, which live in _sequencial. FINALIZARCOMMAND copies the bound values onto
 * _sequencialTemp, saves it through UpdateSequencial, optionally prints a receipt and returns
 * home. Loading must therefore run before finalizing; otherwise the save receives the new object
 * created by the field initializer.
 */
using quabeTro.Models;
using quabeTro.Services.Sequencial;
using quabeTro.Utils;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.RPS
{
    public class ReprogramaRPSViewModel : INotifyPropertyChanged
    {
        public INavigation _navigation;
        public ICommand BACKTOHOME { get; private set; }
        public ICommand FINALIZARCOMMAND { get; set; }
        public ISequencialRepository _rpsRepository;
        public string loadingMessage;
        bool isbusy;

        /// <summary>
        /// _sequencial backs SERIE_RPS and SEQUENCIAL_RPS, while _sequencialTemp is the loaded
        /// record that gets saved. Edits reach the saved record only when finalizing copies them
        /// over.
        /// </summary>
        public TAB_SEQUENCIAL _sequencial = new TAB_SEQUENCIAL();
        public TAB_SEQUENCIAL _sequencialTemp = new TAB_SEQUENCIAL();

        public ReprogramaRPSViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _rpsRepository = new SequencialRepository();
            BACKTOHOME = new Command(() => VoltarInicio());
            FINALIZARCOMMAND = new Command(async () => await ExecuteFinalizarCommand());
            PEGA_TAB_SEQUENCIAL = new Command(async () => await ExecutePegaSequencialCommand());
        }

        /// <summary>
        /// Back requests are ignored while IsBusy is true, so an update or print in progress cannot
        /// be left halfway.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        public ICommand PEGA_TAB_SEQUENCIAL { get; set; }
        /// <summary>
        /// When the stored record has a null IDENTIFICADOR, a default record is created and kept
        /// for saving. In that case the bound series and number are not filled from it, so the form
        /// keeps its current values. On any error an alert is shown and _sequencialTemp keeps its
        /// previous object.
        /// </summary>
        public async Task ExecutePegaSequencialCommand()
        {
            try
            {
                ISequencialRepository _sequencialRepository = new SequencialRepository();
                TAB_SEQUENCIAL get_sequencial = await _sequencialRepository.GetAllSequencial();
                TAB_SEQUENCIAL get_sequencialteste = new TAB_SEQUENCIAL();
                if (get_sequencial.IDENTIFICADOR == null)
                {
                    get_sequencialteste = await _sequencialRepository.CriaPadraoSequencial();
                }
                else
                {
                    get_sequencialteste = get_sequencial;
                    SERIE_RPS = get_sequencialteste.SERIE_RPS;
                    SEQUENCIAL_RPS = get_sequencialteste.SEQUENCIAL_RPS;
                }
                _sequencialTemp = get_sequencialteste;
            }
            catch (Exception)
            {
                await App.Current.MainPage.DisplayAlert("Erro!!", "PegaSeqRPS", "OK");
            }
        }

        /// <summary>
        /// Each read returns a new Command that clears the series and number. An empty series stays
        /// empty after the setter upper-cases it.
        /// </summary>
        public ICommand LIMPARCOMMAND
        {
            get
            {
                return new Command(() =>
                {
                    SERIE_RPS = "";
                    SEQUENCIAL_RPS = 0;
                });
            }
        }

        /// <summary>
        /// The inner catch shows an alert for any failure. The outer finally clears the busy state
        /// on every exit, including the early return after validation.
        /// </summary>
        public async Task ExecuteFinalizarCommand()
        {
            try
            {
                try
                {

                    if (string.IsNullOrEmpty(SERIE_RPS) || SEQUENCIAL_RPS == 0)
                    {
                        await App.Current.MainPage.DisplayAlert("Verificar", "Informar SÉRIE e SEQUENCIAL", "OK");
                        return;
                    }
                    else
                    {
                        // This check is reached only with a non-empty series and a non-zero
                        // number, so the else branch runs only for a negative number. For example,
                        // series "A" with number -5 shows "Valor INCOMPLETO" and saves nothing.
                        if (SERIE_RPS.Length > 0 && SEQUENCIAL_RPS > 0)
                        {
                            IsBusy = true;
                            LoadingMessage = "Atualizando...";
                            await Task.Delay(App.DelayIsBusy);

                            // Only the series and number are overwritten on the loaded record; its
                            // other fields are saved exactly as they were read.
                            _sequencialTemp.SERIE_RPS = SERIE_RPS;
                            _sequencialTemp.SEQUENCIAL_RPS = SEQUENCIAL_RPS;

                            await _rpsRepository.UpdateSequencial(_sequencialTemp);
                            IsBusy = false;
                            LoadingMessage = string.Empty;

                            // Printing is offered only when App.USA_IMPRESSORA is set and the user
                            // accepts. The receipt is built from _sequencial, which holds the same
                            // series and number that were just saved.
                            if (App.USA_IMPRESSORA)
                            {
                                if (await App.Current.MainPage.DisplayAlert("Recibo", "Deseja imprimir o Recibo ?", "Sim", "Não"))
                                {
                                    IsBusy = true;
                                    LoadingMessage = "Imprimindo...";
                                    await Task.Delay(App.DelayIsBusy);

                                    ImprimeRecibo _imprimeRecibo = new ImprimeRecibo();

                                    bool ret = await _imprimeRecibo.Imprime_Serie_RPS(_sequencial);

                                    IsBusy = false;
                                    LoadingMessage = string.Empty;

                                    // A false return only shows the printer-setup hint. The flow
                                    // still goes home, because the update was already saved before
                                    // printing.
                                    if (!ret)
                                    {
                                        await App.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora foi Programada (Programação -> Configurar Impressora) !!!!", "OK");
                                    }

                                }
                            }

                            // Navigation happens only on this path. A validation stop or an
                            // exception leaves the user on the screen.
                            BackToHome.VoltarNome(_navigation);

                        }
                        else
                        {
                            await App.Current.MainPage.DisplayAlert("Recebimento", "Valor INCOMPLETO", "OK");

                        }

                    }
                }
                catch (Exception)
                {
                    await App.Current.MainPage.DisplayAlert("Erro!!", "FinalizarCmd", "OK");
                }
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        public string SERIE_RPS
        {
            get { return _sequencial.SERIE_RPS; }
            set
            {
                // Reads and writes go straight to _sequencial. The value is upper-cased on set, so
                // "a1" is stored as "A1".
                _sequencial.SERIE_RPS = value.ToUpper();
                NotifyPropertyChanged("SERIE_RPS");
            }
        }

        public int SEQUENCIAL_RPS
        {
            get { return _sequencial.SEQUENCIAL_RPS; }
            set
            {
                // The number is stored unchecked; zero or negative values are rejected only when
                // finalizing.
                _sequencial.SEQUENCIAL_RPS = value;
                NotifyPropertyChanged("SEQUENCIAL_RPS");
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
