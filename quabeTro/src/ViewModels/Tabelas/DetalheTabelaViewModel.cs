/*
 * Drives the detail screen for an existing price table, where the record handed to the constructor
 * is edited in place through the inherited bindable properties. The update command validates the
 * record, strips accents from the name, sends it to the repository and pops the page. The delete
 * command asks for confirmation, deletes and pops. A repeat command fills periods 3 to 23 and the
 * additional-hour price from period 2, and BACKTOHOME returns to the start. IsBusy makes the
 * update, delete and home commands ignore taps while a save or delete is underway.
 */
using System;
using System.Windows.Input;
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Tabelas;
using quabeTro.Utils;
using quabeTro.Validator.Tabelas;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Tabelas
{
    public class DetalheTabelaViewModel : BaseTabelaViewModel
    {

        public ICommand UpdateTabelaCommand { get; private set; }
        public ICommand DeleteTabelaCommand { get; private set; }
        public ICommand REPETIRVALORCOMMAND { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        public DetalheTabelaViewModel(INavigation navigation, TAB_PRECOS_ESTADIA TABELA)
        {

            _navigation = navigation;
            _tabelaValidator = new TabelaValidador();
            // The freshly built record is replaced at once by TABELA; since TAB_PRECOS_ESTADIA is
            // a reference type, every edit lands in the caller's object, even if the user leaves
            // without saving.
            _tabela = new TAB_PRECOS_ESTADIA();

            _tabela = TABELA;
            _tabelaRepository = new TabelaRepository();

            BACKTOHOME = new Command(() => VoltarInicio());
            // ConfigureAwait(true) resumes on the UI context, needed for the alerts and PopAsync
            // that follow.
            UpdateTabelaCommand = new Command(async () => await UpdateTabela().ConfigureAwait(true));
            DeleteTabelaCommand = new Command(async () => await DeleteTabela().ConfigureAwait(true));
            REPETIRVALORCOMMAND = new Command(() => ExecuteRepetirValoresCommandAsync());
        }

        private void VoltarInicio()
        {
            if (IsBusy)
                return;
            else
                BackToHome.VoltarNome(_navigation);
        }

        /// <summary>
        /// Follows the same copy rules as the add screen: period 2's prices go into periods 3 to
        /// 23, only the A column at 60 minutes and both columns otherwise. Unlike the other
        /// commands it runs even while IsBusy is true.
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

                // At 30 minutes the additional hour takes the A price, at any other non-60 length
                // the B price; e.g. 20 minutes with P02_HORA_A 6 and P02_HORA_B 2 gives 2.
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

        private async System.Threading.Tasks.Task UpdateTabela()
        {
            try
            {
                if (IsBusy)
                    return;

                // Validation precedes the busy state, so invalid data only produces the error list
                // and the service is not called.
                ValidationResult valid = _tabelaValidator.Validate(_tabela);

                if (valid.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);

                    // Accents are removed from the name just before saving, after validation, so
                    // the validator sees the name as typed.
                    _tabela.NOME_TABELA = formatar_string.RemoverAcentuacao(_tabela.NOME_TABELA);

                    //update db azure
                    await _tabelaRepository.UpdateTabela(_tabela).ConfigureAwait(true);
                    // Raised under TabelaList's name on this view model. The repository has
                    // already shown and absorbed any update failure, so this step and the pop run
                    // in that case too.
                    NotifyPropertyChanged("TabelaList");

                    await _navigation.PopAsync(); // back to main page
                }
                else
                {

                    string errorsErrorMessage = valid.IsValid
                      ? "Success!"
                      : string.Join(Environment.NewLine, valid.Errors);

                    // Errors are joined one per line; the alert reuses the add screen's title.
                    await Application.Current.MainPage.DisplayAlert("Adiciona Tabela", errorsErrorMessage, "Ok");
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "UpdateTabela", "OK");

            }
            finally
            {
                // Clears the indicator and re-enables the commands on every exit path.
                LoadingMessage = string.Empty;
                IsBusy = false;

            }
        }             

        private async System.Threading.Tasks.Task DeleteTabela()
        {
            // Checked before the try, so a tap during busy work returns without reaching the
            // finally block that resets IsBusy.
            if (IsBusy)
                return;
            try
            {
                var response = await Application.Current.MainPage.DisplayAlert("Detalhe do Tabela", "Apaga Tabela ?", "OK", "Cancelar").ConfigureAwait(true);

                // Cancel leaves the record and page untouched.
                if (response == true)
                {
                    LoadingMessage = "Apagando...";
                    IsBusy = true;
                    await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);

                    await _tabelaRepository.DeleteTabela(_tabela).ConfigureAwait(true);
                    // Raises a notification named ServicoList; delete failures are absorbed by the
                    // repository, so the page is popped either way.
                    NotifyPropertyChanged("ServicoList");

                    await _navigation.PopAsync(); // back to main page
                }

            }
            catch
            {
                // Only exceptions thrown outside the repository call, such as from the dialogs or
                // navigation, reach this generic alert.
                await Application.Current.MainPage.DisplayAlert("Erro!!", "Deletetabela", "OK");
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;

            }
        }
    }
}
