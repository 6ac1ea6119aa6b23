/*
 * Forwards TAB_EVENTOS create, read, update and delete calls to a per-instance DatabaseHelper and
 * hands back its results unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.Eventos
{
    public class EventoRepository : IEventoRepository
    {

        DatabaseHelper _databaseHelper;

        public EventoRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }



        /// <summary>
        /// Returns a bare Task with no success flag, unlike UpdateEvento, so only an exception from
        /// the helper signals failure.
        /// </summary>
        public async Task DeleteEvento(TAB_EVENTOS ID)
        {
            await _databaseHelper.DeleteEvento(ID).ConfigureAwait(true);
        }

        public async Task<List<TAB_EVENTOS>> GetAllEvento()
        {
            return await _databaseHelper.GetAllEvento().ConfigureAwait(true);
        }

        /// <summary>
        /// Looks up a record by integer ID, while GetAllEvento returns the whole list.
        /// </summary>
        public async Task<TAB_EVENTOS> GetEvento(int ID)
        {
            return await _databaseHelper.GetEvento(ID).ConfigureAwait(true);
        }
        public async Task<TAB_EVENTOS> InsertEvento(TAB_EVENTOS evento)
        {
            return await _databaseHelper.InsertEvento(evento).ConfigureAwait(true);
        }

        public async Task<bool> UpdateEvento(TAB_EVENTOS evento)
        {
            return await _databaseHelper.UpdateEvento(evento).ConfigureAwait(true);
        }


    }
}
