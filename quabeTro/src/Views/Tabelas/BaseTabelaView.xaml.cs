/*
 * Code-behind for a content view whose XAML layout is compiled at build time and loaded when the
 * view is constructed.
 */
using quabeTro.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTabelaView : ContentView
    {
        public BaseTabelaView()
        {
            // Builds the children declared in XAML; named elements can only be used after this
            // call.
            InitializeComponent();
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
