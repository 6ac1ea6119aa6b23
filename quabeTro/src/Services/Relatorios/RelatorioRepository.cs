/*
 * Builds report rows for callers of IRelatorioRepository by handing source lists (cash, operators,
 * RPS, occurrences, monthly payers, rooms and others) to a DatabaseRelatorios instance, which
 * returns them as lists of TAB_RELATORIO. The Monta_ methods receive the data to format as
 * arguments instead of reading it, while Lista_Relatorio<T> and Lista_ALPR return lists for a date
 * range. GetLastRZ and Executa_Servidor go through the same helper. No argument is checked here;
 * dates, lists and flags reach DatabaseRelatorios exactly as given.
 */
using quabeTro.Models;
using quabeTro.ModelsRelatorios;
using quabeTro.Helpers;
using System.Threading.Tasks;
using quabeTro.ModelConectCar;
using System.Collections.Generic;
using System;

/// <summary>
/// Relatorios
/// </summary>



namespace quabeTro.Services.Relatorios
{
    public class RelatorioRepository : IRelatorioRepository
    {
        
        /// <summary>
        /// Unlike the other repositories, this one holds a DatabaseRelatorios rather than a
        /// DatabaseHelper, one instance per repository object.
        /// </summary>
        private DatabaseRelatorios _databaseRelatorios;
        public RelatorioRepository()
        {
            _databaseRelatorios = new DatabaseRelatorios();
        }

        /// <summary>
        /// DIA_PER, EXECUTAR_FECHAMENTO and the date range are shared by most Monta_ methods and
        /// are forwarded unchanged; here both the cash list rel and ListaRPS go into one report.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Movimento_do_Caixa(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_CAIXA> rel, List<TAB_RPS> ListaRPS)
        {
            return await _databaseRelatorios.Monta_Movimento_do_Caixa(DIA_PER, EXECUTAR_FECHAMENTO, DATA_INICIO, DATA_FINAL, rel, ListaRPS).ConfigureAwait(true);
        }

        /// <summary>
        /// The operator report takes REL_OPERADOR rows with the same period arguments as the cash
        /// report.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Movimento_do_Operador(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<REL_OPERADOR> ListaOperador)
        {
            return await _databaseRelatorios.Monta_Movimento_do_Operador(DIA_PER, EXECUTAR_FECHAMENTO, DATA_INICIO, DATA_FINAL, ListaOperador).ConfigureAwait(true);
        }

        public async Task<List<TAB_RELATORIO>> Monta_Servicos_Vendidos(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_SERVICOS_VENDIDOS> ListaServicoVendido)
        {
            return await _databaseRelatorios.Monta_Servicos_Vendidos(DIA_PER, EXECUTAR_FECHAMENTO, DATA_INICIO, DATA_FINAL, ListaServicoVendido).ConfigureAwait(true);
        }

        /// <summary>
        /// Fed with TAB_CAIXA rows like the cash and card reports; how they are grouped and summed
        /// is decided in DatabaseRelatorios.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Fat_Tabelas(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_CAIXA> ListaFatTabelas)
        {
            return await _databaseRelatorios.Monta_Fat_Tabelas(DIA_PER, EXECUTAR_FECHAMENTO, DATA_INICIO, DATA_FINAL, ListaFatTabelas).ConfigureAwait(true);
        }

        public async Task<List<TAB_RELATORIO>> Monta_Lista_RPS(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_RPS> ListaRPS)
        {
            return await _databaseRelatorios.Monta_Lista_RPS(DIA_PER, EXECUTAR_FECHAMENTO, DATA_INICIO, DATA_FINAL, ListaRPS).ConfigureAwait(true);
        }

        /// <summary>
        /// The card and convenio reports both take a List&lt;TAB_CAIXA&gt; named ListaFatCrtConv,
        /// so one cash list can be passed to each.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Faturamento_Cartao(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CAIXA> ListaFatCrtConv)
        {
            return await _databaseRelatorios.Monta_Faturamento_Cartao(DIA_PER, EXECUTAR_FECHAMENTO, DATA_INICIAL, DATA_FINAL, ListaFatCrtConv).ConfigureAwait(true);
        }

        /// <summary>
        /// Unlike the card report, this one has no EXECUTAR_FECHAMENTO flag; only DIA_PER and the
        /// date range go with the list.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Faturamento_Convenio(int DIA_PER, DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CAIXA> ListaFatCrtConv)
        {
            return await _databaseRelatorios.Monta_Faturamento_Convenio(DIA_PER, DATA_INICIAL, DATA_FINAL, ListaFatCrtConv).ConfigureAwait(true);
        }

        /// <summary>
        /// Its list is of TAB_CAIXA despite the name ListaOcorrencias; Monta_Ocorrencias below
        /// takes TAB_OCORRENCIAS instead.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_carros_nos_eventos(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CAIXA> ListaOcorrencias)
        {
            return await _databaseRelatorios.Monta_carros_nos_eventos(DIA_PER, EXECUTAR_FECHAMENTO, DATA_INICIAL, DATA_FINAL, ListaOcorrencias).ConfigureAwait(true);
        }

        /// <summary>
        /// The only report that also receives a TAB_SEQUENCIAL, TZT, forwarded alongside the
        /// occurrence list.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Ocorrencias(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIAL, DateTime DATA_FINAL, TAB_SEQUENCIAL TZT, List<TAB_OCORRENCIAS> ListaOcorrencias)
        {
            return await _databaseRelatorios.Monta_Ocorrencias(DIA_PER, EXECUTAR_FECHAMENTO, DATA_INICIAL, DATA_FINAL, TZT, ListaOcorrencias).ConfigureAwait(true);
        }

        /// <summary>
        /// Plate history takes only the list, with no period or flag; Monta_HistoricoNaData is the
        /// variant that also passes a date range.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_HistoricoPlaca(List<TAB_CAIXA> ListaHistoricoPlaca)
        {
            return await _databaseRelatorios.Monta_HistoricoPlaca(ListaHistoricoPlaca).ConfigureAwait(true);
        }

        public async Task<List<TAB_RELATORIO>> Monta_HistoricoNaData(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CAIXA> ListaHistoricoPlaca)
        {
            return await _databaseRelatorios.Monta_HistoricoNaData(DATA_INICIAL, DATA_FINAL, ListaHistoricoPlaca).ConfigureAwait(true);
        }

        /// <summary>
        /// The unpaid lists for monthly payers and rooms take just the records, while the paid
        /// lists below also take DATA_INICIAL and DATA_FINAL.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_ListaMensalistaNaoPago(List<TAB_MENSALISTAS> ListaMensalistaNaoPago)
        {
            return await _databaseRelatorios.Monta_ListaMensalistaNaoPago(ListaMensalistaNaoPago).ConfigureAwait(true);
        }

        
        public async Task<List<TAB_RELATORIO>> Monta_ListaSalaNaoPago(List<TAB_SALAS> ListaSalaNaoPago)
        {
            return await _databaseRelatorios.Monta_ListaSalaNaoPago(ListaSalaNaoPago).ConfigureAwait(true);
        }


        public async Task<List<TAB_RELATORIO>> Monta_ListaMensalidadePaga(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_MENSALIDADE_PAGA> ListaMensalidadePaga)
        {
            return await _databaseRelatorios.Monta_ListaMensalidadePaga(DATA_INICIAL, DATA_FINAL, ListaMensalidadePaga).ConfigureAwait(true);
        }

        public async Task<List<TAB_RELATORIO>> Monta_ListaMensalidadeSalaPaga(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_MENSAL_SALA_PAGA> ListaMensalidadeSalaPaga)
        {
            return await _databaseRelatorios.Monta_ListaMensalidadeSalaPaga(DATA_INICIAL, DATA_FINAL, ListaMensalidadeSalaPaga).ConfigureAwait(true);
        }

        public async Task<List<TAB_RELATORIO>> Monta_ListaConvenioPago(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CONVENIO_PAGO> ListaConvenioPago)
        {
            return await _databaseRelatorios.Monta_ListaConvenioPago(DATA_INICIAL, DATA_FINAL, ListaConvenioPago).ConfigureAwait(true);
        }

        /// <summary>
        /// Like the unpaid lists, convenio debits are passed without a date range.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_ListaConvenioDebito(List<TAB_CONVENIO_DEBITOS> ListaConvenioDebito)
        {
            return await _databaseRelatorios.Monta_ListaConvenioDebito(ListaConvenioDebito).ConfigureAwait(true);
        }

        /// <summary>
        /// ALPR rows go in with the period; Lista_ALPR below returns rows of the same type for a
        /// date range.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_ListaALPR(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_ALPR> ListaALPR)
        {
            return await _databaseRelatorios.Monta_ListaALPR(DATA_INICIAL, DATA_FINAL, ListaALPR).ConfigureAwait(true);
        }

        /// <summary>
        /// Takes one ConectCar_Transacoes object rather than a list; the parameter shares the
        /// method's name.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> MontaAutorizacoesConectCar(ConectCar_Transacoes MontaAutorizacoesConectCar)
        {
            return await _databaseRelatorios.MontaAutorizacoesConectCar(MontaAutorizacoesConectCar).ConfigureAwait(true);
        }

        /// <summary>
        /// Returns a single TAB_RZ; which row counts as the last one is decided by
        /// DatabaseRelatorios.
        /// </summary>
        public async Task<TAB_RZ> GetLastRZ()
        {
            return await _databaseRelatorios.GetLastRZ().ConfigureAwait(true);
        }

        /// <summary>
        /// Generic: the caller chooses the row type T and receives a List&lt;T&gt; built by
        /// DatabaseRelatorios from COD_PROG, the date range and PLACA, all forwarded unchanged.
        /// </summary>
        public async Task<List<T>> Lista_Relatorio<T>(int COD_PROG, DateTime DATA_INICIO, DateTime DATA_FINAL, string PLACA)
        {
            return await _databaseRelatorios.Lista_Relatorio<T>(COD_PROG, DATA_INICIO, DATA_FINAL, PLACA).ConfigureAwait(true);
        }

        /// <summary>
        /// Sends url, COD_PROG and the date range to the helper and reports its outcome as a bool;
        /// the url is not checked here.
        /// </summary>
        public async Task<bool> Executa_Servidor(string url, int COD_PROG, DateTime DATA_INICIO, DateTime DATA_FINAL)
        {
            return await _databaseRelatorios.Executa_Servidor(url, COD_PROG, DATA_INICIO, DATA_FINAL).ConfigureAwait(true);
        }

        /// <summary>
        /// Returns TAB_ALPR rows for DATA_INICIO to DATA_FINAL, the same row type that
        /// Monta_ListaALPR accepts.
        /// </summary>
        public async Task<List<TAB_ALPR>> Lista_ALPR(DateTime DATA_INICIO, DateTime DATA_FINAL)
        {
            return await _databaseRelatorios.Lista_ALPR(DATA_INICIO, DATA_FINAL).ConfigureAwait(true);
        }

        
    }
}
