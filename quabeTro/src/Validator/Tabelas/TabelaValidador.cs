/*
 * Validates a stay price table: the table number and the period length in minutes must each be
 * non-empty and non-zero, and the name non-empty. Every broken rule adds its own message to the
 * result.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator.Tabelas
{
    public class TabelaValidador : AbstractValidator<TAB_PRECOS_ESTADIA>
    {
        public TabelaValidador()
        {
            RuleFor(c => c.TABELA).NotEmpty().WithMessage("TABELA não pode ser vazio.");
            RuleFor(c => c.TABELA).NotEqual(0).WithMessage("TABELA não pode ser zero.");
            RuleFor(c => c.NOME_TABELA).NotEmpty().WithMessage("Nome da Tabela não pode ser vazio.");
            RuleFor(c => c.TEMPO_EM_MINUTOS).NotEmpty().WithMessage("Tempo do período não pode ser vazio.");
            RuleFor(c => c.TEMPO_EM_MINUTOS).NotEqual(0).WithMessage("Tempo do período não pode ser zero.");
        }
    }
}
