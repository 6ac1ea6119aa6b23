/*
 * Routes OrendaPay charge submission, refund and status lookup through a HelpersOrendaPay
 * instance, passing the request object or payment ID straight through and returning the helper's
 * result objects.
 */
using quabeTro.Helpers;
using quabeTro.ModelsOrendapay;
using System.Threading.Tasks;

/// <summary>
/// OrendaPay
/// </summary>



namespace quabeTro.Services.OrendaPay
{
    /// <summary>
    /// Has no access modifier, so unlike the public repositories it is internal to its assembly.
    /// </summary>
    class OrendaPayRepository : IOrendaPayRepository
    {
        private HelpersOrendaPay _helpersOrendaPay;
        public OrendaPayRepository()
        {
            _helpersOrendaPay = new HelpersOrendaPay();
        }

        public async Task<RetornoCobranca> ORENDA_EnviaPedido(TAB_COBRANCA_ORENDA value)
        {
            // A plain await resumes on the captured context, the same as ConfigureAwait(true) in
            // the other repositories.
            return await _helpersOrendaPay.ORENDA_EnviaPedido(value);
        }

        public async Task<TAB_RETORNO_ESTORNO> ORENDA_Estornar(string MP_IDPAGAMENTO)
        {
            return await _helpersOrendaPay.ORENDA_Estornar(MP_IDPAGAMENTO);
        }

        public async Task<RetornoCobranca> ORENDA_Consulta(string MP_IDPAGAMENTO)
        {
            return await _helpersOrendaPay.ORENDA_Consulta(MP_IDPAGAMENTO);
        }
    }
}
