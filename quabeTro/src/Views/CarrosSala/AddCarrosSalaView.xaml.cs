/*
 * Code-behind for a compiled XAML page, whose constructor builds the declared controls and then
 * binds them to a view model.
 */
using quabeTro.ViewModels.CarrosSala;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.CarrosSala
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCarrosSalaView : ContentPage
    {
        public AddCarrosSalaView()
        {
            InitializeComponent();

            // Each page instance gets its own new view model, so no state is shared between pages.
            BindingContext = new AddCarrosSalaViewModel();
        }
    }
}
