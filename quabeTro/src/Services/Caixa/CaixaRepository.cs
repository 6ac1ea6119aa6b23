/*
 * Inserts TAB_CAIXA records and deletes all of them through a DatabaseHelper that each instance
 * builds in its constructor; both calls await the helper and return its result unchanged.
 */
using System;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.Caixa
{
    public class CaixaRepository : ICaixaRepository
    {
        DatabaseHelper _databaseHelper;

        public CaixaRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task<TAB_CAIXA> InsertCaixa(TAB_CAIXA caixa)
        {
            return await _databaseHelper.InsertCaixa(caixa).ConfigureAwait(true);
        }

        public async Task<bool> DeleteAllCaixa()
        {
            return await _databaseHelper.DeleteAllCaixa().ConfigureAwait(true);
        }


    }
}
