/*
 * Builds a compiled-XAML page and binds it to an AddTabelaViewModel that is given this page's
 * Navigation object.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using quabeTro.ViewModels.Tabelas;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTabelaView : ContentPage
    {
        public AddTabelaView()
        {
            InitializeComponent();

            BindingContext = new AddTabelaViewModel(Navigation);
        }
    }
}
