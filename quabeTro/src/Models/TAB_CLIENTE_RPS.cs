/*
 * A per-store row mixing identity, tax, contact, token and address values, stored through Azure
 * Mobile Services with the usual Id and AzureVersion members.
 */
using Microsoft.WindowsAzure.MobileServices;

namespace quabeTro.Models
{
    public class TAB_CLIENTE_RPS
    {

        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string NOME_REVENDA { get; set; }
        /// <summary>
        /// USA_OPENALPR is a bool, whereas ISS_RETIDO, INCENTIVO_CULTURAL, PRODUCAO_TESTE and both
        /// regime fields below are ints.
        /// </summary>
        public bool USA_OPENALPR { get; set; }
        public int MENSALISTA_USA_LOJAS { get; set; }
        public string CPF_CNPJ { get; set; }
        public string NOME { get; set; }
        public string IM { get; set; }
        public string COD_SERVICO { get; set; }
        public string DESCRICAO_SERVICO { get; set; }
        public string COD_TRIB_MUNICIPIO { get; set; }
        public string CNAE { get; set; }
        public string MUNICIPIO { get; set; }
        public int COD_IBGE { get; set; }
        /// <summary>
        /// IMPOSTO is decimal, so a rate or amount stays exact rather than drifting through binary
        /// rounding.
        /// </summary>
        public decimal IMPOSTO { get; set; }
        public int ISS_RETIDO { get; set; }
        public int INCENTIVO_CULTURAL { get; set; }
        public int REGIME_TRIBUTACAO { get; set; }
        public int PRODUCAO_TESTE { get; set; }
        public string EMAIL { get; set; }
        public string EMAIL_CONTATO { get; set; }        
        /// <summary>
        /// An ordinary string member, serialized with the rest of the row.
        /// </summary>
        public string TOKEN_TECNOSPEED { get; set; }
        public int TEMPO_ENVIAR { get; set; }
        public string CELULAR { get; set; }
        public int REGIME_TRIBUTACAO_ESPECIAL { get; set; }
        /// <summary>
        /// With default Newtonsoft settings each JSON key follows its property's exact casing, so
        /// these lowercase members are written in lowercase and the rest in upper case.
        /// </summary>
        public string logradouro { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public string codigoCidade { get; set; }
        public string estado { get; set; }
        public string cep { get; set; }
        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        [Version] public string AzureVersion { get; set; }
    }
}
