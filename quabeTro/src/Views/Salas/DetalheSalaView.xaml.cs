/*
 * Xamarin.Forms page for one TAB_SALAS record: the constructor builds the compiled XAML, then
 * binds it to a DetalheSalaViewModel given the page's Navigation and that record.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using quabeTro.Models;
using quabeTro.ViewModels.Salas;

namespace quabeTro.Views.Salas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheSalaView : ContentPage
    {
        public DetalheSalaView(TAB_SALAS sal)
        {
            InitializeComponent();
            this.BindingContext = new DetalheSalaViewModel(Navigation, sal);
        }
    }
}
