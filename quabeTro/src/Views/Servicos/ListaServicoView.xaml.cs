using quabeTro.ViewModels.Servicos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Servicos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaServicoView : ContentPage
    {
        ListaServicoViewModel vm;
        public ListaServicoView()
        {
            InitializeComponent();
            BindingContext = vm = new ListaServicoViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing, so the page gets no events while
            // hidden.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            OfflineStack.IsVisible = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

            // Reloads on every return, so a record added or changed on the pushed page shows.
            vm.LoadServicoCommand.Execute(null);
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
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }
    }
}
