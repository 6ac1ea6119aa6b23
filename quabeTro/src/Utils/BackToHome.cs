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
            // The pages are taken from one snapshot: once the calling page is popped, its own
            // navigation no longer sees the stack.
            var pilha = navigation.NavigationStack.ToList();
            int menu = System.Math.Max(0, pilha.FindLastIndex(p => p is MainPage));
            for (int i = pilha.Count - 2; i > menu; i--)
                navigation.RemovePage(pilha[i]);
            if (pilha.Count - 1 > menu)
                await navigation.PopAsync().ConfigureAwait(true);
        }
    }
}
