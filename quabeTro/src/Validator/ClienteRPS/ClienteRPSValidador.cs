/*
 * Validates a TAB_CLIENTE_RPS record with FluentValidation: NOME, CELULAR and CPF_CNPJ are
 * required, CPF_CNPJ needs at least 14 characters, and EMAIL_CONTATO must look like an email.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator.ClienteRPS
{
    public class ClienteRPSValidador : AbstractValidator<TAB_CLIENTE_RPS>
    {
        public ClienteRPSValidador()
        {
            RuleFor(c => c.NOME).NotEmpty().WithMessage("Nome não pode ser vazio.");
            RuleFor(c => c.CELULAR).NotEmpty().WithMessage("Celular para contato não pode ser vazio.");
            RuleFor(c => c.CPF_CNPJ).NotEmpty().WithMessage("CNPJ não pode ser vazio ou incompleto.");
            RuleFor(c => c.CPF_CNPJ).MinimumLength(14).WithMessage("CNPJ incompleto.");
            // This mode accepts any value with a single @ that is neither its first nor its last
            // character.
            RuleFor(x => x.EMAIL_CONTATO).EmailAddress(FluentValidation.Validators.EmailValidationMode.AspNetCoreCompatible).WithMessage("Email de contato inválido.");

        }
    }
}
