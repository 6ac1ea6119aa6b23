/*
 * Creates a new room (sala) record from bound input. AddSala validates the record and looks up its
 * room number in the repository. On a duplicate it warns the user and leaves the page. Otherwise
 * it asks for confirmation, strips accents from the name, inserts the record and pops the page.
 * IsBusy stops commands from starting while one runs, and the base class holds the record,
 * validator and repository that the commands share.
 */
using FluentValidation.Results;

using quabeTro.Validator.Salas;
using quabeTro.ViewModels.Salas;

using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Salas
{
    public class AddSalaViewModel : BaseSalaViewModel
    {
        public ICommand AddSalaCommand
        {
            get;
            private set;
        }

        public ICommand BACKTOHOME
        {
            get;
            private set;
        }

        public AddSalaViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _salaValidator = new SalaValidador();
            _sala = new Models.TAB_SALAS();
            _salaRepository = new Services.Salas.SalaRepository();

            AddSalaCommand = new Command(async () => await AddSala().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
            // A new record whose date is still DateTime.MinValue, the default of an unset
            // DateTime, starts at today instead.
            if (_sala.DATA_VALIDO_ATE.Date == DateTime.MinValue)
                _sala.DATA_VALIDO_ATE = DateTime.Now.Date;
        }

        private void VoltarInicio()
        {
            if (IsBusy)
                return;
            else
                Utils.BackToHome.VoltarNome(_navigation);
        }
        #region OthersMethods
        private async Task AddSala()
        {
            try
            {
                // Taps that arrive while a lookup or insert is running are ignored.
                if (IsBusy)
                    return;
                ValidationResult results = _salaValidator.Validate(_sala);
                if (results.IsValid == true)
                {
                    LoadingMessage = "Consultando...";
                    IsBusy = true;
                    // Waits App.DelayIsBusy after raising IsBusy so the loading state can show
                    // before the lookup runs.
                    await Task.Delay(App.DelayIsBusy);
                    Models.TAB_SALAS sal = await _salaRepository.GetSala(_sala.NUMERO_SALA).ConfigureAwait(true);
                    // A duplicate needs a stored record with an identifier and the same number;
                    // the user is then warned and the page closes without saving.
                    if (sal.IDENTIFICADOR != null && sal.NUMERO_SALA == _sala.NUMERO_SALA)
                    {
                        LoadingMessage = string.Empty;
                        IsBusy = false;
                        await Application.Current.MainPage.DisplayAlert("Atenção !", "Esta número de Sala já existe", "OK").ConfigureAwait(true);
                        await _navigation.PopAsync().ConfigureAwait(true);
                    }
                    else
                    {
                        bool resultadoAlert = await Application.Current.MainPage.DisplayAlert("Adiciona Sala", "Deseja salvar esta Sala ?", "OK", "Cancelar").ConfigureAwait(true);
                        if (resultadoAlert)
                        {
                            LoadingMessage = "Incluindo...";
                            IsBusy = true;
                            await Task.Delay(App.DelayIsBusy);
                            // The NOME_SALA setter already upper-cases typed names; accents are
                            // removed here just before the insert.
                            _sala.NOME_SALA = Utils.formatar_string.RemoverAcentuacao(_sala.NOME_SALA);
                            Models.TAB_SALAS inseriManu = await _salaRepository.InsertSala(_sala).ConfigureAwait(true);
                            // The record returned by the insert replaces the one that was edited.
                            _sala = inseriManu;
                            await _navigation.PopAsync().ConfigureAwait(true);
                        }

                    }
                }
                else
                {
                    // Invalid input lists each validation error on its own line in a single alert.
                    string saida = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Adiciona Sala", saida, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                // Any exception from validation, the repository or navigation ends in this generic
                // alert naming the operation.
                await Application.Current.MainPage.DisplayAlert("Erro!!", "AddSala", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }

        #endregion
    }
}
