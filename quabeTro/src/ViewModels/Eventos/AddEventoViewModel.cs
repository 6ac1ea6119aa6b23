/*
 * Backs the add-event screen, working on a blank TAB_EVENTOS that the base wrapper properties fill
 * from the bindings. ExecuteAddEventoCommandAsync validates the record and looks it up by code in
 * the repository. An existing match is reported and the page closes without saving. Otherwise the
 * user confirms, accents are stripped from the name, and the record is inserted before the page is
 * popped. IsBusy blocks a second run and the home shortcut while work is under way, and the
 * finally block clears it.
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

    public class AddEventoViewModel : BaseEventoViewModel
    {
        public ICommand AddEventoCommand { get; private set; }

        public ICommand BACKTOHOME { get; private set; }

        public AddEventoViewModel(INavigation navigation)
        {
            // The constructor fills the base class's public fields, because the base class sets
            // none of them itself.
            _navigation = navigation;
            _eventoValidator = new EventoValidador();
            _evento = new TAB_EVENTOS();
            _eventoRepository = new Services.Eventos.EventoRepository();

            AddEventoCommand = new Command(async () =>
            {
                await ExecuteAddEventoCommandAsync().ConfigureAwait(true);
                return;
            });

            BACKTOHOME = new Command(() =>
            {
                VoltarInicio();
                return;
            });
        }

        private void VoltarInicio()
        {
            if (IsBusy == false)
            {
                Utils.BackToHome.VoltarNome(_navigation);
            }
        }


        private async Task ExecuteAddEventoCommandAsync()
        {
            try
            {
                // A second tap while a run is in progress returns here without doing anything.
                if (IsBusy)
                {
                    return;
                }

                ValidationResult results = _eventoValidator.Validate(_evento);
                if (results.IsValid)
                {
                    LoadingMessage = "Consultando...";
                    IsBusy = true;
                    // Waits App.DelayIsBusy after raising IsBusy and before the lookup.
                    await Task.Delay(App.DelayIsBusy);
                    var verificaevento = await _eventoRepository.GetEvento(_evento.COD_EVENTO).ConfigureAwait(true);

                    // A result whose IDENTIFICADOR is null counts as "not found". The record is a
                    // duplicate only when it was found and its code equals the one typed.
                    if (verificaevento.IDENTIFICADOR != null)
                    {
                        if (verificaevento.COD_EVENTO == _evento.COD_EVENTO)
                        {
                            LoadingMessage = string.Empty;
                            IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert("Atenção !", "Este Evento já existe", "OK").ConfigureAwait(true);
                            await _navigation.PopAsync().ConfigureAwait(true);
                            return;
                        }
                    }


                    // IsBusy is still true from the lookup while this dialog is open, so repeated
                    // taps are ignored. If the user picks Cancel, the finally block resets the
                    // state and the page stays open.
                    bool answer = await Application.Current.MainPage.DisplayAlert("Adiciona Evento", "Deseja salvar este Evento ?", "OK", "Cancelar").ConfigureAwait(true);
                    if (answer == true)
                    {
                        LoadingMessage = "Incluindo...";
                        IsBusy = true;
                        await Task.Delay(App.DelayIsBusy);
                        // Accents are removed after validation, so the validator checked the name
                        // as it was typed.
                        _evento.NOME_EVENTO = Utils.formatar_string.RemoverAcentuacao(_evento.NOME_EVENTO);
                        var newevento = await _eventoRepository.InsertEvento(_evento).ConfigureAwait(true);
                        // _evento now points to the object returned by the insert, not the one the
                        // bindings filled.
                        _evento = newevento;

                        NotifyPropertyChanged("ListaEventoView");

                        await _navigation.PopAsync().ConfigureAwait(true);
                    }
                }
                else
                {
                    // In this branch IsValid is false, so the message is every validation error
                    // joined one per line.
                    string msgresults = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Adiciona Evento", msgresults, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                // Any exception from validation, lookup, dialog, insert or navigation ends here
                // with a generic alert.
                await Application.Current.MainPage.DisplayAlert("Erro !", "AddEvento", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
