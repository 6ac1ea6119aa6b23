/*
 * Entry detail page. It mirrors connectivity in two places, the OfflineStack banner and the view
 * model's TEM_INTERNET (1 online, 0 offline), and runs CarregaViewsCommand when the page appears.
 */
using quabeTro.ViewModels.Entrada;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Entrada
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheEntradaView : ContentPage
    {
        DetalheEntradaViewModel vm;

        public DetalheEntradaView()
        {
            InitializeComponent();
            BindingContext = vm = new DetalheEntradaViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            // TEM_INTERNET is set before the load, because the view model leaves the screen when
            // it is 0.
            OfflineStack.IsVisible = (CrossConnectivity.Current.IsConnected == false);
            // Taken from the banner that was just set: a hidden banner gives 1 and a visible one
            // gives 0.
            vm.TEM_INTERNET = OfflineStack.IsVisible ? 0 : 1;

            // Runs on every appearance, after TEM_INTERNET already holds the current state.
            vm.CarregaViewsCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        private void ConnecitvityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                OfflineStack.IsVisible = !e.IsConnected;
                // Updated together with the banner, so the view model sees the same state that the
                // user sees.
                vm.TEM_INTERNET = e.IsConnected ? 1 : 0;
            });
        }
    }
}
