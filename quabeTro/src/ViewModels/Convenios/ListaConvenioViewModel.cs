/*
 * Runs the convenio list page. LoadConvenioCommand fetches all records into ConvenioList and keeps
 * the full result in CONVENIO_TEMP. SearchText filters ConvenioList by name, starting from that
 * full copy. Selecting an item opens its detail page, and AddCommand opens the add page. It never
 * assigns _convenio and uses only the list, busy and navigation members of the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Acr.UserDialogs;
using quabeTro.Models;
using quabeTro.Views.Convenios;
using quabeTro.Services.Convenios;
using quabeTro.Utils;

namespace quabeTro.ViewModels.Convenios
{
    public class ListaConvenioViewModel : BaseConvenioViewModel
    {
        /// <summary>
        /// Holds the last full load. Every filter starts from it, so clearing the search brings
        /// back every record.
        /// </summary>
        private List<TAB_CONVENIO> CONVENIO_TEMP;
        private TAB_CONVENIO _selectedConvenioItem;
        private string _searchText;
        public ICommand AddCommand { get; private set; }

        public ICommand DeleteAllConvenioCommand { get; private set; }
        public ICommand LoadConvenioCommand { get; }
        public ICommand BACKTOHOME { get; private set; }

        public ListaConvenioViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _convenioRepository = new ConvenioRepository();
            AddCommand = new Command(async () => await ShowAddConvenio().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
            LoadConvenioCommand = new Command(async () => await ExecuteLoadConvenioCommandAsync().ConfigureAwait(true));
        }

        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        private async System.Threading.Tasks.Task ExecuteLoadConvenioCommandAsync()
        {
            try
            {
                // While a load is running, a further request returns here.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);

                List<TAB_CONVENIO> _list = await _convenioRepository.GetAllConvenio().ConfigureAwait(true);
                ConvenioList = _list;
                // At this point this is the same list object as ConvenioList. Filtering builds new
                // lists with ToList, so this reference keeps the full result.
                CONVENIO_TEMP = ConvenioList;
            }
            catch
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteLoadConvenio", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async System.Threading.Tasks.Task ShowAddConvenio()
        {
            await _navigation.PushAsync(new AddConvenioView()).ConfigureAwait(true);
        }

        private async System.Threading.Tasks.Task ShowConvenioDetails(TAB_CONVENIO conv)
        {
            await _navigation.PushAsync(new DetalheConvenioView(conv)).ConfigureAwait(true);
        }

        public TAB_CONVENIO SelectedConvenioItem
        {
            get { return _selectedConvenioItem; }
            set
            {
                // Null is ignored, so clearing the selection neither reopens nor resets anything.
                // The detail navigation is started without being awaited.
                if (value != null)
                {
                    _selectedConvenioItem = value;
                    NotifyPropertyChanged("SelectedConvenioItem");
                    ShowConvenioDetails(_selectedConvenioItem);
                }
            }
        }


        public string SearchText
        {
            get => _searchText;
            set
            {
                // The list is filtered before the new text is announced.
                _searchText = value;
                SearchUserText(_searchText);
                NotifyPropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Case-insensitive match on any part of the name; a blank or whitespace-only phrase
        /// restores the full list. Throws if text is null; before the first load has filled
        /// CONVENIO_TEMP the search does nothing.
        /// </summary>
        public void SearchUserText(string text)
        {
            if (CONVENIO_TEMP == null)
                return;
            // Example: with records "ALFA" and "BETA", the text " Al " becomes "al" and leaves
            // only ALFA.
            string searchPhrase = text.ToLower().Trim();
            if (searchPhrase.Length > 0)
                ConvenioList = CONVENIO_TEMP.Where
                    (x => x.NOME.ToLower().Contains(searchPhrase)).ToList();
            else
                ConvenioList = CONVENIO_TEMP;
        }
    }
}
