/*
 * Backs the price table list screen. The load command fills TabelaList from the repository, three
 * add commands each push a different add page, and selecting an entry opens the detail page that
 * matches its time step. Each command runs one async method, and the load checks and sets IsBusy
 * so repeated triggers during loading are ignored.
 */
using quabeTro.Models;
using quabeTro.Services.Tabelas;
using quabeTro.Utils;
using quabeTro.Views.Tabelas;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Tabelas
{
    public class ListaTabelaViewModel : BaseTabelaViewModel
    {
        private TAB_PRECOS_ESTADIA _selectedTabelaItem;

        public ICommand AddCommand { get; private set; }
        public ICommand Add30Command { get; private set; }
        public ICommand AddMinCommand { get; private set; }

        public ICommand LoadTabelaCommand { get; }
        public ICommand BACKTOHOME { get; private set; }

        public ListaTabelaViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _tabelaRepository = new TabelaRepository();

            AddCommand = new Command(async () => await ShowAddTabela().ConfigureAwait(true));
            Add30Command = new Command(async () => await ShowAddTabela30().ConfigureAwait(true));
            AddMinCommand = new Command(async () => await ShowAddTabelaMin().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());

            // Loading happens only when the view executes this command; the constructor fetches
            // nothing.
            LoadTabelaCommand = new Command(async () => await ExecuteLoadTabelaCommandAsync().ConfigureAwait(true));
        }

        private void VoltarInicio()
        {
            if (IsBusy) { return; }
            BackToHome.VoltarNome(_navigation);
        }

        private async Task ExecuteLoadTabelaCommandAsync()
        {
            try
            {
                if (IsBusy) { return; }
                IsBusy = true;

                await Task.Delay(App.DelayIsBusy);
                var data = await _tabelaRepository.GetAllTabela().ConfigureAwait(true);
                TabelaList = data;
            }
            catch
            {
               // Any load failure ends in a fixed alert and leaves TabelaList as it was.
               await Application.Current.MainPage.DisplayAlert("Erro!!", "Loadtabela", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Each call creates a new page instance; this view model does not reload TabelaList by
        /// itself afterwards.
        /// </summary>
        private async Task ShowAddTabela()
        {
            await _navigation.PushAsync(new AddTabelaView()).ConfigureAwait(true);
        }

        private async Task ShowAddTabela30()
        {
            await _navigation.PushAsync(new AddTabela30View()).ConfigureAwait(true);
        }

        private async Task ShowAddTabelaMin()
        {
            await _navigation.PushAsync(new AddTabelaMinView()).ConfigureAwait(true);
        }

        /// <summary>
        /// TEMPO_EM_MINUTOS picks the page: 60 opens DetalheTabelaView, 30 opens
        /// DetalheTabela30View, and any other value, such as 15 or 120, opens DetalheTabelaMinView.
        /// </summary>
        private async Task ShowTabelaDetails(TAB_PRECOS_ESTADIA TABELA)
        {
            if (TABELA.TEMPO_EM_MINUTOS == 60)
            {
                await _navigation.PushAsync(new DetalheTabelaView(TABELA)).ConfigureAwait(true);
            }
            else if (TABELA.TEMPO_EM_MINUTOS == 30)
            {
                await _navigation.PushAsync(new DetalheTabela30View(TABELA)).ConfigureAwait(true);
            }
            else
            {
                await _navigation.PushAsync(new DetalheTabelaMinView(TABELA)).ConfigureAwait(true);
            }
        }

        public TAB_PRECOS_ESTADIA SelectedTabelaItem
        {
            get { return _selectedTabelaItem; }
            set
            {
                // Null is ignored, so a cleared selection neither changes the stored entry nor
                // navigates; a non-null entry is stored, raised and then opened.
                if (value != null)
                {
                    _selectedTabelaItem = value;
                    NotifyPropertyChanged("SelectedTabelaItem");
                    // Not awaited: the setter returns before the page is pushed, and an exception
                    // from the push is not observed here.
                    ShowTabelaDetails(_selectedTabelaItem);
                }
            }
        }
    }
}
