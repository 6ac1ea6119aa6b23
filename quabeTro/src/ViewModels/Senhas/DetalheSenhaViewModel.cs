/*
 * Drives the password detail screen: loads the stored TAB_SENHAS record, or creates a default one
 * when none exists, lets the view edit it through the base class properties, and saves or deletes
 * it through the repository. Each command runs one async method. Load and update check IsBusy
 * first, show an overlay message while working, and clear both in finally. After a successful save
 * the record is also published to App.SENHAS and the page is popped off the navigation stack.
 */
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Senhas;
using quabeTro.Utils;
using quabeTro.Validator.Senhas;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Senhas
{
    public class DetalheSenhaViewModel : BaseSenhaViewModel
    {
        public ICommand BACKTOHOME { get; private set; }
        public ICommand UpdateSenhaCommand { get; private set; }
        public ICommand DeleteAllSenhaCommand { get; private set; }
        public ICommand LoadSenhasCommand { get; private set; }

        /// <summary>
        /// The INX given here is stored in a fresh record, which the load command later replaces
        /// with whatever the repository returns.
        /// </summary>
        public DetalheSenhaViewModel(INavigation navigation, int INX)
        {
            _navigation = navigation;
            _senhaValidator = new SenhaValidador();
            _senha = new TAB_SENHAS();
            _senha.INX = INX;
            _senhaRepository = new SenhaRepository();

            // ConfigureAwait(true) keeps the continuations on the captured context, where the
            // property notifications and alerts run.
            UpdateSenhaCommand = new Command(async () => await UpdateSenha().ConfigureAwait(true));
            DeleteAllSenhaCommand = new Command(async () => await DeleteAllSenha().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());

            LoadSenhasCommand = new Command(async () => await ExecuteLoadSenhasCommandAsync().ConfigureAwait(true));
        }

        private void VoltarInicio()
        {
            if (IsBusy) { return; }
            BackToHome.VoltarNome(_navigation);
        }

        private async Task ExecuteLoadSenhasCommandAsync()
        {
            try
            {
                if (IsBusy) { return; }
                IsBusy = true;

                LoadingMessage = "Carregando...";
                await Task.Delay(App.DelayIsBusy);
                var data = await _senhaRepository.GetAllSenha().ConfigureAwait(true);
                // A null IDENTIFICADOR marks an empty result, and a default record is then created
                // and used. Only a record read from storage is copied to App.SENHAS here; a newly
                // created default is not.
                if (data.IDENTIFICADOR == null)
                {
                    var result = await _senhaRepository.CriaPadraoSenha().ConfigureAwait(true);
                    _senha = result;
                }
                else
                {
                    _senha = data;
                    App.SENHAS = _senha;
                }

                // _senha was replaced as a whole, so no setter fired; every bound property is
                // raised by name so the view shows the new values, and a property added to the
                // base class must be added to this list too.
                NotifyPropertyChanged("SENHA_MESTRE");
                NotifyPropertyChanged("SENHA_SUPERVISOR_1");
                NotifyPropertyChanged("SENHA_SUPERVISOR_2");
                NotifyPropertyChanged("SENHA_SUPERVISOR_3");
                NotifyPropertyChanged("SENHA_SUPERVISOR_4");
                NotifyPropertyChanged("SENHA_SUPERVISOR_5");
                NotifyPropertyChanged("SENHA_SUPERVISOR_6");
                NotifyPropertyChanged("SENHA_RELATORIOS");
                NotifyPropertyChanged("SENHA_TECLA_PROG");
                NotifyPropertyChanged("SENHA_TECLA_CAN");
                NotifyPropertyChanged("SENHA_TECLA_RECEBE");
                NotifyPropertyChanged("SENHA_TECLA_PAG");
                NotifyPropertyChanged("SENHA_TECLA_EXCLUI");
                NotifyPropertyChanged("SENHA_TECLA_PENDURA");
                NotifyPropertyChanged("SENHA_TECLA_CORTESIA");
                NotifyPropertyChanged("SENHA_TECLA_CADMENS");
                NotifyPropertyChanged("SENHA_RPS");
                NotifyPropertyChanged("SENHA_FECHAMENTO");
            }
            catch
            {
                // Any failure during the load shows a fixed alert without the exception detail.
                await Application.Current.MainPage.DisplayAlert("Erro!!", "LoadSenhas", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;

            }
        }

        private async Task UpdateSenha()
        {
            try
            {
                if (IsBusy) { return; }
                // The validator checks the same record the view has been editing; when it fails,
                // only the first error message is shown.
                ValidationResult results = _senhaValidator.Validate(_senha);
                if (results.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);

                    await _senhaRepository.UpdateSenha(_senha).ConfigureAwait(true);
                    // App.SENHAS is updated only after the repository call returns without
                    // throwing; on an exception the catch runs instead and the page stays open.
                    App.SENHAS = _senha;
                    await _navigation.PopAsync().ConfigureAwait(true);

                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Altera Senhas", results.Errors[0].ErrorMessage, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "UpdateSenha", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }

        private async Task DeleteAllSenha()
        {
            // Deletion asks for confirmation first; choosing Cancel returns false and nothing
            // changes.
            bool answer = await Application.Current.MainPage.DisplayAlert("Senhas", "Apaga Senhas ?", "OK", "Cancelar").ConfigureAwait(true);
            if (answer)
            {
                await _senhaRepository.DeleteSenha(_senha).ConfigureAwait(true);
                await _navigation.PopAsync().ConfigureAwait(true);
            }
        }
    }
}
