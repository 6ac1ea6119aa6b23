/*
 * Forwards reads and writes of the TAB_EXTRAS record to a DatabaseHelper created in the
 * constructor.
 */
using System;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.Extras
{
    public class ExtrasRepository : IExtrasRepository
    {

        DatabaseHelper _databaseHelper;

        public ExtrasRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }


        public async Task<bool> DeleteExtra(TAB_EXTRAS ID)
        {
            return await _databaseHelper.DeleteExtra(ID).ConfigureAwait(true);
        }


        /// <summary>
        /// Despite its name, this returns a single TAB_EXTRAS, not a list.
        /// </summary>
        public async Task<TAB_EXTRAS> GetAllExtra()
        {
            return await _databaseHelper.GetAllExtra().ConfigureAwait(true);
        }

        public async Task<TAB_EXTRAS> InsertExtra(TAB_EXTRAS Extra)
        {
            return await _databaseHelper.InsertExtra(Extra).ConfigureAwait(true);
        }

        /// <summary>
        /// Reports success as the helper's bool, while InsertExtra returns a record.
        /// </summary>
        public async Task<bool> UpdateExtra(TAB_EXTRAS Extra)
        {
            return await _databaseHelper.UpdateExtra(Extra).ConfigureAwait(true);
        }

        /// <summary>
        /// The default record is created by the helper; this layer sets no fields itself.
        /// </summary>
        public async Task<TAB_EXTRAS> CriaPadraoExtras()
        {
            return await _databaseHelper.CriaPadraoExtras().ConfigureAwait(true);
        }
    }
}
