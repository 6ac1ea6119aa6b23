/*
 * One vehicle row tied to a CPF_CNPJ_CLIENTE, with descriptive strings, a TAG_RF, one photo byte
 * array and the Id and AzureVersion members the Azure Mobile Services table client uses.
 */
using Microsoft.WindowsAzure.MobileServices;
using System;

namespace quabeTro.Models
{
    public class TAB_CARROS_CLIENTES
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string CPF_CNPJ_CLIENTE { get; set; }
        public string PLACA { get; set; }
        public string NOME_MODELO { get; set; }
        public string NOME_FABRICANTE { get; set; }
        public string COR { get; set; }
        public string TAG_RF { get; set; }
        public byte[] FOTO_1 { get; set; }         
        
        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }
    }
}
