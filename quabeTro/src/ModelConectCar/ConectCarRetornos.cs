/*
 * Defines the JSON shapes exchanged with the plate-payment API, read and written by
 * Newtonsoft.Json. Request classes are flat, and their property names become JSON field names
 * unchanged. Each response type shares one envelope of Dados, Sucesso and Notificacoes, with Dados
 * holding the call-specific payload such as an authorization code or the list of a day's
 * authorizations.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;
using System.Net.Http;
using quabeTro.Models;
using System.Net.Http.Headers;

namespace quabeTro.ModelConectCar
{
    /// <summary>
    /// Retirar acesso
    /// </summary>
    public class ConectCar_Retorno_Dados
    {
        /// <summary>
        /// Payload of the plate lookup: customer name, the API's numeric result code and an
        /// identifier.
        /// </summary>
        public string NomeCliente { get; set; }
        public int CodigoRetorno { get; set; }
        public string Identificador { get; set; }

    }

    /// <summary>
    /// Retirar acesso
    /// </summary>
    public class ConectCar_Retorno
    {
        /// <summary>
        /// Dados stays null when ConectCarHelper builds the failure result itself, because its
        /// error paths set only Sucesso and Notificacoes.
        /// </summary>
        public ConectCar_Retorno_Dados Dados { get; set; }
        public bool Sucesso { get; set; }
        public List<string> Notificacoes { get; set; }

    }

    /// <summary>
    /// Pede autorização para retirada
    /// </summary>
    public class ConectCar_Pede_Autorizacao
    {
        /// <summary>
        /// No JsonProperty attributes are present, so this field serializes as PLACA in capitals
        /// while the other fields keep their Pascal case, such as CodigoConveniado.
        /// </summary>
        public string PLACA { get; set; }
        public string CodigoConveniado { get; set; }
        /// <summary>
        /// Both timestamps are written as local time, because SolicitarAutorizacao serializes this
        /// class with DateTimeZoneHandling.Local.
        /// </summary>
        public DateTime DataHoraEntrada { get; set; }
        public DateTime DataHoraSaida { get; set; }
        public decimal ValorCobrado { get; set; }
        public decimal ValorDeDesconto { get; set; }
        public int MotivoDesconto { get; set; }
        public int TempoDePermanencia { get; set; }
        /// <summary>
        /// Not set in SolicitarAutorizacao, so requests from that method carry 0 here.
        /// </summary>
        public int MotivoAtrasoNaTransmissao { get; set; }
        public string Ticket { get; set; }
        public bool EhMensalista { get; set; }
        public string Token { get; set; }
        public string Identificador { get; set; }

    }

    /// <summary>
    /// Retorno autorizado
    /// </summary>
    public class Retorno_Autorizacao_Dados
    {

        /// <summary>
        /// Held as a string here, whereas ConectCarListaTransacoes_Autorizacoes reads the
        /// same-named code as a long.
        /// </summary>
        public string CodigoAutorizacao { get; set; }
        public int CodigoRetorno { get; set; }
        public string Identificador { get; set; }
    }

    /// <summary>
    /// Retorno autorizado
    /// </summary>
    public class ConectCar_Retorno_Autorizacao
    {
        public Retorno_Autorizacao_Dados Dados { get; set; }
        public bool Sucesso { get; set; }
        public List<string> Notificacoes { get; set; }
    }

    /// <summary>
    /// Captura Transação
    /// </summary>

    public class ConectCar_Capturar_Transacao
    {
        public string Placa { get; set; }                   //Placa de Retirada
        public string CodigoConveniado { get; set; }        //Código do Conveniado
        public string Ticket { get; set; }                  //Código de Entrada
        public string Identificador { get; set; }           //identificador Estacionamento
    }

    /// <summary>
    /// Retorno Capturar TRANSAÇÃO
    /// </summary>

    public class ConectCarRetornoCapturarTransacao_Dados
    {
        public int CodigoRetorno { get; set; }
        public string Identificador { get; set; }
    }

    /// <summary>
    /// Capture response envelope; its Dados holds only a result code and an identifier, with no
    /// amount or authorization code.
    /// </summary>
    public class ConectCarRetornoCapturarTransacao
    {
        public ConectCarRetornoCapturarTransacao_Dados Dados { get; set; }
        public bool Sucesso { get; set; }
        public List<string> Notificacoes { get; set; }
    }

    /// <summary>
    /// Cancelar Transação
    /// </summary>

    public class ConectCar_Cancelar_Transacao
    {
        public string CodigoConveniado { get; set; }        //Código do Conveniado
        public string Identificador { get; set; }           //identificador Estacionamento
        public string Ticket { get; set; }                  //Código de Entrada

    }

    /// <summary>
    /// Cancelar TRANSAÇÃO
    /// </summary>
    public class ConectCar_Retorno_Cancelar_Dados
    {
        public int CodigoRetorno { get; set; }
        public string Identificador { get; set; }
        public string Placa { get; set; }
    }

    /// <summary>
    /// Cancellation response envelope; its payload also returns the plate.
    /// </summary>
    public class ConectCar_Retorno_Cancelar
    {
        public ConectCar_Retorno_Cancelar_Dados Dados { get; set; }
        public bool Sucesso { get; set; }
        public List<string> Notificacoes { get; set; }
    }

    /// <summary>
    /// Consulta Transações
    /// </summary>
    public class ConectCarListaTransacoes_Autorizacoes
    {
        /// <summary>
        /// A 64-bit number here, so a non-numeric value in the JSON fails deserialization of the
        /// whole list.
        /// </summary>
        public long CodigoAutorizacao { get; set; }
        public string Placa { get; set; }
        public int Status { get; set; }
        public string Ticket { get; set; }
    }

    public class TransacoesRetorno
    {
        public int CodigoRetorno { get; set; }
        public string Identificador { get; set; }
        public List<ConectCarListaTransacoes_Autorizacoes> Autorizacoes { get; set; }
    }

    public class ConectCar_Transacoes
    {
        /// <summary>
        /// Dados wraps the list in TransacoesRetorno; Autorizacoes is null rather than empty when
        /// the JSON omits it.
        /// </summary>
        public TransacoesRetorno Dados { get; set; }
        public bool Sucesso { get; set; }
        public List<string> Notificacoes { get; set; }
    }

    #region Funcoes
    /// <summary>
    /// Funções de Textos
    /// </summary>
    public static class Trata_Codigo_Retorno 
    {
        /// <summary>
        /// A code and description pair, reachable as Trata_Codigo_Retorno.Codigo_Retorno; the outer
        /// static class has no members of its own.
        /// </summary>
        public class Codigo_Retorno
        {
            public int CODIGO { get; set; }
            public String DESCRICAO { get; set; }
        }


    }
    #endregion
}
