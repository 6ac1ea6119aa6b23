/*
 * Declares asynchronous storage of TAB_SALAS records, fetched by an integer key, with a Boolean
 * update and delete. It also inserts a TAB_MENSAL_SALA_PAGA payment record.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Salas
{
    public interface ISalaRepository
    {
        Task<Boolean> DeleteSala(TAB_SALAS _sala);
        Task<List<TAB_SALAS>> GetAllSala();
        Task<TAB_SALAS> GetSala(int _sala);
        Task<TAB_SALAS> InsertSala(TAB_SALAS sala);
        Task<Boolean> UpdateSala(TAB_SALAS sala);
        Task<TAB_MENSAL_SALA_PAGA> InsertMensalSalaPaga(TAB_MENSAL_SALA_PAGA salapaga);
    }
}
