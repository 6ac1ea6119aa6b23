/*
 * Builds the page from compiled XAML and binds it to a view model that receives the page's
 * navigation.
 */
using quabeTro.ViewModels.Operadores;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Oper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOperador : ContentPage
    {
        public AddOperador()
        {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model once it is assigned
            // here.
            BindingContext = new AddOperadorViewModel(Navigation);
        }
    }
}
