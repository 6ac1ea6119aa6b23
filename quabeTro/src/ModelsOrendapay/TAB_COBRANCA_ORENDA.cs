/*
 * Holds the fields for creating a charge: TAB_COBRANCA_ORENDA groups amounts, customer details,
 * card details and delivery options, and TAB_SPLIT_ORENDA lists how the amount is divided. All
 * members are strings, including valor, juros, percentual and the flags, so formatting such as the
 * decimal separator is up to whoever fills them.
 */
using System.Collections.Generic;

namespace quabeTro.ModelsOrendapay
{
  public class TAB_COBRANCA_ORENDA
  {
    public string seu_codigo { get; set; }
    public string descricao { get; set; }
    public string vencimento { get; set; }
    public string valor { get; set; }
    public string juros { get; set; }
    public string multa { get; set; }
    public string desconto_pontualidade { get; set; }

    
    public string cliente_nome { get; set; }
    public string cliente_cpf_cnpj { get; set; }
    public string cliente_telefone { get; set; }
    public string cliente_email { get; set; }
    public string cliente_endereco { get; set; }
    public string cliente_cidade { get; set; }
    public string cliente_uf { get; set; }
    public string cliente_cep { get; set; }
    public string cliente_grupo { get; set; }
    public string TIPO { get; set; }
    
    /// <summary>
    /// The card fields sit in the same object as the customer data, so one instance carries both.
    /// </summary>
    public string cartao_numero { get; set; }
    public string cartao_nome { get; set; }
    public string cartao_validade { get; set; }
    public string cartao_codigo { get; set; }
    public string pre_autorizar { get; set; }
    public string NUMERO_PARCELAS { get; set; }
    public string RECORRENCIA { get; set; }
    public string ENVIAR_EMAIL { get; set; }
    public string ENVIAR_SMS { get; set; }
    public string ENVIO_IMEDIATO { get; set; }
    public string URL_CALLBACK { get; set; }

    public string UTILIZACAO { get; set; }
    
    public string SPLIT_TIPO { get; set; }
    /// <summary>
    /// Each split entry pairs a percentual with an email, and SPLIT_TIPO sits alongside the list as
    /// plain text.
    /// </summary>
    public List<TAB_SPLIT_ORENDA> SPLIT { get; set; }
    



  }

    public class TAB_SPLIT_ORENDA
    {
        public string percentual { get; set; }
        public string email { get; set; }

    }
}
