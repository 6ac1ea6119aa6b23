/*
 * Shows a page bound to a new DetalheTabelaViewModel built from the passed TAB_PRECOS_ESTADIA
 * record and this page's Navigation.
 */
namespace quabeTro.Views.Tabelas {
    using quabeTro.Models;
    using quabeTro.ViewModels.Tabelas;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheTabelaMinView : ContentPage {
        public DetalheTabelaMinView(TAB_PRECOS_ESTADIA TABELA) {
            InitializeComponent();
            BindingContext = new DetalheTabelaViewModel(Navigation, TABELA);
        }
    }
}
