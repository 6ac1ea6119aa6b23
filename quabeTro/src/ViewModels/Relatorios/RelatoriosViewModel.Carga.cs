/*
 * Loads the rows behind each report on the reports screen, builds the printable grid from them and
 * runs the destructive clean-up programs. Each load method fills one list field and turns on its
 * VISIVEL_* flag only when rows came back. For the list-based reports, MontaRelatorio turns that
 * same list into TAB_RELATORIO lines, so the matching load has to run before it.
 * A_OcorrenciasBuscaServidor copies occurrences from the server into local SQLite. Apaga asks for
 * confirmation and the master password, runs one clean-up and then leaves the page.
 */
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.ModelsRelatorios;
using quabeTro.Services.Caixa;
using quabeTro.Services.Convenios;
using quabeTro.Services.Mensalista;
using quabeTro.Services.Ocorrencia;
using quabeTro.Services.Salas;
using quabeTro.Utils;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace quabeTro.ViewModels.Relatorios
{
    /// <summary>
    /// Carga dos dados de cada relatório: cada load enche a sua lista e mostra a sua lista na
    /// tela (VISIVEL_*) quando veio algo.
    /// </summary>
    internal partial class RelatoriosViewModel
    {
        /// <summary>
        /// Backing field for LABEL_EMISSAO; the setter raises PropertyChanged on every assignment,
        /// even when the value is unchanged.
        /// </summary>
        string _labelemissao;
        public string LABEL_EMISSAO
        {
            get => _labelemissao;
            set
            {
                _labelemissao = value;
                NotifyPropertyChanged("LABEL_EMISSAO");
            }
        }

        /// <summary>
        /// Traz do servidor a linha de ocorrências de cada dia do intervalo e guarda no aparelho,
        /// de onde o relatório 8 lê. Devolve quantos dias vieram.
        /// </summary>
        private async Task<int> A_OcorrenciasBuscaServidor()
        {
            var _ocorrenciaRepository = new OcorrenciaRepository();
            var ACHADAS = new List<TAB_OCORRENCIAS>();

            // Asks the server one day at a time, from the start date to the end date inclusive,
            // ignoring the time of day. Example: the 1st to the 3rd makes three calls; an end date
            // before the start date makes none.
            for (DateTime DIA = DATA_INICIAL.Date; DIA <= DATA_FINAL.Date; DIA = DIA.AddDays(1))
            {
                var PEDIDO = new TAB_OCORRENCIAS
                {
                    IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                    NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA,
                    DATA_OCORRENCIA = DIA
                };
                var OCORRENCIA = await _ocorrenciaRepository.GetOcorrencia(PEDIDO).ConfigureAwait(true);
                // A reply without an IDENTIFICADOR counts as no occurrence that day and is
                // dropped.
                if (OCORRENCIA != null && OCORRENCIA.IDENTIFICADOR != null)
                    ACHADAS.Add(OCORRENCIA);
            }

            // The save runs once, after the whole loop, with whatever was found, including an
            // empty list.
            await new SQLiteOcorrenciaRepository().SalvaOcorrenciasAsync(ACHADAS).ConfigureAwait(true);
            VISIVEL_LST_OCORRENCIAS_DIA = ACHADAS.Count > 0;
            return ACHADAS.Count;
        }

        /// <summary>
        /// Carros de evento (TIPO_OPERACAO 4) no intervalo.
        /// </summary>
        private async Task loadCarro_Evento()
        {
            // Program 9 returns every till movement in the interval; only the TIPO_OPERACAO 4 rows
            // are kept.
            var MOVIMENTOS = await _relatorioRepository.Lista_Relatorio<TAB_CAIXA>(9, DATA_INICIAL, DATA_FINAL, "").ConfigureAwait(true);
            ListaCarro_Evento = MOVIMENTOS.Where(x => x.TIPO_OPERACAO == 4).ToList();
            VISIVEL_LST_CARROS_EVENTOS_DIA = ListaCarro_Evento.Count > 0;
        }

        /// <summary>
        /// Passagens de uma placa no intervalo ("XXX" = carros cuja placa não foi salva).
        /// </summary>
        private async Task loadHistoricoPlaca(string PLACA)
        {
            ListaHistoricoPlaca = await _relatorioRepository.Lista_Relatorio<TAB_CAIXA>(40, DATA_INICIAL, DATA_FINAL, PLACA).ConfigureAwait(true);
            // One query (program 40) feeds two reports: "XXX" turns on the by-date list and any
            // other plate turns on the single-plate list. Both write ListaHistoricoPlaca, so
            // whichever load ran last is what the grid builds from.
            if (PLACA == "XXX")
                VISIVEL_LST_HISTORICO_NA_DATA = ListaHistoricoPlaca.Count > 0;
            else
                VISIVEL_LST_HISTORICO_UMA_PLACA = ListaHistoricoPlaca.Count > 0;
        }

        /// <summary>
        /// Plates read by ALPR between the two dates; the list is shown only when at least one came
        /// back.
        /// </summary>
        private async Task loadPlacaALPR()
        {
            ListaALPR = await _relatorioRepository.Lista_ALPR(DATA_INICIAL, DATA_FINAL).ConfigureAwait(true);
            VISIVEL_LST_PLACAS_IDENTIFICADAS_ALPR = ListaALPR.Count > 0;
        }

        /// <summary>
        /// Paid monthly fees of monthly customers. The dates are passed as separate year, month and
        /// day values, so the time of day in DATA_INICIAL and DATA_FINAL plays no part.
        /// </summary>
        private async Task loadPagamentosMensalidadeMensalistas()
        {
            IMensalistaRepository _mensalistaRepository = new MensalistaRepository();
            ListaMensalidadePaga = await _mensalistaRepository.Pega_Mensalidade_Paga(DATA_INICIAL.Year, DATA_INICIAL.Month, DATA_INICIAL.Day,
                DATA_FINAL.Year, DATA_FINAL.Month, DATA_FINAL.Day).ConfigureAwait(true);
            VISIVEL_LST_PAGAMENTOS_MENSALISTA = ListaMensalidadePaga.Count > 0;
        }

        /// <summary>
        /// Same as the method above, but for rooms, and read through DatabaseHelper.
        /// </summary>
        private async Task loadPagamentosMensalidadeSalas()
        {
            ListaMensalidadeSalaPaga = await new DatabaseHelper().Pega_Mensalidade_Sala_Paga(DATA_INICIAL.Year, DATA_INICIAL.Month, DATA_INICIAL.Day,
                DATA_FINAL.Year, DATA_FINAL.Month, DATA_FINAL.Day).ConfigureAwait(true);
            VISIVEL_LST_PAGAMENTOS_SALA = ListaMensalidadeSalaPaga.Count > 0;
        }

        /// <summary>
        /// Pagamentos de convênio feitos entre as duas datas.
        /// </summary>
        private async Task loadPagamentosConvenios()
        {
            // Reads every paid agreement and filters them in memory by date only, with both ends
            // included, then sorts them oldest first.
            var PAGOS = await new DatabaseHelper().GetAllConvenioPago().ConfigureAwait(true);
            ListaConvenioPago = PAGOS.Where(x => x.DATA_PAGAMENTO.Date >= DATA_INICIAL.Date && x.DATA_PAGAMENTO.Date <= DATA_FINAL.Date)
                                     .OrderBy(x => x.DATA_PAGAMENTO).ToList();
            VISIVEL_LST_PAGAMENTOS_CONVENIO = ListaConvenioPago.Count > 0;
        }

        /// <summary>
        /// Mensalistas com a mensalidade vencida (válido até antes de hoje).
        /// </summary>
        private async Task loadMensalistaNaoPago()
        {
            IMensalistaRepository _mensalistaRepository = new MensalistaRepository();
            var MENSALISTAS = await _mensalistaRepository.GetAllMensalista().ConfigureAwait(true);
            // Compared by date only against the device's today, so a mensalista valid until today
            // is not yet overdue; the oldest expiry comes first.
            ListaMensalistaNaoPago = MENSALISTAS.Where(x => x.DATA_VALIDO_ATE.Date < DateTime.Now.Date).OrderBy(x => x.DATA_VALIDO_ATE).ToList();
            VISIVEL_LST_NAO_PAGO_MENSALIDADE = ListaMensalistaNaoPago.Count > 0;
        }

        /// <summary>
        /// Salas com a mensalidade vencida (válido até antes de hoje).
        /// </summary>
        private async Task loadSalaNaoPago()
        {
            ISalaRepository _salaRepository = new SalaRepository();
            var SALAS = await _salaRepository.GetAllSala().ConfigureAwait(true);
            ListaSalaNaoPago = SALAS.Where(x => x.DATA_VALIDO_ATE.Date < DateTime.Now.Date).OrderBy(x => x.DATA_VALIDO_ATE).ToList();
            VISIVEL_LST_NAO_PAGO_SALA = ListaSalaNaoPago.Count > 0;
        }

        /// <summary>
        /// Current debts of all agreements, with no date filter.
        /// </summary>
        private async Task loadConvenioDebito()
        {
            IConvenioRepository _convenioRepository = new ConvenioRepository();
            ListaConvenioDebito = await _convenioRepository.GetAllConvenioDebito().ConfigureAwait(true);
            VISIVEL_LST_DEBITOS_DOS_CONVENIOS = ListaConvenioDebito.Count > 0;
        }

        /// <summary>
        /// Monta a grade do relatório gerado (RELATORIO) com o Monta_* dele: os relatórios do dia e do
        /// período (21–29, DIA_PER 1) trazem do servidor as linhas do intervalo; os demais usam a lista
        /// que o seu load encheu. Nada é montado quando a senha não passou.
        /// </summary>
        private async Task MontaRelatorio(int COD_PROG)
        {
            // Program 10 builds from RetAutorizacoes and needs no REL. Every other program needs a
            // REL with an IDENTIFICADOR; without one, RELATORIO and the visibility flag keep their
            // earlier values.
            if (COD_PROG != 10 && (REL == null || REL.IDENTIFICADOR == null))
                return;
            // Codes 21–29 are the period versions of 1–9: DIA_PER becomes 1 and COD drops by 20.
            // Example: 23 gives DIA_PER 1 and COD 3, the operator report for a period; 3 gives
            // DIA_PER 0 and COD 3; 90 gives COD 1 with DIA_PER 0; 40 to 52 pass through unchanged.
            int DIA_PER = (COD_PROG > 20 && COD_PROG < 30) ? 1 : 0;
            int COD = COD_PROG == 90 ? 1 : COD_PROG - 20 * DIA_PER;
            var R = _relatorioRepository;
            List<TAB_RELATORIO> LINHAS = null;
            if (REL != null)
            {
                // O impresso sai como a grade: dia ou período, desde o início já movido pelo RZ.
                REL.DIA_PER = DIA_PER;
                REL.DATA_INICIO = DATA_INICIAL;
            }
            try
            {
                switch (COD)
                {
                    case 1:
                        // The server gets COD_PROG, so it sees the day or period code the user
                        // chose. The RPS list always uses the fixed code 5, and
                        // EXECUTAR_FECHAMENTO is passed only to this report's builder.
                        ListaCaixa = await R.Lista_Relatorio<TAB_CAIXA>(COD_PROG, DATA_INICIAL, DATA_FINAL, "").ConfigureAwait(true);
                        ListaRPS = await R.Lista_Relatorio<TAB_RPS>(5, DATA_INICIAL, DATA_FINAL, "").ConfigureAwait(true);
                        LINHAS = await R.Monta_Movimento_do_Caixa(DIA_PER, EXECUTAR_FECHAMENTO, DATA_INICIAL, DATA_FINAL, ListaCaixa, ListaRPS).ConfigureAwait(true);
                        break;
                    case 2:
                        ListaServicoVendido = await R.Lista_Relatorio<TAB_SERVICOS_VENDIDOS>(COD_PROG, DATA_INICIAL, DATA_FINAL, "").ConfigureAwait(true);
                        LINHAS = await R.Monta_Servicos_Vendidos(DIA_PER, false, DATA_INICIAL, DATA_FINAL, ListaServicoVendido).ConfigureAwait(true);
                        break;
                    case 3:
                        ListaOperador = await R.Lista_Relatorio<REL_OPERADOR>(COD_PROG, DATA_INICIAL, DATA_FINAL, "").ConfigureAwait(true);
                        LINHAS = await R.Monta_Movimento_do_Operador(DIA_PER, false, DATA_INICIAL, DATA_FINAL, ListaOperador).ConfigureAwait(true);
                        break;
                    case 4:
                        ListaFatTabelas = await R.Lista_Relatorio<TAB_CAIXA>(COD_PROG, DATA_INICIAL, DATA_FINAL, "").ConfigureAwait(true);
                        LINHAS = await R.Monta_Fat_Tabelas(DIA_PER, false, DATA_INICIAL, DATA_FINAL, ListaFatTabelas).ConfigureAwait(true);
                        break;
                    case 5:
                        ListaRPS = await R.Lista_Relatorio<TAB_RPS>(COD_PROG, DATA_INICIAL, DATA_FINAL, "").ConfigureAwait(true);
                        LINHAS = await R.Monta_Lista_RPS(DIA_PER, false, DATA_INICIAL, DATA_FINAL, ListaRPS).ConfigureAwait(true);
                        break;
                    case 6:
                        ListaFatCrtConv = await R.Lista_Relatorio<TAB_CAIXA>(COD_PROG, DATA_INICIAL, DATA_FINAL, "").ConfigureAwait(true);
                        LINHAS = await R.Monta_Faturamento_Cartao(DIA_PER, false, DATA_INICIAL, DATA_FINAL, ListaFatCrtConv).ConfigureAwait(true);
                        break;
                    case 7:
                        ListaFatCrtConv = await R.Lista_Relatorio<TAB_CAIXA>(COD_PROG, DATA_INICIAL, DATA_FINAL, "").ConfigureAwait(true);
                        LINHAS = await R.Monta_Faturamento_Convenio(DIA_PER, DATA_INICIAL, DATA_FINAL, ListaFatCrtConv).ConfigureAwait(true);
                        break;
                    case 8:
                        // Report 8 also needs every sequential number, which is fetched just
                        // before its grid is built.
                        LINHAS = await R.Monta_Ocorrencias(DIA_PER, false, DATA_INICIAL, DATA_FINAL, await Pega_Sequencial.Pega_TODOS_SEQUENCIAIS().ConfigureAwait(true), ListaOcorrencias).ConfigureAwait(true);
                        break;
                    case 9:
                        LINHAS = await R.Monta_carros_nos_eventos(DIA_PER, false, DATA_INICIAL, DATA_FINAL, ListaCarro_Evento).ConfigureAwait(true);
                        break;
                    case 10:
                        // Built from RetAutorizacoes alone, with no dates.
                        LINHAS = await R.MontaAutorizacoesConectCar(RetAutorizacoes).ConfigureAwait(true);
                        break;
                    case 40:
                        LINHAS = await R.Monta_HistoricoPlaca(ListaHistoricoPlaca).ConfigureAwait(true);
                        break;
                    case 41:
                        LINHAS = await R.Monta_HistoricoNaData(DATA_INICIAL, DATA_FINAL, ListaHistoricoPlaca).ConfigureAwait(true);
                        break;
                    case 42:
                        LINHAS = await R.Monta_ListaALPR(DATA_INICIAL, DATA_FINAL, ListaALPR).ConfigureAwait(true);
                        break;
                    case 43:
                    // 43 and 44 share one builder, and so do 45 and 46.
                    case 44:
                        LINHAS = await R.Monta_ListaMensalidadePaga(DATA_INICIAL, DATA_FINAL, ListaMensalidadePaga).ConfigureAwait(true);
                        break;
                    case 45:
                    case 46:
                        LINHAS = await R.Monta_ListaMensalidadeSalaPaga(DATA_INICIAL, DATA_FINAL, ListaMensalidadeSalaPaga).ConfigureAwait(true);
                        break;
                    case 47:
                        LINHAS = await R.Monta_ListaConvenioPago(DATA_INICIAL, DATA_FINAL, ListaConvenioPago).ConfigureAwait(true);
                        break;
                    case 50:
                        LINHAS = await R.Monta_ListaMensalistaNaoPago(ListaMensalistaNaoPago).ConfigureAwait(true);
                        break;
                    case 51:
                        LINHAS = await R.Monta_ListaSalaNaoPago(ListaSalaNaoPago).ConfigureAwait(true);
                        break;
                    case 52:
                        LINHAS = await R.Monta_ListaConvenioDebito(ListaConvenioDebito).ConfigureAwait(true);
                        break;
                }
            }
            catch
            {
                // Each case assigns LINHAS only as its last step, so after any failure LINHAS is
                // still null.
                await Application.Current.MainPage.DisplayAlert("Erro !!!", "MontaRelatorio", "OK").ConfigureAwait(true);
            }
            // A null LINHAS clears RELATORIO and hides the grid; this happens after a failure and
            // also for a COD that matches no case.
            RELATORIO = LINHAS;
            VISIVEL_OUTROS_RELATORIOS_NAODEVEXPRESS = LINHAS != null && LINHAS.Count > 0;
        }

        /// <summary>
        /// Zeramentos (70, 96–99) e a recuperação das RPS do intervalo (61): depois da confirmação e
        /// da senha mestre o servidor apaga só as linhas do código; a página volta.
        /// </summary>
        private async Task Apaga(int COD_PROG)
        {
            // Answering No leaves the page at once, without asking for the password.
            if (!await Application.Current.MainPage.DisplayAlert("ATENÇÃO !!!", "Executar o programa " + COD_PROG.ToString() + " ? (CUIDADO !!!)", "Sim", "Não").ConfigureAwait(true))
            {
                await _navigation.PopAsync().ConfigureAwait(true);
                return;
            }
            // If Pega_Senha(2) returns false, the method returns and the page stays open, unlike
            // the No answer above.
            if (!await Pega_Senha(2).ConfigureAwait(true))
                return;
            IsBusy = true;
            LoadingMessage = "Executando";
            // OK stays false for a code that matches no case or when the call throws, so both end
            // in the error message.
            bool OK = false;
            try
            {
                switch (COD_PROG)
                {
                    case 61:
                        // Programs 61, 97 and 99 run on the server with the date range; 70, 96 and
                        // 98 call repository deletes and do not use the dates.
                        OK = await _relatorioRepository.Executa_Servidor("http://nfse-api.example/RECUPERA_RPS", COD_PROG, DATA_INICIAL, DATA_FINAL).ConfigureAwait(true);
                        break;
                    case 70:
                        OK = await new ConvenioRepository().ZeraAllConvenioDebito().ConfigureAwait(true);
                        break;
                    case 96:
                        OK = await new OcorrenciaRepository().DeleteAllOcorrencia().ConfigureAwait(true);
                        break;
                    case 97:
                        OK = await _relatorioRepository.Executa_Servidor("http://cloud-api.example/ZERA_MOV_MAIS_6_MESES", COD_PROG, DATA_INICIAL, DATA_FINAL).ConfigureAwait(true);
                        break;
                    case 98:
                        OK = await new CaixaRepository().DeleteAllCaixa().ConfigureAwait(true);
                        break;
                    case 99:
                        OK = await _relatorioRepository.Executa_Servidor("http://api.parking.example/APAGA_TUDO", COD_PROG, DATA_INICIAL, DATA_FINAL).ConfigureAwait(true);
                        break;
                }
            }
            catch
            {
            }
            // The busy state is cleared before the result alert, and the page is popped after it
            // in every case.
            IsBusy = false;
            LoadingMessage = string.Empty;
            await Application.Current.MainPage.DisplayAlert("Relatório", OK ? "Executado !" : "Erro na Nuvem, tente mais tarde.", "OK").ConfigureAwait(true);
            await _navigation.PopAsync().ConfigureAwait(true);
        }
    }
}
