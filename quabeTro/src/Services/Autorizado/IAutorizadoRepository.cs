/*
 * Async repository contract for TAB_AUTORIZADO records. It covers lookup by serial with an option
 * to check branches, listing branches by CNPJ, listing reseller clients, and insert, update and
 * delete. It also covers the related login records and authorized-CNPJ records.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Autorizado
{
    public interface IAutorizadoRepository
    {
        Task<List<TAB_AUTORIZADO>> GetFiliais(string CNPJ);
        Task<bool> DeleteAutorizado(TAB_AUTORIZADO AUT);
        Task<TAB_AUTORIZADO> GetAutorizado(string SERIAL, bool checkFiliais);
        Task<TAB_AUTORIZADO> InsertAutorizado(TAB_AUTORIZADO AUT);
        Task<TAB_AUTORIZADO> UpdateAutorizado(TAB_AUTORIZADO AUT);
        Task<TAB_AUTORIZADO> ExcluirAutorizado(TAB_AUTORIZADO AUT);
        Task<List<TAB_AUTORIZADO>> GetClientesRevenda();
        Task<TAB_AUTORIZADO> UpdateMensagemLordafenAutorizado(TAB_AUTORIZADO autorizado);
        Task<DateTime> PegaHoraLocal();
        Task<TAB_LOGIN> LoginExiste(TAB_LOGIN login);
        Task<TAB_LOGIN> InsertLogin(TAB_LOGIN login);
        Task<bool> UpdateLogin(TAB_LOGIN login);
        Task<bool> ExisteCnpjAutorizados(TAB_CNPJ_AUTORIZADOS value);
        Task<TAB_CNPJ_AUTORIZADOS> InsertCnpjAutorizados(TAB_CNPJ_AUTORIZADOS value);
    }
}
