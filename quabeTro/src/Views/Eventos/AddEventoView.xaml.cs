/*
 * Code-behind for a compiled XAML content page that gives its view model the page's own
 * navigation.
 */
namespace quabeTro.Views.Eventos
{
    using quabeTro.ViewModels.Eventos;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEventoView : ContentPage
    {
        public AddEventoView()
        {
            this.InitializeComponent();
            // Set after InitializeComponent, so the controls built from XAML inherit this context
            // and bind to it.
            this.BindingContext = new AddEventoViewModel(this.Navigation);
        }
    }
}
