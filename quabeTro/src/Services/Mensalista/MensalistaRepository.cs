/*
 * Forwards TAB_MENSALISTAS records, their cars, their debits and TAB_MENSALIDADE_PAGA rows to a
 * DatabaseHelper that the constructor creates, returning each result unchanged. Child records are
 * keyed by a CPF or CPF_CNPJ string of the TAB_MENSALISTAS. GetAllFabricante and
 * GetAllModelosDoFabricante call the same helper methods that FabricanteRepository and
 * ModeloRepository use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.Mensalista
{
    public class MensalistaRepository : IMensalistaRepository
    {
        DatabaseHelper _databaseHelper;

        public MensalistaRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        /// <summary>
        /// Passes no CPF, so the helper's int result is not tied to one TAB_MENSALISTAS.
        /// </summary>
        public async Task<int> VeExisteCarroMensalistaCadastrado()
        {
            return await _databaseHelper.VeExisteCarroMensalistaCadastrado().ConfigureAwait(true);
        }


        public async Task<bool> DeleteMensalista(TAB_MENSALISTAS ID)
        {
            return await _databaseHelper.DeleteMensalista(ID).ConfigureAwait(true);
        }


        public async Task<List<TAB_MENSALISTAS>> GetAllMensalista()
        {
            return await _databaseHelper.GetAllMensalista().ConfigureAwait(true);
        }

        /// <summary>
        /// Removes cars by a CPF string, whereas DeleteCarroMensalista below takes one
        /// TAB_CARROS_MENSALISTAS entity.
        /// </summary>
        public async Task<bool> DeleteAllCarroMensalista(string CPF)
        {
            return await _databaseHelper.DeleteAllCarroMensalista(CPF).ConfigureAwait(true);
        }



        public async Task<TAB_MENSALISTAS> GetMensalista(string CPF)
        {
            return await _databaseHelper.GetMensalista(CPF).ConfigureAwait(true);
        }

        /// <summary>
        /// The count and the car list use the same CPF_CNPJ_MENSALISTA key, so a caller can check
        /// the count before fetching the list.
        /// </summary>
        public async Task<int> GetCountCarroMensalista(string CPF_CNPJ_MENSALISTA)
        {
            return await _databaseHelper.GetCountCarroMensalista(CPF_CNPJ_MENSALISTA).ConfigureAwait(true);

        }
        public async Task<List<TAB_CARROS_MENSALISTAS>> GetAllCarroMensalista(string CPF_CNPJ_MENSALISTA)
        {
            return await _databaseHelper.GetAllCarroMensalista(CPF_CNPJ_MENSALISTA).ConfigureAwait(true);
        }

        public async Task<TAB_MENSALISTAS> InsertMensalista(TAB_MENSALISTAS Mensalista)
        {
            return await _databaseHelper.InsertMensalista(Mensalista).ConfigureAwait(true);
        }

        /// <summary>
        /// Returns the record from the helper instead of a bool, unlike the Update methods of the
        /// other repositories.
        /// </summary>
        public async Task<TAB_MENSALISTAS> UpdateMensalista(TAB_MENSALISTAS Mensalista)
        {
            return await _databaseHelper.UpdateMensalista(Mensalista).ConfigureAwait(true);
        }

        public async Task<List<TAB_FABRICANTES>> GetAllFabricante()
        {
            return await _databaseHelper.GetAllFabricante().ConfigureAwait(true);
        }

        public async Task<TAB_CARROS_MENSALISTAS> InsertCarroMensalista(TAB_CARROS_MENSALISTAS mensalista)
        {
            return await _databaseHelper.InsertCarroMensalista(mensalista).ConfigureAwait(true);
        }

        /// <summary>
        /// Passes only the plate, with no CPF, so the lookup is not limited to one TAB_MENSALISTAS.
        /// </summary>
        public async Task<TAB_CARROS_MENSALISTAS> GetCarroMensalistaPlacaExiste(string PLACA)
        {
            return await _databaseHelper.GetCarroMensalistaPlacaExiste(PLACA).ConfigureAwait(true);
        }

        public async Task<List<TAB_MODELO>> GetAllModelosDoFabricante(string FABR)
        {
            return await _databaseHelper.GetAllModelosDoFabricante(FABR).ConfigureAwait(true);
        }

        public async Task<bool> DeleteCarroMensalista(TAB_CARROS_MENSALISTAS CARRO)
        {
            return await _databaseHelper.DeleteCarroMensalista(CARRO).ConfigureAwait(true);
        }

        /// <summary>
        /// The six date parts go to the helper in exactly this order. Swapping two of these int
        /// arguments, such as MES_ATUAL and DIA_ATUAL, still compiles without warning.
        /// </summary>
        public async Task<List<TAB_MENSALIDADE_PAGA>> Pega_Mensalidade_Paga(int ANO_ATUAL, int MES_ATUAL, int DIA_ATUAL, int ANO_ANTECIPADO, int MES_VENCIMENTO_ANTECIPADO, int DIA_VENCIMENTO_CADASTRADO)
        {
            return await _databaseHelper.Pega_Mensalidade_Paga(ANO_ATUAL, MES_ATUAL, DIA_ATUAL, ANO_ANTECIPADO, MES_VENCIMENTO_ANTECIPADO, DIA_VENCIMENTO_CADASTRADO).ConfigureAwait(true);
        }

        public async Task<List<TAB_MENSALISTAS_DEBITOS>> GetAllMensalistaDebito(string CPF_CNPJ_MENSALISTA)
        {
            return await _databaseHelper.GetAllMensalistaDebito(CPF_CNPJ_MENSALISTA).ConfigureAwait(true);
        }
        public async Task<TAB_MENSALISTAS_DEBITOS> InsertMensalistaDebito(TAB_MENSALISTAS_DEBITOS mensdebito)
        {
            return await _databaseHelper.InsertMensalistaDebito(mensdebito).ConfigureAwait(true);
        }

        /// <summary>
        /// Takes a CPF_MENSALISTA string rather than a debit entity, so the helper decides which
        /// debits match it.
        /// </summary>
        public async Task<bool> DeleteMensalistaDebito(string CPF_MENSALISTA)
        {
            return await _databaseHelper.DeleteMensalistaDebito(CPF_MENSALISTA).ConfigureAwait(true);
        }

        /// <summary>
        /// Storing a TAB_MENSALIDADE_PAGA here does not remove any TAB_MENSALISTAS_DEBITOS row in
        /// this layer.
        /// </summary>
        public async Task<TAB_MENSALIDADE_PAGA> InsertMensalidadePaga(TAB_MENSALIDADE_PAGA menspaga)
        {
            return await _databaseHelper.InsertMensalidadePaga(menspaga).ConfigureAwait(true);
        }

    }
}
