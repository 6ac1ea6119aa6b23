/*
 * Declares asynchronous storage of a single TAB_PARAMETROS record. GetAllParametro returns one
 * record, with insert, update, delete and CriaPadrao for a default record.
 */
using quabeTro.Models;
using System;
using System.Threading.Tasks;

namespace quabeTro.Services.Parametros
{
    public interface IParametroRepository
    {
        Task<Boolean> DeleteParametro(TAB_PARAMETROS ID);
        Task<TAB_PARAMETROS> GetAllParametro();
        Task<TAB_PARAMETROS> InsertParametro(TAB_PARAMETROS parametro);
        Task<Boolean> UpdateParametro(TAB_PARAMETROS parametro);
        Task<TAB_PARAMETROS> CriaPadrao();
    }
}
