/*
 * Declares one asynchronous insert that returns the TAB_RPS record.
 */
using quabeTro.Models;
using System.Threading.Tasks;

namespace quabeTro.Services.RPS
{
    public interface IRPSRepository
    {
        Task<TAB_RPS> InsertRPS(TAB_RPS rps);
    }
}
