/*
 * Rule sets for a TAB_MENSALISTAS record and for a TAB_CARROS_MENSALISTAS record; each RuleFor is
 * checked on its own, so one field can collect more than one message.
 */
using FluentValidation;
using quabeTro.Models;
using quabeTro.Utils;
using FluentValidation.Results;

namespace quabeTro.Validator.Mensalista
{
    public class MensalistaValidador : AbstractValidator<TAB_MENSALISTAS>
    {
        public MensalistaValidador()
        {
            RuleFor(c => c.NOME ).NotEmpty().WithMessage("Nome não pode ser vazio.");
            RuleFor(c => c.CELULAR).NotEmpty().WithMessage("Informar um celular/telefone para contato.");
            // A null value skips this length check, but an empty string fails both it and
            // NotEmpty, and a six-digit value fails only here.
            RuleFor(c => c.CELULAR ).MinimumLength(10).WithMessage("Celular de contato está incompleto.");
            RuleFor(c => c.CPF_CNPJ).Must(CPF_CNPJ => Valida.valida_CPF_CNPJ(CPF_CNPJ)).WithMessage("CPF ou CNPJ é invalido");
            RuleFor(c => c.DIAS_TOL_PARA_PAGAR).NotEmpty().WithMessage("Informar dias de tolerância para pagar mensalidade.");
            // A zero here fails both this rule and NotEmpty, which already rejects a number's
            // default value.
            RuleFor(c => c.DIAS_TOL_PARA_PAGAR).NotEqual(0).WithMessage("Pelo menos UM dia de tolerância.");
            RuleFor(c => c.DIA_VENCIMENTO).NotNull().WithMessage("Informar o DIA do vencimento da Mensalidade.");

            RuleFor(c => c.HORA_ENTRADA).NotNull().WithMessage("Informar a HORA de ENTRADA.");
            // Both bounds are allowed, so 0 and 23 pass and 24 fails; a null value is left to the
            // NotNull rule above.
            RuleFor(c => c.HORA_ENTRADA).InclusiveBetween(0,23).WithMessage("Informar a HORA de ENTRADA válido (0h - 23h).");

            RuleFor(c => c.HORA_SAIDA).NotNull().WithMessage("Informar a HORA de SAIDA.");
            RuleFor(c => c.HORA_SAIDA).InclusiveBetween(0, 23).WithMessage("Informar a HORA de SAIDA válido (0h - 23h).");

            RuleFor(c => c.VALOR_MENSALIDADE).NotEqual(decimal.Zero).WithMessage("Informar um valor para a Mensalidade.");
            
            RuleFor(c => c.VAGAS).NotEqual(0).WithMessage("Informar número de vagas.");
        }
    }

    public class CarroMensalistaValidador: AbstractValidator<TAB_CARROS_MENSALISTAS>
    {
        public CarroMensalistaValidador()
        {
            // WithMessage attaches only to Length, the last validator in the chain, so NotNull and
            // NotEmpty report FluentValidation's default texts; Length(7) requires exactly seven
            // characters, so "ABC1234" passes and "ABC-1234" fails.
            RuleFor(x => x.PLACA).NotNull().NotEmpty().Length(7)
                .WithMessage("Placa deve conter 7 letras / números");

            RuleFor(x => x.MARCA).NotNull().NotEmpty()
                .WithMessage("Favor escolher um FABRICANTE");

            RuleFor(x => x.MODELO).NotNull().NotEmpty()
                .WithMessage("Favor escolher um MODELO");
        }
    }
}
