/*
 * Runs the page that creates a new convenio record. The inherited bindable properties fill
 * _convenio, and AddConvenioCommand validates it, looks up an existing record with the same
 * CPF_CNPJ, asks the user to confirm and then inserts it. IsBusy works both as the loading state
 * and as a guard, so a second tap does nothing while a run is in progress. The finally block
 * clears IsBusy on every exit.
 */
using quabeTro.Models;
using quabeTro.Services.Convenios;
using quabeTro.Utils;
using quabeTro.Validator.Convenios;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Convenios
{
    public class AddConvenioViewModel : BaseConvenioViewModel
    {
        public ICommand AddConvenioCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        /// <summary>
        /// Fills the shared fields the base class reads. _convenio starts as an empty record, so
        /// every bound property has an object to write into from the first keystroke.
        /// </summary>
        public AddConvenioViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _convenioValidator = new ConvenioValidador();
            _convenio = new TAB_CONVENIO();
            _convenioRepository = new ConvenioRepository();

            // ConfigureAwait(true) keeps each continuation on the UI context, where the
            // DisplayAlert and navigation calls that follow each await must run.
            AddConvenioCommand = new Command(async () => await ExecuteAddConvenioCommandAsync().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
            // The CEP field starts enabled. ProcuraCEP turns it off and back on around a lookup.
            HABILITA_CEP = true;
        }

        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        private async System.Threading.Tasks.Task ExecuteAddConvenioCommandAsync()
        {
            try
            {
                // A second tap while a save or lookup runs returns here without doing anything.
                if (IsBusy)
                {
                    return;
                }

                FluentValidation.Results.ValidationResult validations = _convenioValidator.Validate(_convenio);
                if (validations.IsValid)
                {
                    LoadingMessage = "Consultando...";
                    IsBusy = true;
                    // After the busy state is raised, waits App.DelayIsBusy before the repository
                    // work starts.
                    await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);
                    TAB_CONVENIO conv = await _convenioRepository.GetConvenio(_convenio.CPF_CNPJ).ConfigureAwait(true);
                    // A record counts as a duplicate only when it has an IDENTIFICADOR and the
                    // same CPF_CNPJ. In that case the page closes without inserting.
                    if (conv.IDENTIFICADOR != null && conv.CPF_CNPJ == _convenio.CPF_CNPJ)
                    {
                        // The busy state is cleared before the alert, so the loading display is
                        // gone while the user reads it.
                        LoadingMessage = string.Empty;
                        IsBusy = false;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Atenção !", "Este Convenio com este CPF/CNPJ já existe", "OK").ConfigureAwait(true);
                        await _navigation.PopAsync().ConfigureAwait(true);
                        return;
                    }

                    bool resp = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Adiciona Convenio", "Deseja salvar este Convenio ?", "OK", "Cancelar").ConfigureAwait(true);
                    if (resp)
                    {
                        LoadingMessage = "Incluindo...";
                        IsBusy = true;
                        await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);
                        // Accents are stripped from NOME only at save time, after validation has
                        // passed.
                        _convenio.NOME = formatar_string.RemoverAcentuacao(_convenio.NOME);
                        TAB_CONVENIO _newconvenio = await _convenioRepository.InsertConvenio(_convenio).ConfigureAwait(true);
                        // From here the property getters read the record the repository returned
                        // from the insert.
                        _convenio = _newconvenio;
                        await _navigation.PopAsync().ConfigureAwait(true);
                        return;
                    }
                }
                else
                {
                    // In this branch IsValid is false, so msg is always the validation errors
                    // joined one per line.
                    string msg = validations.IsValid ? "Success!" : string.Join(Environment.NewLine, validations.Errors);
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Adiciona Convenio", msg, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                // Any exception from validation, lookup, insert or navigation ends here as a
                // generic alert that names the command.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteAddConvenio", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Runs on every exit, including the early returns and a cancelled confirmation.
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }

    }
}
