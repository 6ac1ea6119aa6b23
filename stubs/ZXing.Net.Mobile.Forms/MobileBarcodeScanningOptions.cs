// Stand-in for the ZXing.Net.Mobile(.Forms) package (not served here): only the members the app uses.
// The app only has `using ZXing.Mobile;` (PagamentoOnLineViewModel.cs) and an unused XAML xmlns for
// ZXing.Net.Mobile.Forms; no scanner is opened anywhere. This one type makes the namespace exist.
namespace ZXing.Mobile
{
    /// <summary>Scanner options, as the package names them; nothing in the app sets them.</summary>
    public class MobileBarcodeScanningOptions
    {
    }
}
