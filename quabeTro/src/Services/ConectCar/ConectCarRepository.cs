/*
 * Exposes ConectCar operations under the ISempararRepository contract and forwards each call to a
 * ConectCarHelper. The operations are a client lookup by plate, authorization and capture of a
 * transaction for a TAB_ENTRADA, and a transaction query by date. It also reads, inserts, updates,
 * deletes and creates a default TAB_CONECTCAR record. The class is internal and holds no state
 * besides that helper.
 */
using System;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.ModelConectCar;
using quabeTro.Models;

namespace quabeTro.Services.ConectCar
{
    class ConectCarRepository : ISempararRepository
    {
        /// <summary>
        /// Holds a ConectCarHelper, not a DatabaseHelper; every method here goes through it.
        /// </summary>
        ConectCarHelper _databaseHelper;

        public ConectCarRepository()
        {
            _databaseHelper = new ConectCarHelper();
        }

        public async Task<ModelConectCar.ConectCar_Retorno> ConsultarCliente(string PLACA)
        {
            return await _databaseHelper.ConsultarCliente(PLACA).ConfigureAwait(true);
        }
        public async Task<ConectCar_Retorno_Autorizacao> SolicitarAutorizacao(TAB_ENTRADA entrada, int TOKEN_CLIENTE)
        {
            return await _databaseHelper.SolicitarAutorizacao(entrada,TOKEN_CLIENTE).ConfigureAwait(true);
        }

        /// <summary>
        /// Takes the entry again together with a CODIGOAUTORIZACAO string that the caller must
        /// supply; nothing in this class carries it over from SolicitarAutorizacao.
        /// </summary>
        public async Task<ConectCarRetornoCapturarTransacao> CapturarTransacao(TAB_ENTRADA _entrada, string CODIGOAUTORIZACAO)
        {
            return await _databaseHelper.CapturarTransacao(_entrada, CODIGOAUTORIZACAO).ConfigureAwait(true);
        }
       

        public async Task<ConectCar_Transacoes> ConsultarTransacoes(DateTime _data)
        {
            return await _databaseHelper.ConsultarTransacoes(_data).ConfigureAwait(true);
        }
        public async Task<bool> DeleteConectCar(ModelConectCar.TAB_CONECTCAR ID)
        {
            return await _databaseHelper.DeleteConectCar(ID).ConfigureAwait(true);
        }


        /// <summary>
        /// No key is passed, so the helper decides which TAB_CONECTCAR record is returned.
        /// </summary>
        public async Task<ModelConectCar.TAB_CONECTCAR> GetConectCar()
        {
            return await _databaseHelper.GetConectCar().ConfigureAwait(true);
        }

        public async Task<ModelConectCar.TAB_CONECTCAR> InsertConectCar(ModelConectCar.TAB_CONECTCAR cli)
        {
            return await _databaseHelper.InsertConectCar(cli).ConfigureAwait(true);
        }

        public async Task<bool> UpdateConectCar(ModelConectCar.TAB_CONECTCAR cli)
        {
            return await _databaseHelper.UpdateConectCar(cli).ConfigureAwait(true);
        }

        public async Task<ModelConectCar.TAB_CONECTCAR> CriaPadraoConectCar()
        {
            return await _databaseHelper.CriaPadraoConectCar().ConfigureAwait(true);
        }
    }
}
