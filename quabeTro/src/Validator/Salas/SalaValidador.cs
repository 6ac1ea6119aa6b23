/*
 * Rules FluentValidation checks on a TAB_SALAS record: room number, name, spaces and monthly fee
 * must be filled, and the document number must pass the shared CPF/CNPJ check in Valida.
 */
using FluentValidation;
using quabeTro.Models;
using quabeTro.Utils;

namespace quabeTro.Validator.Salas
{
    public class SalaValidador : AbstractValidator<TAB_SALAS>
    {
        public SalaValidador()
        {
            RuleFor(c => c.NUMERO_SALA).NotEmpty().WithMessage("Número da sala não pode ser vazio.");
            RuleFor(c => c.NUMERO_SALA).NotEqual(0).WithMessage("Número da sala não pode ser zero.");
            // The result depends only on what Valida.valida_CPF_CNPJ returns for the field value
            // as it stands.
            RuleFor(c => c.CPF_CNPJ).Must(CPF_CNPJ => Valida.valida_CPF_CNPJ(CPF_CNPJ)).WithMessage("CPF ou CNPJ é invalido");
            RuleFor(c => c.NOME_SALA).NotEmpty().WithMessage("Nome da Sala não pode ser vazia.");
            RuleFor(c => c.VAGAS).NotEmpty().WithMessage("Vagas da Sala não pode ser vazia.");
            RuleFor(c => c.VAGAS).NotEqual(0).WithMessage("Informar qte de Vagas da Sala.");
            // Only emptiness is checked, so a negative fee passes.
            RuleFor(c => c.MENSALIDADE_SALA).NotEmpty().WithMessage("Mensalidade da Sala não pode ser vazia.");
        }

        private bool ValidateStringEmpty(string stringValue)
        {
            if (!string.IsNullOrEmpty(stringValue))
            {
                return true;
            }

            return false;
        }
    }
}
