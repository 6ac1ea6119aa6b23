/*
 * Declares three asynchronous payment calls: send a TAB_COBRANCA_ORENDA charge, and reverse or
 * query a payment by its MP_IDPAGAMENTO string.
 */
using quabeTro.ModelsOrendapay;
using System.Threading.Tasks;

namespace quabeTro.Services.OrendaPay
{
    public interface IOrendaPayRepository
    {
        Task<RetornoCobranca> ORENDA_EnviaPedido(TAB_COBRANCA_ORENDA value);
        Task<TAB_RETORNO_ESTORNO> ORENDA_Estornar(string MP_IDPAGAMENTO);
        Task<RetornoCobranca> ORENDA_Consulta(string MP_IDPAGAMENTO);
    }
}
