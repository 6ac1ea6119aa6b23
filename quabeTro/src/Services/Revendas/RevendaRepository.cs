/*
 * Manages TAB_REVENDA records through a DatabaseHelper, looking them up by name or by CNPJ and
 * returning the helper's bool for include, update and delete.
 */
using quabeTro.Models;
using quabeTro.Helpers;
using System;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using System.Collections.Generic;

/// <summary>
/// Revenda
/// </summary>



namespace quabeTro.Services.Revendas
{
    public class RevendaRepository : IRevendaRepository
    {
        private DatabaseHelper _databaseHelper;
        public RevendaRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        /// <summary>
        /// These awaits omit ConfigureAwait(true), which is already the default, so they resume on
        /// the captured context like the other repositories.
        /// </summary>
        public async Task<bool> IncluirRevenda(TAB_REVENDA revenda)
        {
            return await _databaseHelper.IncluirRevenda(revenda);
        }

        public async Task<List<TAB_REVENDA>> GetAllRevenda()
        {
            return await _databaseHelper.GetAllRevenda();
        }

        /// <summary>
        /// The lookup key is the name string; GetRevendaByCNPJ below gives a second lookup by CNPJ.
        /// </summary>
        public async Task<TAB_REVENDA> GetRevenda(string NOME_REVENDA)
        {
            return await _databaseHelper.GetRevenda(NOME_REVENDA);
        }

        public async Task<bool> UpdateRevenda(TAB_REVENDA revenda)
        {
            return await _databaseHelper.UpdateRevenda(revenda);
        }

        public async Task<bool> DeleteRevenda(TAB_REVENDA revenda)
        {
            return await _databaseHelper.DeleteRevenda(revenda);
        }

        public async Task<TAB_REVENDA> GetRevendaByCNPJ(string CNPJ)
        {
            return await _databaseHelper.GetRevendaByCNPJ(CNPJ);
        }
    }
}
