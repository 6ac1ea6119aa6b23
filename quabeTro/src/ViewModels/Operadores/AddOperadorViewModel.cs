/*
 * Runs the create-operator page. Bindings fill a fresh TAB_OPERADORES through the base class
 * properties. AddCartaoCommand validates the record and looks up an existing operator by
 * CODIGO_OPERADOR. If one is found, it reports which field collides and closes the page.
 * Otherwise, after confirmation, it inserts the record and replaces _operador with what the
 * repository returns. IsBusy and LoadingMessage from the base class block a second run and drive
 * the loading indicator.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Operadores;
using quabeTro.Utils;
using quabeTro.Validator.Operadores;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Operadores
{
    public class AddOperadorViewModel : BaseOperadorViewModel
    {

        public ICommand AddCartaoCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }
        /// <summary>
        /// All collaborators are created here. _operador starts empty and is filled by the
        /// CODIGO_OPERADOR, NOME_OPERADOR and SENHA_OPERADOR bindings.
        /// </summary>
        public AddOperadorViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _operadorValidator = new OperadorValidator();
            _operador = new TAB_OPERADORES();
            _operadorRepository = new OperadorRepository();
            AddCartaoCommand = new Command(async () => await ExecuteAddOperadorCommandAsync());
            BACKTOHOME = new Command(() => VoltarInicio());
        }
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }
        async Task ExecuteAddOperadorCommandAsync()
        {
            try
            {
                if (IsBusy)
                    return;
                ValidationResult results = _operadorValidator.Validate(_operador);
                if (results.IsValid)
                {
                    LoadingMessage = "Consultando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    // The lookup uses the code only. The returned record counts as existing when
                    // its IDENTIFICADOR is non-null.
                    TAB_OPERADORES OPERADOR = await _operadorRepository.GetOperador(_operador.CODIGO_OPERADOR).ConfigureAwait(true);
                    if(OPERADOR.IDENTIFICADOR!=null)
                    {
                        // The branches are checked in order: code, senha, then nome. Because the
                        // lookup was by code, entering code 12 when operator 12 exists takes this
                        // first branch and shows "Este CÓDIGO já existe".
                        if (OPERADOR.CODIGO_OPERADOR == _operador.CODIGO_OPERADOR)
                        {
                            // Each collision branch clears the busy state before its alert and
                            // then pops the page, so the entry is discarded.
                            LoadingMessage = string.Empty;
                            IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert("Atenção !", "Este CÓDIGO já existe", "OK").ConfigureAwait(true);
                            await _navigation.PopAsync().ConfigureAwait(true);
                        }
                        else if (OPERADOR.SENHA_OPERADOR == _operador.SENHA_OPERADOR)
                        {
                            LoadingMessage = string.Empty;
                            IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert("Atenção !", "Esta SENHA já existe", "OK").ConfigureAwait(true);
                            await _navigation.PopAsync().ConfigureAwait(true);
                        }
                        else if (OPERADOR.NOME_OPERADOR == _operador.NOME_OPERADOR)
                        {
                            LoadingMessage = string.Empty;
                            IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert("Atenção !", "Este NOME já existe", "OK").ConfigureAwait(true);
                            await _navigation.PopAsync().ConfigureAwait(true);
                        }
                        else
                        {
                            LoadingMessage = string.Empty;
                            IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert("Atenção !", "Este Operador já existe", "OK").ConfigureAwait(true);
                            await _navigation.PopAsync().ConfigureAwait(true);
                        }
                            
                    }
                    else
                    {
                        // The insert runs only when the user presses OK. On Cancelar the page
                        // stays open and finally clears the busy state.
                        if (await Application.Current.MainPage.DisplayAlert("Adiciona Operador", "Deseja salvar este Operador ?", "OK", "Cancelar").ConfigureAwait(true))
                        {
                            LoadingMessage = "Incluindo...";
                            IsBusy = true;
                            await Task.Delay(App.DelayIsBusy);
                            // Accents are removed from the name only at insert time, after
                            // validation ran on the upper-cased name as typed.
                            _operador.NOME_OPERADOR        = formatar_string.RemoverAcentuacao(_operador.NOME_OPERADOR);
                            TAB_OPERADORES operador        = await _operadorRepository.InsertOperador(_operador).ConfigureAwait(true);
                            // The view model holds the repository's returned record from here on,
                            // instead of the one the bindings filled.
                            _operador = operador;
                            await _navigation.PopAsync().ConfigureAwait(true);
                        }
                    }
                }
                else
                {
                    // Validation errors are joined one per line into a single alert.
                    string msg = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Adiciona Operador", msg, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteAddModelo", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Runs on every exit, including the early return and the catch, so the loading
                // state is reset after each attempt.
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
