/*
 * A list page binds to its view model and reloads the list every time it appears. While visible,
 * it follows network changes to show or hide an offline panel.
 */
using quabeTro.ViewModels.Modelo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Modelo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaModeloView : ContentPage
    {
        ListaModeloViewModel vm;
        public ListaModeloView()
        {
            InitializeComponent();
            BindingContext = vm = new ListaModeloViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            // The event only reports changes, so the panel's starting state is read directly.
            OfflineStack.IsVisible = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

            vm.LoadModeloCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscription in OnAppearing, so a hidden page stops reacting.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }
        private void ConnecitvityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // UI changes must run on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }
    }

}
