/*
 * Request and record shapes: TAB_REVENDA and ENVIARPDFEMAIL are plain string bags, PEDE_REL_CAIXA
 * gathers filter values such as a date range, a plate, int switches and an offset/fetch pair, and
 * TAB_AUTORIZADO is an Azure Mobile Services row that can copy itself through Clone.
 */
using Microsoft.WindowsAzure.MobileServices;
using System;

namespace quabeTro.Models
{

    public class TAB_REVENDA
    {
        public string ID { get; set; }
        public string NOME { get; set; }
        public string TELEFONE { get; set; }
        public string EMAIL { get; set; }
        public string CPF_CNPJ { get; set; }
        public DateTime CADASTRO { get; set; }


    }

    public class PEDE_REL_CAIXA
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int COD_PROG { get; set; }
        public int DIA_PER { get; set; }
        /// <summary>
        /// EXECUTAR_FECHAMENTO, ORDENAR_PLACA and COM_FOTO are ints, not bools, so callers test
        /// them numerically.
        /// </summary>
        public int EXECUTAR_FECHAMENTO { get; set; }
        public DateTime DATA_INICIO { get; set; }
        public DateTime DATA_FINAL { get; set; }
        public string CPF_CNPJ { get; set; }
        public int DIA_FECHAMENTO { get; set; }
        public int COD_SALA { get; set; }
        public string PLACA { get; set; }
        public int ORDENAR_PLACA { get; set; }
        public string EMAIL_CONTADOR { get; set; }
        public string NOME_FANTASIA { get; set; }
        public string TOKEN_TECNOSPEED { get; set; }
        public int COD_IBGE { get; set; }
        public int COM_FOTO { get; set; }
        /// <summary>
        /// Plain ints with no bounds checks, so zero or negative values reach whatever consumes
        /// them unchanged.
        /// </summary>
        public int SQL_OFFSET { get; set; }
        public int SQL_FETCH { get; set; }

    }

    public class ENVIARPDFEMAIL
    {        
        public string IDENTIFICADOR { get; set; }
        public string NOME_FANTASIA { get; set; }
        public string EMAIL_CLIENTE { get; set; }
        public string LINK_PDF { get; set; }
        public string TOKEN_TECNOSPEED { get; set; }
    }



    public partial class TAB_AUTORIZADO: ICloneable
    {
        public string SERIAL_APARELHO { get; set; }
        /// <summary>
        /// Flags mix types: ATIVO, BLOQUEADO_PAGAMENTO and SOU_REVENDA are bools, while GRATUITO,
        /// LOJA_SELECIONADA and PERMITE_VER_LOJAS below are ints.
        /// </summary>
        public bool ATIVO { get; set; }
        public bool BLOQUEADO_PAGAMENTO { get; set; }
        public bool SOU_REVENDA { get; set; }
        public string CPF_CNPJ { get; set; }
        public string NOME_LOJA { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int GRATUITO { get; set; }
        public int LOJA_SELECIONADA { get; set; }
        public int PERMITE_VER_LOJAS { get; set; }
        public string SOLICITADO_POR { get; set; }
        public DateTime DATA_INCLUIDO { get; set; }
        public DateTime DATA_VALIDADE { get; set; }
        public DateTime DATA_ULTIMO_ACESSO { get; set; }
        public string DESBLOQUEADO_PELO_CNPJ { get; set; }
        public string DESBLOQUEADO_PELO_NOME { get; set; }
        public string DESBLOQUEADO_PELO_SERIAL { get; set; }
        public string NOME_REVENDA_DESBLOQUEOU { get; set; }
        public DateTime DATA_DESBLOQUEADO { get; set; }
        public string NOME_APP { get; set; }
        public string VERSAOAPP { get; set; }
        public string VERSAOATUAL { get; set; }
        public string MENSAGEM_LORDAFEN { get; set; }
        public string FRAUDE { get; set; }

        /// <summary>
        /// The Azure Mobile Services client uses the id member as the row key; the attribute
        /// serializes it under the name Id.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        /// <summary>
        /// Marks the server-managed version column that the table client sends back on update,
        /// letting the server reject a write made against a stale copy of the row.
        /// </summary>
        [Version] public string AzureVersion { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: value-type members are duplicated and reference
        /// members such as strings point at the same objects, which for immutable strings behaves
        /// like a full copy; the copy keeps the same Id and AzureVersion.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
