/*
 * Xamarin.Forms page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace quabeTro.Views.CarrosSala
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheCarrosSalaView : ContentPage
    {
        public DetalheCarrosSalaView(int ID)
        {
            // Builds the XAML-declared controls; code touching them must run after this call.
            InitializeComponent();
        }
    }
}
