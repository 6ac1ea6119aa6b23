/*
 * Wraps TAB_CLIENTE_RPS storage: read, insert, update, delete, default creation and a lookup by
 * CNPJ. Each call goes to a DatabaseHelper owned by the instance and is returned unchanged.
 */
using System;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.ClienteRPS
{
    public class ClienteRPSRepository : IClienteRPSRepository
    {

        DatabaseHelper _databaseHelper;

        public ClienteRPSRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }


        public async Task<bool> DeleteClienteRPS(TAB_CLIENTE_RPS ID)
        {
            return await _databaseHelper.DeleteClienteRPS(ID).ConfigureAwait(true);
        }


        /// <summary>
        /// Takes no key, so the helper, not the caller, decides which single record comes back.
        /// </summary>
        public async Task<TAB_CLIENTE_RPS> GetClienteRPS()
        {
            return await _databaseHelper.GetClienteRPS().ConfigureAwait(true);
        }

        public async Task<TAB_CLIENTE_RPS> InsertClienteRPS(TAB_CLIENTE_RPS cli)
        {
            return await _databaseHelper.InsertClienteRPS(cli).ConfigureAwait(true);
        }

        public async Task<bool> UpdateClienteRPS(TAB_CLIENTE_RPS cli)
        {
            return await _databaseHelper.UpdateClienteRPS(cli).ConfigureAwait(true);
        }

        /// <summary>
        /// The default record comes from the helper; this layer sets no fields itself.
        /// </summary>
        public async Task<TAB_CLIENTE_RPS> CriaPadraoClienteRPS()
        {
            return await _databaseHelper.CriaPadraoClienteRPS().ConfigureAwait(true);
        }

        /// <summary>
        /// Returns the whole TAB_CLIENTE_RPS for the CNPJ, not just an email string.
        /// </summary>
        public async Task<TAB_CLIENTE_RPS> GetEmailClienteRPS(string CNPJ)
        {
            return await _databaseHelper.GetEmailClienteRPS(CNPJ).ConfigureAwait(true);
        }
    }
}
