/*
 * Code-behind for a ContentView whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Cartoes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseCartaoView : ContentView
    {
        public BaseCartaoView()
        {
            // Loads the XAML-declared content; must run before the view is used.
            InitializeComponent();
        }
    }
}
