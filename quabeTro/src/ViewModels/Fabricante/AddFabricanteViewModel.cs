/*
 * Creates a new TAB_FABRICANTES record from the fields bound through the base view model. The
 * command validates _fabricante, then asks the repository whether the name, after
 * RemoverAcentuacao, already exists. On a match it warns and leaves the page. Otherwise it asks
 * the user to confirm, saves the record under that same normalized name and pops the page. Every
 * path ends in the finally block, which clears IsBusy and LoadingMessage.
 */
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Fabricante;
using quabeTro.Utils;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Fabricante
{
    public class AddFabricanteViewModel : BaseFabricanteViewModel
    {
        public ICommand AddFabricanteCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        /// <summary>
        /// All four base fields are set here. _fabricante must exist before any binding reads
        /// NOME_FABRICANTE or ORDEM_MOSTRAR, because those properties read and write it directly.
        /// </summary>
        public AddFabricanteViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _fabricanteValidator = new Validator.FabricanteModelo.FabricanteValidador();
            _fabricante = new TAB_FABRICANTES();
            _fabricanteRepository = new FabricanteRepository();

            AddFabricanteCommand = new Command(async () => await ExecuteAddFabricanteCommandAsync().ConfigureAwait(true));
            BACKTOHOME = new Command(() => { VoltarInicio(); });
        }
        /// <summary>
        /// Returns home only when no operation is running, so a tap during a save is ignored.
        /// </summary>
        private void VoltarInicio()
        {
            if (IsBusy == false) BackToHome.VoltarNome(_navigation);
        }
        private async System.Threading.Tasks.Task ExecuteAddFabricanteCommandAsync()
        {
            try
            {
                // A second tap while a save is in progress leaves here instead of starting another
                // validation and insert.
                if (IsBusy) return;
                ValidationResult results = _fabricanteValidator.Validate(_fabricante);
                if (results.IsValid)
                {
                    LoadingMessage = "Consultando...";
                    IsBusy = true;
                    // The pause after IsBusy is set lets the busy state and message take effect
                    // before the repository work starts; its length is App.DelayIsBusy.
                    await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);
                    // The lookup uses the name after RemoverAcentuacao, the same form written
                    // before the insert below, so the typed name is compared with stored names in
                    // their stored form.
                    if (await _fabricanteRepository.GetFabricantePorNome(formatar_string.RemoverAcentuacao(_fabricante.NOME_FABRICANTE)).ConfigureAwait(true))
                    {
                        // IsBusy is cleared before the alert, and after the alert the page is
                        // popped without saving anything.
                        LoadingMessage = string.Empty;
                        IsBusy = false;
                        await Application.Current.MainPage.DisplayAlert("Atenção !", "Este Fabricante já existe", "OK").ConfigureAwait(true);
                        await _navigation.PopAsync().ConfigureAwait(true);
                    }
                    else
                    {
                        // Choosing Cancel leaves the page open with the entered data intact.
                        if (await Application.Current.MainPage.DisplayAlert("Adiciona Fabricante", "Deseja salvar este Fabricante ?", "OK", "Cancelar").ConfigureAwait(true))
                        {
                            LoadingMessage = "Incluindo...";
                            IsBusy = true;
                            await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);
                            _fabricante.NOME_FABRICANTE = formatar_string.RemoverAcentuacao(_fabricante.NOME_FABRICANTE);
                            await _fabricanteRepository.InsertFabricante(_fabricante).ConfigureAwait(true);
                            await _navigation.PopAsync().ConfigureAwait(true);
                        }
                    }
                }
                else
                {
                    // Validation errors are joined one per line into a single alert.
                    string massage = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Adiciona Fabricante", massage, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "AddFabricante", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
