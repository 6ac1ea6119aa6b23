/*
 * Declares async create, read, update and delete for TAB_SERVICOS records fetched by integer code;
 * update and delete return a bool success flag.
 */
using quabeTro.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Servicos
{
    public interface IServicoRepository
    {
        Task<TAB_SERVICOS> GetServico(int CODIGO_SERVICO);
        Task<List<TAB_SERVICOS>> GetAllServico();
        Task<bool> DeleteServico(TAB_SERVICOS SERVICO);
        Task<TAB_SERVICOS> InsertServico(TAB_SERVICOS servico);
        Task<bool> UpdateServico(TAB_SERVICOS servico);
    }
}
