/*
 * Declares asynchronous insert, read and update of TAB_OCORRENCIAS, each taking and returning a
 * record, plus a bulk delete with a bool result. Having no access modifier, the interface is
 * internal to its assembly.
 */
using quabeTro.Models;
using System.Threading.Tasks;

namespace quabeTro.Services.Ocorrencia
{
    interface IOcorrenciaRepository
    {
        Task<TAB_OCORRENCIAS> InsertOcorrencia(TAB_OCORRENCIAS ocorrencia);
        Task<TAB_OCORRENCIAS> GetOcorrencia(TAB_OCORRENCIAS ocorrencia);
        Task<TAB_OCORRENCIAS> UpdateOcorrencia(TAB_OCORRENCIAS ocorrencia);
        Task<bool> DeleteAllOcorrencia();
    }
}
