/*
 * Xamarin.Forms page that only builds its XAML-defined layout when constructed, with no logic of
 * its own.
 */
using quabeTro.Models;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.RevendaClientes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaRevendaClientes : ContentPage
    {
        public ListaRevendaClientes()
        {
            // Creates the controls declared in the XAML, so they exist before any code touches
            // them.
            InitializeComponent();
        }
    }
}
