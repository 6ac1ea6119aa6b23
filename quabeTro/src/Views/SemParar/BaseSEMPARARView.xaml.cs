/*
 * Reusable Xamarin.Forms content view whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.SemParar
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BaseSEMPARARView : ContentView
	{
		public BaseSEMPARARView()
		{
			// Builds the XAML-declared elements; they don't exist until this call returns.
			InitializeComponent();
		}
    }
}
