/*
 * Contract for a text-input dialog with save and cancel buttons that returns the entered string
 * asynchronously.
 */
using System.Threading.Tasks;

namespace quabeTro.PedeSenha
{
    public interface IInputAlertDialogService
    {
        Task<string> OpenCancellableTextInputAlertDialog(
          string titleText,
          string placeHolderText,
          string saveButtonText,
          string cancelButtonText,
          string validationText);
    }
}
