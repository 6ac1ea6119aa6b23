/*
 * Page that loads its compiled XAML, then binds to a view model built from the page's navigation
 * and the given TAB_PRECOS_ESTADIA.
 */
using quabeTro.Models;
using quabeTro.ViewModels.Tabelas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheTabelaView : ContentPage
    {
        public DetalheTabelaView(TAB_PRECOS_ESTADIA TABELA)
        {
            InitializeComponent();

            // Assigned after InitializeComponent, so the XAML bindings resolve against this view
            // model.
            BindingContext = new DetalheTabelaViewModel(Navigation, TABELA);
        }
    }

}
