/*
 * Loads the list returned by GetClientesRevenda, filters it by store name as the user types, and
 * opens the detail page when an item is picked. The full result is kept in AUTORIZADO_TEMP so each
 * search filters the original list, not the previous result.
 */
using quabeTro.Models;
using quabeTro.Services.Autorizado;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using quabeTro.Views.MeusClientes;
using quabeTro.Utils;

namespace quabeTro.ViewModels.MeusClientes
{
    internal class ListaMeusClientesViewModel : BaseMeusClientesViewModel
    {
        /// <summary>
        /// Null until the first load finishes, so searches before then do nothing.
        /// </summary>
        List<TAB_AUTORIZADO> AUTORIZADO_TEMP;
        TAB_AUTORIZADO _selectedClienteItem;
        string _searchText;

        public ICommand AddCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }
        public ICommand LoadMeusClientesCommand { get; private set; }
        public ListaMeusClientesViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _autorizadoRepository = new AutorizadoRepository();
            BACKTOHOME = new Command(() => VoltarInicio());
            LoadMeusClientesCommand = new Command(async () => await ExecuteLoadLoadMeusClientesCommandAsync().ConfigureAwait(true));
        }


        void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }
        async Task ExecuteLoadLoadMeusClientesCommandAsync()
        {
            try
            {
                // A second load requested while one runs returns immediately.
                if (IsBusy) return;
                LoadingMessage = "Carregando...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                List<TAB_AUTORIZADO> cliente = await _autorizadoRepository.GetClientesRevenda().ConfigureAwait(true);
                MeusClientesList = cliente;
                // Both names point to the same list; filtering later assigns new lists to
                // MeusClientesList only.
                AUTORIZADO_TEMP = MeusClientesList;
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteLoadMensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        async Task ShowMensalistaDetails(TAB_AUTORIZADO cliente)
        {
            await _navigation.PushAsync(new DetalheMeusClientesView(cliente)).ConfigureAwait(true);
        }
        /// <summary>
        /// A null value is ignored, so clearing the selection neither stores nor navigates; any
        /// other value pushes a DetalheMeusClientesView, which is not awaited.
        /// </summary>
        public TAB_AUTORIZADO SelectedMeusClientesItem
        {
            get
            {
                return _selectedClienteItem;
            }
            set
            {
                if (value != null)
                {
                    _selectedClienteItem = value;
                    NotifyPropertyChanged("SelectedMeusClientesItem");
                    ShowMensalistaDetails(_selectedClienteItem);
                }
            }
        }
        public string SearchText
        {
            get
            {
                return _searchText;
            }

            set
            {
                _searchText = value;
                SearchUserText(_searchText);
                NotifyPropertyChanged("SearchText");
            }
        }
        public void SearchUserText(string text)
        {
            if (AUTORIZADO_TEMP == null) return;
            // Matching ignores case and surrounding spaces: "  Loja " becomes "loja", which
            // matches a NOME_LOJA of "Minha LOJA".
            string searchPhrase = text.ToLower().Trim();

            if (searchPhrase.Length > 0)
            {
                MeusClientesList = AUTORIZADO_TEMP.Where(x => x.NOME_LOJA.ToLower().Contains(searchPhrase)).ToList();
            }
            else
            {
                // An empty or all-space search restores the full loaded list.
                MeusClientesList = AUTORIZADO_TEMP;
            }
        }
    }
}
