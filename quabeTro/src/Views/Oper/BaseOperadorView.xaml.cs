/*
 * Code-behind for a Xamarin.Forms ContentView whose layout comes from build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Oper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseOperadorView : ContentView
    {
        public BaseOperadorView()
        {
            // Builds the children declared in the XAML, so the view stays empty without it.
            this.InitializeComponent();
        }
    }
}
