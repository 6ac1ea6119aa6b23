/*
 * Edits or removes one card record passed in from the list, then pops back to the previous page.
 * Update and delete share one pattern: return early while IsBusy, set a loading message and
 * IsBusy, wait App.DelayIsBusy, call the repository, then pop; a finally block resets the message
 * and the busy flag. Update first runs the CartaoValidator and, when the record is invalid, shows
 * the joined validation errors instead of saving. Delete asks for confirmation first. Any
 * exception shows an alert naming the failing method.
 */
using FluentValidation;
using FluentValidation.Results;
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.Services;
using quabeTro.Validator;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Cartoes
{
    class CartaoDetailsViewModel : BaseCartaoViewModel
    {
        public ICommand UpdateCartaoCommand { get; private set; }
        public ICommand DeleteCartaoCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        public CartaoDetailsViewModel(INavigation navigation, TAB_CARTOES selectedCartao)
        {
            _navigation = navigation;
            _cartaoValidator = new CartaoValidator();

            _cartao = new TAB_CARTOES();
            // Holds the record handed in by the caller; the update and delete calls act on it.
            _cartao = selectedCartao;
            _cartaoRepository = new CartaoRepository();

            UpdateCartaoCommand = new Command(async () => await UpdateCartao().ConfigureAwait(true));
            DeleteCartaoCommand = new Command(async () => await DeleteCartao().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
        }

        private void VoltarInicio()
        {
            // Ignored while an update or delete is running.
            if (!IsBusy)
            {
                Utils.BackToHome.VoltarNome(_navigation);
            }
        }

        async Task UpdateCartao()
        {
            try
            {
                if (IsBusy)
                    return;

                // Validation runs before IsBusy is set, so an invalid record only shows the alert
                // and never reaches the repository.
                ValidationResult results = _cartaoValidator.Validate(_cartao);

                if (results.IsValid)
                {
                    LoadingMessage = $"Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);

                    // Accent removal is written back onto the record itself before saving, so both
                    // the stored name and the in-memory object lose their accents.
                    _cartao.NOME_CARTAO = Utils.formatar_string.RemoverAcentuacao(_cartao.NOME_CARTAO);

                    await _cartaoRepository.UpdateCartao(_cartao).ConfigureAwait(true); // Update entity in db
                    // Only raises a notification for CartaoList; this view model does not reload
                    // the list itself.
                    NotifyPropertyChanged(nameof(CartaoList));
                    await _navigation.PopAsync().ConfigureAwait(true); // go back to main page
                }
                else
                {
                    // Here results.IsValid is false, so the message is each validation error on
                    // its own line.
                    var validMessage = results.IsValid
                    ? "Success!"
                    : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Adiciona Cartao", validMessage, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                // The alert names only the method; the exception's own message is not shown.
                await Application.Current.MainPage.DisplayAlert("Erro !", $"UpdateCartao", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Runs on every exit path, including the early return and the error alert.
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
        async Task DeleteCartao()
        {
            try
            {
                if (IsBusy)
                    return;

                bool answer = await Application.Current.MainPage.DisplayAlert("Detalhe do Cartão", "Apaga Cartão ?", "OK", "Cancelar").ConfigureAwait(true);
                // Continues only when the user presses OK; Cancelar returns false and leaves the
                // record untouched.
                if (answer != false)
                {

                    LoadingMessage = $"Apagando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);

                    // The same record received from the list is passed to the repository for
                    // deletion.
                    await _cartaoRepository.DeleteCartao(_cartao).ConfigureAwait(true); // Delete Entity from db
                    NotifyPropertyChanged(nameof(CartaoList));
                    await _navigation.PopAsync().ConfigureAwait(true); // Go back to main page
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", $"DeleteCartao", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
