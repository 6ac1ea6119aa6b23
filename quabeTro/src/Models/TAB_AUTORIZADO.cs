/*
 * A plain partial class of auto-properties with no logic of its own, grouping billing amounts,
 * license links and keys, store address, identity and contact data, sales figures, status colour
 * settings and option flags. Several properties carry initializers, so a new instance starts with
 * those defaults rather than the type defaults.
 */
using System;

namespace quabeTro.Models
{
    public partial class TAB_AUTORIZADO
    {


        public int VENCIMENTO { get; set; }
        public decimal VALOR_MENSALIDADE { get; set; }
        public decimal VALOR_MENSALIDADE_2 { get; set; }
        public decimal VALOR_MENSALIDADE_3 { get; set; }
        /// <summary>
        /// ULT_PAGTO is a non-nullable DateTime, so an unset value reads as DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime ULT_PAGTO { get; set; }


        public int INSCRICAO_ESTADUAL { get; set; }
        public string NOME_FANTASIA { get; set; }
        public string LICENSE { get; set; }
        public string LINK_LICENSE { get; set; }
        public string LINK_LICENSE_BKP { get; set; }

        /// <summary>
        /// Both flags start true, so they are enabled on a new instance until set otherwise.
        /// </summary>
        public bool GERA_TEF_AUTOMATICO { get; set; } = true;

        public bool PEDE_COBRANÇA_RECEBIDO { get; set; } = true;



        public string ENDERECO_LOJA { get; set; }
        public string BAIRRO_LOJA { get; set; }
        public string CIDADE_LOJA { get; set; }
        public string UF_LOJA { get; set; }

        public string CNPJ { get; set; }
        public string NOME { get; set; }
        public string MD5KEY { get; set; }
        public string TOKEN_AUTHENTICATION { get; set; }
        public string TELEFONES { get; set; }
        public string EMAIL { get; set; }
        public double VALOR_VENDA { get; set; }

        public double VALOR_CUSTO_CXA { get; set; } // *** NAO TEM NO BANCO  

        public double PORC_COMISSAO_VENDA { get; set; } // *** NAO TEM NO BANCO

        public string CODIGO_REVENDA { get; set; }
        /// <summary>
        /// Nullable, unlike the other integers here, so a missing operator code stays distinct from
        /// zero.
        /// </summary>
        public int? CODIGO_OPERADOR { get; set; }

        /// <summary>
        /// Each USA_ flag starts false and pairs with the integer after it, which defaults to 0.
        /// </summary>
        public bool USA_TAB_COR_STATUS_EM_ATENDIMENTO { get; set; } = false;
        public int TAB_COR_STATUS_EM_ATENDIMENTO { get; set; } // *** NAO TEM NO BANCO

        public bool USA_TAB_COR_STATUS_LIBERADO { get; set; } = false;
        public int TAB_COR_STATUS_LIBERADO { get; set; } // *** NAO TEM NO BANCO

        public int HORA_IMPORTA { get; set; } // *** NAO TEM NO BANCO

        public decimal VLR_IVA { get; set; } 
        public int ID_REVENDA { get; set; } // *** NAO TEM NO BANCO


        /// <summary>
        /// PEDE_CPF_CNPJ_ALUGUEL starts at 1 and the next two flags at 0, so the initial values
        /// differ by property.
        /// </summary>
        public int PEDE_CPF_CNPJ_ALUGUEL { get; set; } = 1;
        public int RECIBO_A4 { get; set; } = 0; // *** NAO TEM NO BANCO
        public int GET_FROM_NFISCAIS { get; set; } = 0; // *** NAO TEM NO BANCO
        /// <summary>
        /// The initializer makes an unassigned instance return an empty string here instead of
        /// null.
        /// </summary>
        public string SENHA_MESTRE { get; set; } = "";// *** NAO TEM NO BANCO

    }
}
