/*
 * Code-behind for a Xamarin.Forms content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTabelaViewMin : ContentView
    {
        public BaseTabelaViewMin()
        {
            // Builds the XAML-declared children, which stay unavailable until this call.
            InitializeComponent();
        }
    }
}
