/*
 * Detail page for the message with index INX, which the caller supplies. It passes INX to
 * DetalheMensagemViewModel, loads the message each time the page appears, and shows OfflineStack
 * while offline.
 */
using quabeTro.ViewModels.Mensagens;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Mensagens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheMensagemView : ContentPage
    {
        DetalheMensagemViewModel vm;

        public DetalheMensagemView(int INX)
        {
            InitializeComponent();
            // The index is fixed for the page's lifetime; showing another message takes a new
            // page.
            BindingContext = vm = new DetalheMensagemViewModel(Navigation, INX);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing, so the page gets no events while
            // hidden.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            OfflineStack.IsVisible = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            // Runs on every appearance, so returning to the page reloads the same message.
            vm.LoadMensagemCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        private void ConnecitvityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Runs inside BeginInvokeOnMainThread, because the banner is a UI element.
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }
    }
}
