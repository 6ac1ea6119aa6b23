/*
 * Code-behind for a Xamarin.Forms content view whose layout comes entirely from its compiled XAML.
 */
using DevExpress.XamarinForms.Editors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.PagamentoOnLineTransparente
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTitularPagadorView : ContentView
    {
        public BaseTitularPagadorView()
        {
            // Creates the XAML-declared children; named elements stay null until this returns.
            InitializeComponent();
        }
    }
}
