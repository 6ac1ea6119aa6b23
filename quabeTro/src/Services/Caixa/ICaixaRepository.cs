/*
 * Declares an asynchronous insert of a TAB_CAIXA row and a bulk delete whose success comes back as
 * a bool.
 */
using quabeTro.Models;
using System.Threading.Tasks;

namespace quabeTro.Services.Caixa
{
    public interface ICaixaRepository
    {
        Task<TAB_CAIXA> InsertCaixa(TAB_CAIXA caixa);
        Task<bool> DeleteAllCaixa();
    }
}
