/*
 * Validates a service record: the code must be non-empty and non-zero, the description non-null
 * and non-empty, and the value non-empty. Each RuleFor runs on its own, so one record can collect
 * several messages.
 */
using FluentValidation;
using quabeTro.Models;

namespace quabeTro.Validator.Servicos
{
    public class ServicoValidador : AbstractValidator<TAB_SERVICOS>
    {
        public ServicoValidador()
        {
            RuleFor(c => c.CODIGO_SERVICO).NotEmpty().WithMessage("Código não pode ser vazio.");
            RuleFor(c => c.CODIGO_SERVICO).NotEqual(0).WithMessage("Código não pode ser zero.");
            RuleFor(c => c.DESCRICAO).NotNull().NotEmpty().WithMessage("Nome do serviço não pode ser vazio.");
            RuleFor(c => c.VALOR_SERVICO).NotEmpty().WithMessage("Valor do serviço não pode ser vazio.");
        }
    }
}
