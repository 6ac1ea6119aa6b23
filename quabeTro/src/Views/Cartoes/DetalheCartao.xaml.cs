using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using quabeTro.ViewModels.Cartoes;
using quabeTro.Models;

namespace quabeTro.Views.Cartoes
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheCartao : ContentPage
    {
         public DetalheCartao(TAB_CARTOES cartao)
        {
            // Builds the XAML-declared controls first, so their bindings exist when the binding
            // context is assigned below.
            InitializeComponent();
            // The view model gets this page's navigation service along with the given card record.
            this.BindingContext = new CartaoDetailsViewModel(this.Navigation, cartao);
        }
    }
}
