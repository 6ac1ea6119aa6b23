/*
 * Combines SemParar request calls and local TAB_SEMPARAR storage behind ISemPararRepository,
 * sending both kinds of work to one SemPararHelper. SolicitarAutorizacao, Recebe and Confirma pass
 * request objects and return result types imported from the SemParar class, while GetSemParar,
 * InsertSemParar, UpdateSemParar, DeleteSemParar and CriaPadraoSemParar handle the stored record.
 * Every method awaits the helper and returns its result unchanged.
 */
using quabeTro.Helpers;
using quabeTro.Models;
using static quabeTro.ModelSemParar.SemParar;
using System.Threading.Tasks;

/// <summary>
/// SEM_PARAR
/// </summary>



namespace quabeTro.Services.SemParar
{
    public class SemPararRepository : ISemPararRepository
    {
        /// <summary>
        /// Named _databaseHelper but holds a SemPararHelper, which serves both the request methods
        /// and the stored record.
        /// </summary>
        private SemPararHelper _databaseHelper;
        public SemPararRepository()
        {
            _databaseHelper = new SemPararHelper();
        }

        /// <summary>
        /// The authorization request is built from the TAB_ENTRADA record, passed through
        /// unchanged.
        /// </summary>
        public async Task<SemParar_Retorno_Autorizacao> SolicitarAutorizacao(TAB_ENTRADA _entrada)
        {
            return await _databaseHelper.SolicitarAutorizacao(_entrada).ConfigureAwait(true);
        }

        public async Task<RetornoStatusRecebe> Recebe(TAB_RECEBE_SEMPARAR value)
        {
            return await _databaseHelper.Recebe(value).ConfigureAwait(true);
        }

        public async Task<RetornoConfirma> Confirma(Semparar_Confirmar value)
        {
            return await _databaseHelper.Confirma(value).ConfigureAwait(true);
        }

        /// <summary>
        /// Takes no key and returns one TAB_SEMPARAR record.
        /// </summary>
        public async Task<TAB_SEMPARAR> GetSemParar()
        {
            return await _databaseHelper.GetSemParar().ConfigureAwait(true);
        }

        public async Task<TAB_SEMPARAR> InsertSemParar(TAB_SEMPARAR SemParar)
        {
            return await _databaseHelper.InsertSemParar(SemParar).ConfigureAwait(true);
        }

        public async Task<bool> DeleteSemParar(TAB_SEMPARAR SemParar)
        {
            return await _databaseHelper.DeleteSemParar(SemParar).ConfigureAwait(true);
        }

        public async Task<bool> UpdateSemParar(TAB_SEMPARAR SemParar)
        {
            return await _databaseHelper.UpdateSemParar(SemParar).ConfigureAwait(true);
        }

        public async Task<TAB_SEMPARAR> CriaPadraoSemParar()
        {
            return await _databaseHelper.CriaPadraoSemParar().ConfigureAwait(true);
        }
    }
}
