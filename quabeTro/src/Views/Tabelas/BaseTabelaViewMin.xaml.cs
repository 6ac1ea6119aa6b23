/*
 * Code-behind for a content view whose layout comes from compiled XAML.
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
            // Creates the XAML-declared child elements, so they exist only after this call.
            InitializeComponent();
        }
    }
}
