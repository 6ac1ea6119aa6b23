/*
 * A CONVENIO row with contact strings, discount settings in three forms, int switches and hour
 * bounds, and decimal amounts, plus Id and AzureVersion.
 */
using Microsoft.WindowsAzure.MobileServices;
using System;

namespace quabeTro.Models
{
    public class TAB_CONVENIO
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string CPF_CNPJ { get; set; }
        public string NOME { get; set; }
        public string RUA { get; set; }
        public string NUMERO { get; set; }
        public string COMPLEMENTO { get; set; }
        public string CEP { get; set; }
        public string TELEFONE { get; set; }
        /// <summary>
        /// DESCONTO_TEMPO is an int while DESCONTO_PERC and DESCONTO_VALOR are decimal; nothing
        /// here stops more than one being set at once.
        /// </summary>
        public int DESCONTO_TEMPO { get; set; }
        public decimal DESCONTO_PERC { get; set; }
        public decimal DESCONTO_VALOR { get; set; }
        public int CONVENIO_PAGA_TUDO { get; set; }
        public int CONVENIO_FAZ_REEMBOLSO { get; set; }
        public int HORA_INICIAL_ISENTA { get; set; }
        public int HORA_FINAL_ISENTA { get; set; }
        public int IMPRIME_CAMPO_ASSINATURA { get; set; }
        public decimal VALOR_COMPRA { get; set; }
        public decimal CONVENIO_REEMBOLSO { get; set; }
        /// <summary>
        /// QUITA_PER_INICIO_FIM is a decimal, unlike the int switches above it.
        /// </summary>
        public decimal QUITA_PER_INICIO_FIM { get; set; }
        
        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }
    }
}
