/*
 * Groups, as nested classes of SemParar, the JSON shapes for a second plate-payment integration in
 * three steps: authorizing a plate, recording a payment and confirming it by transaction ID.
 * TAB_SEMPARAR is this integration's per-store settings record, and it uses int flags where
 * TAB_CONECTCAR uses bools. Field names are camel case and map to JSON as written. The
 * authorization, receipt and confirmation responses each pair a dados payload with a status block.
 */
using System;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;
using quabeTro.Models;
using quabeTro.Helpers;

namespace quabeTro.ModelSemParar
{
    public class SemParar
    {
        #region Autorizar

        /// <summary>
        /// Request body holding only the plate to authorize.
        /// </summary>
        public class SEMPARAR_PLACA
        {
            public string placaVeiculo { get; set; }
        }

        public class TAB_SEMPARAR : ICloneable
        {
            [JsonProperty(PropertyName = "Id")]
            public string Id { get; set; }

            [Version]
            public string AzureVersion { get; set; }

            public string IDENTIFICADOR { get; set; }
            public int NUMERO_LOJA { get; set; }
            /// <summary>
            /// Int flags, unlike the bools in TAB_CONECTCAR; by the comment on PRODUCAO_TESTE, 0
            /// means test and 1 production.
            /// </summary>
            public int USA_SEMPARAR { get; set; }
            public string CodigoEstabelecimento { get; set; }
            public string x_api_key { get; set; }       //Produção ou Homologação
            public string Hash { get; set; }            //Chave de Criptografia Criada ou Trocada
            public int PRODUCAO_TESTE { get; set; }     //0 - Testes, 1 - Produção
            public string ERRO { get; set; }

            /// <summary>
            /// Shallow copy; every field is a string or int, so the copy shares nothing mutable
            /// with the source.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }
        }

        public class SemParar_Retorno_Autorizacao
        {
            public RetornoDadosAutoriza dados { get; set; }             //AUTORIZA COM SUCESSO
            public RetornoStatus status { get; set; }
        }

        public class RetornoDadosAutoriza
        {
            public int codigoRetorno { get; set; }
            public int resultadoAnalise { get; set; }                    //1 - Antencipado, 0 - Autorizado
            public string descricaoAnalise { get; set; }                //Autorizado, Antencipado, etc...
            public string dataProcessamento { get; set; }
            public string token { get; set; }                       //numérico
            public string placaVeiculo { get; set; }                //AAA9999
            public string sticker { get; set; }                     //CodigoSemParar AA99999999
            public string cpfCliente { get; set; }                  //somente numero
            public int codigoEstabelecimento { get; set; }
            public string celular { get; set; }                     //celular do cliente
            public int valorSaldoLimiteDisponivel { get; set; }     //Saldo do cliente
        }

        /// <summary>
        /// Status block of the authorization response, with more fields than
        /// MaisDetalhesRetornoStatus used by the later steps.
        /// </summary>
        public class RetornoStatus
        {
            public int codigoRetorno { get; set; }
            public string mensagem { get; set; }
            public string path { get; set; }
            public string tipoEstabelecimento { get; set; }
            public string produto { get; set; }

        }
        #endregion

        #region Recebimento

        public class TAB_RECEBE_SEMPARAR
        {
            /// <summary>
            /// Payment request: it ties the NSU, token, ticket number, plate and sticker to the
            /// entry and exit times and to the amount charged.
            /// </summary>
            public string cdNSU { get; set; }
            public DateTime dataEntrada { get; set; }
            public DateTime dataSaida { get; set; }
            public string token { get; set; }
            public int numeroTicket { get; set; }
            public string placaVeiculo { get; set; }
            public string sticker { get; set; }
            /// <summary>
            /// A decimal here, while StatusRecebe reports valorTransacao as an int, so the response
            /// value is not read back in the same type.
            /// </summary>
            public decimal valorTransacao { get; set; }
        }

        public class RetornoStatusRecebe
        {
            public StatusRecebe dados { get; set; }
            public MaisDetalhesRetornoStatus status { get; set; }
        }

        public class StatusRecebe
        {
            public int codigoRetorno { get; set; }
            public int resultadoAnalise { get; set; }
            public string descricaoAnalise { get; set; }
            public string dataProcessamento { get; set; }
            public string codigoEstabelecimento { get; set; }
            public string meioPagamento { get; set; }
            public string bandeira { get; set; }
            public int valorTransacao { get; set; }
            /// <summary>
            /// Same field name as in Semparar_Confirmar and DetalheRetornoConfirma.
            /// </summary>
            public string transactionID { get; set; }
            public string placaVeiculo { get; set; }
            public string cpfCnpj { get; set; }
        }

        /// <summary>
        /// Status block shared by the receipt and confirmation responses: a result code and a
        /// message only.
        /// </summary>
        public class MaisDetalhesRetornoStatus
        {
            public int codigoRetorno { get; set; }
            public string mensagem { get; set; }
        }
        #endregion

        #region Confirma
        public class Semparar_Confirmar
        {
            /// <summary>
            /// Confirmation body carries only a transaction ID.
            /// </summary>
            public string transactionID { get; set; }
        }

        public class RetornoConfirma
        {
            public DetalheRetornoConfirma dados { get; set; }
            public MaisDetalhesRetornoStatus status { get; set; }
        }

        /// <summary>
        /// Confirmation payload: the analysis result and processing time, with the transaction,
        /// customer document and sticker it applies to.
        /// </summary>
        public class DetalheRetornoConfirma 
        {
            public int codigoRetorno { get; set; }
            public int resultadoAnalise { get; set; }
            public string descricaoAnalise { get; set; }
            public string dataProcessamento { get; set; }
            public string transactionID { get; set; }
            public string cpfCnpj { get; set; }
            public string sticker { get; set; }
        }
        #endregion

    }
}
