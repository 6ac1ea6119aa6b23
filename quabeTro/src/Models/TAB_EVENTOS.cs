/*
 * A row giving an int COD_EVENTO its name and decimal VALOR_EVENTO per store, plus Id and
 * AzureVersion for the table client.
 */
using Microsoft.WindowsAzure.MobileServices;

namespace quabeTro.Models
{
    public class TAB_EVENTOS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int COD_EVENTO { get; set; }
        public string NOME_EVENTO { get; set; }
        public decimal VALOR_EVENTO { get; set; }
        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }
    }
}
