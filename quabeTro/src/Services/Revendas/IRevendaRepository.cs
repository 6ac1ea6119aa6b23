/*
 * Declares asynchronous storage of TAB_REVENDA records. Records can be listed or looked up by name
 * or by CNPJ, and inserted, updated or deleted, with each write returning a Boolean.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Revendas
{
    public interface IRevendaRepository
    {
        Task<Boolean> IncluirRevenda(TAB_REVENDA revenda);
        Task<List<TAB_REVENDA>> GetAllRevenda();
        Task<TAB_REVENDA> GetRevenda(string NOME_REVENDA);
        Task<Boolean> UpdateRevenda(TAB_REVENDA revenda);
        Task<Boolean> DeleteRevenda(TAB_REVENDA revenda);
        Task<TAB_REVENDA> GetRevendaByCNPJ(string CNPJ);

    }
}
