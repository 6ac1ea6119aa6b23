using quabeTro.ViewModels.Mensalista;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Mensalista
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaMensalistaView : ContentPage
    {
        ListaMensalistaViewModel vm;
        public ListaMensalistaView()
        {
            InitializeComponent();
            BindingContext = vm = new ListaMensalistaViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing, so the page gets no events while
            // hidden.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            OfflineStack.IsVisible = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

            // Reloads on every return, so a record added or changed on the pushed page shows.
            vm.LoadMensalistaCommand.Execute(null);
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
