/*
 * Shows one TAB_PRECOS_ESTADIA record on a compiled XAML page, with a DetalheTabelaViewModel as
 * its binding context.
 */
using quabeTro.Models;
using quabeTro.ViewModels.Tabelas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DetalheTabela30View : ContentPage
  {
    public DetalheTabela30View (TAB_PRECOS_ESTADIA TABELA)
    {
      InitializeComponent ();
      // The view model gets this page's Navigation together with the record, so it uses this
      // page's navigation stack.
      this.BindingContext = new DetalheTabelaViewModel(this.Navigation, TABELA);
    }
  }
}
