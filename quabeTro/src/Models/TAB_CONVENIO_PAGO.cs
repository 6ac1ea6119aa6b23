/*
 * A row recording a decimal VALOR_PAGO against CPF_CNPJ_CONVENIO on DATA_PAGAMENTO, with the
 * operator's int code and name, plus Id and AzureVersion for the Azure Mobile Services table
 * client.
 */
using Microsoft.WindowsAzure.MobileServices;
using System;

namespace quabeTro.Models
{
    public class TAB_CONVENIO_PAGO
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string CPF_CNPJ_CONVENIO { get; set; }
        public string NOME { get; set; }
        public DateTime DATA_PAGAMENTO { get; set; }
        public decimal VALOR_PAGO { get; set; }
        public int OPERADOR { get; set; }
        public string NOME_OPERADOR { get; set; }

        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }

    }
}
