/*
 * Reply shapes: TECNO_RETORNO_CONSULTA_RPS pairs a list of documents, each holding only an id
 * string, with message, protocol and erro_webservice texts, while TECNO_PROCESSADO is one flat
 * record of strings, a decimal and ints.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace quabeTro.ModelTecnoSpeed
{
    public class documents
    {
        /// <summary>
        /// Names the JSON member explicitly as lowercase id, the same as the property.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public string id { get; set; }
    }

    public class TECNO_RETORNO_CONSULTA_RPS
    {
        public List<documents> documents { get; set; }
        public string message { get; set; }
        public string protocol { get; set; }
        public string erro_webservice { get; set; }
    }

    public class TECNO_PROCESSADO
    {
        public string id { get; set; }
        public string emissao { get; set; }
        public string tipoAutorizacao { get; set; }
        public string situacao { get; set; }
        public string prestador { get; set; }
        public string tomador { get; set; }
        /// <summary>
        /// decimal keeps the amount exact, free of binary floating-point rounding.
        /// </summary>
        public decimal valorServico { get; set; }
        public int numeroNfse { get; set; }
        public string serie { get; set; }
        public int lote { get; set; }
        public string codigoVerificacao { get; set; }
        public string autorizacao { get; set; }
        public string mensagem { get; set; }
        public string pdf { get; set; }
        public string xml { get; set; }
    }
}
