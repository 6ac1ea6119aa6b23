/*
 * Gives callers of IOcorrenciaRepository lookup, insert, update and bulk delete for
 * TAB_OCORRENCIAS records by delegating every call to a DatabaseHelper it constructs.
 */
using quabeTro.Helpers;
using quabeTro.Models;
using System.Threading.Tasks;

/// <summary>
/// Tabela de Ocorrência
/// </summary>



namespace quabeTro.Services.Ocorrencia
{
    public class OcorrenciaRepository : IOcorrenciaRepository
    {
        private DatabaseHelper _databaseHelper;
        public OcorrenciaRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        /// <summary>
        /// Lookup takes a whole TAB_OCORRENCIAS rather than a key; which of its fields select the
        /// row is decided by the helper.
        /// </summary>
        public async Task<TAB_OCORRENCIAS> GetOcorrencia(TAB_OCORRENCIAS ocorrencia)
        {
            return await _databaseHelper.GetOcorrencia(ocorrencia).ConfigureAwait(true);
        }

        public async Task<TAB_OCORRENCIAS> InsertOcorrencia(TAB_OCORRENCIAS ocorrencia)
        {
            return await _databaseHelper.InsertOcorrencia(ocorrencia).ConfigureAwait(true);
        }

        public async Task<TAB_OCORRENCIAS> UpdateOcorrencia(TAB_OCORRENCIAS ocorrencia)
        {
            return await _databaseHelper.UpdateOcorrencia(ocorrencia).ConfigureAwait(true);
        }

        /// <summary>
        /// Removes all occurrence records in one call and returns the helper's bool unchanged.
        /// </summary>
        public async Task<bool> DeleteAllOcorrencia()
        {
            return await _databaseHelper.DeleteAllOcorrencia().ConfigureAwait(true);
        }




    }
}
