/*
 * Declares async create, read, update and delete for TAB_PRECOS_ESTADIA records fetched by an
 * integer TABELA; insert yields a record, while update and delete yield a bool.
 */
using quabeTro.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Tabelas
{
    public interface ITabelaRepository
    {
        Task<TAB_PRECOS_ESTADIA> GetTabela(int TABELA);
        Task<List<TAB_PRECOS_ESTADIA>> GetAllTabela();
        Task<bool> DeleteTabela(TAB_PRECOS_ESTADIA TABELA);
        Task<TAB_PRECOS_ESTADIA> InsertTabela(TAB_PRECOS_ESTADIA tabela);
        Task<bool> UpdateTabela(TAB_PRECOS_ESTADIA tabela);
    }
}
