/*
 * Code-behind for a Xamarin.Forms ContentView whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Mensagens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseMensagemView : ContentView
    {
        public BaseMensagemView()
        {
            // Builds the XAML-defined child elements, so they exist before anything uses them.
            InitializeComponent();
        }
    }
}
