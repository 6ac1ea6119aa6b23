/*
 * Declares the report builders and the server reads they rely on. Each Monta_ method takes rows
 * that were already fetched and returns a report's lines as a list of TAB_RELATORIO. The period
 * builders also take a DIA_PER integer and a date range. All of them except
 * Monta_Faturamento_Convenio also take an EXECUTAR_FECHAMENTO flag. Lista_ALPR returns exactly the
 * List<TAB_ALPR> that Monta_ListaALPR takes.
 */
using quabeTro.Models;
using quabeTro.ModelsRelatorios;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Relatorios
{
    public interface IRelatorioRepository
    {
        /// <summary>
        /// Takes both TAB_CAIXA rows and a TAB_RPS list, making it the only builder here given two
        /// row lists.
        /// </summary>
        Task<List<TAB_RELATORIO>> Monta_Movimento_do_Caixa(int DIA_PER, Boolean EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_CAIXA> rel, List<TAB_RPS> ListaRPS);
        Task<List<TAB_RELATORIO>> Monta_Movimento_do_Operador(int DIA_PER, Boolean EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<REL_OPERADOR> ListaOperador);
        Task<List<TAB_RELATORIO>> Monta_Servicos_Vendidos(int DIA_PER, Boolean EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_SERVICOS_VENDIDOS> ListaServicoVendido);
        Task<List<TAB_RELATORIO>> Monta_Fat_Tabelas(int DIA_PER, Boolean EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_CAIXA> ListaFatTabelas);
        Task<List<TAB_RELATORIO>> Monta_Lista_RPS(int DIA_PER, Boolean EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_RPS> ListaRPS);
        /// <summary>
        /// This builder and Monta_Faturamento_Convenio both read TAB_CAIXA rows under the parameter
        /// name ListaFatCrtConv.
        /// </summary>
        Task<List<TAB_RELATORIO>> Monta_Faturamento_Cartao(int DIA_PER, Boolean EXECUTAR_FECHAMENTO, DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CAIXA> ListaFatCrtConv);
        /// <summary>
        /// Lacks the EXECUTAR_FECHAMENTO flag that the other period builders take.
        /// </summary>
        Task<List<TAB_RELATORIO>> Monta_Faturamento_Convenio(int DIA_PER, DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CAIXA> ListaFatCrtConv);
        /// <summary>
        /// Besides the rows, takes a TAB_SEQUENCIAL named TZT, the same type ISequencialRepository
        /// stores.
        /// </summary>
        Task<List<TAB_RELATORIO>> Monta_Ocorrencias(int DIA_PER, Boolean EXECUTAR_FECHAMENTO, DateTime DATA_INICIAL, DateTime DATA_FINAL, TAB_SEQUENCIAL TZT, List<TAB_OCORRENCIAS> ListaOcorrencias);
        /// <summary>
        /// Takes TAB_CAIXA rows, although its parameter is named ListaOcorrencias.
        /// </summary>
        Task<List<TAB_RELATORIO>> Monta_carros_nos_eventos(int DIA_PER, Boolean EXECUTAR_FECHAMENTO, DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CAIXA> ListaOcorrencias);

        /// <summary>
        /// From here on, builders take no DIA_PER or closing flag. Some take a date range with the
        /// rows, others only the rows, and the last takes a ConectCar_Transacoes result.
        /// </summary>
        Task<List<TAB_RELATORIO>> Monta_HistoricoPlaca(List<TAB_CAIXA> ListaHistoricoPlaca);
        Task<List<TAB_RELATORIO>> Monta_HistoricoNaData(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CAIXA> ListaHistoricoPlaca);
        Task<List<TAB_RELATORIO>> Monta_ListaMensalistaNaoPago(List<TAB_MENSALISTAS> ListaMensalistaNaoPago);
        Task<List<TAB_RELATORIO>> Monta_ListaSalaNaoPago(List<TAB_SALAS> ListaSalaNaoPago);
        Task<List<TAB_RELATORIO>> Monta_ListaMensalidadePaga(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_MENSALIDADE_PAGA> ListaMensalidadePaga);
        Task<List<TAB_RELATORIO>> Monta_ListaMensalidadeSalaPaga(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_MENSAL_SALA_PAGA> ListaMensalidadeSalaPaga);
        Task<List<TAB_RELATORIO>> Monta_ListaConvenioPago(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CONVENIO_PAGO> ListaConvenioPago);
        Task<List<TAB_RELATORIO>> Monta_ListaConvenioDebito(List<TAB_CONVENIO_DEBITOS> ListaConvenioDebito);
        Task<List<TAB_RELATORIO>> Monta_ListaALPR(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_ALPR> ListaALPR);
        /// <summary>
        /// Builds from a ConectCar_Transacoes result rather than table rows. This is the type that
        /// ISempararRepository.ConsultarTransacoes returns for a date.
        /// </summary>
        Task<List<TAB_RELATORIO>> MontaAutorizacoesConectCar(ModelConectCar.ConectCar_Transacoes RetAutorizacoes);

        /// <summary>
        /// Server reads for the reports: the last closing (RZ), the rows of a report's period and
        /// the plates read by photo (ALPR); and the deletions and the RPS recovery, run on the server.
        /// </summary>
        Task<TAB_RZ> GetLastRZ();
        /// <summary>
        /// The caller picks the row type T, so one signature serves every report. COD_PROG, a date
        /// range and a PLACA string are its only selectors.
        /// </summary>
        Task<List<T>> Lista_Relatorio<T>(int COD_PROG, DateTime DATA_INICIO, DateTime DATA_FINAL, string PLACA);
        Task<List<TAB_ALPR>> Lista_ALPR(DateTime DATA_INICIO, DateTime DATA_FINAL);
        /// <summary>
        /// Takes a url with the program code and date range and reports only a bool result.
        /// </summary>
        Task<bool> Executa_Servidor(string url, int COD_PROG, DateTime DATA_INICIO, DateTime DATA_FINAL);
    }
}
