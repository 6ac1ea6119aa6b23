/*
 * Backs the detail page of an existing monthly customer, letting the user edit, delete, or open
 * the list of the customer's cars. The constructor binds the view model directly to the selected
 * TAB_MENSALISTAS, so form edits change that object before any save. Update and delete each run
 * under IsBusy with a loading message, call MensalistaRepository, raise a "ListaMensalistaView"
 * change notification and pop the page. The car list is reached by pushing
 * ListaAddCarroMensalistaView keyed by the customer's CPF_CNPJ.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Mensalista;
using quabeTro.Utils;
using quabeTro.Validator.Mensalista;
using quabeTro.Views.Mensalista;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Mensalista
{
    public class DetalheMensalistaViewModel : BaseMensalistaViewModel
    {
        public ICommand UpdateMensalistaCommand { get;  private set; }
        public ICommand DeleteMensalistaCommand { get;  private set; }
        public ICommand BACKTOHOME { get; private set; }
        public ICommand VerCarroCommand { get; private set; }
        public object MessagingPlugin { get; private set; }

        /// <summary>
        /// The validator is created once here and reused by every UpdateMensalista call.
        /// _mensalista ends up being selectedMensalista, and the freshly created instance is
        /// discarded.
        /// </summary>
        public DetalheMensalistaViewModel(INavigation navigation, TAB_MENSALISTAS selectedMensalista)
        {
            _navigation = navigation;
            _mensalistaValidator = new MensalistaValidador();
            _mensalista = new TAB_MENSALISTAS();
            _mensalista = selectedMensalista;
            _mensalistaRepository = new MensalistaRepository();

            UpdateMensalistaCommand = new Command(async () => await UpdateMensalista().ConfigureAwait(true));
           DeleteMensalistaCommand = new Command(async () => await DeleteMensalista().ConfigureAwait(true));
            VerCarroCommand = new Command(async () => await VerCarros().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
            HABILITA_CEP = true;
        }

        void VoltarInicio()
        {
            if (IsBusy)
                return;

            BackToHome.VoltarNome(_navigation);

        }

        /// <summary>
        /// Same validation-then-save flow as adding, without the duplicate CPF_CNPJ lookup. An
        /// invalid record shows its error messages and stays on the page, and a repository or
        /// navigation exception produces a generic alert instead of closing the page.
        /// </summary>
        async Task UpdateMensalista()
        {
            try
            {
                if (IsBusy)
                    return;

                var resultValidation = _mensalistaValidator.Validate(_mensalista);

                if (resultValidation.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);

                    // Accents are stripped from the same five text fields as on insert, so stored
                    // values stay consistent between both paths.
                    _mensalista.COMPLEMENTO = formatar_string.RemoverAcentuacao(_mensalista.COMPLEMENTO);
                    _mensalista.EMAIL = formatar_string.RemoverAcentuacao(_mensalista.EMAIL);
                    _mensalista.NOME = formatar_string.RemoverAcentuacao(_mensalista.NOME);
                    _mensalista.OBS = formatar_string.RemoverAcentuacao(_mensalista.OBS);
                    _mensalista.RUA = formatar_string.RemoverAcentuacao(_mensalista.RUA);


                    await _mensalistaRepository.UpdateMensalista(_mensalista).ConfigureAwait(true);

                    // Raises PropertyChanged for the name "ListaMensalistaView" on this view
                    // model, for any listener subscribed to that name.
                    NotifyPropertyChanged("ListaMensalistaView");
                    await _navigation.PopAsync().ConfigureAwait(true);

                }
                else
                {

                    String resultPass = resultValidation.IsValid ? "Success!" : String.Join(Environment.NewLine, resultValidation.Errors);

                    await Application.Current.MainPage.DisplayAlert("Adiciona Mensalista", resultPass, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "UpdateMensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = String.Empty;
                IsBusy = false;

            }
        }





        /// <summary>
        /// Deletion happens only after the user confirms. The customer record is deleted first and
        /// its cars, matched by CPF_CNPJ, afterwards. If the car deletion throws, the customer is
        /// already gone, the error alert is shown and the page stays open.
        /// </summary>
        async Task DeleteMensalista()
        {
            try
            {
                if (IsBusy)
                    return;

                var result = await Application.Current.MainPage.DisplayAlert("Detalhe do Mensalista", "Apaga Mensalista ?", "OK", "Cancelar").ConfigureAwait(true);
                if (result)
                {

                    LoadingMessage = "Apagando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);

                    await _mensalistaRepository.DeleteMensalista(_mensalista).ConfigureAwait(true);

                    NotifyPropertyChanged("ListaMensalistaView");

                    await _mensalistaRepository.DeleteAllCarroMensalista(_mensalista.CPF_CNPJ).ConfigureAwait(true);

                    await _navigation.PopAsync().ConfigureAwait(true);

                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "DeleteMensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = String.Empty;
                IsBusy = false;

            }
        }

        /// <summary>
        /// Opens the car list for this customer's CPF_CNPJ. Unlike the other commands, it does not
        /// check IsBusy.
        /// </summary>
        async Task VerCarros()
        {
            await _navigation.PushAsync(new ListaAddCarroMensalistaView(_mensalista.CPF_CNPJ)).ConfigureAwait(true);
        }


    }
}
