/*
 * Content view whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Senhas
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BaseSenhaView : ContentView
	{
		public BaseSenhaView()
		{
			// Builds the XAML-declared child elements into this view.
			InitializeComponent();
		}
	}
}
