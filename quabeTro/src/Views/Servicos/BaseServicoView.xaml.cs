/*
 * Code-behind for a ContentView whose XAML is compiled at build time; its constructor only loads
 * that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Servicos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseServicoView : ContentView
    {
        public BaseServicoView()
        {
            InitializeComponent ();
        }
    }
}
