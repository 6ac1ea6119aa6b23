/*
 * Declares asynchronous calls typed with the nested SemParar models, which the using static
 * directive brings into scope: authorization for a TAB_ENTRADA, a receive step and a confirm step.
 * It also stores the TAB_SEMPARAR record, with read, insert, update, delete and creation of a
 * default.
 */
using quabeTro.Models;
using static quabeTro.ModelSemParar.SemParar;
using System;
using System.Threading.Tasks;

namespace quabeTro.Services.SemParar
{
    public interface ISemPararRepository
    {
        Task<SemParar_Retorno_Autorizacao> SolicitarAutorizacao(TAB_ENTRADA _entrada);
        Task<RetornoStatusRecebe> Recebe(TAB_RECEBE_SEMPARAR value);
        Task<RetornoConfirma> Confirma(Semparar_Confirmar value);
        Task<TAB_SEMPARAR> GetSemParar();
        Task<TAB_SEMPARAR> InsertSemParar(TAB_SEMPARAR SemParar);
        Task<Boolean> DeleteSemParar(TAB_SEMPARAR SemParar);
        Task<Boolean> UpdateSemParar(TAB_SEMPARAR SemParar);
        Task<TAB_SEMPARAR> CriaPadraoSemParar();
    }
}
