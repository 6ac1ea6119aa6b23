/*
 * Declares asynchronous storage of a single TAB_CLIENTE_RPS record. It covers a read with no key,
 * insert, update, delete and creation of a default, plus a lookup by CNPJ string.
 */
using quabeTro.Models;
using System;
using System.Threading.Tasks;

namespace quabeTro.Services.ClienteRPS
{
    public interface IClienteRPSRepository
    {
        Task<Boolean> DeleteClienteRPS(TAB_CLIENTE_RPS ID);
        Task<TAB_CLIENTE_RPS> GetClienteRPS();
        Task<TAB_CLIENTE_RPS> InsertClienteRPS(TAB_CLIENTE_RPS cli);
        Task<Boolean> UpdateClienteRPS(TAB_CLIENTE_RPS cli);
        Task<TAB_CLIENTE_RPS> CriaPadraoClienteRPS();
        Task<TAB_CLIENTE_RPS> GetEmailClienteRPS(string CNPJ);
    }
}
