/*
 * A Xamarin.Forms content view whose layout is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.PrinterRotinas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseConfiguraImpressoraView : ContentView
    {
        public BaseConfiguraImpressoraView()
        {
            // Builds the XAML-declared children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
