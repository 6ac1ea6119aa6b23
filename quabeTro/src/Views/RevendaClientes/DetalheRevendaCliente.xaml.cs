/*
 * Xamarin.Forms page whose layout comes entirely from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.RevendaClientes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheRevendaCliente : ContentPage
    {
        public DetalheRevendaCliente()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
