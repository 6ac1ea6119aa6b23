/*
 * Xamarin.Forms content view whose layout is declared in XAML and compiled at build time.
 */
namespace quabeTro.Views.ConectCar
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseClienteCONECTCARView : ContentView
    {
        #region Constructores
        public BaseClienteCONECTCARView()
        {
            // Builds the child elements from the XAML; without it the view renders empty.
            InitializeComponent();
        }

        #endregion
    }
}
