/*
 * Lists all rooms and filters them by name. LoadSalaCommand fetches every room into SalaList and
 * keeps the same list in SALA_TEMP as the unfiltered source. Typing into SearchText rebuilds
 * SalaList from that source. Choosing an item opens its detail page, and AddCommand opens the add
 * page.
 */
using quabeTro.Models;
using quabeTro.Services.Salas;
using quabeTro.ViewModels.Salas;
using quabeTro.Views.Salas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Salas
{
    public class ListaSalaViewModel : BaseSalaViewModel
    {
        /// <summary>
        /// Unfiltered result of the last load; it stays null until a load finishes.
        /// </summary>
        private List<TAB_SALAS> SALA_TEMP;
        private TAB_SALAS _selectedSalaItem;
        private string _searchText;

        public ICommand BACKTOHOME
        {
            get;
            private set;
        }
        public ICommand AddCommand
        {
            get;
            private set;
        }

        public ICommand LoadSalaCommand
        {
            get;
            private set;
        }

        public ListaSalaViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _salaRepository = new SalaRepository();
            AddCommand = new Command(async () => await ShowAddSala().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
            LoadSalaCommand = new Command(async () => await ExecuteLoadSalaCommandAsync().ConfigureAwait(true));
        }

        private void VoltarInicio()
        {
            if (IsBusy)
                return;
            else
                Utils.BackToHome.VoltarNome(_navigation);
        }

        private async Task ExecuteLoadSalaCommandAsync()
        {
            try
            {
                if (IsBusy)
                    return;

                LoadingMessage = "Carregando...";
                IsBusy = true;
                // Waits App.DelayIsBusy so the loading state can show, then replaces SalaList with
                // every stored room.
                await Task.Delay(App.DelayIsBusy);

                List<TAB_SALAS> SALA = await _salaRepository.GetAllSala().ConfigureAwait(true);
                SalaList = SALA;
                // Filtering builds new lists with ToList, so a search never trims this full list.
                SALA_TEMP = SalaList;
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "LoadSala", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ShowAddSala()
        {
            await _navigation.PushAsync(new AddSalaView()).ConfigureAwait(true);
        }

        private async Task ShowSalaDetails(TAB_SALAS sal)
        {
            await _navigation.PushAsync(new DetalheSalaView(sal)).ConfigureAwait(true);
        }

        public TAB_SALAS SelectedSalaItem
        {
            get { return _selectedSalaItem; }
            set
            {
                // A null selection is ignored, so clearing the selection does not navigate.
                if (value == null)
                    return;

                _selectedSalaItem = value;
                NotifyPropertyChanged("SelectedSalaItem");
                // Setters cannot await, so the push is started and left running.
                ShowSalaDetails(_selectedSalaItem);
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                // The list is filtered before SearchText is announced.
                SearchUserText(_searchText);
                NotifyPropertyChanged("SearchText");
            }
        }

        public void SearchUserText(string text)
        {
            // Matching is case-insensitive; a null text would throw, and a search before loading
            // finishes does nothing.
            if (SALA_TEMP == null)
                return;
            // Example: " Sala 1 " becomes "sala 1", which matches NOME_SALA values "SALA 10" and
            // "SALA 1A".
            string searchPhrase = text.ToLower().Trim();

            // A blank or whitespace-only search restores the full loaded list.
            if (searchPhrase.Length > 0)
                SalaList = SALA_TEMP.Where(x =>
                    x.NOME_SALA.ToLower().Contains(searchPhrase)
                ).ToList();
            else
                SalaList = SALA_TEMP;
        }
    }
}
