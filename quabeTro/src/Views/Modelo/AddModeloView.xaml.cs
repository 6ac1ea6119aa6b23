/*
 * Page that creates its view model with its own Navigation and binds to it. Each time it appears,
 * it subscribes to connectivity changes, shows OfflineStack while disconnected and runs
 * CarregaFabricanteCommand. It unsubscribes when it disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using quabeTro.ViewModels.Modelo;


namespace quabeTro.Views.Modelo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddModeloView : ContentPage
    {
        AddModeloViewModel vm;
        public AddModeloView()
        {
            InitializeComponent();
            vm = new AddModeloViewModel(Navigation);
            BindingContext = vm;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing here and unsubscribing in OnDisappearing keeps the handler attached only
            // while the page is shown.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            // Sets the initial state, because the event reports only later changes.
            OfflineStack.IsVisible = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            vm.CarregaFabricanteCommand.Execute(null);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }
        void ConnecitvityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // The connectivity event may not arrive on the UI thread, so the update is posted to
            // the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }
    }
}
