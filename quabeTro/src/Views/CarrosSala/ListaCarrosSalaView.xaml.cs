/*
 * Xamarin.Forms page whose compiled XAML is bound to a view model that is given this page's
 * navigation.
 */
using quabeTro.ViewModels.CarrosSala;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.CarrosSala
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaCarrosSalaView : ContentPage
    {
        public ListaCarrosSalaView()
        {
            InitializeComponent();
            // Bindings declared in the XAML built above resolve against this view model.
            BindingContext = new ListaCarrosSalaViewModel(Navigation);

        }
        protected override void OnAppearing()
        {
        }
    }
}
