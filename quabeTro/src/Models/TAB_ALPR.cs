/*
 * Two property bags: Interface_App_WebAPI holds raw image bytes with two int sizes, strings and a
 * byte array suffixed _API with an int checksum, separate error and exception texts for two paths,
 * and identifying parameters; TAB_ALPR is a flat dated record of PLACA, FABRICANTE, MODELO and COR
 * strings.
 */
using Microsoft.WindowsAzure.MobileServices;
using System;

namespace quabeTro.Models
{
    public class Interface_App_WebAPI
    {
        public byte[] IMAGEM { get; set; }
        public string PARAMETROS_EPSON { get; set; }
        public int LARGURA { get; set; }
        public int ALTURA { get; set; }
        /// <summary>
        /// USA_ALPR is an int, not a bool, so tests on it compare numbers.
        /// </summary>
        public int USA_ALPR { get; set; }
        public string PLACA_API { get; set; }
        public string MARCA_API { get; set; }
        public string MODELO_API { get; set; }
        public string COR_API { get; set; }
        public byte[] BIN_EPSON_API { get; set; }
        public int CHECKSUM_EPSON { get; set; }
        /// <summary>
        /// Error and exception texts are kept apart for each of the two paths, EPSON and ALPR, as
        /// four separate strings.
        /// </summary>
        public string EPSON_ERRO_API { get; set; }
        public string ALPR_ERRO_API { get; set; }
        public string EPSON_EXCEPTION_API { get; set; }
        public string ALPR_EXCEPTION_API { get; set; }

        //parametros
        public string IDENTIFICADOR { get; set; }
        public string SERIAL_APARELHO { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string NOME_REVENDA { get; set; }
        public string CPF_CNPJ { get; set; }
        public string NOME { get; set; }


    }
    public class TAB_ALPR
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string SERIAL_APARELHO { get; set; }
        public string SOLICITADO_POR { get; set; }
        public DateTime DATA { get; set; }
        public string PLACA { get; set; }
        public string FABRICANTE { get; set; }
        public string MODELO { get; set; }
        public string COR { get; set; }
    }
}
