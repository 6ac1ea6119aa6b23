/*
 * Backs the add-service screen: the view fills a new TAB_SERVICOS through the base properties, and
 * the add command validates it, checks that the code is not already stored and asks for
 * confirmation. It then strips accents from the description and inserts the record before
 * returning to the previous page. All validation errors are shown together in one alert, one per
 * line.
 */
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Servicos;
using quabeTro.Utils;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Servicos
{
    public class AddServicoViewModel : BaseServicoViewModel
    {
        public ICommand BACKTOHOME { get; private set; }
        public ICommand AddServicoCommand { get; private set; }

        public AddServicoViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _servicoValidator = new Validator.Servicos.ServicoValidador();
            _servico =new TAB_SERVICOS();
            _servicoRepository = new ServicoRepository();

            AddServicoCommand = new Command(async () => await ExecuteAddServicoCommandAsync().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());

            // Set through the property rather than the record, so the view is notified and shows 1
            // as the initial value.
            PRECO_FIXO = 1;
        }

        private void VoltarInicio()
        {
            if (IsBusy) { return; }
            BackToHome.VoltarNome(_navigation);
        }

        private async Task ExecuteAddServicoCommandAsync()
        {
            try
            {
                if (IsBusy) { return; }

                ValidationResult results = _servicoValidator.Validate(_servico);

                if (results.IsValid)
                {
                    LoadingMessage = "Consultando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);

                    // A stored record that has an IDENTIFICADOR and the same code counts as a
                    // duplicate; the user is told and the page closes without saving.
                    var j = await _servicoRepository.GetServico(_servico.CODIGO_SERVICO).ConfigureAwait(true);
                    if (j.IDENTIFICADOR != null && j.CODIGO_SERVICO == _servico.CODIGO_SERVICO)
                    {

                        // Cleared before the alert so the overlay is gone while the message is
                        // shown; otherwise finally would clear it only after the page had been
                        // popped.
                        LoadingMessage = string.Empty;
                        IsBusy = false;
                        await Application.Current.MainPage.DisplayAlert("Atenção !", "Este Serviço já existe", "OK").ConfigureAwait(true);
                        await _navigation.PopAsync().ConfigureAwait(true);
                        return;

                    }

                    // IsBusy stays true while this dialog is open, so the back command is ignored
                    // until the user answers.
                    bool answer = await Application.Current.MainPage.DisplayAlert("Adiciona Serviço", "Deseja salvar este Serviço ?", "OK", "Cancelar").ConfigureAwait(true);
                    if (answer)
                    {
                        LoadingMessage = "Incluindo...";
                        IsBusy = true;
                        await Task.Delay(App.DelayIsBusy);

                        // Accents are removed only here, just before the insert, after the
                        // DESCRICAO setter has already upper-cased the text.
                        _servico.DESCRICAO = _servico.DESCRICAO.RemoverAcentuacao();
                        var dbresult = await _servicoRepository.InsertServico(_servico).ConfigureAwait(true);
                        // The record returned by the repository replaces the edited one.
                        _servico = dbresult;
                        await _navigation.PopAsync().ConfigureAwait(true);
                    }
                }
                else
                {
                    var message = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Adiciona Serviço", message, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "AddServico", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
