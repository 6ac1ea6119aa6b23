using System;
using quabeTro.Models;
using quabeTro.ViewModels.Saida;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace quabeTro.Views.Saida
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheSaidaView : ContentPage
    {
        DetalheSaidaViewModel vm;

        /// <summary>
        /// CARRO is the car chosen in the lot list or just entered for an event; null opens an
        /// empty screen to find the car by plate, sequence or ticket code.
        /// </summary>
        public DetalheSaidaView(TAB_ENTRADA CARRO)
        {
            InitializeComponent();
            BindingContext = vm = new DetalheSaidaViewModel(Navigation, CARRO);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            OfflineStack.IsVisible = (CrossConnectivity.Current.IsConnected == false);
            vm.TEM_INTERNET = OfflineStack.IsVisible ? 0 : 1;

            // Loads the table and service pickers.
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
                vm.TEM_INTERNET = e.IsConnected ? 1 : 0;
            });
        }

        /// <summary>
        /// Opens the scanner; the code read (the entry Id or the 9-digit sequence printed on the
        /// ticket) goes to QrCodeLido and the car is looked up.
        /// </summary>
        private async void LerQrCode_Clicked(object sender, EventArgs e)
        {
            var scanPage = new ZXingScannerPage();
            scanPage.OnScanResult += (result) =>
            {
                scanPage.IsScanning = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopAsync();
                    vm.QrCodeLido = result.Text;
                    vm.LerQrCodeCommand.Execute(null);
                });
            };
            await Navigation.PushAsync(scanPage);
        }
    }
}
