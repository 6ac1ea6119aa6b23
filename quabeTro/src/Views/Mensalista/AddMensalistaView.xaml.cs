/*
 * Code-behind page that loads its compiled XAML layout, then binds it to a view model that
 * receives this page's navigation.
 */
using quabeTro.ViewModels.Mensalista;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Mensalista
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMensalistaView : ContentPage
    {
        public AddMensalistaView()
        {
            InitializeComponent();
            // Navigation is this page's INavigation, so pages the view model pushes or pops go
            // through this page's stack.
            BindingContext = new AddMensalistaViewModel(Navigation);
        }
    }
}
