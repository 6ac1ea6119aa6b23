/*
 * Shows the compiled XAML detail page for a single TAB_MODELO record, binding it to a
 * DetalheModeloViewModel built from this page's Navigation and that record.
 */
using quabeTro.Models;
using quabeTro.ViewModels.Modelo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Modelo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheModeloView : ContentPage
    {
        public DetalheModeloView(TAB_MODELO modelo)
        {
            InitializeComponent();
            BindingContext = new DetalheModeloViewModel(Navigation, modelo);
        }
    }
}
