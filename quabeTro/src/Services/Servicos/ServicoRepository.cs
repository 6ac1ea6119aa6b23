/*
 * Forwards create, read, update and delete for TAB_SERVICOS records to a DatabaseHelper owned by
 * the repository, with single lookups keyed by the int CODIGO_SERVICO.
 */
using quabeTro.Models;
using quabeTro.Helpers;
using System;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using System.Collections.Generic;

/// <summary>
/// Serviço
/// </summary>



namespace quabeTro.Services.Servicos
{
    public class ServicoRepository : IServicoRepository
    {
        private DatabaseHelper _databaseHelper;
        public ServicoRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        /// <summary>
        /// The argument named SERVICO is the full record rather than its code.
        /// </summary>
        public async Task<bool> DeleteServico(TAB_SERVICOS SERVICO)
        {
            return await _databaseHelper.DeleteServico(SERVICO).ConfigureAwait(true);
        }

        /// <summary>
        /// Returns the helper's list as is, with no filtering or sorting in this layer.
        /// </summary>
        public async Task<List<TAB_SERVICOS>> GetAllServico()
        {
            return await _databaseHelper.GetAllServico().ConfigureAwait(true);
        }

        public async Task<TAB_SERVICOS> GetServico(int CODIGO_SERVICO)
        {
            return await _databaseHelper.GetServico(CODIGO_SERVICO).ConfigureAwait(true);
        }

        public async Task<TAB_SERVICOS> InsertServico(TAB_SERVICOS servico)
        {
            return await _databaseHelper.InsertServico(servico).ConfigureAwait(true);
        }

        /// <summary>
        /// Insert hands back a record while update returns the helper's bool.
        /// </summary>
        public async Task<bool> UpdateServico(TAB_SERVICOS servico)
        {
            return await _databaseHelper.UpdateServico(servico).ConfigureAwait(true);
        }



    }
}
