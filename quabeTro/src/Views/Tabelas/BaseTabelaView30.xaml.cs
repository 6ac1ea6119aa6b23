/*
 * A Xamarin.Forms content view whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTabelaView30 : ContentView
    {
        public BaseTabelaView30()
        {
            // Builds the XAML-declared children, which stay null until this runs.
            InitializeComponent();
        }
    }
}
