/*
 * Exposes asynchronous access to authorized devices, branches, logins and authorized CNPJ entries,
 * plus the local time. Each method passes its arguments straight to a DatabaseHelper and returns
 * that helper's result without changing it. The repository adds no validation, caching or state of
 * its own beyond that helper. A null or missing record therefore behaves exactly as the helper
 * method being called handles it.
 */
using quabeTro.Helpers;
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Autorizado
{
    public class AutorizadoRepository : IAutorizadoRepository
    {
        private DatabaseHelper _databaseHelper;

        /// <summary>
        /// Each repository instance builds its own DatabaseHelper, so separate instances do not
        /// share one helper object.
        /// </summary>
        public AutorizadoRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task<List<TAB_AUTORIZADO>> GetFiliais(string CNPJ)
        {
            // ConfigureAwait(true) resumes on the captured context. This is the same as the plain
            // awaits used from UpdateMensagemLordafenAutorizado onward, so both styles behave
            // alike.
            return await _databaseHelper.GetFiliais(CNPJ).ConfigureAwait(true);
        }

        public async Task<Boolean> DeleteAutorizado(TAB_AUTORIZADO autorizado)
        {
            return await _databaseHelper.DeleteAutorizado(autorizado).ConfigureAwait(true);
        }

        /// <summary>
        /// ATIVADO is forwarded unchanged with the serial, so the lookup can be narrowed by
        /// activation state as well as by device serial.
        /// </summary>
        public async Task<TAB_AUTORIZADO> GetAutorizado(string SERIAL_APARELHO, Boolean ATIVADO)
        {
            return await _databaseHelper.GetAutorizado(SERIAL_APARELHO, ATIVADO).ConfigureAwait(true);
        }

        public async Task<TAB_AUTORIZADO> InsertAutorizado(TAB_AUTORIZADO autorizado)
        {
            return await _databaseHelper.InsertAutorizado(autorizado).ConfigureAwait(true);
        }

        public async Task<TAB_AUTORIZADO> UpdateAutorizado(TAB_AUTORIZADO autorizado)
        {
            return await _databaseHelper.UpdateAutorizado(autorizado).ConfigureAwait(true);
        }

        /// <summary>
        /// DeleteAutorizado above and this method are separate helper calls with different return
        /// types: a success flag there, and a record here.
        /// </summary>
        public async Task<TAB_AUTORIZADO> ExcluirAutorizado(TAB_AUTORIZADO autorizado)
        {
            return await _databaseHelper.ExcluirAutorizado(autorizado).ConfigureAwait(true);
        }

        public async Task<List<TAB_AUTORIZADO>> GetClientesRevenda()
        {
            return await _databaseHelper.GetClientesRevenda().ConfigureAwait(true);
        }

        public async Task<TAB_AUTORIZADO> UpdateMensagemLordafenAutorizado(TAB_AUTORIZADO autorizado)
        {
            return await _databaseHelper.UpdateMensagemLordafenAutorizado(autorizado);
        }

        /// <summary>
        /// This helper call is the same one used by AtualizandoRepository.PegaHoraLocal.
        /// </summary>
        public async Task<DateTime> PegaHoraLocal()
        {
            return await _databaseHelper.PegaHoraLocal();
        }

        public async Task<TAB_LOGIN> LoginExiste(TAB_LOGIN login)
        {
            return await _databaseHelper.LoginExiste(login);
        }

        public async Task<TAB_LOGIN> InsertLogin(TAB_LOGIN login)
        {
            return await _databaseHelper.InsertLogin(login);
        }

        public async Task<bool> UpdateLogin(TAB_LOGIN login)
        {
            return await _databaseHelper.UpdateLogin(login);
        }

        public async Task<bool> ExisteCnpjAutorizados(TAB_CNPJ_AUTORIZADOS value)
        {
            return await _databaseHelper.ExisteCnpjAutorizados(value);
        }

        public async Task<TAB_CNPJ_AUTORIZADOS> InsertCnpjAutorizados(TAB_CNPJ_AUTORIZADOS value)
        {
            return await _databaseHelper.InsertCnpjAutorizados(value);
        }
    }
}
