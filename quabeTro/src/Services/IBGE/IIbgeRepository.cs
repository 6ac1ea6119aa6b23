/*
 * Declares two asynchronous lookups, each taking a TAB_IBGE value and returning a TAB_IBGE.
 */
using quabeTro.Models;
using System.Threading.Tasks;

namespace quabeTro.Services.IBGE
{
    public interface IIbgeRepository
    {
        Task<TAB_IBGE> GetIbge(TAB_IBGE value);
        Task<TAB_IBGE> ProcuraCodigoIbge(TAB_IBGE value);
    }
}
