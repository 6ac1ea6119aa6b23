/*
 * Same layout as the client vehicle row, keyed to CPF_CNPJ_MENSALISTA instead and using MARCA and
 * MODELO where that one has NOME_FABRICANTE and NOME_MODELO, with one photo byte array plus Id and
 * AzureVersion.
 */
using Microsoft.WindowsAzure.MobileServices;
using System;

namespace quabeTro.Models
{
    public class TAB_CARROS_MENSALISTAS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string CPF_CNPJ_MENSALISTA { get; set; }
        public string PLACA { get; set; }
        public string MARCA { get; set; }
        public string MODELO { get; set; }
        public string COR { get; set; }
        public string TAG_RF { get; set; }
        public byte[] FOTO_1 { get; set; }

        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }

    }
}
