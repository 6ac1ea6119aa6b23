using quabeTro.ViewModels.Convenios;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Convenios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaConvenioView : ContentPage
    {
        ListaConvenioViewModel vm;
        public ListaConvenioView()
        {
            InitializeComponent();
            BindingContext = vm = new ListaConvenioViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing, so the page gets no events while
            // hidden.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            OfflineStack.IsVisible = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

            // Reloads on every return, so a record added or changed on the pushed page shows.
            vm.LoadConvenioCommand.Execute(null);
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
