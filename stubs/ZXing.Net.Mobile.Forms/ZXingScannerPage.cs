// Stand-in for the ZXing.Net.Mobile.Forms package (not served here): the scanner page. The camera is
// the text screen's `scan <code>` command, which sends "Stub.Scan" with the code read.
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(ZXing.Result result);

    public class ZXingScannerPage : ContentPage
    {
        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; } = true;

        public ZXingScannerPage()
        {
            Title = "Leitor de código";
            Content = new Label { Text = "Aponte a câmera para o código" };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Subscribe<object, string>(this, "Stub.Scan", (sender, codigo) =>
            {
                if (IsScanning)
                    OnScanResult?.Invoke(new ZXing.Result(codigo, null, null, BarcodeFormat.QR_CODE));
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "Stub.Scan");
            base.OnDisappearing();
        }
    }
}
