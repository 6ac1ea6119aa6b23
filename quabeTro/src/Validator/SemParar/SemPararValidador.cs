/*
 * Rules FluentValidation checks on a TAB_SEMPARAR record, requiring the establishment code, hash
 * and API key to be filled.
 */
using FluentValidation;
using static quabeTro.ModelSemParar.SemParar;
using quabeTro.Models;

namespace quabeTro.Validator.SemParar
{
    public class SemPararValidador : AbstractValidator<TAB_SEMPARAR>
    {
        public SemPararValidador()
        {
            // NotEmpty rejects null and a type's default value, and for strings it also rejects
            // empty or whitespace-only text.
            RuleFor(c => c.CodigoEstabelecimento).NotEmpty().WithMessage("Código do Estabelecimento não pode ser vazio.");
            RuleFor(c => c.Hash).NotEmpty().WithMessage("Hash não pode ser vazio.");
            RuleFor(c => c.x_api_key).NotEmpty().WithMessage("x-api-key não pode ser vazio.");
        }
    }
}
