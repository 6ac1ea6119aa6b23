/*
 * Backs the event list screen. LoadEventoCommand fetches every event into EventoList and keeps
 * that full list in EVENTOS_TEMP. SearchText filters EVENTOS_TEMP back into EventoList. Setting
 * SelectedEventoItem opens the detail page, and AddCommand opens the add page. This constructor
 * leaves _evento unset, so the inherited event-field properties must not be bound on this screen.
 */
namespace quabeTro.ViewModels.Eventos
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using quabeTro.Models;
    using quabeTro.Utils;
    using quabeTro.Views.Eventos;
    using Xamarin.Forms;

    public class ListaEventoViewModel : BaseEventoViewModel
    {
        /// <summary>
        /// Full list from the last successful load. Filtering always starts from this list, not
        /// from the possibly already filtered EventoList, so widening a search brings items back.
        /// It is null until the first load succeeds.
        /// </summary>
        private List<TAB_EVENTOS> EVENTOS_TEMP;
        public ICommand AddCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        public ICommand DeleteAllEventoCommand { get; private set; }
        public ICommand LoadEventoCommand { get; }

        public ListaEventoViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _eventoRepository = new Services.Eventos.EventoRepository();

            AddCommand = new Command(async () =>
            {
                await ShowAddEvento().ConfigureAwait(true);
                return;
            });

            LoadEventoCommand = new Command(async () =>
            {
                await ExecuteLoadEventoCommandAsync().ConfigureAwait(true);
                return;
            });

            BACKTOHOME = new Command(() =>
            {
                VoltarInicio();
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


        private async Task ExecuteLoadEventoCommandAsync()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                // IsBusy is raised before the delay and fetch, so overlapping load requests return
                // early at the guard above.
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var eventoList = await _eventoRepository.GetAllEvento().ConfigureAwait(true);

                EventoList = eventoList;

                // Both properties now reference the same list. Later searches assign new lists to
                // EventoList and leave this one unchanged.
                EVENTOS_TEMP = EventoList;

            }
            catch
            {
                // A failed load leaves EventoList and EVENTOS_TEMP as they were before.
                await Application.Current.MainPage.DisplayAlert("Erro !", "executeLoadEvento", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private TAB_EVENTOS _selectedEventoItem;

        private async Task ShowAddEvento()
        {
            await _navigation.PushAsync(new AddEventoView()).ConfigureAwait(true);
        }

        private async Task ShowEventoDetails(TAB_EVENTOS eve)
        {
            await _navigation.PushAsync(new DetalheEventoView(eve)).ConfigureAwait(true);
        }

        public TAB_EVENTOS SelectedEventoItem
        {
            get
            {
                return _selectedEventoItem;
            }
            set
            {
                // A null value, such as a cleared selection, is ignored: the stored item stays the
                // same and nothing opens.
                if (value != null)
                {
                    _selectedEventoItem = value;
                    NotifyPropertyChanged(nameof(SelectedEventoItem));
                    // The detail push is started but not awaited, so the setter returns before
                    // navigation finishes.
                    ShowEventoDetails(_selectedEventoItem);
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
                // The list is filtered before SearchText's own change notification is raised.
                SearchUserText(_searchText);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Case-insensitive substring match on the event name; blank text shows the full list.
        /// Does nothing if called before a successful load.
        /// </summary>
        public void SearchUserText(string text)
        {
            if (EVENTOS_TEMP == null)
            {
                return;
            }

            // The phrase is lower-cased and trimmed, so "  Fes " becomes "fes" and matches a name
            // like "FESTA JUNINA". A null text, or an item with a null name, throws once a list is
            // loaded.
            string searchPhrase = text.ToLower().Trim();

            if (searchPhrase.Length > 0)
            {
                EventoList = EVENTOS_TEMP.Where(x =>
                   x.NOME_EVENTO.ToLower().Contains(searchPhrase)
                ).ToList();
                return;
            }

            // Empty text restores the stored list reference itself, not a copy.
            EventoList = EVENTOS_TEMP;
        }
    }
}
