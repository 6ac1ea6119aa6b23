/*
 * Declares a Xamarin.Forms content page whose XAML layout is compiled at build time.
 */
namespace quabeTro.PrinterBT
{
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class PrintPage : global::Xamarin.Forms.ContentPage
	{
		public PrintPage ()
		{
			// Builds the page's XAML-defined elements; named elements stay null until it runs.
			this.InitializeComponent ();
		}
	}
}
