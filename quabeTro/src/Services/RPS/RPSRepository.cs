/*
 * Stores TAB_RPS records through a DatabaseHelper it creates; insert is the only operation, and it
 * returns the helper's result.
 */
using quabeTro.Models;
using quabeTro.Helpers;
using System;
using System.Threading.Tasks;
using Plugin.DeviceInfo;

/// <summary>
/// RPS
/// </summary>



namespace quabeTro.Services.RPS
{
    public class RPSRepository : IRPSRepository
    {
        private DatabaseHelper _databaseHelper;
        public RPSRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task<TAB_RPS> InsertRPS(TAB_RPS rps)
        {
            return await _databaseHelper.InsertRPS(rps).ConfigureAwait(true);
        }
    }
}
