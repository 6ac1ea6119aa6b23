/*
 * A row holding a decimal VALOR_DEBITO for a CPF_CNPJ_CODIGO_CONV, pointing at an entry through
 * the ID_TAB_ENTRADA string, with an int FOI_PAGO flag plus Id and AzureVersion.
 */
using Microsoft.WindowsAzure.MobileServices;
using System;

namespace quabeTro.Models
{
    public class TAB_CONVENIO_DEBITOS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string CPF_CNPJ_CODIGO_CONV { get; set; }
        public string NOME { get; set; }
        public decimal VALOR_DEBITO { get; set; }
        public int SEQUENCIAL { get; set; }
        public string ID_TAB_ENTRADA { get; set; }
        public DateTime DATA_HORA { get; set; }
        public string PLACA { get; set; }
        public int FOI_PAGO { get; set; }

        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }
    }
}
