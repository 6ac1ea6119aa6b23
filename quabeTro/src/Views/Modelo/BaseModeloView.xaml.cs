/*
 * Code-behind for a XAML content view that loads its compiled layout and uppercases entry text as
 * it changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Modelo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseModeloView : ContentView
    {
        public BaseModeloView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses invariant casing so results don't depend on device culture; null new text stays
        /// null.
        /// </summary>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            (sender as Entry).Text = e.NewTextValue?.ToUpperInvariant();
        }
    }
}
