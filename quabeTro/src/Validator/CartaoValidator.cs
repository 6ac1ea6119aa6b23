/*
 * Declares FluentValidation rules for a card record: the code must be non-empty and non-zero, and
 * the name non-empty, each failure carrying its own message.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator
{
    public class CartaoValidator : AbstractValidator<TAB_CARTOES>
    {
        public CartaoValidator() {
            RuleFor(c => c.COD_CARTAO).NotEmpty().WithMessage("Código não pode ser vazio.");
            RuleFor(c => c.COD_CARTAO).NotEqual(0).WithMessage("Código não pode ser zero.");
            RuleFor(c => c.NOME_CARTAO).NotEmpty().WithMessage("Nome não pode ser vazio.");
        }
    }
}
