/*
 * A popup page with a message and an OK button; awaiting Fechado lets a caller wait until the
 * popup has closed.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace quabeTro.Views.CtrlSenha
{
    /// <summary>
    /// Reminder that the till of a shift is still open; it stays until the operator taps OK.
    /// </summary>
    public class MONITORFECHACX : PopupPage
    {
        /// <summary>
        /// Completed by the OK button. TrySetResult means a further tap does not throw.
        /// </summary>
        private readonly TaskCompletionSource<object> fechado = new TaskCompletionSource<object>();

        public Task<object> Fechado => fechado.Task;

        public MONITORFECHACX(string aviso)
        {
            var ok = new Button { Text = "OK" };
            ok.Clicked += async (s, e) =>
            {
                // The popup is removed before the task completes, so code awaiting Fechado resumes
                // with the popup already gone.
                await PopupNavigation.Instance.RemovePageAsync(this);
                fechado.TrySetResult(true);
            };
            Content = new StackLayout
            {
                Padding = 20,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                Children = { new Label { Text = aviso, FontAttributes = FontAttributes.Bold }, ok }
            };
        }
    }
}
