/*
 * A row keyed by IDENTIFICADOR and CPF_CNPJ with name, address and phone strings, carrying no
 * NUMERO_LOJA, plus Id and AzureVersion for the table client.
 */
using Microsoft.WindowsAzure.MobileServices;

namespace quabeTro.Models
{
    public class TAB_CLIENTES_AVULSOS
    {

        public string IDENTIFICADOR { get; set; }
        public string CPF_CNPJ { get; set; }
        public string NOME { get; set; }
        public string RUA { get; set; }
        public string NUMERO { get; set; }
        public string COMPLEMENTO { get; set; }
        public string CEP { get; set; }
        public string TELEFOME { get; set; }

        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }
    }
}
