/*
 * Shows detail data from a view model, reloading it each time the page appears, and shows an
 * offline banner while the device has no connection. The connectivity handler is attached on
 * appearing and detached on disappearing, so it only runs while the page is visible.
 */
using quabeTro.ViewModels.ConectCar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.ConectCar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheClienteCONECTCARView : ContentPage
    {
        DetalheConectCarViewModel vm;

        public DetalheClienteCONECTCARView()
        {
            InitializeComponent();

            // The view model gets the page's Navigation; the field keeps it so OnAppearing can run
            // its load command.
            BindingContext = vm = new DetalheConectCarViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;

            // The event fires only on a change, so the current state is applied here first.
            this.OfflineStack.IsVisible = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

            vm.LoadConectCarCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged; 
        }

        private void ConnecitvityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {          
            // The event can arrive off the UI thread, and view properties must be changed on the
            // main thread.
            Device.BeginInvokeOnMainThread(() =>
            { 
                this.OfflineStack.IsVisible = !e.IsConnected;
            });
        }
    }
}
