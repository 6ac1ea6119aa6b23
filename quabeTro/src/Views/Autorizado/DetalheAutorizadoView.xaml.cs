/*
 * Detail page for the authorized record. It binds an AutorizadoViewModel, reloads the record every
 * time the page appears, and shows OfflineStack while the device has no connection.
 */
using quabeTro.ViewModels.Autorizado;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Autorizado
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheAutorizadoView : ContentPage
    {
        AutorizadoViewModel vm;

        public DetalheAutorizadoView()
        {
            InitializeComponent();
            // Kept in vm so that OnAppearing can run the load command.
            BindingContext = vm = new AutorizadoViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing, so the page gets no events while
            // hidden.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            OfflineStack.IsVisible = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            // The load runs on every appearance, so returning to the page fetches the record
            // again.
            vm.LoadAutorizadoCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        private void ConnecitvityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // The update is posted to the main thread, where UI elements must be changed.
            Device.BeginInvokeOnMainThread(() =>
            {
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }
    }
}
