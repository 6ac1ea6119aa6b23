/*
 * Records sold services as TAB_SERVICOS_VENDIDOS rows through a DatabaseHelper; insert is the only
 * operation and returns the helper's result.
 */
using quabeTro.Models;
using quabeTro.Helpers;
using System;
using System.Threading.Tasks;
using Plugin.DeviceInfo;

/// <summary>
/// Serviço Vendido
/// </summary>



namespace quabeTro.Services.ServicosVendidos
{
    public class ServicoVendidoRepository : IServicoVendidoRepository
    {
        /// <summary>
        /// Set in the constructor and never reassigned, so it is not null once construction
        /// succeeds.
        /// </summary>
        private DatabaseHelper _databaseHelper;
        public ServicoVendidoRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task<TAB_SERVICOS_VENDIDOS> InsertServicoVendido(TAB_SERVICOS_VENDIDOS servico)
        {
            return await _databaseHelper.InsertServicoVendido(servico).ConfigureAwait(true);
        }
    }
}
