/*
 * Reusable Xamarin.Forms view whose content comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.MeusClientes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseMeusClientesView : ContentView
    {
        public BaseMeusClientesView()
        {
            // Builds the children declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
