using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace quabeTro.Utils
{
    /// <summary>
    /// Goes back to the main menu: closes the open modal pages, then pops the pages pushed over
    /// MainPage.
    /// </summary>
    public static class BackToHome
    {
        public static async Task VoltarNome(this INavigation navigation)
        {
            while (navigation.ModalStack.Count > 0)
                await navigation.PopModalAsync().ConfigureAwait(true);
            while (navigation.NavigationStack.Count > 1 && !(navigation.NavigationStack.Last() is MainPage))
                await navigation.PopAsync().ConfigureAwait(true);
        }
    }
}
