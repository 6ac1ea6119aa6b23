/*
 * Content view code-behind that loads its XAML layout and upper-cases entry text as it changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Fabricante
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseFabricanteView : ContentView
    {
        public BaseFabricanteView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reassigning Text fires this handler again, which then sets the same value and stops;
        /// null text stays null.
        /// </summary>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            (sender as Entry).Text = e.NewTextValue?.ToUpperInvariant();
        }
    }
}
