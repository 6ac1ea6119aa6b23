/*
 * Edits or deletes an existing record that the caller passes in, reusing the bound properties of
 * the base view model. Update validates _fabricante, normalizes the name with RemoverAcentuacao,
 * writes the record through the repository and pops the page. Delete asks for confirmation,
 * removes the record and pops the page. Both start only when IsBusy is false. Both clear IsBusy
 * and LoadingMessage in finally, and they report errors with an alert that names the operation.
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
    public class DetalheFabricanteViewModel : BaseFabricanteViewModel
    {

        public ICommand UpdateFabricanteCommand { get; private set; }
        public ICommand DeleteFabricanteCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        /// <summary>
        /// The fabr argument becomes _fabricante, so the bound NOME_FABRICANTE and ORDEM_MOSTRAR
        /// properties show and change the values of that record.
        /// </summary>
        public DetalheFabricanteViewModel(INavigation navigation, TAB_FABRICANTES fabr)
        {
            _navigation = navigation;
            _fabricanteValidator = new Validator.FabricanteModelo.FabricanteValidador();
            _fabricante = new TAB_FABRICANTES();
            _fabricante = fabr;
            _fabricanteRepository = new FabricanteRepository();

            BACKTOHOME = new Command(() => { VoltarInicio(); });
            UpdateFabricanteCommand = new Command(
                async () => await UpdateFabricante().ConfigureAwait(true));
            DeleteFabricanteCommand = new Command(
                async () => await DeleteFabricante().ConfigureAwait(true));
        }
        /// <summary>
        /// Ignored while an update or delete is running.
        /// </summary>
        private void VoltarInicio()
        {
            if (IsBusy == false) BackToHome.VoltarNome(_navigation);
        }

        private async System.Threading.Tasks.Task UpdateFabricante()
        {
            try
            {
                if (IsBusy) return;
                // Validation runs on the record as edited through the bindings, with the name
                // already upper-cased by the base setter.
                ValidationResult results = _fabricanteValidator.Validate(_fabricante);
                if (results.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);
                    // The name goes through RemoverAcentuacao before saving, the same step the add
                    // view model applies, so stored names stay in the form its existence lookup
                    // compares against.
                    _fabricante.NOME_FABRICANTE = formatar_string.RemoverAcentuacao(_fabricante.NOME_FABRICANTE);
                    await _fabricanteRepository.UpdateFabricante(_fabricante).ConfigureAwait(true);
                    NotifyPropertyChanged(nameof(Views.Fabricante.ListaFabricanteView));
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
                else
                {
                    // Validator errors are listed one per line.
                    string massage = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Adiciona Fabricante", massage, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "UpdateFabricante", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }

        private async System.Threading.Tasks.Task DeleteFabricante()
        {
            try
            {
                if (IsBusy) return;
                // Nothing is deleted, and IsBusy stays off, unless the user picks OK.
                if (await Application.Current.MainPage.DisplayAlert("Detalhe do Fabricante", "Apaga Fabricante ?", "OK", "Cancelar").ConfigureAwait(true))
                {
                    LoadingMessage = "Apagando...";
                    IsBusy = true;
                    await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);
                    await _fabricanteRepository.DeleteFabricante(_fabricante).ConfigureAwait(true);
                    NotifyPropertyChanged(nameof(Views.Fabricante.ListaFabricanteView));
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "DeleteFabricante", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
