/*
 * Declares two groups of asynchronous calls. The first uses the ConectCar models: a client query
 * by plate, an authorization request for a TAB_ENTRADA, capture of a transaction by an
 * authorization code string, and a transaction query for a date. The second stores the
 * TAB_CONECTCAR record, with read, insert, Boolean update and delete, and creation of a default.
 */
using quabeTro.Models;
using quabeTro.ModelConectCar;
using System;
using System.Threading.Tasks;

namespace quabeTro.Services.ConectCar
{
    public interface ISempararRepository
    {
        Task<ConectCar_Retorno> ConsultarCliente(string PLACA);
        Task<ConectCar_Retorno_Autorizacao> SolicitarAutorizacao(TAB_ENTRADA entrada, int TOKEN_CLIENTE);
        Task<ConectCarRetornoCapturarTransacao> CapturarTransacao(TAB_ENTRADA _entrada, string CODIGOAUTORIZACAO);
        Task<ConectCar_Transacoes> ConsultarTransacoes(DateTime _data);

        Task<Boolean> DeleteConectCar(TAB_CONECTCAR ID);
        Task<TAB_CONECTCAR> GetConectCar();
        Task<TAB_CONECTCAR> InsertConectCar(TAB_CONECTCAR cli);
        Task<Boolean> UpdateConectCar(TAB_CONECTCAR cli);
        Task<TAB_CONECTCAR> CriaPadraoConectCar();
    }
}
