/*
 * Records a cash amount as a new TAB_CAIXA entry from a single screen. The bound DINHEIRO value is
 * written straight into the private _caixa record. When that amount is above zero,
 * FINALIZARCOMMAND stamps the record with the current operator, a fetched sequence number, the
 * current time and operation type 32. It then inserts the record, logs occurrence 32, optionally
 * prints a receipt and navigates home. IsBusy and LoadingMessage drive the busy display, block a
 * second finalize and the back command while work runs, and are reset in a finally block whatever
 * path is taken.
 */
using quabeTro.Models;
using quabeTro.Services.Caixa;
using quabeTro.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.PagRecDiversos
{
    public class FundoCaixaViewModel : INotifyPropertyChanged
    {
        public ICommand FINALIZARCOMMAND { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        public INavigation _navigation;
        public ICaixaRepository _caixaRepository;

        public string loadingMessage;
        private bool isbusy;

        // record da tabela
        private TAB_CAIXA _caixa = new TAB_CAIXA();

        public FundoCaixaViewModel(INavigation navigation)
        {
            _navigation = navigation;
            // ConfigureAwait(true) keeps each continuation on the captured UI context, so property
            // changes and alerts raised after the awaits stay on the UI thread.
            FINALIZARCOMMAND = new Command(async () => await ExecuteFinalizarCommand().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
            _caixaRepository = new CaixaRepository();
        }

        private void VoltarInicio()
        {
            // Ignores the back command while a save or print is running, so the page cannot be
            // left halfway through.
            if (IsBusy) { return; }
            BackToHome.VoltarNome(_navigation);
        }

        public ICommand LIMPARCOMMAND
        {
            get
            {
                return new Command(() =>
                {
                    // Goes through the DINHEIRO setter, so _caixa.DINHEIRO is reset and the bound
                    // field is notified.
                    DINHEIRO = 0;
                });
            }
        }

        public async Task ExecuteFinalizarCommand()
        {
            if (IsBusy) { return; }
            try
            {

                // Zero or negative amounts fall to the else branch, which shows an alert and
                // stores nothing.
                if (DINHEIRO > 0)
                {

                    IsBusy = true;
                    LoadingMessage = "Armazenando...";
                    await Task.Delay(App.DelayIsBusy);

                    _caixa.OPERADOR = App.COD_OPERADOR;
                    _caixa.NOME_OPERADOR = App.NOME_OPERADOR;
                    // A sequence number is fetched on every finalize, immediately before the
                    // insert that uses it.
                    _caixa.SEQUENCIAL = await Pega_Sequencial.Pega_SEQUENCIAL_FUNDO(true).ConfigureAwait(true);
                    _caixa.DATA_MOVIMENTO = DateTime.Now;
                    _caixa.DATA_ENTRADA = DateTime.Now;
                    _caixa.DATA_HORA_VALIDADO = DateTime.Now;
                    _caixa.TIPO_OPERACAO = 32;

                    // _caixa is the same instance that DINHEIRO writes into, so its Id is cleared
                    // before each insert.
                    _caixa.Id = null;
                    await _caixaRepository.InsertCaixa(_caixa).ConfigureAwait(true);
                    // Grava ocorrencia
                    await GravaOcorrencia.Grava_Ocorrencia(32, 0).ConfigureAwait(true);
                    // Busy state is dropped before the print question and set again only if the
                    // user chooses to print.
                    IsBusy = false;
                    LoadingMessage = string.Empty;

                    // imprime recibo
                    if (App.USA_IMPRESSORA)
                    {
                        bool answer = await Application.Current.MainPage.DisplayAlert("Recibo", "Deseja imprimir o Recibo ?", "Sim", "Não").ConfigureAwait(true);
                        if (answer)
                        {
                            IsBusy = true;
                            LoadingMessage = "Imprimindo...";
                            await Task.Delay(App.DelayIsBusy);

                            var impri = new ImprimeRecibo();

                            // Prints the record that was just inserted. A false result only shows
                            // the printer-setup alert, and the flow still continues to navigate
                            // home.
                            bool isTrue = await impri.Imprime_Recibo_Caixa("Fundo Caixa", _caixa, null, null, null, null, null, null).ConfigureAwait(true);
                            if (isTrue == false)
                            {
                                await Application.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora foi Programada (Programação -> Configurar Impressora) !!!!", "OK").ConfigureAwait(true);
                            }
                        }
                    }

                    IsBusy = false;
                    LoadingMessage = string.Empty;
                    // Navigation home happens only after a successful insert, whether or not a
                    // receipt was printed.
                    BackToHome.VoltarNome(_navigation);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Recebimento", "Valor INCOMPLETO ou não informado", "OK").ConfigureAwait(true);
                    LoadingMessage = string.Empty;
                    IsBusy = false;
                    await Task.Delay(50).ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "FundoCxFinalizar", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }

        }

        /// <summary>
        /// Reads and writes _caixa.DINHEIRO directly, so the value bound in the UI is the value
        /// that gets inserted.
        /// </summary>
        public decimal DINHEIRO
        {
            get { return _caixa.DINHEIRO; }
            set
            {
                _caixa.DINHEIRO = value;
                NotifyPropertyChanged("DINHEIRO");
            }
        }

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
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers pass the property name explicitly. CallerMemberName only supplies the name when
        /// a property setter calls this without one.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
