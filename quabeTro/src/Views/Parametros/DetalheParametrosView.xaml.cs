/*
 * Shows the detail page for one parameter record. The view model gets the page's Navigation and
 * the INX key, and is told to load the record each time the page appears. A connectivity handler
 * keeps the offline banner in step with the network while the page is visible.
 */
using quabeTro.ViewModels.Parametros;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Parametros
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheParametrosView : ContentPage
    {
        DetalheParametrosViewModel vm;

        /// <summary>
        /// INX is the key the view model puts on the record until the stored one is loaded.
        /// </summary>
        public DetalheParametrosView(int INX)
        {
            InitializeComponent();
            BindingContext = vm = new DetalheParametrosViewModel(Navigation, INX);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            // Sets the banner from the current state at once, because the handler only fires on
            // later changes.
            OfflineStack.IsVisible = CrossConnectivity.Current.IsConnected == false;
            vm.LoadParametroCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        private void ConnecitvityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => OfflineStack.IsVisible = !e.IsConnected);
        }
    }
}
