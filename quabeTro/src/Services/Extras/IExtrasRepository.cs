/*
 * Declares asynchronous storage of a single TAB_EXTRAS record. GetAllExtra returns one record
 * rather than a list, alongside insert, update, delete and creation of a default.
 */
using quabeTro.Models;
using System;
using System.Threading.Tasks;

namespace quabeTro.Services.Extras
{
    public interface IExtrasRepository
    {
        Task<Boolean> DeleteExtra(TAB_EXTRAS ID);
        Task<TAB_EXTRAS> GetAllExtra();
        Task<TAB_EXTRAS> InsertExtra(TAB_EXTRAS parametro);
        Task<Boolean> UpdateExtra(TAB_EXTRAS parametro);
        Task<TAB_EXTRAS> CriaPadraoExtras();
    }
}
