/*
 * Inherits every bindable property of BaseCarrosSalaViewModel and adds no members or setup of its
 * own.
 */
using Acr.UserDialogs;
using quabeTro.Models;
using Xamarin.Forms;

namespace quabeTro.ViewModels.CarrosSala
{
    public class AddCarrosSalaViewModel : BaseCarrosSalaViewModel
    {
        public AddCarrosSalaViewModel()
        {
        }
    }
}
