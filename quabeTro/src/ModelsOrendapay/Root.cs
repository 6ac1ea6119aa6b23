/*
 * Describes a charge query result: Root wraps a list of RetornoCobranca, one per charge, and
 * TAB_RETORNO_ESTORNO carries a code and message pair. RetornoCobranca repeats the request fields
 * of TAB_COBRANCA_ORENDA, leaves out the card data and adds status, dates, amounts paid and
 * payment links. Every scalar is a string, so money and dates stay as text and any parsing is left
 * to the caller.
 */
using System.Collections.Generic;

namespace quabeTro.ModelsOrendapay
{
    public class Root
    {
        /// <summary>
        /// cobrancas stays null until it is assigned, so code that iterates it must check for null
        /// first.
        /// </summary>
        public List<RetornoCobranca> cobrancas { get; set; }
    }

    public class RetornoCobranca
    {
        public string seu_codigo { get; set; }
        public string codigo { get; set; }
        public string situacao { get; set; }
        public string situacao_cartao { get; set; }
        public string situacao_cartao_detalhes { get; set; }
        public string descricao { get; set; }
        public string vencimento { get; set; }
        public string valor { get; set; }
        public string juros { get; set; }
        public string multa { get; set; }
        public string desconto_pontualidade { get; set; }
        public string total { get; set; }
        public string data_cricao { get; set; }
        public string data_envio { get; set; }
        public string data_pagamento { get; set; }
        public string valor_pago { get; set; }
        public string linha_digitavel { get; set; }
        public string url { get; set; }
        public string pix_qrcode { get; set; }
        public string pix_chave { get; set; }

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
        public string NUMERO_PARCELAS { get; set; }
        public string RECORRENCIA { get; set; }
        public string ENVIAR_EMAIL { get; set; }
        public string ENVIAR_SMS { get; set; }
        public string ENVIO_IMEDIATO { get; set; }
        public string URL_CALLBACK { get; set; }
        /// <summary>
        /// SPLIT reuses TAB_SPLIT_ORENDA, so split entries here have the same shape as the
        /// request's split list.
        /// </summary>
        public List<TAB_SPLIT_ORENDA> SPLIT { get; set; }

    }


  public class TAB_RETORNO_ESTORNO
  {
    public string code { get; set; }
    public string msg { get; set; }
  }





}
