/*
 * Collects ConectCar authorisations over a date range by querying the repository one calendar day
 * at a time and merging the answers into a single ConectCar_Transacoes. The merged result starts
 * empty but fully built, so a caller can read Dados.Autorizacoes and Notificacoes even when every
 * day failed.
 */
using quabeTro.ModelConectCar;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.ConectCar
{
    /// <summary>
    /// Autorizações ConectCar de um intervalo de datas para o relatório 10. A consulta do
    /// ConectCar é por dia: é feita uma por dia e as autorizações são juntadas num só retorno.
    /// </summary>
    public class ConectCTService
    {
        /// <summary>
        /// Typed as ISempararRepository, but the constructor fills it with a ConectCarRepository.
        /// </summary>
        private ISempararRepository _conectCarRepository;

        public ConectCTService()
        {
            _conectCarRepository = new ConectCarRepository();
        }

        public async Task<ConectCar_Transacoes> GetTransacoes(DateTime DATA_INICIAL, DateTime DATA_FINAL)
        {
            ConectCar_Transacoes RETORNO = new ConectCar_Transacoes();
            RETORNO.Dados = new TransacoesRetorno();
            // The merged result is stamped with the logged-in store's CPF_CNPJ, so App.AUTORIZADO
            // must be set before this is called.
            RETORNO.Dados.Identificador = App.AUTORIZADO.CPF_CNPJ;
            RETORNO.Dados.Autorizacoes = new List<ConectCarListaTransacoes_Autorizacoes>();
            RETORNO.Notificacoes = new List<string>();

            // Both ends are cut to their dates and included: the 10th at 14:00 to the 12th at
            // 09:00 makes three queries (10th, 11th, 12th); an end before the start makes none and
            // returns the empty result with Sucesso false.
            for (DateTime DIA = DATA_INICIAL.Date; DIA <= DATA_FINAL.Date; DIA = DIA.AddDays(1))
            {
                ConectCar_Transacoes TRANSACOES = await _conectCarRepository.ConsultarTransacoes(DIA).ConfigureAwait(true);
                // A day with no answer is skipped and does not affect Sucesso.
                if (TRANSACOES == null)
                    continue;
                // Sucesso is true as soon as any single day succeeded.
                RETORNO.Sucesso = RETORNO.Sucesso || TRANSACOES.Sucesso;
                if (TRANSACOES.Notificacoes != null)
                    RETORNO.Notificacoes.AddRange(TRANSACOES.Notificacoes);
                if (TRANSACOES.Dados != null && TRANSACOES.Dados.Autorizacoes != null)
                {
                    // CodigoRetorno ends up as that of the last day that returned authorisations.
                    RETORNO.Dados.CodigoRetorno = TRANSACOES.Dados.CodigoRetorno;
                    RETORNO.Dados.Autorizacoes.AddRange(TRANSACOES.Dados.Autorizacoes);
                }
            }

            return RETORNO;
        }
    }
}
