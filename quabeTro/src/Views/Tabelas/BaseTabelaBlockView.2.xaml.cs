/*
 * Code-behind for a XAML-compiled content view; construction just loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BaseTabelaBlockView : ContentView
	{
		public BaseTabelaBlockView ()
		{
			// Builds the child controls declared in the XAML.
			InitializeComponent ();
		}
	}
}
