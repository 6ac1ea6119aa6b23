/*
 * Reads and maintains TAB_SEQUENCIAL records through a DatabaseHelper; like the parameter and
 * password repositories, it returns a single record from GetAllSequencial and can create a default
 * through CriaPadraoSequencial.
 */
using quabeTro.Models;
using quabeTro.Helpers;
using System;
using System.Threading.Tasks;
using Plugin.DeviceInfo;

/// <summary>
/// Sequencial
/// </summary>



namespace quabeTro.Services.Sequencial
{
    public class SequencialRepository : ISequencialRepository
    {
        private DatabaseHelper _databaseHelper;
        public SequencialRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        /// <summary>
        /// One record comes back rather than a list.
        /// </summary>
        public async Task<TAB_SEQUENCIAL> GetAllSequencial()
        {
            return await _databaseHelper.GetAllSequencial().ConfigureAwait(true);
        }

        public async Task<TAB_SEQUENCIAL> InsertSequencial(TAB_SEQUENCIAL Sequencial)
        {
            return await _databaseHelper.InsertSequencial(Sequencial).ConfigureAwait(true);
        }

        /// <summary>
        /// Reports the helper's bool; no check that a record exists is made here.
        /// </summary>
        public async Task<bool> UpdateSequencial(TAB_SEQUENCIAL Sequencial)
        {
            return await _databaseHelper.UpdateSequencial(Sequencial).ConfigureAwait(true);
        }

        public async Task<TAB_SEQUENCIAL> CriaPadraoSequencial()
        {
            return await _databaseHelper.CriaPadraoSequencial().ConfigureAwait(true);
        }

       

       }
}
