/*
 * Backs the service list screen. The load command fetches all services into ServicoList and keeps
 * the full result in SERVICO_TEMP, search text filters that copy by description, and selecting an
 * item opens its detail page. The add command pushes the add-service page.
 */
using quabeTro.Models;
using quabeTro.Services.Servicos;
using quabeTro.Utils;
using quabeTro.Views.Servicos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Servicos
{
    public class ListaServicoViewModel : BaseServicoViewModel
    {
        /// <summary>
        /// Full unfiltered list from the last load; every search filters from it, so clearing the
        /// search restores all services without another repository call.
        /// </summary>
        List<TAB_SERVICOS> SERVICO_TEMP;

        private TAB_SERVICOS _selectedServicoItem;

        public ICommand AddCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        public ICommand LoadServicoCommand { get; }

        public ListaServicoViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _servicoRepository = new ServicoRepository();

            AddCommand = new Command(async () => await ShowAddServico().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());


            LoadServicoCommand = new Command(async () => await ExecuteLoadServicoCommandAsync().ConfigureAwait(true));
        }

        private void VoltarInicio()
        {
            if (IsBusy) { return; }
            BackToHome.VoltarNome(_navigation);
        }

        private async Task ExecuteLoadServicoCommandAsync()
        {
            try
            {
                if (IsBusy) { return; }
                IsBusy = true;

                await Task.Delay(App.DelayIsBusy);
                var data = await _servicoRepository.GetAllServico().ConfigureAwait(true);
                // Both fields point to the same list; after a reload the view shows every service
                // even when SearchText still holds a phrase, until the text changes again.
                ServicoList = data;
                SERVICO_TEMP = ServicoList;
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "LoadServico", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ShowAddServico()
        {
            // Pushes a new add page on each call; the list reloads only when LoadServicoCommand
            // runs again.
            await _navigation.PushAsync(new AddServico_View()).ConfigureAwait(true);
        }

        private async Task ShowServicoDetails(TAB_SERVICOS SERVICO)
        {
            await _navigation.PushAsync(new DetalheServicoView(SERVICO)).ConfigureAwait(true);
        }


        public TAB_SERVICOS SelectedServicoItem
        {
            get { return _selectedServicoItem; }
            set
            {
                // Null is ignored, so clearing the selection neither changes the stored item nor
                // navigates.
                if (value != null)
                {
                    _selectedServicoItem = value;
                    NotifyPropertyChanged("SelectedServicoItem");
                    // The push is started without being awaited, so the setter returns before the
                    // detail page appears and any navigation error is not observed here.
                    ShowServicoDetails(_selectedServicoItem);
                }
            }
        }
        string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                // The list is filtered before SearchText is raised, so the view sees the filtered
                // list first.
                SearchUserText(_searchText);
                NotifyPropertyChanged("SearchText");
            }
        }
        public void SearchUserText(string text)
        {
            // Matching is case-insensitive and ignores leading and trailing spaces; for example "
            // Lav " becomes "lav" and matches "LAVAGEM". A null text throws here; searching
            // before the first load does nothing.
            if (SERVICO_TEMP == null) return;
            string searchPhrase = text.ToLower().Trim();
            if (searchPhrase.Length > 0)
                ServicoList = SERVICO_TEMP.Where(x => x.DESCRICAO.ToLower().Contains(searchPhrase)).ToList();
            else
                ServicoList = SERVICO_TEMP;
        }
    }
}
