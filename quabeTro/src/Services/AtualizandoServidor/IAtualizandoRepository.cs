/*
 * Async contract for reading update state, prices for an application name, version data and a
 * local time value.
 */
using quabeTro.Models;
using quabeTro.ModelsRelatorios;
using System;
using System.Threading.Tasks;

namespace quabeTro.Services.AtualizandoServidor
{
    public interface IAtualizandoRepository
    {
        Task<TAB_ATUALIZAR> Get_Atualizando();
        Task<TAB_PRECOS> GetPrecos(string APLICATIVO);
        Task<TAB_VERSOES> GetVersoes();
        Task<DateTime> PegaHoraLocal();
    }
}
