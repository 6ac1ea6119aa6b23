/*
 * Compiled-XAML Xamarin.Forms page that, once constructed, binds itself to a view model built
 * around this page's Navigation.
 */
using quabeTro.ViewModels.Cartoes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Cartoes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCartao : ContentPage
    {
        public AddCartao()
        {
            InitializeComponent();

            BindingContext = new AddCartaoViewModel(Navigation);
        }
    }
}
