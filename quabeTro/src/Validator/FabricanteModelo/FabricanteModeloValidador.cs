/*
 * Two FluentValidation rule sets for the manufacturer and model tables; each needs a non-empty
 * name, and manufacturers also need a nonzero display order.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator.FabricanteModelo
{
    public class FabricanteValidador : AbstractValidator<TAB_FABRICANTES>
    {
        public FabricanteValidador()
        {
            RuleFor(c => c.NOME_FABRICANTE).NotEmpty().WithMessage("Nome não pode ser vazio.");
            // Only zero is rejected here, so negative orders pass.
            RuleFor(c => c.ORDEM_MOSTRAR).NotEqual(0).WithMessage("Ordem de mostrar não pode ser Zero.");
        }
    }


    public class ModeloValidador : AbstractValidator<TAB_MODELO>
    {
        public ModeloValidador()
        {
            RuleFor(c => c.MODELO).NotEmpty().WithMessage("Nome não pode ser vazio.");
        }
    }
}
