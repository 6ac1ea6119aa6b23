/*
 * Shows one service record: builds the XAML-defined page, then binds it to a view model created
 * from this page's navigation and that record.
 */
using quabeTro.Models;
using quabeTro.ViewModels.Servicos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Servicos
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetalheServicoView : ContentPage
	{
		public DetalheServicoView (TAB_SERVICOS SERV)
		{
			InitializeComponent ();

            BindingContext = new DetalheServicoViewModel(Navigation, SERV);
		}
	}
}
