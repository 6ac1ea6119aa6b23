/*
 * One TAB_ENTRADA row with identity and plate fields, int codes and switches, event, sala and
 * table names, two dates, four photo byte arrays, bool and name pairs for CONECTCAR and SEMPARAR,
 * running totals, and Id and AzureVersion for the table client.
 */
using Microsoft.WindowsAzure.MobileServices;
using System;

namespace quabeTro.Models
{
    public class TAB_ENTRADA
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int SEQUENCIAL_ENTRADA { get; set; }
        public string PLACA { get; set; }

        /// <summary>
        /// USOU_OPENALPR and VALIDADO are ints, while CONECTCAR_TEM and SEMPARAR_TEM below are
        /// bools.
        /// </summary>
        public int USOU_OPENALPR { get; set; }

        public int NUMERO_TERMINAL { get; set; }
        public int VALIDADO { get; set; }
        public int ENTROU_COMO { get; set; }
        public int COBRA_QUE_TABELA { get; set; }
        public string NOME_TABELA { get; set; }
        public string MODELO_CARRO { get; set; }
        public string FABRICANTE_CARRO { get; set; }
        public string COR_CARRO { get; set; }
        public int BOX { get; set; }
        public int COD_SALA { get; set; }
        public string NOME_SALA { get; set; }
        public int COD_EVENTO { get; set; }
        public string NOME_EVENTO { get; set; }
        public decimal VALOR_EVENTO { get; set; }
        public int SO_SERVICOS { get; set; }
        public DateTime DATA_ENTRADA { get; set; }
        public DateTime DATA_HORA_VALIDADO { get; set; }
        public string CPF_CNPJ_MENSALISTA { get; set; }
        public string CPF_CNPJ_CLIENTE { get; set; }
        public string TAG_RF { get; set; }
        public string DECLARACAO_OBJETOS { get; set; }
        /// <summary>
        /// Photos serialize inline as base64 with Newtonsoft, so each filled slot grows every
        /// upload of the row by about a third over its byte size.
        /// </summary>
        public byte[] FOTO_1 { get; set; }
        public byte[] FOTO_2 { get; set; }
        public byte[] FOTO_3 { get; set; }
        public byte[] FOTO_4 { get; set; }
        public bool CONECTCAR_TEM { get; set; }
        public string CONECTCAR_NOME { get; set; }
        public bool SEMPARAR_TEM { get; set; }
        public string SEMPARAR_NOME { get; set; }
        /// <summary>
        /// Money totals are decimal and time totals int; nothing in this type recomputes
        /// TOTAL_CONTA from the others.
        /// </summary>
        public decimal TOTAL_CONTA { get; set; }
        public decimal TOTAL_ESTADIA { get; set; }
        public decimal TOTAL_SERVICO { get; set; }
        public decimal TOTAL_DESC_PROMOCAO { get; set; }
        public int TOTAL_TEMPO_UTILIZADO { get; set; }
        public int TOTAL_PERIODO_UTILIZADO { get; set; }
        public decimal CONVENIO_GUARDA_DEBITO { get; set; }

        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }

    }// FIM TAB_ENTRADA
}
