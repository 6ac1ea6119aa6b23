/*
 * Forwards TAB_FABRICANTES reads and writes, plus ApiGetFabricanteModelo, to a DatabaseHelper that
 * the instance creates. Every method returns the helper's result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.Fabricante
{
    public class FabricanteRepository : IFabricanteRepository
    {
        DatabaseHelper _databaseHelper;

        public FabricanteRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task<bool> DeleteFabricante(TAB_FABRICANTES COD)
        {
            return await _databaseHelper.DeleteFabricante(COD).ConfigureAwait(true);
        }
        public async Task<bool> DeleteAllFabricante()
        {
            return await _databaseHelper.DeleteAllFabricante().ConfigureAwait(true);
        }


        public async Task<List<TAB_FABRICANTES>> GetAllFabricante()
        {
            return await _databaseHelper.GetAllFabricante().ConfigureAwait(true);
        }

        /// <summary>
        /// Returns a bool rather than a record, so callers learn only whether the helper reports a
        /// match for NOME.
        /// </summary>
        public async Task<bool> GetFabricantePorNome(string NOME)
        {
            return await _databaseHelper.GetFabricantePorNome(NOME).ConfigureAwait(true);
        }

        /// <summary>
        /// The insert reports a bool here, unlike inserts in the other repositories that return the
        /// stored record.
        /// </summary>
        public async Task<bool> InsertFabricante(TAB_FABRICANTES fabricante)
        {
            return await _databaseHelper.InsertFabricante(fabricante).ConfigureAwait(true);
        }

        public async Task<bool> UpdateFabricante(TAB_FABRICANTES fabricante)
        {
            return await _databaseHelper.UpdateFabricante(fabricante).ConfigureAwait(true);
        }

        /// <summary>
        /// Takes no arguments and yields only the helper's bool; any data it fetches is not
        /// returned through this method.
        /// </summary>
        public async Task<bool> ApiGetFabricanteModelo()
        {
            return await _databaseHelper.ApiGetFabricanteModelo().ConfigureAwait(true);
        }

    }
}
