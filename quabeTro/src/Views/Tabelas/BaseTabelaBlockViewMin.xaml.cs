/*
 * A Xamarin.Forms content view whose layout is defined in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTabelaBlockViewMin : ContentView
    {
        public BaseTabelaBlockViewMin()
        {
            // Builds the XAML-declared child elements; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
