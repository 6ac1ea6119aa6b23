/*
 * Backs the manufacturer list screen, inheriting FabricanteList, navigation, the repository and
 * NotifyPropertyChanged from BaseFabricanteViewModel. LoadFabricanteCommand fetches all
 * manufacturers into FabricanteList and keeps the full result in FABRICANTES_TEMP. Each SearchText
 * change filters FABRICANTES_TEMP back into FabricanteList. Choosing an item pushes the detail
 * page, and AddCommand pushes the add page. IsBusy prevents overlapping loads and blocks the home
 * shortcut during a load.
 */
namespace quabeTro.ViewModels.Fabricante
{
    using quabeTro.Models;
    using quabeTro.Services.Fabricante;
    using quabeTro.Utils;
    using quabeTro.Views.Fabricante;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class ListaFabricanteViewModel : BaseFabricanteViewModel
    {
        /// <summary>
        /// Unfiltered list from the most recent successful load, and the source for every search.
        /// It stays null until a load succeeds.
        /// </summary>
        private List<TAB_FABRICANTES> FABRICANTES_TEMP;
        public ICommand AddCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        public ICommand DeleteAllFabricanteCommand { get; private set; }
        public ICommand LoadFabricanteCommand { get; }

        public ListaFabricanteViewModel(INavigation navigation)
        {
            _navigation = navigation;
            // Only navigation and the repository are set here. The list comes from
            // LoadFabricanteCommand, which the screen must run before search has any effect.
            _fabricanteRepository = new FabricanteRepository();

            AddCommand = new Command(async () =>
            {
                await ShowAddFabricante().ConfigureAwait(true);
                return;
            });

            BACKTOHOME = new Command(() =>
            {
                VoltarInicio();
                return;
            });

            LoadFabricanteCommand = new Command(async () =>
            {
                await ExecuteLoadFabricanteCommandAsync().ConfigureAwait(true);
                return;
            });
        }

        private void VoltarInicio()
        {
            if (IsBusy == false)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        private async Task ExecuteLoadFabricanteCommandAsync()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                // Raising IsBusy first makes a second load request return at the guard until this
                // one finishes.
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var fabricanteList = await _fabricanteRepository.GetAllFabricante().ConfigureAwait(true);

                FabricanteList = fabricanteList;
                // At this point both fields hold the same list reference. Searching later replaces
                // FabricanteList but never this saved copy.
                FABRICANTES_TEMP = FabricanteList;
            }
            catch
            {
                // On failure the previous lists stay in place, and finally still clears IsBusy.
                await Application.Current.MainPage.DisplayAlert("Erro !", "LoadFabricante", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private TAB_FABRICANTES _selectedFabricanteItem;

        private async Task ShowAddFabricante()
        {
            await _navigation.PushAsync(new AddFabricanteView()).ConfigureAwait(true);
        }

        private async Task ShowFabricanteDetails(TAB_FABRICANTES fabr)
        {
            await _navigation.PushAsync(new DetalheFabricanteView(fabr)).ConfigureAwait(true);
        }

        public TAB_FABRICANTES SelectedFabricanteItem
        {
            get
            {
                return _selectedFabricanteItem;
            }
            set
            {
                // A null selection is ignored, so clearing the list's selection does not navigate
                // or change the stored item.
                if (value != null)
                {
                    _selectedFabricanteItem = value;
                    NotifyPropertyChanged(nameof(SelectedFabricanteItem));
                    // The page push is fired without awaiting, so the setter returns at once.
                    ShowFabricanteDetails(_selectedFabricanteItem);
                }
            }
        }


        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                // Filtering happens before the SearchText change is announced, so FabricanteList
                // is already up to date when bindings react.
                SearchUserText(_searchText);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Case-insensitive substring match on the maker name; whitespace-only text counts as empty
        /// and shows the full list. Before the first load it does nothing.
        /// </summary>
        public void SearchUserText(string text)
        {
            if (FABRICANTES_TEMP == null) return;
            // For example, "  acme " becomes "acme" and matches "ACME LTDA". A null text throws
            // here once a list has been loaded.
            string searchPhrase = text.ToLower().Trim();

            if (searchPhrase.Length > 0)
            {
                // A manufacturer whose NOME_FABRICANTE is null makes ToLower throw, which aborts
                // the filter.
                FabricanteList = FABRICANTES_TEMP.Where(x =>
                   x.NOME_FABRICANTE.ToLower().Contains(searchPhrase)
                ).ToList();
                return;
            }

            // The saved list itself is assigned back, so FabricanteList and FABRICANTES_TEMP share
            // one reference again.
            FabricanteList = FABRICANTES_TEMP;
        }
    }
}
