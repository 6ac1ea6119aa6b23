/*
 * Drives the form that creates a new price table, binding the inherited properties to a fresh
 * TAB_PRECOS_ESTADIA record. The save command validates that record with TabelaValidador and asks
 * the repository whether its TABELA number is already taken. It then confirms with the user,
 * strips accents from the name, inserts the record and pops the page. A second command fills
 * periods 3 to 23 and the additional-hour price from the period 2 prices, and a third returns
 * home. IsBusy is both the loading indicator and a guard that makes the save and home commands
 * ignore taps while work is in progress.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Tabelas;
using quabeTro.Utils;
using quabeTro.Validator.Tabelas;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Tabelas
{
    public class AddTabelaViewModel : BaseTabelaViewModel
    {
        public ICommand AddTabelaCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }
        public ICommand REPETIRVALORCOMMAND { get; private set; }
       
        public AddTabelaViewModel(INavigation navigation)
        {
            // All four base fields must be set before the view binds, because every inherited
            // property reads and writes through _tabela.
            _navigation = navigation;
            _tabelaValidator = new TabelaValidador();
            _tabela = new TAB_PRECOS_ESTADIA();
            _tabelaRepository = new TabelaRepository();

            // ConfigureAwait(true) keeps the continuation on the UI context, which the alerts and
            // navigation inside the command require.
            AddTabelaCommand = new Command(async () => await ExecuteAddTabelaCommandAsync().ConfigureAwait(true));
            REPETIRVALORCOMMAND = new Command(() => ExecuteRepetirValoresCommandAsync());
            BACKTOHOME = new Command(() => VoltarInicio());
        }

        private void VoltarInicio()
        {
            // Navigation home is refused while a save is in progress.
            if (IsBusy)
                return;
            else
                BackToHome.VoltarNome(_navigation);
        }


        /// <summary>
        /// Copies period 2's prices into periods 3 to 23 through the bound properties, so each
        /// assignment raises PropertyChanged and the form refreshes; period 1 is left alone. For
        /// 60-minute periods only the A column is copied; for any other length both A and B are.
        /// </summary>
        private void ExecuteRepetirValoresCommandAsync()
        {
            if (TEMPO_EM_MINUTOS == 60)
            {


                P03_HORA_A = P02_HORA_A;

                P04_HORA_A = P02_HORA_A;

                P05_HORA_A = P02_HORA_A;

                P06_HORA_A = P02_HORA_A;

                P07_HORA_A = P02_HORA_A;

                P08_HORA_A = P02_HORA_A;

                P09_HORA_A = P02_HORA_A;

                P10_HORA_A = P02_HORA_A;

                P11_HORA_A = P02_HORA_A;

                P12_HORA_A = P02_HORA_A;

                P13_HORA_A = P02_HORA_A;

                P14_HORA_A = P02_HORA_A;

                P15_HORA_A = P02_HORA_A;

                P16_HORA_A = P02_HORA_A;

                P17_HORA_A = P02_HORA_A;

                P18_HORA_A = P02_HORA_A;

                P19_HORA_A = P02_HORA_A;

                P20_HORA_A = P02_HORA_A;

                P21_HORA_A = P02_HORA_A;

                P22_HORA_A = P02_HORA_A;

                P23_HORA_A = P02_HORA_A;

                HORA_ADICIONAL = P02_HORA_A;
            }
            else
            {

                P03_HORA_A = P02_HORA_A;

                P03_HORA_B = P02_HORA_B;

                P04_HORA_A = P02_HORA_A;

                P04_HORA_B = P02_HORA_B;

                P05_HORA_A = P02_HORA_A;

                P05_HORA_B = P02_HORA_B;

                P06_HORA_A = P02_HORA_A;

                P06_HORA_B = P02_HORA_B;

                P07_HORA_A = P02_HORA_A;

                P07_HORA_B = P02_HORA_B;

                P08_HORA_A = P02_HORA_A;

                P08_HORA_B = P02_HORA_B;

                P09_HORA_A = P02_HORA_A;

                P09_HORA_B = P02_HORA_B;

                P10_HORA_A = P02_HORA_A;

                P10_HORA_B = P02_HORA_B;

                P11_HORA_A = P02_HORA_A;

                P11_HORA_B = P02_HORA_B;

                P12_HORA_A = P02_HORA_A;

                P12_HORA_B = P02_HORA_B;

                P13_HORA_A = P02_HORA_A;

                P13_HORA_B = P02_HORA_B;

                P14_HORA_A = P02_HORA_A;

                P14_HORA_B = P02_HORA_B;

                P15_HORA_A = P02_HORA_A;

                P15_HORA_B = P02_HORA_B;

                P16_HORA_A = P02_HORA_A;

                P16_HORA_B = P02_HORA_B;

                P17_HORA_A = P02_HORA_A;

                P17_HORA_B = P02_HORA_B;

                P18_HORA_A = P02_HORA_A;

                P18_HORA_B = P02_HORA_B;

                P19_HORA_A = P02_HORA_A;

                P19_HORA_B = P02_HORA_B;

                P20_HORA_A = P02_HORA_A;

                P20_HORA_B = P02_HORA_B;

                P21_HORA_A = P02_HORA_A;

                P21_HORA_B = P02_HORA_B;

                P22_HORA_A = P02_HORA_A;

                P22_HORA_B = P02_HORA_B;

                P23_HORA_A = P02_HORA_A;

                P23_HORA_B = P02_HORA_B;

                // At 30 minutes the additional hour takes P02_HORA_A, at any other non-60 length
                // P02_HORA_B; e.g. TEMPO_EM_MINUTOS 15 with P02_HORA_A 5 and P02_HORA_B 3 gives
                // HORA_ADICIONAL 3.
                if (TEMPO_EM_MINUTOS == 30)
                {
                    HORA_ADICIONAL = P02_HORA_A;
                }
                else
                {
                    HORA_ADICIONAL = P02_HORA_B;
                }
            }

        }

        private async Task ExecuteAddTabelaCommandAsync()
        {
            try
            {
                if (IsBusy)
                    return;

                // Validation runs before any busy state is set, so an invalid form only shows its
                // errors and never reaches the service.
                ValidationResult valid = _tabelaValidator.Validate(_tabela);

                if (valid.IsValid)
                {
                    LoadingMessage = "Consultando...";
                    IsBusy = true;
                    // The short delay gives the bound loading indicator time to appear before the
                    // service call.
                    await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);


                    var checar = await _tabelaRepository.GetTabela(_tabela.TABELA);
                    // GetTabela returns a blank record when nothing matches, so a duplicate is
                    // recognised only by a non-null IDENTIFICADOR together with the same TABELA
                    // number.
                    if (checar.IDENTIFICADOR != null && checar.TABELA == _tabela.TABELA)
                    {
                        LoadingMessage = string.Empty;
                        IsBusy = false;
                        await Application.Current.MainPage.DisplayAlert("Atenção !", "Esta Tabela já existe", "OK");
                        // An existing number ends the flow: the page is popped without saving.
                        await _navigation.PopAsync();
                        return;
                    }

                    else
                    {

                        var response = await Application.Current.MainPage.DisplayAlert("Adiciona Tabela", "Deseja salvar esta Tabela ?", "OK", "Cancelar").ConfigureAwait(true);

                        // Cancelling leaves the page open; IsBusy stayed true during the dialog
                        // and is cleared by the finally block.
                        if (response == true)
                        {
                            LoadingMessage = "Incluindo...";
                            IsBusy = true;
                            await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);

                            _tabela.NOME_TABELA = formatar_string.RemoverAcentuacao(_tabela.NOME_TABELA);

                            var ret = await _tabelaRepository.InsertTabela(_tabela);

                            // _tabela now points at the record returned by the insert, which is
                            // null if the repository reported a failure.
                            _tabela = ret;


                            await _navigation.PopAsync(); // back to main page
                        }

                    }
                }
                else
                {

                    // Validation failures are listed one per line in the alert.
                    string errorsErrorMessage = valid.IsValid
                      ? "Success!"
                      : string.Join(Environment.NewLine, valid.Errors);

                    await Application.Current.MainPage.DisplayAlert("Adiciona Tabela", errorsErrorMessage, "Ok");
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "AddTabela", "OK");
            }
            finally
            {
                // Runs on every exit path, clearing the loading text and the busy flag.
                LoadingMessage = string.Empty;
                IsBusy = false;

            }
        }                      

    }
}
