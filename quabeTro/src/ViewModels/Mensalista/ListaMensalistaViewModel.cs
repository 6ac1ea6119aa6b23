/*
 * Backs a searchable list of TAB_MENSALISTAS records. Loading fetches every record, shows it and
 * keeps the full list in MENSALISTA_TEMP. Typing in SearchText narrows MensalistaList to the
 * records whose NOME contains the text. Picking a list item opens its detail page, and the add
 * command pushes an empty add page.
 */
using quabeTro.Models;
using quabeTro.Services.Mensalista;
using quabeTro.Utils;
using quabeTro.Views.Mensalista;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Mensalista
{
    public class ListaMensalistaViewModel : BaseMensalistaViewModel
    {
        /// <summary>
        /// Unfiltered copy used as the source for every search. It stays null until a load
        /// succeeds, and until then SearchUserText does nothing.
        /// </summary>
        List<TAB_MENSALISTAS> MENSALISTA_TEMP;

        public ICommand AddCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }
        public ICommand LoadMensalistaCommand { get; private set; }

        private TAB_MENSALISTAS _selectedMensalistaItem;
        private string _searchText;

        public ListaMensalistaViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _mensalistaRepository = new MensalistaRepository();
            AddCommand = new Command(async () => await ShowAddMensalista());
            BACKTOHOME = new Command(() => VoltarInicio());
            LoadMensalistaCommand = new Command(async () => await ExecuteLoadMensalistaCommandAsync());
        }

        void VoltarInicio()
        {
            if (!IsBusy) BackToHome.VoltarNome(_navigation);
        }

        async Task ShowAddMensalista() => await _navigation.PushAsync(new AddMensalistaView());

        async Task ExecuteLoadMensalistaCommandAsync()
        {
            try
            {
                if (IsBusy) return;
                LoadingMessage = "Carregando...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var mensalista = await _mensalistaRepository.GetAllMensalista();

                this.MensalistaList = mensalista;
                // Filtering assigns new lists to MensalistaList and leaves this reference pointing
                // at the full result.
                MENSALISTA_TEMP = this.MensalistaList;
            }
            catch
            {
                await App.Current.MainPage.DisplayAlert("Erro !", "ExecuteLoadMensalista", "OK");
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        async Task ShowMensalistaDetails(TAB_MENSALISTAS mens) => await _navigation.PushAsync(new DetalheMensalistaView(mens));

        public TAB_MENSALISTAS SelectedMensalistaItem
        {
            get => _selectedMensalistaItem;
            set
            {
                // Null selections are ignored and the previous item is kept. Each non-null value
                // opens the detail page without awaiting the navigation.
                if (value != null)
                {
                    _selectedMensalistaItem = value;
                    NotifyPropertyChanged("SelectedMensalistaItem");
                    ShowMensalistaDetails(_selectedMensalistaItem);
                }
            }
        }

        /* ------------ ADICIONA O TEXTO DO SEARCH BAR E CHAMA O METODO DE FILTRAR ------------ */
        public string SearchText
        {
            get => _searchText;
            set
            {
                // The new text is stored before filtering, so the getter already returns it while
                // the list is being rebuilt.
                _searchText = value;

                /* ------------ FILTRA O USUARIO NUM METODO ------------ */
                SearchUserText(_searchText);
                NotifyPropertyChanged("SearchText");
            }
        }

        /* ------------ FILTROS ------------ */

        public void SearchUserText(string text)
        {
            if (MENSALISTA_TEMP == null) return;

            // Both sides are lowercased, so the match ignores case. For example, "  Ana " becomes
            // "ana" and matches "Mariana" and "ANA PAULA". Text made only of spaces trims to empty
            // and restores the full list.
            string searchPhrase = text.ToLower().Trim();

            if (searchPhrase.Length > 0)
            {
                this.MensalistaList = MENSALISTA_TEMP.Where(x => x.NOME.ToLower().Contains(searchPhrase)).ToList();
            }
            else
            {
                this.MensalistaList = MENSALISTA_TEMP;
            }
        }


    }
}
