/*
 * Shows a client list page that loads its data through a view model each time it appears and shows
 * an offline banner while the device has no connection. The connectivity handler is attached on
 * appear and detached on disappear, so the banner only tracks changes while the page is shown.
 */
using quabeTro.ViewModels.MeusClientes;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.MeusClientes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaMeusClientesView : ContentPage
    {
        private ListaMeusClientesViewModel vm;
        public ListaMeusClientesView()
        {
            InitializeComponent();
            BindingContext = vm = new ListaMeusClientesViewModel(this.Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            // Sets the initial banner state, because the event reports only later changes.
            OfflineStack.IsVisible = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            vm.LoadMeusClientesCommand.Execute(null);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Detaching keeps the shared connectivity instance from holding this page after it
            // leaves the screen.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        private void ConnecitvityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Runs the update on the main thread, where UI properties must be set.
            Device.BeginInvokeOnMainThread(() =>
            {
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }
    }
}
