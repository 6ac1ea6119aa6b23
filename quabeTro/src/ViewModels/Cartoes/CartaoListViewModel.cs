/*
 * Drives the card list page. LoadCartaoCommand fetches every card from the repository into
 * CartaoList, AddCommand pushes the add page, and selecting an item pushes its detail page with
 * that item. Loading follows the busy pattern: return early while IsBusy, wait App.DelayIsBusy,
 * replace the list, and clear IsBusy in a finally block. BACKTOHOME is ignored while a load is
 * running.
 */
using FluentValidation;
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.Services;
using quabeTro.Validator;
using quabeTro.Views.Cartoes;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Cartoes
{
    public class CartaoListViewModel : BaseCartaoViewModel
    {
        TAB_CARTOES _selectedCartaoItem;
        public ICommand AddCommand { get; private set; }
        public ICommand DeleteAllCartaoCommand { get; private set; }
        /// <summary>
        /// Get-only, so it can be assigned only in the constructor.
        /// </summary>
        public ICommand LoadCartaoCommand { get; }
        public ICommand BACKTOHOME { get; private set; }

        public CartaoListViewModel(INavigation navigation)
        { 
            _navigation = navigation;
            _cartaoRepository = new CartaoRepository();

            AddCommand = new Command(async () => await ShowAddCartao().ConfigureAwait(true));
            LoadCartaoCommand = new Command(async () => await ExecuteLoadCartaoCommandAsync().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
        }

        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                Utils.BackToHome.VoltarNome(_navigation);
            }
        }

        async Task ExecuteLoadCartaoCommandAsync()
        {
            try
            {
                // A second trigger while a load is running returns at once instead of starting a
                // parallel fetch.
                if (IsBusy)
                    return;

                IsBusy = true;

                await Task.Delay(App.DelayIsBusy);
                List<TAB_CARTOES> Cartao = await _cartaoRepository.GetAllCartao().ConfigureAwait(true);
                // Replaces CartaoList with the fetched list rather than adding to the existing
                // one.
                CartaoList = Cartao;

            }
            catch
            {
                // On failure, CartaoList keeps its previous contents and the alert names only the
                // method.
                await Application.Current.MainPage.DisplayAlert("Erro !", $"ExecuteLoadCartao", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        async Task ShowAddCartao()
        {
            await _navigation.PushAsync(new AddCartao()).ConfigureAwait(true);
        }

        async Task ShowCartaoDetails(TAB_CARTOES selectedCartao)
        {
            await _navigation.PushAsync(new DetalheCartao(selectedCartao)).ConfigureAwait(true);
        }

        public TAB_CARTOES SelectedCartaoItem
        {
            get => _selectedCartaoItem;
            set
            { 
                // Null selections are ignored, so clearing the selection after navigation does not
                // open another detail page.
                if (value != null)
                {
                    _selectedCartaoItem = value;
                    NotifyPropertyChanged(nameof(SelectedCartaoItem));
                    // Not awaited, because a setter cannot await; the detail page receives the
                    // selected object itself.
                    _ = ShowCartaoDetails(_selectedCartaoItem);
                }
            }
        }
    }
}
