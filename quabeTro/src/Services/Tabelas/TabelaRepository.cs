/*
 * Exposes TAB_PRECOS_ESTADIA price tables through ITabelaRepository, forwarding list, lookup,
 * insert, update and delete to a DatabaseHelper created by the repository.
 */
using quabeTro.Models;
using quabeTro.Helpers;
using System;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using System.Collections.Generic;

/// <summary>
/// Tabela
/// </summary>



namespace quabeTro.Services.Tabelas
{
    public class TabelaRepository : ITabelaRepository
    {
        private DatabaseHelper _databaseHelper;
        public TabelaRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        /// <summary>
        /// The TABELA parameter here is a whole record, while in GetTabela the same name is the int
        /// key.
        /// </summary>
        public async Task<bool> DeleteTabela(TAB_PRECOS_ESTADIA TABELA)
        {
            return await _databaseHelper.DeleteTabela(TABELA).ConfigureAwait(true);
        }

        public async Task<List<TAB_PRECOS_ESTADIA>> GetAllTabela()
        {
            return await _databaseHelper.GetAllTabela().ConfigureAwait(true);
        }

        /// <summary>
        /// Passes the int key to the helper; what comes back for an unknown key is left to the
        /// helper.
        /// </summary>
        public async Task<TAB_PRECOS_ESTADIA> GetTabela(int TABELA)
        {
            return await _databaseHelper.GetTabela(TABELA).ConfigureAwait(true);
        }

        public async Task<TAB_PRECOS_ESTADIA> InsertTabela(TAB_PRECOS_ESTADIA tabela)
        {
            return await _databaseHelper.InsertTabela(tabela).ConfigureAwait(true);
        }

        public async Task<bool> UpdateTabela(TAB_PRECOS_ESTADIA tabela)
        {
            return await _databaseHelper.UpdateTabela(tabela).ConfigureAwait(true);
        }
    }
}
