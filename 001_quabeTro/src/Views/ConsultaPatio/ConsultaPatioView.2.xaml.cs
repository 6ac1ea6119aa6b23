using quabeTro.ViewModels.ConsultaPatio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.ConsultaPatio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultaPatioView : ContentPage
    {

    }
}
