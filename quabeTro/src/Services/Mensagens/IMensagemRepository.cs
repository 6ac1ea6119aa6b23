/*
 * Declares asynchronous storage of a single TAB_MSG record. GetAllMensagem returns one record,
 * alongside insert, update, delete and creation of a default.
 */
using quabeTro.Models;
using System;
using System.Threading.Tasks;

namespace quabeTro.Services.Mensagens
{
    public interface IMensagemRepository
    {
        Task<Boolean> DeleteMensagem(TAB_MSG ID);
        Task<TAB_MSG> GetAllMensagem();
        Task<TAB_MSG> InsertMensagem(TAB_MSG parametro);
        Task<Boolean> UpdateMensagem(TAB_MSG parametro);
        Task<TAB_MSG> CriaPadraoMSG();
    }
}
