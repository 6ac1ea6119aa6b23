/*
 * Code-behind for a XAML content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace quabeTro.Views.Eventos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseEventoView : ContentView 
    {
        public BaseEventoView()
        {
            // Builds the elements declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
