/*
 * Binds the page to a FundoCaixaViewModel built with the page's Navigation; the page itself keeps
 * no other logic or state.
 */
using quabeTro.ViewModels.PagRecDiversos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.RecDiversos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FundoCaixaView : ContentPage
    {
        public FundoCaixaView()
        {
            InitializeComponent();
            BindingContext = new FundoCaixaViewModel(Navigation);
        }
    }
}
