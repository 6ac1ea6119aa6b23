/*
 * Declares the record types that the app sends to and reads from Azure Mobile Services tables as
 * JSON through Newtonsoft.Json. Each class holds auto-properties only, with no logic apart from
 * the Clone method on TAB_PARAMETROS. Most types pair a string Id, pinned to the JSON key "Id",
 * with a string marked [Version] that the Mobile Services client uses for concurrency checks on
 * update. Most types also start with IDENTIFICADOR and NUMERO_LOJA, but no code here links records
 * to each other by these or any other keys. The non-nullable value types mean absent JSON fields
 * deserialize to 0 or DateTime.MinValue rather than null.
 */
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using System;

namespace quabeTro.Models
{
    //=========================================================
    public class TAB_EXTRAS
    {
        /// <summary>
        /// IDENTIFICADOR and NUMERO_LOJA lead most classes in this file; nothing here checks their
        /// values, so a row with a null string or a zero int passes through serialization
        /// unchanged.
        /// </summary>
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int INX { get; set; }
        public int QUAL_SAT { get; set; }
        public int DIA_MOVIMENTO { get; set; }
        public int DIA { get; set; }
        public int CARROS { get; set; }

        /// <summary>
        /// The five dates are non-nullable DateTime, so a record whose JSON omits one deserializes
        /// with DateTime.MinValue, and sending a new record without setting them writes that value
        /// out instead of leaving the column empty.
        /// </summary>
        public DateTime EXTRA_DT1 { get; set; }
        public DateTime EXTRA_DT2 { get; set; }
        public DateTime EXTRA_DT3 { get; set; }
        public DateTime EXTRA_DT4 { get; set; }
        public DateTime EXTRA_DT5 { get; set; }

        /// <summary>
        /// Nine int slots, nine decimal slots and nine string slots follow; their numbering is
        /// positional only, and unset ints and decimals are sent as 0 while unset strings are sent
        /// as null.
        /// </summary>
        public int EXTRA_I1 { get; set; }
        public int EXTRA_I2 { get; set; }
        public int EXTRA_I3 { get; set; }
        public int EXTRA_I4 { get; set; }
        public int EXTRA_I5 { get; set; }
        public int EXTRA_I6 { get; set; }
        public int EXTRA_I7 { get; set; }
        public int EXTRA_I8 { get; set; }
        public int EXTRA_I9 { get; set; }

        /// <summary>
        /// These are decimal rather than double, so base-10 amounts such as 0.10 round-trip through
        /// JSON without binary rounding.
        /// </summary>
        public decimal EXTRA_D1 { get; set; }
        public decimal EXTRA_D2 { get; set; }
        public decimal EXTRA_D3 { get; set; }
        public decimal EXTRA_D4 { get; set; }
        public decimal EXTRA_D5 { get; set; }
        public decimal EXTRA_D6 { get; set; }
        public decimal EXTRA_D7 { get; set; }
        public decimal EXTRA_D8 { get; set; }
        public decimal EXTRA_D9 { get; set; }

        public string EXTRA_S1 { get; set; }
        public string EXTRA_S2 { get; set; }
        public string EXTRA_S3 { get; set; }
        public string EXTRA_S4 { get; set; }
        public string EXTRA_S5 { get; set; }
        public string EXTRA_S6 { get; set; }
        public string EXTRA_S7 { get; set; }
        public string EXTRA_S8 { get; set; }
        public string EXTRA_S9 { get; set; }

        /// <summary>
        /// The attribute fixes the serialized key as "Id" whatever naming rule the serializer
        /// applies, so this property is the one the Mobile Services client treats as the record
        /// key; a null Id on insert leaves the key to be assigned by the service.
        /// </summary>
        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        /// <summary>
        /// [Version] binds this string to the table's system version column; the client sends it
        /// back on update, and if the server copy changed since it was read the update fails with a
        /// precondition error instead of overwriting, so code must keep the value it last received.
        /// </summary>
        [Version]
        public string AzureVersion { get; set; }
    }

    //==========================================================
    public class TAB_FABRICANTES
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        /// <summary>
        /// NOME_FABRICANTE is plain text with no length or uniqueness rule here; two rows with the
        /// same name are both accepted.
        /// </summary>
        public string NOME_FABRICANTE { get; set; }
        /// <summary>
        /// ORDEM_MOSTRAR is an ordinary int; no sorting happens in this class, so any ordering by
        /// it must be done by the caller or the query.
        /// </summary>
        public int ORDEM_MOSTRAR { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }
    //============================================================
    public class TAB_MSG
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int INX { get; set; }
        /// <summary>
        /// All message members are independent strings; a missing JSON key leaves the matching
        /// member null, so readers should not assume empty strings.
        /// </summary>
        public string MENSAGEM_1 { get; set; }
        public string MENSAGEM_2 { get; set; }
        public string MENSAGEM_3 { get; set; }
        public string MENSAGEM_4 { get; set; }
        public string MENSAGEM_5 { get; set; }
        public string MENSAGEM_6 { get; set; }
        public string MENSAGEM_7 { get; set; }
        public string MENSAGEM_8 { get; set; }
        public string MENSAGEM_AVISO_1 { get; set; }
        public string MENSAGEM_AVISO_2 { get; set; }
        public string MENSAGEM_AVISO_3 { get; set; }
        public string MENSAGEM_AVISO_4 { get; set; }
        public string MENSAGEM_AVISO_5 { get; set; }
        public string MENSAGEM_AVISO_6 { get; set; }
        public string MENSAGEM_AVISO_7 { get; set; }
        public string MENSAGEM_AVISO_8 { get; set; }
        public string MENSAGEM_AVISO_9 { get; set; }
        public string MENSAGEM_AVISO_10 { get; set; }
        public string MENSAGEM_CABECALHO { get; set; }
        public string MENSAGEM_RODAPE { get; set; }
        /// <summary>
        /// MSG_RPS1 to MSG_RPS5 are kept as they stand; this class attaches no format or length
        /// limit to them.
        /// </summary>
        public string MSG_RPS1 { get; set; }
        public string MSG_RPS2 { get; set; }
        public string MSG_RPS3 { get; set; }
        public string MSG_RPS4 { get; set; }
        public string MSG_RPS5 { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }



    }

    //=============================
    public class TAB_MENSALIDADE_PAGA
    {

        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        /// <summary>
        /// CPF_CNPJ_MENSALISTA is held as a string, so leading zeros and punctuation survive as
        /// sent; no type here joins it to any other record.
        /// </summary>
        public string CPF_CNPJ_MENSALISTA { get; set; }
        public string NOME { get; set; }
        public DateTime DATA_PAGAMENTO { get; set; }
        /// <summary>
        /// The amount is decimal; a payment of 150.00 serializes as the JSON number 150.00 and
        /// reads back exactly.
        /// </summary>
        public decimal VALOR_PAGO { get; set; }
        public int OPERADOR { get; set; }
        public string NOME_OPERADOR { get; set; }
        /// <summary>
        /// DATA_VALIDO_ATE is a separate stored date, not derived from DATA_PAGAMENTO; setting one
        /// does not change the other.
        /// </summary>
        public DateTime DATA_VALIDO_ATE { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }

    //=============================
    public class TAB_MENSAL_SALA_PAGA
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        /// <summary>
        /// NUMERO_SALA is an int stored alongside NOME_SALA; the pair is copied per payment, so a
        /// later rename of the room in TAB_SALAS does not change rows already saved here.
        /// </summary>
        public int NUMERO_SALA { get; set; }
        public string NOME_SALA { get; set; }
        public DateTime DATA_PAGAMENTO { get; set; }
        public decimal VALOR_PAGO { get; set; }
        public int OPERADOR { get; set; }
        public string NOME_OPERADOR { get; set; }
        public DateTime DATA_VALIDO_ATE { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }

    //===========================================================
    public class TAB_MENSALISTAS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string CPF_CNPJ { get; set; }
        public string NOME { get; set; }
        public string RUA { get; set; }
        public string NUMERO { get; set; }
        public string COMPLEMENTO { get; set; }
        public string CEP { get; set; }
        public string CELULAR { get; set; }
        public string EMAIL { get; set; }
        /// <summary>
        /// HORA_ENTRADA and HORA_SAIDA are plain ints with no range check, so any integer the
        /// server holds, including negatives, reaches the app unchanged.
        /// </summary>
        public int HORA_ENTRADA { get; set; }
        public int HORA_SAIDA { get; set; }
        /// <summary>
        /// Money and fine amounts in this class are decimal; the class computes nothing from them.
        /// </summary>
        public decimal VALOR_MENSALIDADE { get; set; }
        public int VIP { get; set; }
        public int VAGAS { get; set; }
        public decimal MULTA_MENSAL { get; set; }
        public decimal MULTA_DIARIA { get; set; }
        public int DIAS_TOL_PARA_PAGAR { get; set; }
        /// <summary>
        /// DATA_CADASTRAMENTO and DATA_VALIDO_ATE are non-nullable, so a new record left unset
        /// carries DateTime.MinValue in both.
        /// </summary>
        public DateTime DATA_CADASTRAMENTO { get; set; }
        public int TOL_ENTRADA_SAIDA { get; set; }
        public int SERVICO_E_EXCED_PAGA_MENS { get; set; }
        public int DIA_VENCIMENTO { get; set; }
        public DateTime DATA_VALIDO_ATE { get; set; }
        public string OBS { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }

    // ==========================================
    public class TAB_MENSALISTAS_DEBITOS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string CPF_CNPJ_MENSALISTA { get; set; }
        public string NOME { get; set; }
        /// <summary>
        /// ID_TAB_ENTRADA is a string typed like the Id members of this file; no navigation or
        /// foreign-key check exists in the class.
        /// </summary>
        public string ID_TAB_ENTRADA { get; set; }
        public int SEQUENCIAL { get; set; }
        public string PLACA { get; set; }
        public DateTime DATA_QDO_FOI { get; set; }
        /// <summary>
        /// TEMPO_EXCEDIDO and PERIODOS are ints while the money members beside them are decimal;
        /// any multiplication of time by price happens outside this class.
        /// </summary>
        public int TEMPO_EXCEDIDO { get; set; }
        public decimal VALOR_ESTADIA { get; set; }
        public int COD_SERVICO { get; set; }
        public string DESCRICAO_SERVICO { get; set; }
        public decimal VALOR_SERVICO { get; set; }
        /// <summary>
        /// FOI_PAGO is an int rather than bool, so JSON values other than 0 and 1 deserialize
        /// without error.
        /// </summary>
        public int FOI_PAGO { get; set; }
        public int PERIODOS { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }

    //=======================================================
    public class TAB_MODELO
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        /// <summary>
        /// FABRICANTE is stored as text, not as a key into TAB_FABRICANTES, so renaming a
        /// manufacturer there leaves these rows holding the old text.
        /// </summary>
        public string FABRICANTE { get; set; }
        public string MODELO { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }

    //======================================
    public class TAB_OCORRENCIAS_LISTA
    {
        /// <summary>
        /// TAB_OCORRENCIAS_LISTA has no Id and no [Version] member, unlike the table types around
        /// it; it carries just two strings.
        /// </summary>
        public string NOME_OCORRENCIA { get; set; }
        /// <summary>
        /// QTE_VALOR is a string, so any number placed in it must be formatted by the code that
        /// fills it and parsed again by any reader.
        /// </summary>
        public string QTE_VALOR { get; set; }
    }




    //==============================
    public class TAB_OCORRENCIAS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        /// <summary>
        /// INX is kept as an int with no range or uniqueness check here.
        /// </summary>
        public int INX { get; set; }
        public DateTime DATA_OCORRENCIA { get; set; }
        public int OPERADOR { get; set; }
        public int N_CONTA_AVULSO { get; set; }
        public int N_CONTA_COM_SERVICO { get; set; }
        public int N_CONTA_EVENTO { get; set; }
        public int N_CONTA_SALA { get; set; }
        public int N_CONTA_MENSAL { get; set; }
        public int N_CONTA_CONVENIO { get; set; }
        public int N_CONTA_TAB3 { get; set; }
        public int N_DESCONTO_PROMOCAO { get; set; }
        public int N_REC_CONTAS_ZERADAS { get; set; }
        public int N_CONTA_COM_DESCONTO { get; set; }
        public int N_CONTA_COM_ACRESCIMO { get; set; }
        public int N_CONTA_CANCELADA { get; set; }
        /// <summary>
        /// Among the counters, VALOR_CONTA_CANCELADA and VALOR_ESTORNO are decimal amounts; every
        /// other N_ member is an int count, so adding an amount member means choosing decimal, not
        /// int.
        /// </summary>
        public decimal VALOR_CONTA_CANCELADA { get; set; }
        public int N_SAIDA_NA_TOLERANCIA { get; set; }
        public int N_CONTA_CORTESIA { get; set; }
        public int N_CUPOM_PERDIDO { get; set; }
        public int N_ULTIMO_RECIBO { get; set; }
        public int N_ESTORNO { get; set; }
        public decimal VALOR_ESTORNO { get; set; }
        public int N_RELATORIO_EMITIDO { get; set; }
        public int N_ABERTURA_TERMINAL { get; set; }
        public int N_DATA_ALTERADA { get; set; }
        public int N_ESTORNO_SERVICO { get; set; }
        public int N_ZERAMENTO_TOTAL { get; set; }
        public int N_RECEBS_MENSALIDADE { get; set; }
        public int N_RECEBS_SALA { get; set; }
        public int N_RECEBS_DEBIT_CONVENIO { get; set; }
        /// <summary>
        /// RZ is an int here and also appears on TAB_RPS and TAB_SERVICOS_VENDIDOS; no code in this
        /// file relates those values.
        /// </summary>
        public int RZ { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }

    //==============================================
    public class TAB_OPERADORES
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int CODIGO_OPERADOR { get; set; }
        public string NOME_OPERADOR { get; set; }
        /// <summary>
        /// SENHA_OPERADOR is a string and is serialized as-is, the same as every other member; the
        /// class applies no transformation.
        /// </summary>
        public string SENHA_OPERADOR { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }

    //==============================================
    public class TAB_PARAMETROS : ICloneable
    {
        /// <summary>
        /// TAB_PARAMETROS implements ICloneable so a caller can take a copy of the settings, change
        /// the copy and keep the original untouched until the copy is accepted.
        /// </summary>
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int INX { get; set; }
        /// <summary>
        /// Most settings below are int switches with no enum or range check, so any integer the
        /// server holds is accepted, and unset ones default to 0.
        /// </summary>
        public int SENHA_ENTRADA { get; set; }
        public int SENHA_APAGAR_REGISTROS { get; set; }
        public int CONSULTA_VEICULO_SAIDA { get; set; }
        public int AUTORIZA_UPLOAD { get; set; }
        public int EMITE_2_ENTRADAS { get; set; }
        public int EMITE_RECIBO { get; set; }
        public int EMITE_2_RECIBOS { get; set; }
        public int EMITE_RECIBO_DIRETO { get; set; }
        public int EMITE_RECIBO_CONTA_ZERADA { get; set; }
        public int IMPRIME_MSG { get; set; }
        public int USA_PROMOCAO { get; set; }
        public int TEMPO_PROMOCAO { get; set; }
        public decimal VALOR_DESCONTO_PROMOCAO { get; set; }
        public int PERMITE_DAR_DESCONTO_ACRESCIMO { get; set; }
        public int PERMITE_DAR_CORTESIA { get; set; }
        public int TOLERANCIA_MINUTOS_SAIDA { get; set; }

        /// <summary>
        /// One int per weekday, Monday through Sunday in declaration order; nothing here picks one
        /// by date, so that selection lives in the calling code.
        /// </summary>
        public int USA_TABELA_SEGUNDA { get; set; }
        public int USA_TABELA_TERCA { get; set; }
        public int USA_TABELA_QUARTA { get; set; }
        public int USA_TABELA_QUINTA { get; set; }
        public int USA_TABELA_SEXTA { get; set; }
        public int USA_TABELA_SABADO { get; set; }
        public int USA_TABELA_DOMINGO { get; set; }

        public int TOLERANCIA_ENTRADA { get; set; }
        public int GERA_RPS { get; set; }
        public int GERA_NFSE { get; set; }

        public string SERVICO_RPS { get; set; }

        public int CONTROLA_MARCA_MODELO { get; set; }
        public int CONTROLA_COR { get; set; }
        public int CONTROLA_VAGA_SALA { get; set; }
        public int CONTROLA_SERVICO { get; set; }
        public int CONTROLA_BOX { get; set; }
        public int CONTROLA_EVENTO { get; set; }
        public int PEDE_TAB_ENTRADA { get; set; }
        public int PEGA_DADOS_CLIENTE { get; set; }
        public int AVULSOS_SO_SERVICO { get; set; }
        public int IMPRIME_CODIGO_BARRAS { get; set; }
        public int IMPRIME_CODIGO_QRCODE { get; set; }
        public int PERGUNTA_IMPRIME { get; set; }
        public int IMPRIME_CUPOM_ABERTURA { get; set; }
        public int ENTRADA_POR_SEQUENCIAL { get; set; }
        public int ENTRADA_POR_PLACA { get; set; }
        /// <summary>
        /// IMPOSTO_TOTAL and TABELA_LIMITA_VALOR_MAXIMO_CONTA are the decimal members among the int
        /// settings; a default of 0 is what an unset value looks like.
        /// </summary>
        public decimal IMPOSTO_TOTAL { get; set; }
        public int PEDE_SO_FABRICANTE { get; set; }
        public int PEDE_AVARIA { get; set; }
        public int TROCA_TABELA_APOS { get; set; }
        public int TABELA_APOS_HORA { get; set; }
        public int QUE_HORA_APOS { get; set; }
        public int ZERA_SEQ_ENTRADA { get; set; }
        public int TIRA_FOTO { get; set; }
        public int IMPRIME_FOTO_CUPOM { get; set; }
        public int VOLTA_INICIO_ENTRADA { get; set; }
        public int USA_VOZ_PEDE_PLACA { get; set; }
        public int USA_RECALCULO { get; set; }
        public int EVENTO_COM_AVULSO { get; set; }
        public int PEDE_DECLARACAO_OBJETOS { get; set; }
        public decimal TABELA_LIMITA_VALOR_MAXIMO_CONTA { get; set; }
        public int USA_SEMPARAR { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
        /// <summary>
        /// MemberwiseClone copies each property value into a new object; every member of this class
        /// is an int, decimal or string, so the copy shares no mutable state with the source, and
        /// Id and AzureVersion are copied too, so an update of the clone is checked against the
        /// same version.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
    //================================================
    public class TAB_PRECOS_ESTADIA
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        /// <summary>
        /// TABELA is an int and NOME_TABELA its text; the class does not tie either to the
        /// USA_TABELA_ settings in TAB_PARAMETROS.
        /// </summary>
        public int TABELA { get; set; }
        public string NOME_TABELA { get; set; }
        /// <summary>
        /// TEMPO_EM_MINUTOS is an int stored next to the price slots; this class performs no
        /// time-to-price calculation.
        /// </summary>
        public int TEMPO_EM_MINUTOS { get; set; }
        public decimal LIMITA_VALOR_MAXIMO { get; set; }
        /// <summary>
        /// Twenty-three numbered slots follow, P01 to P23, each with an A and a B decimal, 46 price
        /// members in all; their meaning is applied by code outside this class, and any unset slot
        /// serializes as 0.
        /// </summary>
        public decimal P01_HORA_A { get; set; }
        public decimal P01_HORA_B { get; set; }
        public decimal P02_HORA_A { get; set; }
        public decimal P02_HORA_B { get; set; }
        public decimal P03_HORA_A { get; set; }
        public decimal P03_HORA_B { get; set; }
        public decimal P04_HORA_A { get; set; }
        public decimal P04_HORA_B { get; set; }
        public decimal P05_HORA_A { get; set; }
        public decimal P05_HORA_B { get; set; }
        public decimal P06_HORA_A { get; set; }
        public decimal P06_HORA_B { get; set; }
        public decimal P07_HORA_A { get; set; }
        public decimal P07_HORA_B { get; set; }
        public decimal P08_HORA_A { get; set; }
        public decimal P08_HORA_B { get; set; }
        public decimal P09_HORA_A { get; set; }
        public decimal P09_HORA_B { get; set; }
        public decimal P10_HORA_A { get; set; }
        public decimal P10_HORA_B { get; set; }
        public decimal P11_HORA_A { get; set; }
        public decimal P11_HORA_B { get; set; }
        public decimal P12_HORA_A { get; set; }
        public decimal P12_HORA_B { get; set; }
        public decimal P13_HORA_A { get; set; }
        public decimal P13_HORA_B { get; set; }
        public decimal P14_HORA_A { get; set; }
        public decimal P14_HORA_B { get; set; }
        public decimal P15_HORA_A { get; set; }
        public decimal P15_HORA_B { get; set; }
        public decimal P16_HORA_A { get; set; }
        public decimal P16_HORA_B { get; set; }
        public decimal P17_HORA_A { get; set; }
        public decimal P17_HORA_B { get; set; }
        public decimal P18_HORA_A { get; set; }
        public decimal P18_HORA_B { get; set; }
        public decimal P19_HORA_A { get; set; }
        public decimal P19_HORA_B { get; set; }
        public decimal P20_HORA_A { get; set; }
        public decimal P20_HORA_B { get; set; }
        public decimal P21_HORA_A { get; set; }
        public decimal P21_HORA_B { get; set; }
        public decimal P22_HORA_A { get; set; }
        public decimal P22_HORA_B { get; set; }
        public decimal P23_HORA_A { get; set; }
        public decimal P23_HORA_B { get; set; }


        /// <summary>
        /// HORA_ADICIONAL is a decimal and COBRA_24HRS an int switch; both are read as stored with
        /// no defaults beyond 0.
        /// </summary>
        public decimal HORA_ADICIONAL { get; set; }
        public int COBRA_24HRS { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }

    //==================================================
    public class TAB_RPS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        /// <summary>
        /// DATA_RPS is non-nullable, so an unset value goes out as DateTime.MinValue.
        /// </summary>
        public DateTime DATA_RPS { get; set; }
        public string SERIE { get; set; }
        /// <summary>
        /// SERIE is a string and NUMERO an int, kept as separate members; this class does not
        /// combine them.
        /// </summary>
        public int NUMERO { get; set; }
        public string CPF_CNPJ { get; set; }
        public string NOME { get; set; }
        public string END { get; set; }
        public decimal VALOR { get; set; }
        public decimal ACRESCIMO { get; set; }
        public decimal DESCONTO { get; set; }
        public int RZ { get; set; }
        public int GERADO { get; set; }
        /// <summary>
        /// LOTE is a long, the only 64-bit integer in this file, so values above int.MaxValue such
        /// as 3000000000 fit here but would overflow if copied into an int member.
        /// </summary>
        public long LOTE { get; set; }
        /// <summary>
        /// AUTORIZACAO and the two LINK_ members are plain strings; they stay null until something
        /// sets them.
        /// </summary>
        public string AUTORIZACAO { get; set; }
        public string LINK_PDF { get; set; }
        public string LINK_XML { get; set; }
        public string ID_PLUGNOTAS { get; set; }
        public string EMAIL_ENVIAR { get; set; }
        public string RPS_NFSE { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }


    //============================
    public class TAB_SALAS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        /// <summary>
        /// NUMERO_SALA is an int; uniqueness of room numbers per NUMERO_LOJA is not enforced by
        /// this class.
        /// </summary>
        public int NUMERO_SALA { get; set; }
        public string NOME_SALA { get; set; }
        public string CPF_CNPJ { get; set; }
        public int VAGAS { get; set; }
        public decimal MENSALIDADE_SALA { get; set; }
        public int DIA_VENCIMENTO { get; set; }
        /// <summary>
        /// ENTRA_SO_CADASTRADO is an int switch with no range check; DATA_VALIDO_ATE after it
        /// defaults to DateTime.MinValue when unset.
        /// </summary>
        public int ENTRA_SO_CADASTRADO { get; set; }
        public DateTime DATA_VALIDO_ATE { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }
    //=======================================
    public class TAB_SENHAS
    {
        /// <summary>
        /// TAB_SENHAS has an Id but no [Version] property, so the client has no version value of
        /// its own to send when this type is updated.
        /// </summary>
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int INX { get; set; }
        /// <summary>
        /// SENHA_MESTRE and the six SENHA_SUPERVISOR_ members are strings, while the SENHA_ members
        /// from SENHA_RELATORIOS on are ints; code reading them must not mix the two kinds.
        /// </summary>
        public string SENHA_MESTRE { get; set; }
        public string SENHA_SUPERVISOR_1 { get; set; }
        public string SENHA_SUPERVISOR_2 { get; set; }
        public string SENHA_SUPERVISOR_3 { get; set; }
        public string SENHA_SUPERVISOR_4 { get; set; }
        public string SENHA_SUPERVISOR_5 { get; set; }
        public string SENHA_SUPERVISOR_6 { get; set; }
        public int SENHA_RELATORIOS { get; set; }
        public int SENHA_TECLA_PROG { get; set; }
        public int SENHA_TECLA_CAN { get; set; }
        public int SENHA_TECLA_RECEBE { get; set; }
        public int SENHA_TECLA_PAG { get; set; }
        public int SENHA_TECLA_EXCLUI { get; set; }
        public int SENHA_TECLA_PENDURA { get; set; }
        public int SENHA_TECLA_CORTESIA { get; set; }
        public int SENHA_TECLA_CADMENS { get; set; }
        public int SENHA_RPS { get; set; }
        public int SENHA_FECHAMENTO { get; set; }
        public int SENHA_ZERAMENTO_TOTAL { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }
    }

    //===================
    public class TAB_SEQUENCIAL
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int INX { get; set; }
        /// <summary>
        /// The SEQUENCIAL_ counters are independent ints; incrementing one and saving it is done
        /// elsewhere, and the [Version] check below is what rejects a save that was based on stale
        /// counters.
        /// </summary>
        public int SEQUENCIAL { get; set; }
        /// <summary>
        /// SERIE_RPS is text, held apart from the int SEQUENCIAL_RPS.
        /// </summary>
        public string SERIE_RPS { get; set; }
        public int SEQUENCIAL_RPS { get; set; }
        public int SEQUENCIAL_RZ { get; set; }
        public int SEQUENCIAL_RELATORIOS { get; set; }
        public int SEQUENCIAL_SANGRIA { get; set; }
        public int SEQUENCIAL_FUNDO { get; set; }
        public int SEQUENCIAL_ABERTURA { get; set; }
        public int SEQUENCIAL_EXTRA_1 { get; set; }
        public int SEQUENCIAL_EXTRA_2 { get; set; }
        public int SEQUENCIAL_EXTRA_3 { get; set; }
        public int SEQUENCIAL_ZERA_TOTAL { get; set; }
        public int SEQUENCIAL_0 { get; set; }
        /// <summary>
        /// DATA_1 is a DateTime while DATA_IMP_AUTOMATICA is a string, so the latter is kept as
        /// whatever text arrives and no date parsing applies to it.
        /// </summary>
        public DateTime DATA_1 { get; set; }
        public int IMP_AUTOMATICA { get; set; }
        public string PATH_IMP_AUTOMATICA { get; set; }
        public string DATA_IMP_AUTOMATICA { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }

    //===============================
    public class TAB_SERVICOS           //-- Tabela de SERVIÇOS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public int CODIGO_SERVICO { get; set; }
        /// <summary>
        /// CODIGO_SERVICO is an int but the two _PREFEITURA codes are strings, so leading zeros in
        /// those codes are kept.
        /// </summary>
        public string CODIGO_SERVICO_PREFEITURA { get; set; }
        public string CODIGO_EXTRA_PREFEITURA { get; set; }
        public string DESCRICAO { get; set; }
        public decimal VALOR_SERVICO { get; set; }
        /// <summary>
        /// PRECO_FIXO is an int switch next to VALOR_SERVICO; this class does not apply it to any
        /// price.
        /// </summary>
        public int PRECO_FIXO { get; set; }


        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }


    //=======================================
    public class TAB_SERVICOS_VENDIDOS
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        /// <summary>
        /// ID_TAB_ENTRADA and SEQUENCIAL are copied onto each sold item; nothing here checks them
        /// against any other record.
        /// </summary>
        public string ID_TAB_ENTRADA { get; set; }
        public int SEQUENCIAL { get; set; }
        public int CODIGO_SERVICO { get; set; }
        public string DESCRICAO_SERVICO { get; set; }
        /// <summary>
        /// QTE_SERVICO is decimal, so fractional quantities are allowed; TOTAL_SERVICO is stored,
        /// not computed, so 2 times 15.50 gives 31.00 only if the caller sets it that way.
        /// </summary>
        public decimal QTE_SERVICO { get; set; }
        public decimal VALOR_SERVICO { get; set; }
        public decimal TOTAL_SERVICO { get; set; }
        public DateTime DATA_SERVICO { get; set; }
        public int OPERADOR { get; set; }
        public string NOME_OPERADOR { get; set; }
        public int RZ { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Version]
        public string AzureVersion { get; set; }
    }

    //====================
    public class TAB_IBGE
    {
        /// <summary>
        /// TAB_IBGE declares Id first and without [JsonProperty], so the JSON key follows the
        /// property name as written, and it has no [Version] member.
        /// </summary>
        public string Id { get; set; }

        public string IDENTIFICADOR { get; set; }

        public int NUMERO_LOJA { get; set; }
        public int CODIGO { get; set; }
        public string UF { get; set; }
        public string CIDADE { get; set; }

    }

    //=============================================
    public class TAB_LOGIN
    {
        public string Id { get; set; }

        /// <summary>
        /// These members use lowercase names, and with no attributes the JSON keys match them
        /// exactly, so a renamed property changes the key the server sees.
        /// </summary>
        public string email { get; set; }
        public string senha { get; set; }
        /// <summary>
        /// ATIVO and app_usuario are ints with no range check; erro is a string that stays null
        /// unless the server returns one.
        /// </summary>
        public int ATIVO { get; set; }
        public int app_usuario { get; set; }
        public string erro { get; set; }
    }


    //==============================================
    public class TAB_CNPJ_AUTORIZADOS
    {
        /// <summary>
        /// TAB_CNPJ_AUTORIZADOS holds four strings, Id included, with no [JsonProperty] or
        /// [Version] attributes.
        /// </summary>
        public string Id { get; set; }
        public string cnpj_autorizado { get; set; }
        public string cnpj_nome_loja { get; set; }
        public string app_qual_aplicativo { get; set; }
    }


}
