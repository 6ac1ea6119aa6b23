/*
 * A vehicle row placed by NUMERO_SALA, with plate, description and TAG_RF strings, plus the Id and
 * AzureVersion pair the table client uses.
 */
using Microsoft.WindowsAzure.MobileServices;
using System;

namespace quabeTro.Models
{
    public class TAB_CARROS_SALA
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int NUMERO_SALA { get; set; }
        public string PLACA { get; set; }
        public string FABRICANTE { get; set; }
        public string MODELO { get; set; }
        public string COR { get; set; }
        public string TAG_RF { get; set; }

        /// <summary>
        /// NOME_SALA and QTE_CARROS are plain members with no link to the fields above; nothing
        /// here keeps QTE_CARROS in step with any count of rows.
        /// </summary>
        public string NOME_SALA { get; set; }
        public int QTE_CARROS { get; set; }

         
        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }
    }
}
