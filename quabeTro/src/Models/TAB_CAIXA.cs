/*
 * One Azure Mobile Services row holding identifying ints and strings, three dates, a long run of
 * decimal amounts, code/name/amount groups for card, convenio and event, vehicle strings, up to
 * four photo byte arrays, and the Id and AzureVersion pair the table client needs.
 */
using Microsoft.WindowsAzure.MobileServices;
using System;

namespace quabeTro.Models
{
    public class TAB_CAIXA
    {
            public string IDENTIFICADOR { get; set; }
            public int NUMERO_LOJA { get; set; }
            public int OPERADOR { get; set; }
            public string NOME_OPERADOR { get; set; }
            public int SEQUENCIAL { get; set; }
            public DateTime DATA_MOVIMENTO { get; set; }
            public DateTime DATA_ENTRADA { get; set; }
            public DateTime DATA_HORA_VALIDADO { get; set; }
            public int TIPO_OPERACAO { get; set; }
            /// <summary>
            /// Amounts are decimal so sums across many rows stay exact to the cent; the type ties
            /// none of them together, so any total is worked out by the caller.
            /// </summary>
            public decimal A_RECEBER { get; set; }
            public decimal SERVICOS { get; set; }
            public decimal ESTADIA { get; set; }
            public decimal TROCO { get; set; }
            public decimal DINHEIRO { get; set; }
            public decimal CHEQUE { get; set; }
            public decimal SEM_PARAR { get; set; }
            public decimal CONECT_CAR { get; set; }
            /// <summary>
            /// Card, convenio and event each come as a code, a name and an amount; the card and
            /// event codes are ints while COD_CONVENIO is a string.
            /// </summary>
            public int COD_CARTAO { get; set; }
            public string NOME_CARTAO { get; set; }
            public decimal CARTAO { get; set; }
            public decimal CORTESIA { get; set; }
            public string COD_CONVENIO { get; set; }
            public string NOME_CONVENIO { get; set; }
            public decimal CONVENIO { get; set; }
            public int COD_SALA { get; set; }
            public string NOME_SALA { get; set; }
            public decimal CONVENIO_GUARDA_DEBITO { get; set; }
            public decimal ACRESCIMO { get; set; }
            public decimal DESCONTO { get; set; }
            public int TOTAL_TEMPO_UTILIZADO { get; set; }
            public int TOTAL_PERIODO_UTILIZADO { get; set; }
            public string PLACA { get; set; }
            public string MODELO_CARRO { get; set; }
            public string FABRICANTE_CARRO { get; set; }
            public string COR_CARRO { get; set; }
            public int COD_EVENTO { get; set; }
            public string NOME_EVENTO { get; set; }
            public decimal EVENTO { get; set; }
            public int RZ { get; set; }
            public int TABELA_COBRADA { get; set; }
            public string NOME_TABELA { get; set; }
            public decimal DESCONTO_PROMO { get; set; }
            public int QTE_SELO { get; set; }
            public string TAG_RF { get; set; }
            public int QTE_TIPO_OPERACAO { get; set; }
            public int USOU_OPENALPR { get; set; }
            /// <summary>
            /// Newtonsoft writes byte arrays as base64 text, about four characters per three bytes,
            /// so each filled photo slot enlarges every transfer of the row.
            /// </summary>
            public byte[] FOTO_1 { get; set; }
            public byte[] FOTO_2 { get; set; }
            public byte[] FOTO_3 { get; set; }
            public byte[] FOTO_4 { get; set; }
            public decimal TOTAL_OPERADOR { get; set; }
            public string COD_AUTORIZACAO_CONECTCAR_SEMPARAR { get; set; }
            
            /// <summary>
            /// Serialized as Id; the table client keys the row on it.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("Id")]
            public string Id { get; set; }

            /// <summary>
            /// Server version used to detect conflicting updates.
            /// </summary>
            [Version] public string AzureVersion { get; set; }

    }// FIM TAB_CAIXA
}
