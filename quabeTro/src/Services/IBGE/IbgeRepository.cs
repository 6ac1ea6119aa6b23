/*
 * Forwards two TAB_IBGE lookups to a DatabaseHelper; each takes and returns a TAB_IBGE.
 */
using System;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.IBGE
{
    public class IbgeRepository : IIbgeRepository
    {
        DatabaseHelper _databaseHelper;

        public IbgeRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task<TAB_IBGE> GetIbge(TAB_IBGE value)
        {
            // A plain await with no ConfigureAwait call resumes on the captured context, just as
            // ConfigureAwait(true) does elsewhere.
            return await _databaseHelper.GetIbge(value);
        }

        public async Task<TAB_IBGE> ProcuraCodigoIbge(TAB_IBGE value)
        {
            return await _databaseHelper.ProcuraCodigoIbge(value);
        }

    }
}
