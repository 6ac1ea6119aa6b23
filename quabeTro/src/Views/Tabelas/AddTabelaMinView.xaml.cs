/*
 * Builds the compiled XAML page for adding a table and binds it to an AddTabelaViewModel that
 * receives this page's navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTabelaMinView : ContentPage
    {
        public AddTabelaMinView()
        {
            InitializeComponent();            

            // Runs after InitializeComponent, so the controls created from the XAML already exist
            // when this becomes their binding source.
            BindingContext = new ViewModels.Tabelas.AddTabelaViewModel(Navigation);
        }
    }
}
