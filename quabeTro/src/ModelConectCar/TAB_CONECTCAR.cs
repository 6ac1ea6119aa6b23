/*
 * Per-store settings record for the plate-payment integration, sent to and read back from the
 * settings server as JSON by ConectCarHelper. Id maps to the JSON field Id and AzureVersion
 * carries the mobile-services version marker. Clone makes a shallow copy, which is fully
 * independent here because every field is a string, int or bool.
 */
using System;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;

namespace quabeTro.ModelConectCar
{
    public class TAB_CONECTCAR: ICloneable
    {

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }

        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }

        /// <summary>
        /// USA_CONECTCAR - 0 - Não Usa, 1 - Usa
        /// </summary>
        public bool USA_CONECTCAR { get; set; }
        public string USUARIO { get; set; }
        public string SENHA { get; set; }

        public int CODIGOCONVENIADO { get; set; }
        public bool PRODUCAO_TESTE { get; set; }        //0 - Testes, 1 - Produção
        public string ERRO { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
