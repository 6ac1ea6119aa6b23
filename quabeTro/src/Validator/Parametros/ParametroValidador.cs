/*
 * Validator for TAB_PARAMETROS that declares no rules, so any instance validates with no errors.
 */
using FluentValidation;
using FluentValidation.Results;
using quabeTro.Models;

namespace quabeTro.Validator.Parametros
{
    public class ParametroValidador:AbstractValidator<TAB_PARAMETROS>
    {
        public ParametroValidador()
        {
        }
    }
}
