/*
 * Declares asynchronous storage for TAB_CONVENIO records and for their debits and payments.
 * Agreements can be listed, looked up by NOME, inserted, updated or deleted. Debits are listed all
 * at once or by the CPF_CNPJ_CODIGO_CONV key, inserted, deleted by that key, or zeroed. Payments
 * are inserted as TAB_CONVENIO_PAGO.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Convenios
{
    public interface IConvenioRepository
    {
        /// <summary>
        /// Returns a plain Task with no result, unlike UpdateConvenio and the debit deletes, which
        /// report a Boolean.
        /// </summary>
        Task DeleteConvenio(TAB_CONVENIO ID);
        Task<List<TAB_CONVENIO>> GetAllConvenio();
        Task<TAB_CONVENIO> GetConvenio(string NOME);
        Task<TAB_CONVENIO> InsertConvenio(TAB_CONVENIO Convenio);
        Task<Boolean> UpdateConvenio(TAB_CONVENIO Convenio);
        Task<List<TAB_CONVENIO_DEBITOS>> GetAllConvenioDebitoCPFCNPJ(string CPF_CNPJ_CODIGO_CONV);
        Task<List<TAB_CONVENIO_DEBITOS>> GetAllConvenioDebito();
        Task<TAB_CONVENIO_DEBITOS> InsertConvenioDebito(TAB_CONVENIO_DEBITOS convdebito);        
        Task<Boolean> DeleteAllConvenioDebito(string CPF_CNPJ_CODIGO_CONV);
        Task<Boolean> ZeraAllConvenioDebito();
        Task<TAB_CONVENIO_PAGO> InsertConvenioPago(TAB_CONVENIO_PAGO convpago);
    }
}
