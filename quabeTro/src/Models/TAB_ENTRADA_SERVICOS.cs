/*
 * One service line tied to an entry through ID_TAB_ENTRADA and SEQ_ENTRADA, with an int quantity
 * and decimal unit and total values.
 */
using Microsoft.WindowsAzure.MobileServices;

namespace quabeTro.Models
{
    public class TAB_ENTRADA_SERVICOS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string ID_TAB_ENTRADA { get; set; }
        public int SEQ_ENTRADA { get; set; }
        public int CODIGO_SERVICO { get; set; }
        public string DESCRICAO_SERVICO { get; set; }
        public int QTE_SERVICO { get; set; }
        public decimal VALOR_SERVICO { get; set; }
        /// <summary>
        /// Stored alongside QTE_SERVICO and VALOR_SERVICO; the type does not compute it from them.
        /// </summary>
        public decimal TOTAL_SERVICO { get; set; }

        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }
    }
}
