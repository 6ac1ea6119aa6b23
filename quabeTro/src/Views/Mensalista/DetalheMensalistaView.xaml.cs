/*
 * Code-behind for a page showing one TAB_MENSALISTAS record, which is passed with the page's
 * Navigation to a DetalheMensalistaViewModel that serves as binding context.
 */
using quabeTro.ViewModels.Mensalista;
using quabeTro.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Acr.UserDialogs;

namespace quabeTro.Views.Mensalista
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheMensalistaView : ContentPage
    {
        public DetalheMensalistaView(TAB_MENSALISTAS mens)
        {
            InitializeComponent();
            // Passing Navigation lets the view model move between pages on its own.
            BindingContext = new DetalheMensalistaViewModel(Navigation, mens);
        }
    }
}
