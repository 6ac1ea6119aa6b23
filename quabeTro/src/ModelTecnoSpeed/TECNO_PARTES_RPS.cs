/*
 * Request fragments for the service invoice: prestador holds the issuer with its endereco and
 * config, tomador holds the taker's document, and servico holds the service with its amount in
 * valor and its tax in iss.
 */
namespace quabeTro.ModelTecnoSpeed
{
    /// <summary>
    /// Partes do TECNO_GERA_RPS; os nomes em minúsculas são as chaves JSON do PlugNotas.
    /// </summary>
    public class prestador
    {
        public string razaoSocial { get; set; }
        public string cpfCnpj { get; set; }
        public string inscricaoMunicipal { get; set; }
        /// <summary>
        /// regimeTributario and regimeTributarioEspecial are integer codes passed through
        /// unchanged.
        /// </summary>
        public int regimeTributario { get; set; }
        public int regimeTributarioEspecial { get; set; }
        public endereco endereco { get; set; }
        public config config { get; set; }
    }

    public class config
    {
        public bool producao { get; set; }
    }

    public class endereco
    {
        public string logradouro { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public string codigoCidade { get; set; }
        public string descricaoCidade { get; set; }
        public string estado { get; set; }
        public string cep { get; set; }
    }

    public class tomador
    {
        /// <summary>
        /// Only the taker's CPF or CNPJ is sent, with no name or address.
        /// </summary>
        public string cpfCnpj { get; set; }
    }

    public class servico
    {
        public string id { get; set; }
        public string codigo { get; set; }
        public string discriminacao { get; set; }
        /// <summary>
        /// The amount is nested: it goes out as valor.servico inside servico, not as a plain
        /// number.
        /// </summary>
        public valor valor { get; set; }
        public iss iss { get; set; }
    }

    public class valor
    {
        public decimal servico { get; set; }
    }

    public class iss
    {
        public decimal aliquota { get; set; }
        public int tipoTributacao { get; set; }
        public int exigibilidade { get; set; }
        public bool retido { get; set; }
        public decimal valorRetido { get; set; }
    }
}
