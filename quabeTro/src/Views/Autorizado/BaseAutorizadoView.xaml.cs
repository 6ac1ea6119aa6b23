/*
 * Code-behind for a XAML-defined Xamarin.Forms content view whose markup is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Autorizado
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseAutorizadoView : ContentView
    {
        public BaseAutorizadoView()
        {
            // Builds the elements declared in the paired XAML, so this must run before they're
            // used.
            InitializeComponent ();
        }
    }
}
