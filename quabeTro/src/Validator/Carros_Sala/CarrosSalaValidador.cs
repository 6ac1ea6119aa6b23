/*
 * Rejects a TAB_CARROS_SALA record whose NUMERO_SALA or PLACA is empty, giving one Portuguese
 * message per failed property through FluentValidation.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator.Carros_Sala
{
    public class CarrosSalaValidador : AbstractValidator<TAB_CARROS_SALA>
    {
        public CarrosSalaValidador()
        {
            RuleFor(c => c.NUMERO_SALA).NotEmpty().WithMessage("Número da sala não pode ser vazio.");
            RuleFor(c => c.PLACA).NotEmpty().WithMessage("Placa na Sala não pode ser vazio.");

        }
    }
}
