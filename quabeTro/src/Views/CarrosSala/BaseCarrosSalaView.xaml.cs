/*
 * Code-behind for a compiled XAML content view that can sit inside other layouts; its constructor
 * only builds the declared controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.CarrosSala
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseCarrosSalaView : ContentView
    {
        public BaseCarrosSalaView()
        {
            InitializeComponent();
        }
    }
}
