/*
 * Backs the detail screen for an event passed in by the caller, with two actions. Update validates
 * the record, strips accents from its name, writes it through the repository and pops the page.
 * Delete asks for confirmation, removes the record and pops. Both are blocked while IsBusy is set
 * and clear it in finally, and the home shortcut is ignored while busy.
 */
namespace quabeTro.ViewModels.Eventos
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using FluentValidation;
    using FluentValidation.Results;
    using quabeTro.Models;
    using quabeTro.Validator.Eventos;
    using Xamarin.Forms;

    public class DetalheEventoViewModel : BaseEventoViewModel
    {
        public ICommand UpdateEventoCommand { get; private set; }
        public ICommand DeleteEventoCommand { get; private set; }

        public ICommand BACKTOHOME { get; private set; }

        public DetalheEventoViewModel(INavigation navigation, TAB_EVENTOS eve)
        {
            _navigation = navigation;
            _eventoValidator = new EventoValidador();
            _evento = new TAB_EVENTOS();
            // The fresh instance is replaced at once by eve, so every edit made through the bound
            // properties changes the caller's object directly, even before Update runs.
            _evento = eve;
            _eventoRepository = new Services.Eventos.EventoRepository();

            UpdateEventoCommand = new Command(async () =>
            {
                await UpdateEvento().ConfigureAwait(true);
                return;
            });

            DeleteEventoCommand = new Command(async () =>
            {
                await DeleteEvento().ConfigureAwait(true);
                return;
            });

            BACKTOHOME = new Command(() =>
            {
                VoltarInicio();
                return;
            });
        }

        /// <summary>
        /// Navigation home is skipped while an update or delete is running.
        /// </summary>
        private void VoltarInicio()
        {
            if (IsBusy == false)
            {
                Utils.BackToHome.VoltarNome(_navigation);
            }
        }


        private async Task UpdateEvento()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                // Validation runs before IsBusy is raised, so an invalid record never shows the
                // "Alterando..." indicator.
                ValidationResult results = _eventoValidator.Validate(_evento);

                if (results.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    // Accents are stripped only after validation has passed. The name stored on
                    // the caller's object changes even if the repository update then fails.
                    _evento.NOME_EVENTO = Utils.formatar_string.RemoverAcentuacao(_evento.NOME_EVENTO);
                    await _eventoRepository.UpdateEvento(_evento).ConfigureAwait(true);

                    // Raises a change named "ListaEventoView" for any subscriber listening for
                    // that name.
                    NotifyPropertyChanged("ListaEventoView");

                    await _navigation.PopAsync().ConfigureAwait(true);
                }
                else
                {
                    // IsValid is false in this branch, so the alert lists each validation error on
                    // its own line.
                    string msgresults = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Adiciona Evento", msgresults, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                // Any failure in the update or navigation shows this generic alert. The finally
                // block then resets the busy state.
                await Application.Current.MainPage.DisplayAlert("Erro !", "UpdatEvento", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }


        private async Task DeleteEvento()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                // The confirmation appears before IsBusy is raised. Cancel skips the delete and
                // leaves the page open.
                bool answer = await Application.Current.MainPage.DisplayAlert("Detalhe do Evento", "Apaga Evento ?", "OK", "Cancelar").ConfigureAwait(true);
                if (answer == true)
                {
                    LoadingMessage = "Apagando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    // Deletes the same object the screen was opened with, using whatever fields
                    // the bindings have changed.
                    await _eventoRepository.DeleteEvento(_evento).ConfigureAwait(true);

                    NotifyPropertyChanged("ListaEventoView");

                    await _navigation.PopAsync().ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "DeleteEvento", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
