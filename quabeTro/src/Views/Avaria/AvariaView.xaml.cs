/*
 * Builds an AvariaViewModel from the given TAB_ENTRADA, keeps its DINICIO in step with the INICIO
 * date picker, and shows OfflineStack while the device is offline. The connectivity handler is
 * attached on appearing and detached on disappearing, so it runs only while the page is shown.
 */
using quabeTro.Models;
using quabeTro.ViewModels.Avaria;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Avaria
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvariaView : ContentPage
    {
        AvariaViewModel vm;

        public AvariaView(TAB_ENTRADA CarroFoto)
        {
            InitializeComponent();
            BindingContext = vm = new AvariaViewModel(Navigation, CarroFoto);
        }

        private void OnDateSelected_INICIO(object sender, DateChangedEventArgs e)
        {
            vm.DINICIO = e.NewDate;
        }

        protected override void OnAppearing()
        {
            // Copies the picker's current value, so DINICIO is set even if the user never changes
            // the date.
            vm.DINICIO = INICIO.Date;

            base.OnAppearing();

            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;

            OfflineStack.IsVisible = !CrossConnectivity.Current.IsConnected;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        void ConnecitvityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // The event can arrive off the UI thread, so the visibility change is moved onto the
            // main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }
    }
}
