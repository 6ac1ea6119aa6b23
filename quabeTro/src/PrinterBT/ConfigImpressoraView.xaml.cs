using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.PrinterBT
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConfigImpressoraView : ContentPage
	{
		public ConfigImpressoraView()
		{
			InitializeComponent();

			// The printer settings form (BaseConfiguraImpressoraView) binds to this view model.
			BindingContext = new ConfigImpressoraViewModel(Navigation);
		}
	}
}
