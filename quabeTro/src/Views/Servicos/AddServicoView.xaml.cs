/*
 * Builds the add-service page from its XAML and binds it to a view model given this page's
 * navigation.
 */
using Xamarin.Forms;
using quabeTro.ViewModels.Servicos;

using Xamarin.Forms.Xaml;


namespace quabeTro.Views.Servicos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddServico_View : ContentPage
    {
        public AddServico_View()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML-defined controls already exist when
            // their bindings resolve against this context.
            BindingContext = new AddServicoViewModel(Navigation);
        }
    }
}
