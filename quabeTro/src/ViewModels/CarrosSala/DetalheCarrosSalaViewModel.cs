/*
 * Derives from BaseCarrosSalaViewModel with an empty constructor, so it exposes only the inherited
 * properties and leaves _carrossala unset.
 */
using Acr.UserDialogs;
using FluentValidation;
using quabeTro.Models;
using quabeTro.Services;
using Xamarin.Forms;

namespace quabeTro.ViewModels.CarrosSala
{
    public class DetalheCarrosSalaViewModel : BaseCarrosSalaViewModel
    {
        public DetalheCarrosSalaViewModel()
        {
        }
    }
}
