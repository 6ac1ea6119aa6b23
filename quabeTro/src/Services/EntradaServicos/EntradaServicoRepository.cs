/*
 * Forwards reads, inserts and deletes of TAB_ENTRADA_SERVICOS rows to a DatabaseHelper that the
 * instance creates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.EntradaServicos
{
    public class EntradaServicoRepository : IEntradaServicoRepository
    {
        DatabaseHelper _databaseHelper;

        public EntradaServicoRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }


        /// <summary>
        /// Returns a list, so one entry ID can match several service rows.
        /// </summary>
        public async Task<List<TAB_ENTRADA_SERVICOS>> GetEntradaServico(string ID_ENTRADA)
        {
            return await _databaseHelper.GetEntradaServico(ID_ENTRADA).ConfigureAwait(true);
        }


        public async Task<TAB_ENTRADA_SERVICOS> InsertEntradaServico(TAB_ENTRADA_SERVICOS entrada_servico)
        {
            return await _databaseHelper.InsertEntradaServico(entrada_servico).ConfigureAwait(true);
        }

        /// <summary>
        /// Deletes one row given as an entity, whereas DeleteAllServicoVendido below takes no
        /// argument and passes no filter.
        /// </summary>
        public async Task<bool> DeleteEntradaServico(TAB_ENTRADA_SERVICOS serv)
        {
            return await _databaseHelper.DeleteEntradaServico(serv).ConfigureAwait(true);
        }

        public async Task<bool> DeleteAllServicoVendido()
        {
            return await _databaseHelper.DeleteAllServicoVendido().ConfigureAwait(true);
        }
    }
}
