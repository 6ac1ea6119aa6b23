using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTabelaView30 : ContentView
    {
    }
}
