/*
 * Wraps a generic web service client to read, save and fetch a time value for TAB_AUTORIZADO
 * records, all against one base address plus a trailing slash.
 */
using quabeTro.Models;
using System;
using System.Threading.Tasks;

namespace quabeTro.Services.Autorizado
{
    public class AutorizadoRepository : IAutorizadoRepository
    {

        private const string Url = "http://203.0.113.10:90/quabetro/api/Autorizado";
        /// <summary>
        /// Each repository instance builds its own client.
        /// </summary>
        private readonly IWebService<TAB_AUTORIZADO> webService = new WebService<TAB_AUTORIZADO>();

        public async Task<TAB_AUTORIZADO> GetAutorizado(string serial, bool paTag)
        {
            // Serial "A1" with paTag true yields the argument "['A1', 1]".
            return await webService.GetAll($"{Url}/", $"['{serial}', {(paTag ? 1 : 0)}]");
        }

        public async Task AtualizarAutorizado(TAB_AUTORIZADO item)
        {
            int codigo = await webService.Save($"{Url}/", item);
        }

        public async Task<DateTime> PegaHoraLocal()
        {
            return await webService.GetHoraLocal($"{Url}/", "0");
        }

    }
}
