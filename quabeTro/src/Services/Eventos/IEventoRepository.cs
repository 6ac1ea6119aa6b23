/*
 * Declares asynchronous CRUD for TAB_EVENTOS: list all, fetch by integer ID, insert, update with a
 * bool result, and delete with no result value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeTro.Models;

namespace quabeTro.Services.Eventos
{
    public interface IEventoRepository
    {
        Task DeleteEvento(TAB_EVENTOS ID);
        Task<List<TAB_EVENTOS>> GetAllEvento();
        Task<TAB_EVENTOS> GetEvento(int ID);
        Task<TAB_EVENTOS> InsertEvento(TAB_EVENTOS evento);
        Task<bool> UpdateEvento(TAB_EVENTOS evento);
    }
}
