/*
 * Requires the USUARIO, SENHA and CODIGOCONVENIADO fields of a TAB_CONECTCAR record to be
 * non-empty, and reports a separate Portuguese message for each one that fails.
 */
using FluentValidation;
using quabeTro.ModelConectCar;

namespace quabeTro.Validator.ConectCar
{
    public class ConectCarValidador : AbstractValidator<TAB_CONECTCAR>
    {
        public ConectCarValidador()
        {
            RuleFor(c => c.USUARIO).NotEmpty().WithMessage("Nome do Usuário não pode ser vazio.");
            RuleFor(c => c.SENHA).NotEmpty().WithMessage("SENHA não pode ser vazio.");
            RuleFor(c => c.CODIGOCONVENIADO).NotEmpty().WithMessage("Código do Conveniado não pode ser vazio.");

        }
    }
}
