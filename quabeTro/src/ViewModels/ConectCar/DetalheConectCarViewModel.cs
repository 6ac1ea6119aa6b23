/*
 * Loads, edits and saves the ConectCar settings for the authorized user. The constructor starts
 * from a blank record carrying the user's CPF/CNPJ, then builds the validator and repository and
 * wires the commands. Loading fetches the stored record, or creates a default one when the stored
 * identifier is empty. It then stores a clone in App.ConectCar and re-notifies all five wrapped
 * properties. Updating validates the record, stamps the identifier and store number, saves it and
 * pops the page. Both loading and updating return early while IsBusy is set.
 */
using quabeTro.ModelConectCar;
using quabeTro.PedeSenha;
using quabeTro.Services.ConectCar;
using quabeTro.Utils;
using quabeTro.Validator;
using quabeTro.Validator.ConectCar;
using System;
using System.Linq;
using Xamarin.Essentials;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using System.Windows.Input;

namespace quabeTro.ViewModels.ConectCar
{
    class DetalheConectCarViewModel : BaseConectCarViewModel
    {
        public ICommand UpdateConectCarCommand { get; private set; }
        public ICommand LoadConectCarCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        public ICommand LigarParaConectCar { get; private set; }

        public DetalheConectCarViewModel(INavigation navigation)
        {
            _navigation = navigation;

            _conectCarValidator = new ConectCarValidador();
            _conectcar = new TAB_CONECTCAR();

            // The blank record is only a placeholder until the load command replaces _conectcar.
            _conectcar.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;

            _conectCarRepository = new ConectCarRepository();

            //Commands
            UpdateConectCarCommand = new Command(async () => await UpdateConectCar().ConfigureAwait(true));
            // ConfigureAwait(true) keeps each continuation on the UI context, which these methods
            // need because they set bound properties and show alerts.
            LoadConectCarCommand = new Command(async () => await ExecuteLoadConectCarCommandAsync().ConfigureAwait(true));
            LigarParaConectCar = new Command(async () => await ExecuteLigarParaConectCarCommandAsync().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
        }

        /// <summary>
        /// Leaving the page is ignored while a load or save holds the busy flag.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        private async Task ExecuteLigarParaConectCarCommandAsync()
        {
            try
            {
                // Any exception from opening the dialer is caught and shown as the no-SIM alert.
                PhoneDialer.Open("1140001334");
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Este aparelho não tem CHIP para fazer ligações", "OK").ConfigureAwait(true);
            }
        }

        private async Task ExecuteLoadConectCarCommandAsync()
        {
            try
            {
                // IsBusy is set before the first await below, so a second tap during a load
                // returns here.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                LoadingMessage = "Carregando...";
                // The short delay lets the busy overlay appear before the repository call.
                await Task.Delay(App.DelayIsBusy);

                TAB_CONECTCAR retorno = await _conectCarRepository.GetConectCar().ConfigureAwait(true);
                // A record with a null or empty IDENTIFICADOR counts as no stored settings, so a
                // default record is created instead. A null retorno throws here and falls to the
                // catch alert.
                if (String.IsNullOrEmpty(retorno.IDENTIFICADOR))
                {
                    TAB_CONECTCAR model = await _conectCarRepository.CriaPadraoConectCar().ConfigureAwait(true);

                    _conectcar = model;
                }
                else
                {
                    _conectcar = retorno;
                }
                // App.ConectCar receives the result of Clone rather than the _conectcar reference
                // itself.
                App.ConectCar = (TAB_CONECTCAR)_conectcar.Clone();
                // Assigning _conectcar bypassed the property setters, so each wrapped name is
                // raised by hand to make bindings re-read the new record.
                NotifyPropertyChanged("USUARIO");            
                NotifyPropertyChanged("SENHA");
                NotifyPropertyChanged("CODIGOCONVENIADO");
                NotifyPropertyChanged("USA_CONECTCAR");
                NotifyPropertyChanged("PRODUCAO_TESTE");
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteLoadConectCar", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
                await Task.Delay(30).ConfigureAwait(true);
            }
            return;
        }

        private async Task UpdateConectCar()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                // Validation runs before the busy flag is set, so an invalid record shows its
                // errors without the overlay.
                var validateConectcar = _conectCarValidator.Validate(_conectcar);

                if (validateConectcar.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    // Unlike the load path, App.ConectCar here refers to the same instance the
                    // view model edits.
                    App.ConectCar = _conectcar;
                    // The identifier and store number always come from the authorized session,
                    // overwriting whatever the loaded record held.
                    _conectcar.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                    _conectcar.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                    await _conectCarRepository.UpdateConectCar(_conectcar).ConfigureAwait(true);
                    App.ConectCar = _conectcar;
                    // The page closes only after the save completes. An exception skips this line
                    // and leaves the user on the page with an alert.
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
                else
                {
                    // Only the invalid branch reaches this line, so result is the validation
                    // errors joined one per line; for example, two errors give a two-line message.
                    var result = validateConectcar.IsValid ? "Success!" : string.Join(Environment.NewLine, validateConectcar.Errors);
                    await Application.Current.MainPage.DisplayAlert("Atualizar ConectCar", result, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "UpdateConectCar", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
                await Task.Delay(30).ConfigureAwait(true);
            }
            return;

        }
     }
 }
