using quabeTro.ViewModels.PagRecDiversos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.PagRecDiversos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagamentosView : ContentPage
    {
        public PagamentosView()
        {
            InitializeComponent();
            // The view model asks the server for the cash balance as soon as it is built.
            BindingContext = new PagamentosViewModel(Navigation);
        }
    }
}
