/*
 * Code-behind for a compiled XAML page that loads its layout and then binds it to a new view
 * model.
 */
using quabeTro.ViewModels.Convenios;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Convenios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddConvenioView : ContentPage
    {
        public AddConvenioView()
        {
            InitializeComponent();
            // Each page instance creates its own view model and hands it this page's navigation
            // stack.
            this.BindingContext = new AddConvenioViewModel(this.Navigation);
        }
    }
}
