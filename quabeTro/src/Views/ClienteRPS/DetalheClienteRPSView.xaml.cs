/*
 * Detail page for an RPS customer. It binds a DetalheClienteRPSViewModel, runs its load command
 * each time the page appears, and keeps the OfflineStack banner in step with connectivity while
 * the page is visible.
 */
using quabeTro.ViewModels.ClienteRPS;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.ClienteRPS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheClienteRPSView : ContentPage
    {
        DetalheClienteRPSViewModel vm;

        public DetalheClienteRPSView()
        {
            InitializeComponent();
            // Kept in vm so that OnAppearing can reach LoadClienteRPSCommand.
            BindingContext = vm = new DetalheClienteRPSViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing, so the page gets no events while
            // hidden.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            OfflineStack.IsVisible = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            // Runs on every appearance, so coming back to the page reloads the customer.
            vm.LoadClienteRPSCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        private void ConnecitvityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // The banner is updated on the main thread, because UI elements must be changed there.
            Device.BeginInvokeOnMainThread(() =>
            {
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }
    }
}
