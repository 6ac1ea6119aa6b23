/*
 * Runs the detail page for an existing model, with update and delete. Both operations follow the
 * same steps: stop if IsBusy, set LoadingMessage and IsBusy, yield with Task.Delay, call the
 * repository, raise "ModeloList", pop the page, and reset busy state in finally. _modelo is the
 * instance the caller passed in, so edits made through the bindings appear on that object even
 * when no update is saved.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Modelo;
using quabeTro.Utils;
using quabeTro.Validator.FabricanteModelo;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Modelo
{
    public class DetalheModeloViewModel : BaseModeloViewModel
    {
        public ICommand UpdateModeloCommand{ get; private set; }
        public ICommand BACKTOHOME { get; private set; }
        public ICommand DeleteModeloCommand { get; private set; }
        /// <summary>
        /// The passed record replaces the fresh TAB_MODELO, so the bindings edit the caller's
        /// object directly. _fabricanteRepository is not assigned here, because this page only uses
        /// the model repository.
        /// </summary>
        public DetalheModeloViewModel(INavigation navigation, TAB_MODELO modelo)
        {
            _navigation                 = navigation;
            _modeloValidator            = new ModeloValidador();
            _modelo                     = new TAB_MODELO();
            _modelo                     = modelo;
            _modeloRepository           = new ModeloRepository();
            UpdateModeloCommand         = new Command(async () => await UpdateModelo());
            DeleteModeloCommand         = new Command(async () => await DeleteModelo());
            BACKTOHOME                  = new Command(() => VoltarInicio());
        }
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }
        async Task UpdateModelo()
        {
            try
            {
                if (IsBusy)
                    return;
                // Validation runs before IsBusy is raised, so an invalid record only produces the
                // error alert and no loading state.
                ValidationResult results = _modeloValidator.Validate(_modelo);
                if (results.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    // Accents are removed just before saving, so updated names are stored in the
                    // same form the add screen's duplicate lookup compares against.
                    _modelo.MODELO = formatar_string.RemoverAcentuacao(_modelo.MODELO);
                    await _modeloRepository.UpdateModelo(_modelo).ConfigureAwait(true);
                    base.NotifyPropertyChanged("ModeloList");
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
                else
                {
                    string msg = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    // Validation errors are joined one per line into a single alert.
                    await Application.Current.MainPage.DisplayAlert("Adiciona Modelo", msg, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                // Any exception during validation, update or navigation ends in a generic alert
                // naming the operation.
                await Application.Current.MainPage.DisplayAlert("Erro !", "UpdateModelo", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
        async Task DeleteModelo()
        {
            try
            {
                if (IsBusy)
                    return;
                // Deletion needs confirmation. On Cancelar the record and the page are left as
                // they were.
                if (await Application.Current.MainPage.DisplayAlert("Detalhe do Modelo", "Apaga Modelo ?", "OK", "Cancelar").ConfigureAwait(true))
                {
                    LoadingMessage = "Apagando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    await _modeloRepository.DeleteModelo(_modelo).ConfigureAwait(true);
                    base.NotifyPropertyChanged("ModeloList");
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "DeleteModelo", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Runs on every exit, including the early return and the catch, so LoadingMessage
                // and IsBusy are cleared after each attempt.
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
