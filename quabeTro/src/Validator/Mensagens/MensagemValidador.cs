/*
 * Validator for TAB_MSG that declares no rules, so every instance validates without errors.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator.Mensagens
{
    public class MensagemValidador: AbstractValidator<TAB_MSG>
    {
        public MensagemValidador()
        {
        }
    }
}
