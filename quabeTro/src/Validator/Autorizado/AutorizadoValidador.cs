/*
 * Declares the FluentValidation rules for a TAB_AUTORIZADO record: NOME_LOJA, CPF_CNPJ,
 * NUMERO_LOJA and SOLICITADO_POR must not be empty, and each failure carries its own Portuguese
 * message.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator.Autorizado
{
    public class AutorizadoValidador : AbstractValidator<TAB_AUTORIZADO>
    {
        public AutorizadoValidador()
        {
            RuleFor(c => c.NOME_LOJA).NotEmpty().WithMessage("Nome deste Estacionamento não pode ser vazio.");
            RuleFor(c => c.CPF_CNPJ).NotEmpty().WithMessage("CNPJ não pode ser vazio ou incompleto.");
            // This is a rule separate from the empty check, so a value that is present but shorter
            // than 14 characters still gets the "incomplete" message.
            RuleFor(c => c.CPF_CNPJ).MinimumLength(14).WithMessage("CNPJ incompleto.");
            RuleFor(c => c.NUMERO_LOJA).NotEmpty().WithMessage("NUMERO da LOJA não pode ser vazio. Informe '1' se for único");
            RuleFor(c => c.SOLICITADO_POR).NotEmpty().WithMessage("Nome de quem está cadastrando este Estacionamento não pode ser vazio.");

        }
    }
}
