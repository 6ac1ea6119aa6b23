/*
 * Handles TAB_SALAS records and the payment records TAB_MENSAL_SALA_PAGA by forwarding each call
 * to a DatabaseHelper created with the repository.
 */
using quabeTro.Helpers;
using quabeTro.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// Sala
/// </summary>



namespace quabeTro.Services.Salas
{
    public class SalaRepository : ISalaRepository
    {
        private DatabaseHelper _databaseHelper;
        public SalaRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        /// <summary>
        /// Deletion takes the whole record while GetSala takes an int, so a caller needs the loaded
        /// record to delete it.
        /// </summary>
        public async Task<bool> DeleteSala(TAB_SALAS _sala)
        {
            return await _databaseHelper.DeleteSala(_sala).ConfigureAwait(true);
        }

        public async Task<List<TAB_SALAS>> GetAllSala()
        {
            return await _databaseHelper.GetAllSala().ConfigureAwait(true);
        }

        /// <summary>
        /// The int parameter is named _sala like the record in DeleteSala, but here it is the key
        /// passed to the helper.
        /// </summary>
        public async Task<TAB_SALAS> GetSala(int _sala)
        {
            return await _databaseHelper.GetSala(_sala).ConfigureAwait(true);
        }

        public async Task<TAB_SALAS> InsertSala(TAB_SALAS sala)
        {
            return await _databaseHelper.InsertSala(sala).ConfigureAwait(true);
        }

        public async Task<bool> UpdateSala(TAB_SALAS sala)
        {
            return await _databaseHelper.UpdateSala(sala).ConfigureAwait(true);
        }
        /// <summary>
        /// Payment inserts go through the same helper as rooms and return the record the helper
        /// hands back.
        /// </summary>
        public async Task<TAB_MENSAL_SALA_PAGA> InsertMensalSalaPaga(TAB_MENSAL_SALA_PAGA salapaga)
        {
            return await _databaseHelper.InsertMensalSalaPaga(salapaga).ConfigureAwait(true);
        }
    }
}
