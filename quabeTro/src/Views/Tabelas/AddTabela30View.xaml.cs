/*
 * Builds a compiled-XAML page and makes a new AddTabelaViewModel, given this page's Navigation,
 * the source for its bindings.
 */
using quabeTro.ViewModels.Tabelas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTabela30View : ContentPage
    {
        public AddTabela30View()
        {
            InitializeComponent();

            BindingContext = new AddTabelaViewModel(Navigation);
        }
    }
}
