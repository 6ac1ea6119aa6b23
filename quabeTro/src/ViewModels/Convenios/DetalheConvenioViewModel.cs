/*
 * Runs the page that edits or removes one existing convenio record supplied by the caller. The
 * inherited bindable properties edit that record. UpdateConvenioCommand validates and saves it,
 * and DeleteConvenioCommand asks for confirmation and deletes it. Both pop the page on success.
 * Each command returns at once while IsBusy is set, and clears IsBusy and LoadingMessage in its
 * finally block.
 */
using Acr.UserDialogs;
using FluentValidation;
using quabeTro.Models;
using quabeTro.Services.Convenios;
using quabeTro.Utils;
using quabeTro.Validator.Convenios;
using quabeTro.Views.Convenios;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Convenios
{
    public class DetalheConvenioViewModel : BaseConvenioViewModel
    {
        public ICommand UpdateConvenioCommand { get; private set; }
        public ICommand DeleteConvenioCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        public DetalheConvenioViewModel(INavigation navigation, TAB_CONVENIO conv)
        {
            _navigation = navigation;
            _convenioValidator = new ConvenioValidador();
            _convenio = new TAB_CONVENIO();
            // The empty record created on the line above is replaced at once, so the bound
            // properties edit conv.
            _convenio = conv;
            _convenioRepository = new ConvenioRepository();
            BACKTOHOME = new Command(() => VoltarInicio());
            UpdateConvenioCommand = new Command(async () => await UpdateConvenio().ConfigureAwait(true));
            DeleteConvenioCommand = new Command(async () => await DeleteConvenio().ConfigureAwait(true));
            HABILITA_CEP = true;
        }

        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        private async System.Threading.Tasks.Task UpdateConvenio()
        {
            try
            {
                // A repeated tap during a running update or delete is ignored here.
                if (IsBusy)
                {
                    return;
                }

                FluentValidation.Results.ValidationResult validations = _convenioValidator.Validate(_convenio);
                if (validations.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);
                    // Accents are removed from NOME just before the save, after validation has
                    // passed.
                    _convenio.NOME = formatar_string.RemoverAcentuacao(_convenio.NOME);
                    await _convenioRepository.UpdateConvenio(_convenio).ConfigureAwait(true);

                    // Raises PropertyChanged with the name "ListaConvenioView" for any listener on
                    // this object, before the page is popped.
                    NotifyPropertyChanged("ListaConvenioView");
                    await _navigation.PopAsync().ConfigureAwait(true);
                    return;
                }
                else
                {
                    // IsValid is false here, so msg is always the error list, shown under the same
                    // title the add page uses.
                    string msg = validations.IsValid ? "Success!" : string.Join(Environment.NewLine, validations.Errors);
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Adiciona Convenio", msg, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "UpdateConvenio", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }

        private async System.Threading.Tasks.Task DeleteConvenio()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                // Delete runs no validation, only this confirmation. Choosing Cancel falls through
                // to the finally block.
                bool resp = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Detalhe do Convenio", "Apaga Convenio ?", "OK", "Cancelar").ConfigureAwait(true);
                if (resp)
                {
                    LoadingMessage = "Apagando...";
                    IsBusy = true;
                    await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);

                    // Deletes whatever record _convenio holds, which is conv unless an update has
                    // changed it.
                    await _convenioRepository.DeleteConvenio(_convenio).ConfigureAwait(true);

                    NotifyPropertyChanged("ListaConvenioView");
                    await _navigation.PopAsync().ConfigureAwait(true);
                    return;
                }
            }
            catch
            {
                // Each command's failure alert shows the command's own name as the message.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "DeleteConvenio", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
