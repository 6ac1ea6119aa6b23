/*
 * Rules FluentValidation checks on a TAB_EVENTOS record, requiring a code, a name and a value.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator.Eventos
{
    public class EventoValidador : AbstractValidator<TAB_EVENTOS>
    {
        public EventoValidador()
        {
            RuleFor(c => c.COD_EVENTO).NotEmpty().WithMessage("Código não pode ser vazio.");
            // NotEmpty on a number already rejects its default, so a zero code reports both this
            // message and the one above.
            RuleFor(c => c.COD_EVENTO).NotEqual(0).WithMessage("Código não pode ser Zero.");
            RuleFor(c => c.NOME_EVENTO).NotEmpty().WithMessage("Nome não pode ser vazio.");
            RuleFor(c => c.VALOR_EVENTO).NotEmpty().WithMessage("Valor não pode ser vazio.");
            RuleFor(c => c.VALOR_EVENTO).NotEqual(decimal.Zero).WithMessage("Valor não pode ser zerado.");
        }


    }
}
