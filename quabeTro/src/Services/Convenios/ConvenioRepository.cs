/*
 * Forwards TAB_CONVENIO records, their TAB_CONVENIO_DEBITOS and their TAB_CONVENIO_PAGO to a
 * DatabaseHelper created per instance, returning the helper's results unchanged. Debits are keyed
 * by a CPF_CNPJ_CODIGO_CONV string, which both the filtered read and the keyed delete use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.Convenios
{
    public class ConvenioRepository : IConvenioRepository
    {

        DatabaseHelper _databaseHelper;

        public ConvenioRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }



        /// <summary>
        /// Unlike the other writes here, this returns a bare Task, so callers learn of a failure
        /// only through an exception from the helper call.
        /// </summary>
        public async Task DeleteConvenio(TAB_CONVENIO ID)
        {
            await _databaseHelper.DeleteConvenio(ID).ConfigureAwait(true);
        }

        public async Task<List<TAB_CONVENIO>> GetAllConvenio()
        {
            return await _databaseHelper.GetAllConvenio().ConfigureAwait(true);
        }

        /// <summary>
        /// Looks the record up by its NOME string rather than by a numeric key.
        /// </summary>
        public async Task<TAB_CONVENIO> GetConvenio(string NOME)
        {
            return await _databaseHelper.GetConvenio(NOME).ConfigureAwait(true);
        }
        public async Task<TAB_CONVENIO> InsertConvenio(TAB_CONVENIO Convenio)
        {
            return await _databaseHelper.InsertConvenio(Convenio).ConfigureAwait(true);
        }

        public async Task<bool> UpdateConvenio(TAB_CONVENIO Convenio)
        {
            return await _databaseHelper.UpdateConvenio(Convenio).ConfigureAwait(true);
        }

        public async Task<List<TAB_CONVENIO_DEBITOS>> GetAllConvenioDebitoCPFCNPJ(string CPF_CNPJ_CODIGO_CONV)
        {
            return await _databaseHelper.GetAllConvenioDebitoCPFCNPJ(CPF_CNPJ_CODIGO_CONV).ConfigureAwait(true);
        }
        public async Task<List<TAB_CONVENIO_DEBITOS>> GetAllConvenioDebito()
        {
            return await _databaseHelper.GetAllConvenioDebito().ConfigureAwait(true);
        }
        public async Task<TAB_CONVENIO_DEBITOS> InsertConvenioDebito(TAB_CONVENIO_DEBITOS convdebito)
        {
            return await _databaseHelper.InsertConvenioDebito(convdebito).ConfigureAwait(true);
        }

        /// <summary>
        /// Removes the debits that match one CPF_CNPJ_CODIGO_CONV, whereas ZeraAllConvenioDebito
        /// below takes no key and passes no filter at all.
        /// </summary>
        public async Task<bool> DeleteAllConvenioDebito(string CPF_CNPJ_CODIGO_CONV)
        {
            return await _databaseHelper.DeleteAllConvenioDebito(CPF_CNPJ_CODIGO_CONV).ConfigureAwait(true);
        }

        public async Task<bool> ZeraAllConvenioDebito()
        {
            return await _databaseHelper.ZeraAllConvenioDebito().ConfigureAwait(true);
        }

        /// <summary>
        /// Paid records go to TAB_CONVENIO_PAGO, a separate type from TAB_CONVENIO_DEBITOS; this
        /// layer does not remove the matching debit.
        /// </summary>
        public async Task<TAB_CONVENIO_PAGO> InsertConvenioPago(TAB_CONVENIO_PAGO convpago)
        {
            return await _databaseHelper.InsertConvenioPago(convpago).ConfigureAwait(true);
        }
    }
}
