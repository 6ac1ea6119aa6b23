/*
 * Requires a non-null, non-empty master password; WithMessage sets only the NotEmpty message, so
 * NotNull keeps the library's default text.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator.Senhas
{
    public class SenhaValidador : AbstractValidator<TAB_SENHAS>
    {
        public SenhaValidador()
        {
            RuleFor(c => c.SENHA_MESTRE).NotNull().NotEmpty().WithMessage("Senha MESTRE não pode ser vazio.");
        }
    }
}
