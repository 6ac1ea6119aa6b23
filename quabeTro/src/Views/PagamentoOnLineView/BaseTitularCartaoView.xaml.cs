/*
 * Code-behind for a XAML content view whose constructor only loads the XAML-compiled markup.
 */
namespace quabeTro.Views.PagamentoOnLineView {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class BaseTitularCartaoView : ContentView {
        
        public BaseTitularCartaoView() {
            // Builds the controls declared in the paired XAML, so named elements exist only after
            // this call.
            InitializeComponent();
        }
    }
}
