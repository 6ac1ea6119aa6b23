/*
 * Shows a compiled XAML page whose bindings resolve against a view model holding this page's
 * navigation service.
 */
using quabeTro.ViewModels.Fabricante;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Fabricante
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFabricanteView : ContentPage
	{
		public AddFabricanteView ()
		{
			InitializeComponent ();
			// Set after InitializeComponent, so the controls built from XAML already exist when
			// their bindings attach.
			BindingContext = new AddFabricanteViewModel(Navigation);
		}
	}
}
