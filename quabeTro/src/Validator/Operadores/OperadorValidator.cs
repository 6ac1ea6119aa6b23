/*
 * Rules FluentValidation checks on a TAB_OPERADORES record, requiring a nonzero code, a name and a
 * password.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator.Operadores
{
    public class OperadorValidator : AbstractValidator<TAB_OPERADORES>
    {
        public OperadorValidator()
        {
            RuleFor(c => c.CODIGO_OPERADOR).NotEmpty().WithMessage("Código não deve ser vazio.");
            // Zero already fails NotEmpty, so it reports both messages, while a negative code
            // passes both rules.
            RuleFor(c => c.CODIGO_OPERADOR).NotEqual(0).WithMessage("Código deve ser maior que Zero.");
            
            RuleFor(c => c.NOME_OPERADOR).NotEmpty().WithMessage("Nome não pode ser vazio.");
            RuleFor(c => c.SENHA_OPERADOR).NotEmpty().WithMessage("Senha não pode ser vazia.");
        }
        
    }
}
