/*
 * Rules FluentValidation checks on a TAB_CONVENIO record; each RuleFor runs on its own, so one
 * field can yield several messages.
 */
using FluentValidation;
using quabeTro.Models;
using quabeTro.Utils;

namespace quabeTro.Validator.Convenios
{
    public class ConvenioValidador : AbstractValidator<TAB_CONVENIO> 
    {
        public ConvenioValidador()
        {
            RuleFor(c => c.NOME).NotEmpty().WithMessage("Nome não pode ser vazio.");
            RuleFor(c => c.TELEFONE).NotEmpty().WithMessage("Telefone de contato não pode ser vazio ou incompleto.");
            // An empty string fails both this rule and NotEmpty, giving two messages, while a
            // nine-character value fails only here.
            RuleFor(c => c.TELEFONE).MinimumLength(10).WithMessage("Celular de contato está incompleto.");
            RuleFor(c => c.CPF_CNPJ).Must(CPF_CNPJ => Valida.valida_CPF_CNPJ(CPF_CNPJ)).WithMessage("CPF ou CNPJ é invalido");
        }
    }
}
