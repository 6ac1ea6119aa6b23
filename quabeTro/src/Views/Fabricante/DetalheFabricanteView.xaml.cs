/*
 * Xamarin.Forms page showing one manufacturer record, whose XAML bindings read from a view model
 * built from that record and the page's navigation.
 */
using quabeTro.Models;
using quabeTro.ViewModels.Fabricante;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Fabricante
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheFabricanteView : ContentPage
    {
        public DetalheFabricanteView(TAB_FABRICANTES fabr)
        {
            InitializeComponent();
            // The page's Navigation is passed so the view model can push or pop pages.
            BindingContext = new DetalheFabricanteViewModel(Navigation, fabr);
        }
    }
}
