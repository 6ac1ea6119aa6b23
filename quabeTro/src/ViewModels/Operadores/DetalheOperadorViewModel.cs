/*
 * Runs the detail page for an existing operator, editing the passed TAB_OPERADORES in place and
 * offering update and delete. Both operations stop if IsBusy is true, show a loading message,
 * yield with Task.Delay, call the repository, raise "OperadorList" and pop the page; finally
 * resets the busy state. An update of the operator whose code matches App.COD_OPERADOR also
 * refreshes App.NOME_OPERADOR.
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
    class DetalheOperadorViewModel : BaseOperadorViewModel
    {
        public ICommand BACKTOHOME { get; private set; }
        public ICommand UpdateOperadorCommand { get; private set; }
        public ICommand DeleteOperadorCommand { get; private set; }

        /// <summary>
        /// The selected operator replaces the fresh record, so the bindings edit the caller's
        /// instance directly.
        /// </summary>
        public DetalheOperadorViewModel(INavigation navigation, TAB_OPERADORES selectedOperador)
        {
            _navigation = navigation;
            _operadorValidator = new OperadorValidator();
            _operador = new TAB_OPERADORES();
            _operador = selectedOperador;
            _operadorRepository = new OperadorRepository();
            UpdateOperadorCommand = new Command(async () => await UpdateOperador());
            DeleteOperadorCommand = new Command(async () => await DeleteOperador());
            BACKTOHOME = new Command(() => VoltarInicio());
        }
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }
        async Task UpdateOperador()
        {
            try
            {
                if (IsBusy)
                    return;
                // Validation runs before IsBusy is raised, so an invalid record only shows the
                // error alert.
                ValidationResult results = _operadorValidator.Validate(_operador);
                if (results.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    // Accents are removed before the update, so the stored name matches the form
                    // used at insert time.
                    _operador.NOME_OPERADOR = formatar_string.RemoverAcentuacao(_operador.NOME_OPERADOR);
                    await _operadorRepository.UpdateOperador(_operador).ConfigureAwait(true);
                    base.NotifyPropertyChanged("OperadorList");
                    // When the edited operator is the one in App.COD_OPERADOR, App.NOME_OPERADOR
                    // is refreshed and cut to eight characters. For example, "ABCDEFGHIJ" (10
                    // characters) becomes "ABCDEFGH", while a name of eight or fewer characters is
                    // copied unchanged.
                    if(App.COD_OPERADOR== _operador.CODIGO_OPERADOR)
                    {
                        if (_operador.NOME_OPERADOR.Length > 8)
                        {
                            App.NOME_OPERADOR = _operador.NOME_OPERADOR.Substring(0, 8);
                        }
                        else
                        {
                            App.NOME_OPERADOR = _operador.NOME_OPERADOR;
                        }
                    }
                    
                    await _navigation.PopAsync().ConfigureAwait(true);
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
                // Any exception during validation, update or navigation ends in a generic alert
                // naming the operation.
                await Application.Current.MainPage.DisplayAlert("Erro !", "UpdateOperador", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
        async Task DeleteOperador()
        {
            try
            {
                if (IsBusy)
                    return;
                // Deletion needs confirmation. On Cancelar the record and the page are left as
                // they were.
                if (await Application.Current.MainPage.DisplayAlert("Detalhe do Operador", "Apaga Operador ?", "OK", "Cancelar").ConfigureAwait(true))
                {
                    LoadingMessage = "Apagando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    await _operadorRepository.DeleteOperador(_operador).ConfigureAwait(true);
                    base.NotifyPropertyChanged("OperadorList");
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "DeleteOperador", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Runs on every exit, including the early return and the catch, so LoadingMessage
                // and IsBusy are cleared.
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
