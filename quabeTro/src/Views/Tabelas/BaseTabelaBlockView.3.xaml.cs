/*
 * Code-behind for a Xamarin.Forms ContentView whose layout comes from build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BaseTabelaBlockView : ContentView
	{
		public BaseTabelaBlockView()
		{
			// Builds the XAML layout, so named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
