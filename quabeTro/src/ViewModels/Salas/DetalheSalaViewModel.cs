/*
 * Shows one existing room for editing or deletion. The record comes from the caller and is bound
 * through the base properties. UpdateSala validates it, strips accents from the name, saves it and
 * pops the page. DeleteSala asks for confirmation before removing the record and popping. Both
 * share the IsBusy guard, clear the busy state in finally and turn any exception into a generic
 * alert.
 */
using FluentValidation.Results;

using quabeTro.Utils;
using quabeTro.Validator.Salas;
using quabeTro.ViewModels.Salas;

using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Salas
{
    public class DetalheSalaViewModel : BaseSalaViewModel
    {
        public ICommand UpdateSalaCommand
        {
            get;
            private set;
        }
        public ICommand DeleteSalaCommand
        {
            get;
            private set;
        }
        public ICommand BACKTOHOME
        {
            get;
            private set;
        }

        /// <summary>
        /// sal must not be null, because every base property reads _sala directly.
        /// </summary>
        public DetalheSalaViewModel(INavigation navigation, Models.TAB_SALAS sal)
        {
            _navigation = navigation;
            _salaValidator = new SalaValidador();
            _sala = new Models.TAB_SALAS();
            _sala = sal;
            _salaRepository = new Services.Salas.SalaRepository();
            UpdateSalaCommand = new Command(async () => await UpdateSala().ConfigureAwait(true));
            DeleteSalaCommand = new Command(async () => await DeleteSala().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
        }

        private void VoltarInicio()
        {
            if (IsBusy)
                return;
            else
                BackToHome.VoltarNome(_navigation);
        }


        private async Task UpdateSala()
        {
            try
            {
                // A tap while another update or delete is running is ignored.
                if (IsBusy)
                    return;
                // Validation runs before any busy state is shown, so an invalid form only produces
                // the error alert.
                ValidationResult results = _salaValidator.Validate(_sala);
                if (results.IsValid == true)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    // Accents are removed from the name just before saving, matching what
                    // AddSalaViewModel stores on insert.
                    _sala.NOME_SALA = Utils.formatar_string.RemoverAcentuacao(_sala.NOME_SALA);
                    await _salaRepository.UpdateSala(_sala).ConfigureAwait(true);
                    NotifyPropertyChanged("SalaList"); //atualiza lista de Sala
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
                else
                {
                    // Each validation error goes on its own line, and the alert reuses the add
                    // screen's title.
                    string saida = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Adiciona Sala", saida, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "UpdateSala", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }

        private async Task DeleteSala()
        {
            try
            {
                if (IsBusy)
                    return;
                // Choosing Cancel leaves the record untouched and the page open.
                bool resultadoAlert = await Application.Current.MainPage.DisplayAlert("Detalhe da Sala", "Apaga Sala ?", "OK", "Cancelar").ConfigureAwait(true);
                if (resultadoAlert)
                {
                    LoadingMessage = "Apagando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    // The page closes only after the delete call returns.
                    await _salaRepository.DeleteSala(_sala).ConfigureAwait(true);
                    NotifyPropertyChanged("SalaList"); //atualiza lista de Sala
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
            }
            catch
            {
                // Any exception from the dialog, the repository or navigation ends here with the
                // operation's name.
                await Application.Current.MainPage.DisplayAlert("Erro!!", "Deletesala", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
