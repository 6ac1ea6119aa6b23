/*
 * Backs the CarrosSala list page. Its commands push the add page, and picking an item pushes the
 * detail page for that item's NUMERO_SALA. The constructor wires navigation, a repository and the
 * commands.
 */
using Acr.UserDialogs;
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.Services.CarrosSala;
using quabeTro.Validator;
using quabeTro.Views.CarrosSala;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.CarrosSala
{
    public class ListaCarrosSalaViewModel : BaseCarrosSalaViewModel
    {
        DatabaseHelper _databasehelper;
        TAB_CARROS_SALA _selectedCarrosSalaItem;
        public ICommand AddCommand { get; private set; }

        public ICommand DeleteAllCarrosSalaCommand { get; private set; }
        private ICommand loadCarroCommand;
        public ListaCarrosSalaViewModel(INavigation navigation)
        {
            // Resolved through the Xamarin DependencyService rather than constructed directly.
            _databasehelper = DependencyService.Get<DatabaseHelper>();

            _navigation = navigation;
            _carrossalaRepository = new CarrosSalaRepository();

            // The async lambda lets the Command's plain Action start the push onto the current
            // navigation stack.
            AddCommand = new Command(async () => await ShowAddCarrosSala());
            DeleteAllCarrosSalaCommand = new Command(() => DeleteAllCarrosSala());
        }
        async Task ShowAddCarrosSala()
        {
            await _navigation.PushAsync(new AddCarrosSalaView());
        }
        void DeleteAllCarrosSala()
        {
        }

        async Task ShowCarrosSalaDetails(int NUMERO_SALA)
        {
            await _navigation.PushAsync(new DetalheCarrosSalaView(NUMERO_SALA));
        }
        public TAB_CARROS_SALA SelectedCarrosSalaItem
        {
            get => _selectedCarrosSalaItem;
            set
            {
                // A null is ignored, so clearing the list's selection neither resets the stored
                // item nor navigates again; selecting the same item again still navigates.
                if (value != null)
                {
                    _selectedCarrosSalaItem = value;
                    NotifyPropertyChanged(nameof(SelectedCarrosSalaItem));
                    // The navigation task is started but not awaited, because a property setter
                    // cannot await.
                    _ = ShowCarrosSalaDetails(value.NUMERO_SALA);
                }
            }
        }

        public ICommand LoadCarroCommand
        {
            get
            {
                // The command is created on first read and cached, so every later read returns the
                // same Command instance.
                return loadCarroCommand ?? (loadCarroCommand = new Command(ExecuteLoadCarroCommand));
            }
        }
        void ExecuteLoadCarroCommand()
        {
        }
    }
}
