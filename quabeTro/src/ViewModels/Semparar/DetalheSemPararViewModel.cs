/*
 * Edits the single Sem Parar configuration record. LoadSemPararCommand fetches the stored record,
 * or creates a default one when none has an identifier. It then publishes a Clone() of that record
 * in App.SemParar and re-raises the five bound setting names. UpdateSemParar validates the record,
 * stamps it with the authorized CPF_CNPJ and store number, saves it and pops the page. IsBusy
 * guards both commands, and another command opens the phone dialer.
 */
using FluentValidation.Results;

using static quabeTro.ModelSemParar.SemParar;
using quabeTro.Services.SemParar;
using quabeTro.Validator.SemParar;

using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Semparar
{
    public class DetalheSemPararViewModel : BaseSemPararViewModel
    {
        public ICommand UpdateSemPararCommand
        {
            get;
            private set;
        }

        public ICommand LoadSemPararCommand
        {
            get;
            private set;
        }

        public ICommand BACKTOHOME
        {
            get;
            private set;
        }

        public ICommand LigarParaSemParar
        {
            get;
            private set;
        }

        public DetalheSemPararViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _semPararValidador = new SemPararValidador();
            _semparar = new ModelSemParar.SemParar.TAB_SEMPARAR();
            // Until a load runs, the record is blank except for the authorized CPF_CNPJ as its
            // identifier.
            _semparar.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            _sempararRepository = new SemPararRepository();

            UpdateSemPararCommand = new Command(async () => await UpdateSemParar().ConfigureAwait(true));
            LoadSemPararCommand = new Command(async () => await ExecuteLoadSemPararCommandAsync().ConfigureAwait(true));
            LigarParaSemParar = new Command(async () => await ExecuteLigarParaSemPararCommandAsync().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
        }

        private void VoltarInicio()
        {
            if (IsBusy)
                return;
            else
                Utils.BackToHome.VoltarNome(_navigation);
        }

        private async Task ExecuteLigarParaSemPararCommandAsync()
        {
            try
            {
                // Any exception while opening the dialer is reported as the device having no SIM
                // chip for calls.
                PhoneDialer.Open("1155550100");
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Este aparelho não tem CHIP para fazer ligações", "OK").ConfigureAwait(true);
            }
        }

        private async Task ExecuteLoadSemPararCommandAsync()
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;
                LoadingMessage = "Carregando...";
                await Task.Delay(App.DelayIsBusy);

                TAB_SEMPARAR consultaSemPArar = await _sempararRepository.GetSemParar().ConfigureAwait(true);
                // A stored record with a null or empty IDENTIFICADOR counts as missing, and the
                // repository builds a default record instead.
                if (string.IsNullOrEmpty(consultaSemPArar.IDENTIFICADOR))
                {
                    _semparar = await _sempararRepository.CriaPadraoSemParar().ConfigureAwait(true);
                }
                else
                {
                    _semparar = consultaSemPArar;
                }
                // App.SemParar receives the result of Clone() rather than the instance the form
                // edits.
                App.SemParar = (TAB_SEMPARAR)_semparar.Clone();
                // The record was replaced as a whole, so each setting name is raised for its
                // bindings to read the new values.
                NotifyPropertyChanged("CodigoEstabelecimento");
                NotifyPropertyChanged("x_api_key");
                NotifyPropertyChanged("Hash");
                NotifyPropertyChanged("USA_SEMPARAR");
                NotifyPropertyChanged("PRODUCAO_TESTE");
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteLoadSemParar", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
                // The 30 ms pause runs after the busy state is cleared and delays only the
                // method's completion.
                await Task.Delay(30).ConfigureAwait(true);
            }
        }

        private async Task UpdateSemParar()
        {
            try
            {
                if (IsBusy)
                    return;
                // Validation runs before any busy state is set, so invalid input only shows the
                // error alert.
                ValidationResult results = _semPararValidador.Validate(_semparar);
                if (results.IsValid == true)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    App.SemParar = _semparar;
                    // The identifier and store number always come from App.AUTORIZADO at save
                    // time, overriding whatever the loaded record held.
                    _semparar.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                    _semparar.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                    await _sempararRepository.UpdateSemParar(_semparar).ConfigureAwait(true);
                    // After the save, App.SemParar refers to the edited instance itself, unlike
                    // the clone stored on load.
                    App.SemParar = _semparar;
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
                else
                {
                    string saida = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Atualizar SemParar", saida, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                // Any exception from validation, the repository or navigation ends in this generic
                // alert naming the operation.
                await Application.Current.MainPage.DisplayAlert("Erro !", "UpdateSemParar", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
                await Task.Delay(30).ConfigureAwait(true);
            }
        }
    }
}
