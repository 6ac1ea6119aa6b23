/*
 * Runs the operator list page. LoadOperadorCommand fetches every operator into OperadorList, which
 * notifies the bound list. Selecting an item pushes the DetalheOperador page for it, and
 * AddCommand pushes AddOperador. Each push and load goes through the shared _navigation and
 * _operadorRepository assigned in the constructor.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using quabeTro.Models;
using quabeTro.Services.Operadores;
using quabeTro.Utils;
using quabeTro.Views.Modelo;
using quabeTro.Views.Oper;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Operadores
{
    public class OperadorListViewModel : BaseOperadorViewModel
    {
        private TAB_OPERADORES _selectedOperadorItem;
        public ICommand AddCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }
        public ICommand LoadOperadorCommand { get; }
        public OperadorListViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _operadorRepository         = new OperadorRepository();
            AddCommand                  = new Command(async () => await ShowAddOperador());
            BACKTOHOME                  = new Command(() => VoltarInicio());
            LoadOperadorCommand = new Command(async () => await ExecuteLoadOperadorCommandAsync());
        }

        /// <summary>
        /// Going home is ignored while a load is running, because IsBusy is still true.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }
        /// <summary>
        /// The IsBusy guard stops overlapping loads when the command fires again before the first
        /// one finishes.
        /// </summary>
        async Task ExecuteLoadOperadorCommandAsync()
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var operador = await _operadorRepository.GetAllOperador().ConfigureAwait(true);
                // Assigning through the property raises the change event, which is what refreshes
                // the bound list.
                OperadorList = operador;
            }
            catch
            {
                // A load failure shows a generic alert, and OperadorList keeps its previous value.
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteLoadOperador", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }
        async Task ShowAddOperador()
        {
            await _navigation.PushAsync(new AddOperador()).ConfigureAwait(true);
        }
        /// <summary>
        /// The parameter shares the name of the field and hides it inside this method. The operator
        /// passed in is the one handed to the DetalheOperador page.
        /// </summary>
        async Task ShowOperadorDetails(TAB_OPERADORES _selectedOperadorItem)
        {
            await _navigation.PushAsync(new DetalheOperador(_selectedOperadorItem)).ConfigureAwait(true);
        }
        /// <summary>
        /// Each non-null selection stores the item, notifies, and pushes the detail page. Null
        /// assignments are ignored.
        /// </summary>
        public TAB_OPERADORES SelectedOperadorItem
        {
            get => _selectedOperadorItem;
            set
            {
                if (value != null)
                {
                    _selectedOperadorItem = value;
                    NotifyPropertyChanged("SelectedOperadorItem");
                    ShowOperadorDetails(_selectedOperadorItem);
                }
            }
        }
    }
}
