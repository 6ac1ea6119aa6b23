/*
 * Declares asynchronous storage of a single TAB_SENHAS record. GetAllSenha returns one record,
 * with insert, update, delete and creation of a default.
 */
using quabeTro.Models;
using System;
using System.Threading.Tasks;

namespace quabeTro.Services.Senhas
{
    public interface ISenhaRepository
    {
        Task<Boolean> DeleteSenha(TAB_SENHAS ID);
        Task<TAB_SENHAS> GetAllSenha();
        Task<TAB_SENHAS> InsertSenha(TAB_SENHAS senha);
        Task<Boolean> UpdateSenha(TAB_SENHAS senha);
        Task<TAB_SENHAS> CriaPadraoSenha();
    }
}
