/*
 * Xamarin.Forms page, compiled from XAML, whose bindings resolve against an AddSalaViewModel.
 */
using quabeTro.ViewModels.Salas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Salas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddSalaView : ContentPage
    {
        public AddSalaView()
        {
            InitializeComponent();
            // The view model receives this page's own INavigation instance.
            BindingContext = new AddSalaViewModel(this.Navigation);
        }
    }
}
