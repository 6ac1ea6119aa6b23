using System.Threading.Tasks;
using Xamarin.Forms;

namespace quabeTro.PedeSenha
{
    /// <summary>
    /// Asks for a text through the app's prompt. Cancel gives null; an empty answer shows the
    /// validation text and asks again.
    /// </summary>
    public class InputAlertDialogService : IInputAlertDialogService
    {
        public async Task<string> OpenCancellableTextInputAlertDialog(
          string titleText,
          string placeHolderText,
          string saveButtonText,
          string cancelButtonText,
          string validationText)
        {
            while (true)
            {
                string texto = await Application.Current.MainPage.DisplayPromptAsync(titleText, null, saveButtonText, cancelButtonText, placeHolderText).ConfigureAwait(true);
                if (texto == null)
                    return null;
                if (!string.IsNullOrWhiteSpace(texto))
                    return texto;
                await Application.Current.MainPage.DisplayAlert("Atenção", validationText, "OK").ConfigureAwait(true);
            }
        }
    }
}
