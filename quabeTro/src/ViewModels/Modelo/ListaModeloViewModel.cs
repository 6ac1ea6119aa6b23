/*
 * Runs the model list page. LoadModeloCommand fetches all models into ModeloList and keeps the
 * same list in MODELOS_TEMP as the unfiltered source. Typing into SearchText filters that source
 * by a case-insensitive substring match on MODELO and republishes the result as ModeloList.
 * Selecting an item pushes the detail page, and AddCommand pushes the add page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using quabeTro.Models;
using quabeTro.Services.Modelo;
using quabeTro.Utils;
using quabeTro.Views.Modelo;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Modelo
{
    public class ListaModeloViewModel : BaseModeloViewModel
    {
        /// <summary>
        /// Holds the full result of the last load. Every filter starts from it, so the search can
        /// be narrowed or widened without reloading.
        /// </summary>
        private List<TAB_MODELO> MODELOS_TEMP;
        private TAB_MODELO _selectedModeloItem;
        string _searchText;
        public ICommand AddCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }
        public ICommand LoadModeloCommand { get; }
        public ListaModeloViewModel(INavigation navigation)
        {
            _navigation         = navigation;
            _modeloRepository   = new ModeloRepository();
            AddCommand          = new Command(async () => await ShowAddModelo());
            BACKTOHOME          = new Command(() => VoltarInicio());
            LoadModeloCommand   = new Command(async () => await ExecuteLoadModeloCommandAsync());
        }
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }
        async Task ExecuteLoadModeloCommandAsync()
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var modelos = await _modeloRepository.GetAllModelo().ConfigureAwait(true);
                // ModeloList is assigned first, then MODELOS_TEMP takes that same list. A later
                // filter replaces ModeloList with a new list and leaves the full one in
                // MODELOS_TEMP.
                ModeloList = modelos;
                MODELOS_TEMP = ModeloList;
            }
            catch
            {
                // A load failure shows a generic alert, and ModeloList keeps whatever it held
                // before.
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteLoadModelo", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }
        async Task ShowAddModelo()
        {
            await _navigation.PushAsync(new AddModeloView()).ConfigureAwait(true);
        }
        async Task ShowModeloDetails(TAB_MODELO modelo)
        {
            await _navigation.PushAsync(new DetalheModeloView(modelo)).ConfigureAwait(true);
        }

        /// <summary>
        /// Each non-null selection stores the item, notifies, and pushes DetalheModeloView for it.
        /// Null assignments are ignored.
        /// </summary>
        public TAB_MODELO SelectedModeloItem
        {
            get => _selectedModeloItem;
            set
            {
                if (value != null)
                {
                    _selectedModeloItem = value;
                    NotifyPropertyChanged("SelectedModeloItem");
                    ShowModeloDetails(_selectedModeloItem);
                }
            }
        }
        /// <summary>
        /// The filter runs before the notification, so by the time SearchText listeners hear of the
        /// change, ModeloList has already been updated.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                SearchUserText(_searchText);
                NotifyPropertyChanged("SearchText");
            }
        }
        public void SearchUserText(string text)
        {
            // A null text throws here; searching before the list loads does nothing.
            if (MODELOS_TEMP == null)
                return;
            // The phrase is lowered and trimmed. For example, "  Cam " becomes "cam", which
            // matches "CAMIAO" because its lowered form "camiao" contains "cam". A whitespace-only
            // text trims to empty and falls through to restore the full list.
            string searchPhrase = text.ToLower().Trim();
            if (searchPhrase.Length > 0)
            {
                ModeloList = MODELOS_TEMP.Where(x => x.MODELO.ToLower().Contains(searchPhrase)).ToList();
                return;
            }
            ModeloList = MODELOS_TEMP;
        }

    }
}
