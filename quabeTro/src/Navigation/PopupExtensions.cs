using System.Threading.Tasks;
using quabeTro.Views.CtrlSenha;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace quabeTro.Navigation
{
    public static class PopupExtensions
    {
        /// <summary>
        /// Shows the popup and waits until it is closed.
        /// </summary>
        public static async Task<object> ShowPopupAsync(this INavigation navigation, MONITORFECHACX popup)
        {
            await navigation.PushPopupAsync(popup).ConfigureAwait(true);
            return await popup.Fechado.ConfigureAwait(true);
        }
    }
}
