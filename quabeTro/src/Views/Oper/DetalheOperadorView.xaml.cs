/*
 * Shows the detail page for one operator record, binding it to a view model built from the given
 * TAB_OPERADORES row and this page's navigation.
 */
using quabeTro.Models;
using quabeTro.ViewModels.Operadores;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Oper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheOperador : ContentPage
    {
        public DetalheOperador(TAB_OPERADORES operador)
        {
            InitializeComponent();

            // The view model gets this page's Navigation, so any navigation it starts uses this
            // page's navigation stack.
            BindingContext = new DetalheOperadorViewModel(Navigation, operador);
        }
    }
}
