/*
 * Shows the detail page for one event, with its XAML bound to a view model built from the passed
 * event and this page's Navigation.
 */
using quabeTro.ViewModels.Eventos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Eventos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheEventoView : ContentPage
    {
        public DetalheEventoView(Models.TAB_EVENTOS eve)
        {
            InitializeComponent();
            BindingContext = new DetalheEventoViewModel(Navigation,eve);
        }
    }
}
