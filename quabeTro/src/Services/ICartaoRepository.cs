/*
 * Async CRUD contract for TAB_CARTOES records fetched by an int code; delete and update return no
 * value.
 */
using quabeTro.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services
{
    public interface ICartaoRepository
    {
        Task<List<TAB_CARTOES>> GetAllCartao();
        Task<TAB_CARTOES> GetCartao(int codigo);
        Task DeleteCartao(TAB_CARTOES cartao);
        Task<TAB_CARTOES> InsertCartao(TAB_CARTOES cartao);
        Task UpdateCartao(TAB_CARTOES cartao);
    }
}
