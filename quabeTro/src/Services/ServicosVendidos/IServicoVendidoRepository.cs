/*
 * Declares one async insert that yields a TAB_SERVICOS_VENDIDOS record.
 */
using quabeTro.Models;
using System.Threading.Tasks;

namespace quabeTro.Services.ServicosVendidos
{
    public interface IServicoVendidoRepository
    {
        Task<TAB_SERVICOS_VENDIDOS> InsertServicoVendido(TAB_SERVICOS_VENDIDOS servico);
    }
}
