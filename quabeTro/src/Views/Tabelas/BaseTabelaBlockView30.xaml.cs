/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using quabeTro.Views.Tabelas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTabelaBlockView30 : ContentView
    {
        public BaseTabelaBlockView30()
        {
            // Creates the child elements declared in the paired XAML.
            InitializeComponent();
        }
    }
}
