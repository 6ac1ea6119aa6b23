/*
 * Forwards TAB_MODELO reads and writes to a DatabaseHelper created in the constructor, returning
 * each result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.Modelo
{
    public class ModeloRepository : IModeloRepository
    {
        DatabaseHelper _databaseHelper;

        public ModeloRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task<bool> DeleteModelo(TAB_MODELO COD)
        {
            return await _databaseHelper.DeleteModelo(COD).ConfigureAwait(true);
        }
        /// <summary>
        /// Passes no filter, unlike DeleteModelo, which is given one TAB_MODELO.
        /// </summary>
        public async Task<bool> DeleteAllModelo()
        {
            return await _databaseHelper.DeleteAllModelo().ConfigureAwait(true);
        }


        public async Task<List<TAB_MODELO>> GetAllModelo()
        {
            return await _databaseHelper.GetAllModelo().ConfigureAwait(true);
        }

        /// <summary>
        /// Filters by a FABR string; MensalistaRepository calls the same helper method.
        /// </summary>
        public async Task<List<TAB_MODELO>> GetAllModelosDoFabricante(string FABR)
        {
            return await _databaseHelper.GetAllModelosDoFabricante(FABR).ConfigureAwait(true);
        }

        /// <summary>
        /// Reports only a bool, so the caller gets no stored TAB_MODELO back.
        /// </summary>
        public async Task<bool> InsertModelo(TAB_MODELO modelo)
        {
            return await _databaseHelper.InsertModelo(modelo).ConfigureAwait(true);
        }

        public async Task<bool> UpdateModelo(TAB_MODELO modelo)
        {
            return await _databaseHelper.UpdateModelo(modelo).ConfigureAwait(true);
        }

        /// <summary>
        /// Takes a whole TAB_MODELO rather than a name string, and the helper decides which of its
        /// fields to match.
        /// </summary>
        public async Task<TAB_MODELO> GetModeloPorNome(TAB_MODELO modelo)
        {
            return await _databaseHelper.GetModeloPorNome(modelo).ConfigureAwait(true);
        }
    }
}
