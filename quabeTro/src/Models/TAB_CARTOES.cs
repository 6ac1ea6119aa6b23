/*
 * A card row with an int COD_CARTAO, NOME_CARTAO, NOME_CREDENCIADORA and CNPJ_CREDENCIADORA
 * strings, plus Id and AzureVersion for the Azure Mobile Services table client.
 */
using Microsoft.WindowsAzure.MobileServices;

namespace quabeTro.Models
{
    public class TAB_CARTOES
    {

        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int COD_CARTAO { get; set; }
        public string NOME_CARTAO { get; set; }
        public string NOME_CREDENCIADORA { get; set; }
        public string CNPJ_CREDENCIADORA { get; set; }


        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }
    }
}
