/*
 * Backs the service detail screen for one existing TAB_SERVICOS passed in by the caller. Edits
 * made through the base properties change that record, the update command validates and saves it,
 * and the delete command removes it after confirmation. Both commands check IsBusy, show an
 * overlay message while working, report any exception with a fixed alert, and pop the page when
 * they succeed.
 */
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Servicos;
using quabeTro.Utils;
using quabeTro.Validator.Servicos;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Servicos
{
    internal class DetalheServicoViewModel : BaseServicoViewModel
    {

        public ICommand UpdateServicoCommand { get; private set; }
        public ICommand DeleteServicoCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        public DetalheServicoViewModel(INavigation navigation, TAB_SERVICOS SERVICO)
        {
            _navigation = navigation;
            _servicoValidator = new ServicoValidador();
            _servico = new TAB_SERVICOS();
            // The record handed in replaces the empty one created just before it; from here on,
            // this is the record that is validated, saved or deleted.
            _servico = SERVICO;
            _servicoRepository = new ServicoRepository();
            UpdateServicoCommand = new Command(async () => await UpdateServico().ConfigureAwait(true));
            DeleteServicoCommand = new Command(async () => await DeleteServico().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
        }

        private void VoltarInicio()
        {
            if (IsBusy) { return; }
            BackToHome.VoltarNome(_navigation);
        }


        /// <summary>
        /// Validation runs on the same record the view edits, before any busy state is shown.
        /// </summary>
        private async Task UpdateServico()
        {
            try
            {
                if (IsBusy) { return; }
                ValidationResult results = _servicoValidator.Validate(_servico);
                if (results.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);

                    // Accents are removed just before the update, after the setter has already
                    // upper-cased the text.
                    _servico.DESCRICAO = _servico.DESCRICAO.RemoverAcentuacao();
                    await _servicoRepository.UpdateServico(_servico).ConfigureAwait(true);

                    NotifyPropertyChanged("ServicoList");
                    await _navigation.PopAsync().ConfigureAwait(true);

                }
                else
                {
                    // All validation errors are joined, one per line, into a single alert.
                    var message = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Adiciona Serviço", message, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "UpdateServico", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Cleared whether the work succeeded, failed or stopped at validation.
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }

        private async Task DeleteServico()
        {
            try
            {
                if (IsBusy) { return; }

                // IsBusy is set only after the user confirms; choosing Cancel leaves the record
                // untouched and the page open.
                bool answer = await Application.Current.MainPage.DisplayAlert("Detalhe do Serviço", "Apaga Serviço ?", "OK", "Cancelar").ConfigureAwait(true);
                if (answer)
                {
                    LoadingMessage = "Apagando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    await _servicoRepository.DeleteServico(_servico).ConfigureAwait(true);
                    NotifyPropertyChanged("ServicoList");
                    await _navigation.PopAsync().ConfigureAwait(true);
                }

            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "DeleteServico", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
