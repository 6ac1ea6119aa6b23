/*
 * Looks up a TAB_CEP record for a CEP string by handing it to a DatabaseHelper that the repository
 * creates for itself; the class is internal.
 */
using System;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.CEP
{
    class CEPRepository : iCEPRepository
    {
        DatabaseHelper _databaseHelper;

        public CEPRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task<TAB_CEP> BuscaCEP(string CEP)
        {
            return await _databaseHelper.BuscaCEP(CEP).ConfigureAwait(true);
        }
    }
}
