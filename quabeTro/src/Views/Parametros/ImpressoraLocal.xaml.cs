/*
 * Defines a Xamarin.Forms page whose content is loaded entirely from its compiled XAML markup.
 */
namespace quabeTro.Views.Parametros {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ImpressoraLocal : global::Xamarin.Forms.ContentPage {
        
        public ImpressoraLocal() {
            // Builds the controls declared in the XAML; without this call the page shows nothing.
            this.InitializeComponent();
        }
    }
}
