using System;
using Newtonsoft.Json;

namespace quabeTro.Models
{
    /// <summary>
    /// Notice for the store (licence expiring, payment missing), kept on the backend once per
    /// message.
    /// </summary>
    public class TAB_AVISOS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string MENSAGEM { get; set; }
        public int EXECUTADO { get; set; }
        public DateTime DTINCLUSAO { get; set; }
        public DateTime DTVISUALIZADO { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }
    }
}
