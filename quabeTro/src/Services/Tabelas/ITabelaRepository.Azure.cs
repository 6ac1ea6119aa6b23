/*
 * Declares the asynchronous create, update, delete and lookup operations on TAB_PRECOS_ESTADIA
 * price tables, plus one that yields the next free table number.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeTro.Models;

namespace quabeTro.Services.Tabelas
{
    public interface ITabelaRepository
    {
       Task<TAB_PRECOS_ESTADIA> InsertTabela(TAB_PRECOS_ESTADIA TABELA);
       Task UpdateTabela(TAB_PRECOS_ESTADIA TABELA);
       Task DeleteTabela(TAB_PRECOS_ESTADIA TABELA);
       Task<TAB_PRECOS_ESTADIA> GetTabela(int NUMERO);
       Task<List<TAB_PRECOS_ESTADIA>> GetTabelaAll();
       Task<int> MaxTabelaId();
    }
}
