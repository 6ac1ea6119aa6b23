/*
 * Binds the page to an EmiteRPSViewModel built with the page's Navigation; the page holds no other
 * logic.
 */
using quabeTro.ViewModels.RPS;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.RPS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmiteRPSView : ContentPage
    {
        public EmiteRPSView()
        {
            InitializeComponent();
            BindingContext = new EmiteRPSViewModel(Navigation);
        }
    }
}
