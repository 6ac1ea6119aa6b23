using quabeTro.Models;
using quabeTro.Services.Ocorrencia;
using System;
using System.Threading.Tasks;

namespace quabeTro.Utils
{
    /// <summary>
    /// Keeps one tally row per store and day of operator events, loaded and saved through the
    /// occurrence repository.
    /// </summary>
    public class GravaOcorrencia
    {
        /// <summary>
        /// OCORRENCIA selects the counter to raise, and codes with no case still create or rewrite
        /// the row unchanged. VALOR is added only for codes 9 and 27.
        /// </summary>
        public static async Task<TAB_OCORRENCIAS> Grava_Ocorrencia(int OCORRENCIA, decimal VALOR)
        {
            bool NOVO = true;
            IOcorrenciaRepository _ocorrenciaRepository = new OcorrenciaRepository();

            // Carries only the lookup keys: document, store and current time.
            TAB_OCORRENCIAS _ocorrencia = new TAB_OCORRENCIAS();

            _ocorrencia.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            _ocorrencia.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
            _ocorrencia.DATA_OCORRENCIA = DateTime.Now;

            // The repository is expected to return an object, not null. An empty IDENTIFICADOR is
            // taken to mean no row was found.
            TAB_OCORRENCIAS CRIA_OCORRENCIA = await _ocorrenciaRepository.GetOcorrencia(_ocorrencia);

            TAB_OCORRENCIAS NOVO_OCORRENCIA = new TAB_OCORRENCIAS();

            // When a row exists it is reused, so its counters keep accumulating.
            if (CRIA_OCORRENCIA.IDENTIFICADOR != null)
            {
                NOVO_OCORRENCIA = CRIA_OCORRENCIA;
                NOVO = false;
            }
            else
            {
                //NAO TEM NENHUM REGISTRO NOVO TEMOS QUE INSERIR COM OS DADOS PADRÃO ai somamos 1 no campo que esta sendo usado na rotina;
                NOVO = true;
                // A new row starts with every counter at zero, so the switch below leaves exactly
                // one event counted.
                NOVO_OCORRENCIA.INX = 1;
                NOVO_OCORRENCIA.DATA_OCORRENCIA = DateTime.Now;
                NOVO_OCORRENCIA.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                NOVO_OCORRENCIA.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                NOVO_OCORRENCIA.OPERADOR = App.COD_OPERADOR;
                NOVO_OCORRENCIA.N_CONTA_AVULSO = 0;
                NOVO_OCORRENCIA.N_CONTA_COM_SERVICO = 0;
                NOVO_OCORRENCIA.N_CONTA_EVENTO = 0;
                NOVO_OCORRENCIA.N_CONTA_SALA = 0;
                NOVO_OCORRENCIA.N_CONTA_MENSAL = 0;
                NOVO_OCORRENCIA.N_CONTA_CONVENIO = 0;
                NOVO_OCORRENCIA.N_CONTA_TAB3 = 0;
                NOVO_OCORRENCIA.N_DESCONTO_PROMOCAO = 0;
                NOVO_OCORRENCIA.N_CONTA_COM_DESCONTO = 0;
                NOVO_OCORRENCIA.N_CONTA_COM_ACRESCIMO = 0;
                NOVO_OCORRENCIA.N_CONTA_CANCELADA = 0;
                NOVO_OCORRENCIA.VALOR_CONTA_CANCELADA = 0;
                NOVO_OCORRENCIA.N_SAIDA_NA_TOLERANCIA = 0;
                NOVO_OCORRENCIA.N_CONTA_CORTESIA = 0;
                NOVO_OCORRENCIA.N_CUPOM_PERDIDO = 0;
                NOVO_OCORRENCIA.N_ULTIMO_RECIBO = 0;
                NOVO_OCORRENCIA.N_ESTORNO = 0;
                NOVO_OCORRENCIA.VALOR_ESTORNO = 0;
                NOVO_OCORRENCIA.N_RELATORIO_EMITIDO = 0;
                NOVO_OCORRENCIA.N_ABERTURA_TERMINAL = 0;
                NOVO_OCORRENCIA.N_DATA_ALTERADA = 0;
                NOVO_OCORRENCIA.N_ESTORNO_SERVICO = 0;
                NOVO_OCORRENCIA.N_RECEBS_MENSALIDADE = 0;
                NOVO_OCORRENCIA.N_RECEBS_SALA = 0;
                NOVO_OCORRENCIA.N_RECEBS_DEBIT_CONVENIO = 0;
                NOVO_OCORRENCIA.RZ = 0;
            }

            // Codes are not contiguous: there are gaps, and some counters, such as
            // N_CONTA_COM_SERVICO and N_CONTA_TAB3, are reached only by codes 20 and up.
            switch (OCORRENCIA)
            {
                case 1: // N_CONTA_AVULSO(PORTEIRO REGISTROU UMA CONTA EMITIDA DIRETAMENTE NA APLICAÇÃO);
                    NOVO_OCORRENCIA.N_CONTA_AVULSO++;
                    break;
                case 4: //N_CONTA_EVENTO(PORTEIRO REGISTROU UMA CONTA PROVENIETE DE UM EVENTO);
                    NOVO_OCORRENCIA.N_CONTA_EVENTO++;
                    break;
                case 9: //N_CONTA_CANCELADA(PORTEIRO REGISTROU QUE FOI CANCELADA UMA CONTA);
                    NOVO_OCORRENCIA.N_CONTA_CANCELADA++;
                    NOVO_OCORRENCIA.VALOR_CONTA_CANCELADA += VALOR;
                    break;
                case 5: //N_CONTA_SALA(PORTEIRO REGISTROU UMA CONTA DE SALA);
                    NOVO_OCORRENCIA.N_CONTA_SALA++;
                    break;
                case 7:  //N_SAIDA_NA_TOLERANCIA(PORTEIRO REGISTROU UMA SAIDA NA TOLERANCIA)
                    NOVO_OCORRENCIA.N_SAIDA_NA_TOLERANCIA++;
                    break;
                case 6: //N_CONTA_CORTESIA(PORTEIRO EMITIU UMA CONTA DE CORTESIA);
                    NOVO_OCORRENCIA.N_CONTA_CORTESIA++;
                    break;
                case 2: //N_CONTA_MENSAL(PORTEIRO EMITIU UMA CONTA DE MENSALISTA);
                    NOVO_OCORRENCIA.N_CONTA_MENSAL++;
                    break;
                case 8: //N_CONTA_CONVENIO(PORTEIRO EMITIU UMA CONTA DE CONVÊNIO);
                    NOVO_OCORRENCIA.N_CONTA_CONVENIO++;
                    break;
                case 20://N_CONTA_COM_SERVICO(PORTEIRO EMITIU UMA CONTA COM LANÇAMENTO DE SERVIÇO);
                    NOVO_OCORRENCIA.N_CONTA_COM_SERVICO++;
                    break;
                case 21: //N_CONTA_TAB3(PORTEIRO EMITIU UMA CONTA COM A TABELA 3 DE PREÇOS);
                    NOVO_OCORRENCIA.N_CONTA_TAB3++;
                    break;
                case 22: //N_DESCONTO_PROMOCAO(PORTEIRO EMITIU UMA CONTA DE CONVÊNIO  PROMOÇÃO);
                    NOVO_OCORRENCIA.N_DESCONTO_PROMOCAO++;
                    break;
                case 23: //N_CONTA_COM_DESCONTO(PORTEIRO EMITIU UMA CONTA COM DESCONTO);
                    NOVO_OCORRENCIA.N_CONTA_COM_DESCONTO++;
                    break;
                case 24: //N_CONTA_COM_ACRESCIMO(PORTEIRO EMITIU UMA CONTA COM ACRÉSCIMO);
                    NOVO_OCORRENCIA.N_CONTA_COM_ACRESCIMO++;
                    break;
                case 25: //N_ESTORNO(PORTEIRO REGISTROU UM ESTORNO);
                    NOVO_OCORRENCIA.N_ESTORNO++;
                    break;
                case 26: // N_RELATORIO_EMITIDO
                    NOVO_OCORRENCIA.N_RELATORIO_EMITIDO++;
                    break;
                // Code 27 raises N_ESTORNO_SERVICO but adds VALOR to VALOR_ESTORNO. Code 25 raises
                // N_ESTORNO without touching any value.
                case 27: // N_ESTORNO_SERVICO
                    NOVO_OCORRENCIA.N_ESTORNO_SERVICO++;
                    NOVO_OCORRENCIA.VALOR_ESTORNO += VALOR;
                    break;
                case 33: // N_RECEBS_MENSALIDADE
                    NOVO_OCORRENCIA.N_RECEBS_MENSALIDADE++;
                    break;
                case 34: // N_RECEBS_SALA
                    NOVO_OCORRENCIA.N_RECEBS_SALA++;
                    break;
                case 30: // N_RECEBS_DEBIT_CONVENIO
                    NOVO_OCORRENCIA.N_RECEBS_DEBIT_CONVENIO++;
                    break;
                case 29: // N_CUPOM_PERDIDO
                    NOVO_OCORRENCIA.N_CUPOM_PERDIDO++;
                    break;
            }

            // This is a read, then modify, then write with no lock. Two events recorded at once on
            // the same day can overwrite each other's increment.
            if (NOVO)
            {
                // On insert, the repository's returned object replaces the local one, so the
                // caller gets whatever the insert produced.
                NOVO_OCORRENCIA = await _ocorrenciaRepository.InsertOcorrencia(NOVO_OCORRENCIA);
            }
            else
            {
                await _ocorrenciaRepository.UpdateOcorrencia(NOVO_OCORRENCIA);
            }


            return NOVO_OCORRENCIA;
        }
    }
}
