/*
 * Runs the report screen. For a report code it asks for a supervisor password, builds a
 * PEDE_REL_CAIXA request with the shop identity and date range, loads the matching list in the
 * cases that do so, and then hands the code to MontaRelatorio. GeraRelatorio is reached from
 * GerarRelatorioCommand or by setting SelectedItem, and it has to run before Imprime, which prints
 * REL with the list for the same code through ImprimeRecibo. Closing the day goes through
 * NaoImprimeZera, which posts REL as JSON to the server and then advances the RZ sequence. REL,
 * the report lists, both dates, EXECUTAR_FECHAMENTO and IsBusy are shared by these methods.
 */
using Acr.UserDialogs;
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.ModelConectCar;
using quabeTro.ModelsRelatorios;
using quabeTro.PedeSenha;
using quabeTro.Services.ConectCar;
using quabeTro.Services.Convenios;
using quabeTro.Services.Entrada;
using quabeTro.Services.Extras;
using quabeTro.Services.Ocorrencia;
using quabeTro.Services.Relatorios;
using quabeTro.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Relatorios
{
    internal partial class RelatoriosViewModel : BaseRelatorioViewModel
    {
        /// <summary>
        /// The request shared by the three flows. GeraRelatorio replaces it on each run, Imprime
        /// passes it to the printer and NaoImprimeZera overwrites its fields before posting. In
        /// cases 8 and 43–52 it is set to null first. It is recreated only after the password is
        /// accepted (case 8) or after the load returns rows (43–52), so an empty result leaves it
        /// null.
        /// </summary>
        private PEDE_REL_CAIXA REL;
        /// <summary>
        /// Holds the value returned by Pega_SEQUENCIAL_RZ(true). It is written only after the
        /// closing post succeeds, so it stays 0 on an instance that has not completed a closing.
        /// </summary>
        public int SEQ_RZ = 0;

        /// <summary>
        /// Backing fields for the two date properties. They are written only through the
        /// properties, so every change raises a notification to the bound view.
        /// </summary>
        private DateTime _di;
        private DateTime _df;
        /// <summary>
        /// Last non-null item picked in the report list. Null assignments never reach this field.
        /// </summary>
        private Page_Relatorio.CodRelatorios _selectedItem;

        /// <summary>
        /// One client shared by every instance of this view model. Each closing post reuses it
        /// instead of creating a new connection.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Prints the report for the COD_PROG captured by the constructor, not for the last
        /// SelectedItem code.
        /// </summary>
        public Command ImprimirCommand { get; }
        /// <summary>
        /// Runs the closing without printing. The true argument makes NaoImprimeZera ask for
        /// confirmation first.
        /// </summary>
        public Command SemImprimirCommand { get; }
        /// <summary>
        /// Only the constructor assigns it. Its handler ignores taps while IsBusy is set.
        /// </summary>
        public Command BACKTOHOME { get; private set; }
        /// <summary>
        /// Generates the report for the constructor's COD_PROG. SelectedItem gives a second way in
        /// that can use a different code.
        /// </summary>
        public Command GerarRelatorioCommand { get; }

        /// <summary>
        /// GeraRelatorio case 1 can move this date to the day after the last RZ. NaoImprimeZera
        /// later copies the moved value into REL.DATA_INICIO.
        /// </summary>
        public DateTime DATA_INICIAL
        {
            get { return _di; }
            set
            {
                _di = value;
                NotifyPropertyChanged("DATA_INICIAL");
            }
        }

        /// <summary>
        /// End of the report interval. It is copied into REL.DATA_FINAL by each case that fills REL
        /// and again by NaoImprimeZera.
        /// </summary>
        public DateTime DATA_FINAL
        {
            get { return _df; }
            set
            {
                _df = value;
                NotifyPropertyChanged("DATA_FINAL");
            }
        }

        /// <summary>
        /// COD_PROG is captured by the command lambdas, so all three report commands of one
        /// instance act on the same code for the life of the page. The dates go through the
        /// properties, so the view receives both values before the first report runs.
        /// </summary>
        public RelatoriosViewModel(INavigation navigation, int COD_PROG, DateTime DINICIO, DateTime DFINAL)
        {
            DATA_INICIAL = DINICIO;
            DATA_FINAL = DFINAL;

            // The screen starts idle with an empty loading message, so the back command and the
            // first generation are not blocked.
            IsBusy = false;
            LoadingMessage = "";
            _navigation = navigation;
            // ConfigureAwait(true) keeps each continuation on the UI context. The handlers change
            // bound properties, show alerts and pop the page, all of which need that context.
            ImprimirCommand = new Command(async () => await Imprime(COD_PROG).ConfigureAwait(true));
            SemImprimirCommand = new Command(async () => await NaoImprimeZera(true).ConfigureAwait(true));
            GerarRelatorioCommand = new Command(async () => await GeraRelatorio(COD_PROG).ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
            // Every GeraRelatorio case checks this repository for null before touching REL.
            // Without it, a case would only toggle the busy flag and call MontaRelatorio.
            _relatorioRepository = new RelatorioRepository();
            // REL starts as an empty request rather than null. Imprime's "not generated" guard
            // therefore depends on the list checks until GeraRelatorio replaces REL.
            REL = new PEDE_REL_CAIXA();
            TITULO_TELA = "Relatórios";
            // Every result section starts hidden. Nothing in this class switches one on; the base
            // class members hold these flags.
            VISIVEL_LST_MOV_CAIXA_DIA = false;
            VISIVEL_LST_FAT_OPERADOR_DIA = false;
            VISIVEL_LST_SERVICOS_VENDIDOS_DIA = false;
            VISIVEL_LST_FAT_POR_TABELAS_DIA = false;
            VISIVEL_LST_CAIXA_FAT_RPS_DIA = false;
            VISIVEL_LST_FAT_CARTAO_DIA = false;
            VISIVEL_LST_FAT_CONVENIO_DIA = false;
            VISIVEL_LST_CARROS_EVENTOS_DIA = false;
            VISIVEL_LST_OCORRENCIAS_DIA = false;
            VISIVEL_LST_AUTORIZACOES_CONECTCAR_DIA = false;
            VISIVEL_LST_AUTORIZACOES_SEMPARAR_DIA = false;
            VISIVEL_LST_HISTORICO_UMA_PLACA = false;
            VISIVEL_LST_HISTORICO_NA_DATA = false;
            VISIVEL_LST_PLACAS_IDENTIFICADAS_ALPR = false;
            VISIVEL_LST_PAGAMENTOS_MENSALISTA = false;
            VISIVEL_LST_PAGAMENTOS_SALA = false;
            VISIVEL_LST_PAGAMENTOS_CONVENIO = false;
            VISIVEL_LST_NAO_PAGO_MENSALIDADE = false;
            VISIVEL_LST_NAO_PAGO_SALA = false;
            VISIVEL_LST_DEBITOS_DOS_CONVENIOS = false;
            VISIVEL_OUTROS_RELATORIOS_NAODEVEXPRESS = false;
        }

        /// <summary>
        /// The tap is ignored while a generation, print or closing holds IsBusy. This stops the
        /// page from being left halfway through one of those operations.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
                BackToHome.VoltarNome(_navigation);
        }

        /// <summary>
        /// Selecting an item starts generation for that item's CODIGO. The code may differ from the
        /// one the commands captured.
        /// </summary>
        public Page_Relatorio.CodRelatorios SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // A null assignment is ignored and raises no notification, so a list can clear its
                // selection without starting a report. There is no equality check, so assigning
                // any non-null item, even the same one again, regenerates.
                if (value != null)
                {
                    _selectedItem = value;
                    NotifyPropertyChanged("SelectedItem");
                    // The task is not awaited, so the setter returns while the password prompt and
                    // loading are still running.
                    GeraRelatorio(_selectedItem.CODIGO);
                }
            }
        }

        /// <summary>
        /// Prints the last generated report for COD_PROG. It requires the printer flag, checks that
        /// the cash or operator data exist for those codes, and dispatches to the ImprimeRecibo
        /// method for the code. The page is popped afterwards, and for code 90 the closing follows.
        /// </summary>
        private async Task Imprime(int COD_PROG)
        {
            // With the printer flag off, only the alert is shown. IsBusy is never set and the page
            // stays open.
            if (App.USA_IMPRESSORA == false)
            {
                await Application.Current.MainPage.DisplayAlert("Relatório", "Impressora não programada", "OK").ConfigureAwait(true);
                return;
            }

            try
            {
                // This guard covers only the cash codes 1, 21 and 90. GeraRelatorio case 1 sets
                // ListaCaixa to an empty list, so after any run of that case the check passes even
                // when no rows were loaded.
                if (REL == null || ListaCaixa == null)
                {
                    if (COD_PROG == 1 || COD_PROG == 21 || COD_PROG == 90)
                    {
                        await Application.Current.MainPage.DisplayAlert("Relatório", "Relatório ainda não Gerado, favor gerar", "OK").ConfigureAwait(true);
                        return;
                    }
                }

                // The same guard for the operator codes 3 and 23, using ListaOperador. Other codes
                // skip both guards and go straight to printing.
                if (REL == null || ListaOperador == null)
                {
                    if (COD_PROG == 3 || COD_PROG == 23)
                    {
                        await Application.Current.MainPage.DisplayAlert("Relatório", "Relatório ainda não Gerado, favor gerar", "OK").ConfigureAwait(true);
                        return;
                    }
                }

                if (1 == 1)
                {
                    IsBusy = true;
                    LoadingMessage = "Imprimindo";
                    // App.DelayIsBusy gives the busy indicator time to render before printing
                    // begins.
                    await Task.Delay(App.DelayIsBusy);

                    // One printer helper per call. Each Imprime_ method returns false on failure,
                    // which only triggers the printer alert; the flow then continues to the pop
                    // below.
                    var PRT = new ImprimeRecibo();
                    switch (COD_PROG)
                    {
                        // The daily report, the period report and the closing all print from REL,
                        // ListaCaixa and ListaRPS. ListaRPS is filled only by GeraRelatorio case
                        // 5, so here it holds whatever that case last left in it.
                        case 1:
                        case 21:
                        case 90:
                            if (await PRT.Imprime_Relatorio_Caixa(REL, ListaCaixa, ListaRPS).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        // Operator report for the day (3) or for the period (23). Both rely on the
                        // ListaOperador prepared by GeraRelatorio case 3.
                        case 3:
                        case 23:
                            if (await PRT.Imprime_Relatorio_Operador(REL, ListaOperador).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        // Sold services for the day (2) or the period (22), from
                        // ListaServicoVendido.
                        case 2:
                        case 22:
                            if (await PRT.Imprime_Servico_Vendido(REL, ListaServicoVendido).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        // Billing by tables for the day (4) or the period (24), from
                        // ListaFatTabelas.
                        case 4:
                        case 24:
                            if (await PRT.Imprime_Fat_Tabelas(REL, ListaFatTabelas).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        // The RPS listing for the day (5) or the period (25), from ListaRPS.
                        case 5:
                        case 25:
                            if (await PRT.Imprime_Relacao_RPS(REL, ListaRPS).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        // The card and agreement reports both read ListaFatCrtConv. GeraRelatorio
                        // cases 6 and 7 both reset it, so it holds the data of whichever of the
                        // two ran last.
                        case 6:
                        case 26:
                            if (await PRT.Imprime_Faturamento_Cartao(REL, ListaFatCrtConv).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        case 7:
                        case 27:
                            if (await PRT.Imprime_Faturamento_Convenio(REL, ListaFatCrtConv).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        case 9:
                        case 29:
                            if (await PRT.Imprime_Carros_Evento(REL, ListaCarro_Evento).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        // Code 8 fetches all sequence values at print time rather than during
                        // generation, and passes them to the printer with REL and
                        // ListaOcorrencias.
                        case 8:
                        case 28:
                            var seqs = await Pega_Sequencial.Pega_TODOS_SEQUENCIAIS().ConfigureAwait(true);
                            if (await PRT.Imprime_Ocorrencias(REL, seqs, ListaOcorrencias).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        // Codes 40 and 41 share ListaHistoricoPlaca. Only the mode string passed
                        // to the printer differs: "PLACA" for a typed plate, "SEMPLACA" for the
                        // fixed lookup in case 41.
                        case 40:
                            if (await PRT.Imprime_HistoricoPlaca("PLACA", REL, ListaHistoricoPlaca).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        case 41:
                            if (await PRT.Imprime_HistoricoPlaca("SEM_PLACA", REL, ListaHistoricoPlaca).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        case 42:
                            if (await PRT.Imprime_HistoricoPlacaALPR(REL, ListaALPR).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        // This report prints from RetAutorizacoes alone, which GeraRelatorio case
                        // 10 filled. REL is not passed.
                        case 10:
                            if (await PRT.ImprimeAutorizacoesConectCar(RetAutorizacoes).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        // Codes 43 and 44 print the same list. REL is null here when the last
                        // generation found no payments.
                        case 43:
                        case 44:
                            if (await PRT.Imprime_PagamentosMensalidadeMensalistas(REL, ListaMensalidadePaga).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        case 45:
                        case 46:
                            if (await PRT.Imprime_PagamentosMensalidadeSalas(REL, ListaMensalidadeSalaPaga).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        case 47:
                            if (await PRT.Imprime_PagamentosConvenios(REL, ListaConvenioPago).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        // Codes 50 to 52 print only their list and take no REL.
                        case 50:
                            if (await PRT.Imprime_ListaMensalistaNaoPago(ListaMensalistaNaoPago).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        case 51:
                            if (await PRT.Imprime_ListaSalaNaoPago(ListaSalaNaoPago).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;
                        case 52:
                            if (await PRT.Imprime_ListaConvenioDebito(ListaConvenioDebito).ConfigureAwait(true) == false)
                                await Application.Current.MainPage.DisplayAlert("Relatório", "Verificar se impressora está programada", "OK").ConfigureAwait(true);
                            break;

                        // An unknown code returns without printing or popping. The finally block
                        // still clears the busy state.
                        default:
                            return;
                    }

                    // After printing the closing report, code 90 runs the closing without the
                    // Sim/Cancelar question. Returning here skips the pop below, because
                    // NaoImprimeZera pops the page itself once the post succeeds.
                    if (COD_PROG == 90)
                    {
                        await NaoImprimeZera(false).ConfigureAwait(true);
                        return;
                    }

                    // The busy state is cleared before the pop whether or not the printer call
                    // reported success.
                    IsBusy = false;
                    LoadingMessage = "";
                    await Task.Delay(30).ConfigureAwait(true);
                    // The page is popped only after a print case ran. For code 90 the closing
                    // pops it itself.
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
            }
            catch
            {
                // Any exception, including one thrown by a printer method, ends in this alert. The
                // page is not popped.
                await Application.Current.MainPage.DisplayAlert("Erro !!!", "ImprimeRelatorio", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Runs on every exit, including the early returns, so the busy state never stays
                // set after printing.
                IsBusy = false;
                LoadingMessage = string.Empty;
                await Task.Delay(30).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Performs the closing. It fills REL with the shop identity, dates and closing flag, posts
        /// it as JSON, and only after the server accepts it advances the RZ sequence, optionally
        /// resets the entry sequence, and pops the page. With PERGUNTA true the user must confirm
        /// first.
        /// </summary>
        private async Task NaoImprimeZera(bool PERGUNTA)
        {
            try
            {
                // c starts true, so a call with PERGUNTA false, as from the code 90 print, goes
                // straight to the closing.
                bool c = true;
                if (PERGUNTA == true)
                    c = await Application.Current.MainPage.DisplayAlert("Relatório", "Executar Fechamento SEM IMPRIMIR ?", "Sim", "Cancelar").ConfigureAwait(true);
                if (c == true)
                {
                    // The fields written here overwrite whatever GeraRelatorio left in REL.
                    // COD_PROG is forced to 1 here, so a closing started from code 90 or 21 is
                    // posted as code 1.
                    REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                    REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                    REL.COD_PROG = 1;
                    REL.DIA_PER = 0;
                    // EXECUTAR_FECHAMENTO comes from the "Fechamento Efetivo" question in
                    // GeraRelatorio case 1. That case sets it to false for code 21 without asking.
                    // The flag is sent as 1 or 0.
                    if (EXECUTAR_FECHAMENTO)
                        REL.EXECUTAR_FECHAMENTO = 1;
                    else
                        REL.EXECUTAR_FECHAMENTO = 0;
                    // DATA_INICIAL may already have been moved by GeraRelatorio to the day after
                    // the last RZ. The post uses that moved value.
                    REL.DATA_INICIO = DATA_INICIAL;
                    REL.DATA_FINAL = DATA_FINAL;
                    // Only the day of the month (1 to 31) is sent; on the 15th the value is 15.
                    // The same day is stored in App.EXTRAS.DIA_MOVIMENTO, which GeraRelatorio case
                    // 1 compares against the current day.
                    REL.DIA_FECHAMENTO = DateTime.Now.Day;
                    App.EXTRAS.DIA_MOVIMENTO = REL.DIA_FECHAMENTO;

                    var _eveRepo = new DatabaseHelper();
                    // This check is awaited before the post, so the request starts only after it
                    // completes. An exception from it lands in the catch below and nothing is
                    // posted.
                    await _eveRepo.Verifica_Atualizando_Servidor();

                    var serialisedRECOP = JsonConvert.SerializeObject(REL);
                    string url = "http://parkserver.example/SETA_RZ";
                    // The body is REL serialized with Json.NET and sent as UTF-8 application/json.
                    // A network failure in the post throws and lands in the catch below.
                    var conteudoenvio = new StringContent(JsonConvert.SerializeObject(REL), Encoding.UTF8, "application/json");
                    var resposta = await client.PostAsync(url, conteudoenvio).ConfigureAwait(true);
                    // A failed post shows the server's message and stops here, so the RZ sequence
                    // step, the entry-sequence reset and the page pop below run only after a
                    // successful post.
                    if (resposta.IsSuccessStatusCode)
                    {
                        // A success body that does not parse as a TAB_CAIXA list throws. The catch
                        // then shows the NaoImprimeZera alert, and the sequence steps and pop
                        // below are skipped.
                        var servidorSQL = JsonConvert.DeserializeObject<List<TAB_CAIXA>>(await resposta.Content.ReadAsStringAsync().ConfigureAwait(true));
                    }
                    else
                    {
                        // The server's error body is shown verbatim as the alert text.
                        string errString = await resposta.Content.ReadAsStringAsync().ConfigureAwait(true);
                        await Application.Current.MainPage.DisplayAlert("Erro !!!", errString, "OK").ConfigureAwait(true);
                        return;
                    }

                    // The RZ sequence is read only after the server accepted the closing, so a
                    // failed post leaves SEQ_RZ unchanged.
                    SEQ_RZ = await Pega_Sequencial.Pega_SEQUENCIAL_RZ(true).ConfigureAwait(true);
                    // The entry sequence is reset only when this parameter is exactly 1 and the
                    // yard count is zero. With three cars still inside, the warning names 3 and
                    // the sequence is kept. The page is popped in both cases.
                    if (App.PARAMETROS.ZERA_SEQ_ENTRADA == 1)
                    {
                        IEntradaRepository _entradaRepo = new EntradaRepository();
                        var qtCarroPatio = await _entradaRepo.GetCountAllEntrada().ConfigureAwait(true);
                        if (qtCarroPatio == 0)
                            await Pega_Sequencial.Zera_SEQUENCIAL_ENTRADA().ConfigureAwait(true);
                        else
                            await Application.Current.MainPage.DisplayAlert("Aviso !!!", @"Programado para ZERAR SEQ ENTRADA, mas pátio contém " + qtCarroPatio.ToString() + " carros.", "OK").ConfigureAwait(true);
                    }

                    // Reached only after a successful post. For code 90 this is the pop that
                    // Imprime skipped.
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
            }
            catch
            {
                // Any exception in the steps above shows this alert and leaves the page open.
                await Application.Current.MainPage.DisplayAlert("Erro !!!", "NaoImprimeZera", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Clears the busy state set by Imprime for code 90. On the SemImprimir path IsBusy
                // was never set, so this changes nothing there.
                IsBusy = false;
                LoadingMessage = string.Empty;
                await Task.Delay(30).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Asks for a password and checks it against App.SENHAS. Level 1 accepts any of the six
        /// supervisor passwords or the master password; level 2 accepts only the master password. A
        /// wrong password shows an alert, pops the page and returns false. A null dialog result
        /// returns false with no alert.
        /// </summary>
        private async Task<bool> Pega_Senha(int QUE_SENHA)
        {
            bool valido = false;
            try
            {
                // Any other QUE_SENHA value leaves the prompt text empty. The dialog is still
                // shown, and the default branch below then returns false.
                string pede = string.Empty;
                switch (QUE_SENHA)
                {
                    case 1:
                        pede = "Digite a Senha de Supervisor";
                        break;
                    case 2:
                        pede = "Digite a Senha Mestre";
                        break;
                    default:
                        break;
                }

                // A new dialog service is created on each call. The last argument is the message
                // shown when no password is entered.
                IInputAlertDialogService _senhaService = new InputAlertDialogService();
                var result = await _senhaService.OpenCancellableTextInputAlertDialog(pede, "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário uma SENHA !").ConfigureAwait(true);

                // A null result skips validation and returns false without popping, so the report
                // page stays open.
                if (result != null)
                {
                    switch (QUE_SENHA)
                    {
                        case 1:
                            // String == is an ordinal, case-sensitive comparison. A supervisor
                            // password typed with a different letter case is rejected.
                            if (result == App.SENHAS.SENHA_SUPERVISOR_1 || result == App.SENHAS.SENHA_SUPERVISOR_2 || result == App.SENHAS.SENHA_SUPERVISOR_3 ||
                            result == App.SENHAS.SENHA_SUPERVISOR_4 || result == App.SENHAS.SENHA_SUPERVISOR_5 || result == App.SENHAS.SENHA_SUPERVISOR_6 ||
                            result == App.SENHAS.SENHA_MESTRE)
                                valido = true;
                            break;
                        case 2:
                            if (result == App.SENHAS.SENHA_MESTRE)
                                valido = true;
                            break;
                        default:
                            return false;
                    }

                    // A rejected password leaves the report page. The calling GeraRelatorio case
                    // sees false and skips filling REL, but still goes on to MontaRelatorio.
                    if (valido == false)
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                        valido = false;
                        await _navigation.PopAsync().ConfigureAwait(true);

                        return false;
                    }
                }
                else
                    valido = false;
            }
            catch
            {
                // An exception shows this alert and returns the current value of valido, which
                // stays false unless validation had already succeeded.
                await Application.Current.MainPage.DisplayAlert("Erro !!!", "RelatorioPegaSenha", "OK").ConfigureAwait(true);
            }

            return valido;
        }

        /// <summary>
        /// Generates the report for COD_PROG. Each case sets the busy state, resets REL and its
        /// list, asks for the supervisor password, and fills REL and loads data only when the
        /// password is accepted. After the switch, MontaRelatorio receives the original code.
        /// </summary>
        public async Task GeraRelatorio(int COD_PROG)
        {
            // Os relatórios do período (21–29) são os do dia (1–9) sobre o intervalo; o fechamento
            // do dia (90) é o movimento do caixa (1) com o RZ.
            switch (COD_PROG == 90 ? 1 : (COD_PROG > 20 && COD_PROG < 30 ? COD_PROG - 20 : COD_PROG))
            {
                // This branch serves 1 (daily), 21 (period) and 90 (closing). The three differ
                // only in the effective-closing question and in the date adjustment below.
                case 1: // FECHAMENTO
                    {
                        // The short delay lets the "Gerando" indicator render before the password
                        // dialog appears.
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            // With no repository, the case skips everything except the busy
                            // toggle.
                            if (_relatorioRepository != null)
                            {
                                // REL and ListaCaixa are reset before the password prompt. A
                                // cancelled or rejected password then leaves an empty request and
                                // an empty list instead of the previous report's data.
                                REL = null;
                                REL = new PEDE_REL_CAIXA();

                                ListaCaixa = null;
                                ListaCaixa = new List<TAB_CAIXA>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    // When the stored previous value is 0 but the current sequence
                                    // is above 1, the previous value is derived for display: a
                                    // current value of 12 with a previous of 0 shows 11 in the
                                    // question below.
                                    var SEQUENCIAL_RZ = await App.Database.GetTabSequencial("RZ").ConfigureAwait(true);
                                    if (SEQUENCIAL_RZ.GUARDA_SEQUENCIAL > 1 && SEQUENCIAL_RZ.GUARDA_SEQUENCIAL_ANT == 0)
                                        SEQUENCIAL_RZ.GUARDA_SEQUENCIAL_ANT = SEQUENCIAL_RZ.GUARDA_SEQUENCIAL - 1;

                                    // For code 21 the short-circuit skips the question and c is
                                    // false, so a period report never marks an effective closing.
                                    // For 1 and 90, "Não" also gives false.
                                    bool c = COD_PROG != 21 && await Application.Current.MainPage.DisplayAlert("RELATÓRIO !!!",
                                       "Executar Fechamento Efetivo ? " + Environment.NewLine +
                                       "Seq. última RZ : " + SEQUENCIAL_RZ.GUARDA_SEQUENCIAL_ANT.ToString() + Environment.NewLine +
                                       "PLACAS", "Sim", "Não").ConfigureAwait(true);

                                    // Stored on the base class, so NaoImprimeZera can later send
                                    // the same answer as REL.EXECUTAR_FECHAMENTO.
                                    EXECUTAR_FECHAMENTO = c;

                                    REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    REL.COD_PROG = COD_PROG;
                                    REL.DIA_PER = 0;

                                    if (EXECUTAR_FECHAMENTO)
                                        REL.EXECUTAR_FECHAMENTO = 1;
                                    else
                                        REL.EXECUTAR_FECHAMENTO = 0;

                                    // DEFINE OS 60 DIAS DE RELATORIOS COMO MAXIMO ANTES DE VERIFICAR OS POSSIVEIS ZERAMENTOS
                                    // DE SEQUENCIAL POR CONTA DE APP.XML (4.1.72 x 4.0.0)
                                    if ((DateTime.Now.Day - App.EXTRAS.DIA_MOVIMENTO) >= 60)
                                        App.EXTRAS.DIA_MOVIMENTO = DateTime.Now.Day;
                                    // REL takes the start date before the adjustment below. If the
                                    // last RZ was on the 10th, REL.DATA_INICIO keeps the screen
                                    // date while DATA_INICIAL becomes the 11th, and NaoImprimeZera
                                    // later copies the 11th into REL.
                                    REL.DATA_INICIO = DATA_INICIAL;
                                    REL.DATA_FINAL = DATA_FINAL;
                                    // Only the day of the month is recorded. The other report
                                    // cases send 0 here.
                                    REL.DIA_FECHAMENTO = DateTime.Now.Day;

                                    // PEGA O ULTIMO RZ E JOGA +1 PARA DIA INICIO ATE O ULTIMO DIA ATUAL SEM RZ
                                    // CASO TENHA FEITO RZ MAIS DE UMA VEZ NO MESMO DIA, CAI NA REGRA DE POSTERIORMENTE DE NAO PODER FECHAR COM MAIS DE 24H DE RZ 
                                    // COM CAIXA ABERTO OU PENDENCIAS
                                    var last = await _relatorioRepository.GetLastRZ().ConfigureAwait(true);
                                    // The period report (21) keeps the dates the user chose. Only
                                    // 1 and 90 start from the day after the last RZ.
                                    if (last != null && COD_PROG != 21)
                                    {
                                        // A last RZ with no DATA leaves DATA_INICIAL unchanged.
                                        // Otherwise, for example, a last RZ on the 10th moves it
                                        // to the 11th.
                                        if (last.DATA != null)
                                            DATA_INICIAL = last.DATA.Value.AddDays(1);
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            // The busy state is cleared before MontaRelatorio runs, even when the
                            // password was rejected.
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Codes 3 and 23 only prepare REL and an empty ListaOperador. No operator rows are
                // fetched in this case.
                case 3: // OPERADOR
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                REL = new PEDE_REL_CAIXA();
                                ListaOperador = null;
                                ListaOperador = new List<REL_OPERADOR>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    REL.COD_PROG = COD_PROG;
                                    REL.DIA_PER = 0;
                                    // EXECUTAR_FECHAMENTO 0 and DIA_FECHAMENTO 0 mark this as a
                                    // plain report rather than a closing. Every case except 1
                                    // fills REL this way.
                                    REL.EXECUTAR_FECHAMENTO = 0;
                                    REL.DATA_INICIO = DATA_INICIAL;
                                    REL.DATA_FINAL = DATA_FINAL;
                                    REL.DIA_FECHAMENTO = 0;
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Codes 2 and 22 reset ListaServicoVendido and fill REL after the password. No
                // rows are loaded here.
                case 2: // SERVICO_VENDIDOS
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                REL = new PEDE_REL_CAIXA();
                                ListaServicoVendido = null;
                                ListaServicoVendido = new List<TAB_SERVICOS_VENDIDOS>();
                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    REL.COD_PROG = COD_PROG;
                                    REL.DIA_PER = 0;
                                    REL.EXECUTAR_FECHAMENTO = 0;
                                    REL.DATA_INICIO = DATA_INICIAL;
                                    REL.DATA_FINAL = DATA_FINAL;
                                    REL.DIA_FECHAMENTO = 0;
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Codes 4 and 24 follow the same pattern with ListaFatTabelas, a TAB_CAIXA list.
                case 4: // FAT_TABELAS
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                REL = new PEDE_REL_CAIXA();
                                ListaFatTabelas = null;
                                ListaFatTabelas = new List<TAB_CAIXA>();
                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    REL.COD_PROG = COD_PROG;
                                    REL.DIA_PER = 0;
                                    REL.EXECUTAR_FECHAMENTO = 0;
                                    REL.DATA_INICIO = DATA_INICIAL;
                                    REL.DATA_FINAL = DATA_FINAL;
                                    REL.DIA_FECHAMENTO = 0;
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Codes 5 and 25 reset ListaRPS. This also empties the RPS list that the cash
                // print in Imprime passes along.
                case 5: // RPS
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                REL = new PEDE_REL_CAIXA();
                                ListaRPS = null;
                                ListaRPS = new List<TAB_RPS>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    REL.COD_PROG = COD_PROG;
                                    REL.DIA_PER = 0;
                                    REL.EXECUTAR_FECHAMENTO = 0;
                                    REL.DATA_INICIO = DATA_INICIAL;
                                    REL.DATA_FINAL = DATA_FINAL;
                                    REL.DIA_FECHAMENTO = 0;
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Codes 6 and 26 reset the shared ListaFatCrtConv. Case 7 resets the same list.
                case 6: // CARTAO
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                REL = new PEDE_REL_CAIXA();
                                ListaFatCrtConv = null;
                                ListaFatCrtConv = new List<TAB_CAIXA>();
                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    REL.COD_PROG = COD_PROG;
                                    REL.DIA_PER = 0;
                                    REL.EXECUTAR_FECHAMENTO = 0;
                                    REL.DATA_INICIO = DATA_INICIAL;
                                    REL.DATA_FINAL = DATA_FINAL;
                                    REL.DIA_FECHAMENTO = 0;
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Codes 7 and 27 use the same ListaFatCrtConv as the card report, so running one
                // discards the other's list.
                case 7: // CONVENIO
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                REL = new PEDE_REL_CAIXA();
                                ListaFatCrtConv = null;
                                ListaFatCrtConv = new List<TAB_CAIXA>();
                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    REL.COD_PROG = COD_PROG;
                                    REL.DIA_PER = 0;
                                    REL.EXECUTAR_FECHAMENTO = 0;
                                    REL.DATA_INICIO = DATA_INICIAL;
                                    REL.DATA_FINAL = DATA_FINAL;
                                    REL.DIA_FECHAMENTO = 0;
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Unlike the earlier cases, REL and ListaOcorrencias are set to null and REL is
                // recreated only after the password is accepted. A rejected password therefore
                // leaves both null.
                case 8: // OCORRENCIAS
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                ListaOcorrencias = null;

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    REL = new PEDE_REL_CAIXA();

                                    var _ocoRepo = new SQLiteOcorrenciaRepository();
                                    var _eveRepo = new DatabaseHelper();
                                    // The server check and the fetch from the server both finish
                                    // before the local read below, so the local query sees
                                    // whatever they stored. The fetch's returned value is not
                                    // inspected.
                                    await _eveRepo.Verifica_Atualizando_Servidor();
                                    var c = await A_OcorrenciasBuscaServidor().ConfigureAwait(true);
                                    // The occurrences are read from the local repository for the
                                    // DATA_INICIAL–DATA_FINAL interval with the fixed argument 99.
                                    ListaOcorrencias = await _ocoRepo.GetEventosPorDatasAsync(DATA_INICIAL, DATA_FINAL, 99).ConfigureAwait(true);

                                    REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    REL.COD_PROG = COD_PROG;
                                    REL.DIA_PER = 0;
                                    REL.EXECUTAR_FECHAMENTO = 0;
                                    REL.DATA_INICIO = DATA_INICIAL;
                                    REL.DATA_FINAL = DATA_FINAL;
                                    REL.DIA_FECHAMENTO = 0;
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Codes 9 and 29 also set the screen title and the emission label. REL is filled
                // before loadCarro_Evento runs.
                case 9: // CARRO X EVENTOS
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                REL = new PEDE_REL_CAIXA();
                                ListaCarro_Evento = null;
                                ListaCarro_Evento = new List<TAB_CAIXA>();
                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    TITULO_TELA = "Carros Eventos";
                                    // DateTime.Now.ToString uses the device's current culture, so
                                    // the label format follows the phone's locale.
                                    LABEL_EMISSAO = "Emitido em :" + DateTime.Now.ToString();
                                    REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    REL.COD_PROG = COD_PROG;
                                    REL.DIA_PER = 0;
                                    REL.EXECUTAR_FECHAMENTO = 0;
                                    REL.DATA_INICIO = DATA_INICIAL;
                                    REL.DATA_FINAL = DATA_FINAL;
                                    REL.DIA_FECHAMENTO = 0;
                                    await loadCarro_Evento().ConfigureAwait(true);
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Code 40 asks for a plate after the password. Cancelling the prompt leaves REL
                // new but unfilled and the list empty.
                case 40: // HISTORICO - UMA PLACA
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                REL = new PEDE_REL_CAIXA();
                                ListaHistoricoPlaca = null;
                                ListaHistoricoPlaca = new List<TAB_CAIXA>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    string Texto = string.Empty;
                                    PromptResult result;
                                    // The prompt uppercases the text as it is typed, so the plate
                                    // passed to loadHistoricoPlaca is already uppercase.
                                    result = await UserDialogs.Instance.PromptAsync(new PromptConfig
                                    {
                                        InputType = InputType.Default,
                                        Message = "Digite a placa desejada",
                                        OkText = "OK",
                                        CancelText = "Cancelar",
                                        Placeholder = "Placa Cliente",
                                        OnTextChanging = (PromptTextChangedArgs args) => { args.Value = args.Value.ToUpper(); },
                                    }).ConfigureAwait(true);
                                    // Only OK proceeds. Cancel skips the title change and the
                                    // load.
                                    if (result.Ok == true)
                                    {
                                        Texto = result.Text;
                                        TITULO_TELA = "Historico :" + Texto;
                                        LABEL_EMISSAO = "Emitido em :" + DateTime.Now.ToString();

                                        await loadHistoricoPlaca(Texto).ConfigureAwait(true);

                                        // An empty result shows the alert and keeps the page open.
                                        // REL then stays an empty request.
                                        if ((ListaHistoricoPlaca == null) || (ListaHistoricoPlaca.Count == 0))
                                        {
                                            await Application.Current.MainPage.DisplayAlert("Erro !!!", "PLACA Não Encontrada !", "OK").ConfigureAwait(true);
                                        }
                                        else
                                        {
                                            REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                            REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                            REL.COD_PROG = COD_PROG;
                                            REL.DIA_PER = 0;
                                            REL.EXECUTAR_FECHAMENTO = 0;
                                            REL.DATA_INICIO = DATA_INICIAL;
                                            REL.DATA_FINAL = DATA_FINAL;
                                            REL.DIA_FECHAMENTO = 0;
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Code 10 never touches REL. It replaces RetAutorizacoes with the result of the
                // transactions service for the current dates, and that object is what Imprime code
                // 10 prints.
                case 10: // AUTORIZACOES CONECTCAR
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                RetAutorizacoes = null;
                                RetAutorizacoes = new ConectCar_Transacoes();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    var _ccServico = new ConectCTService();

                                    RetAutorizacoes = await _ccServico.GetTransacoes(DATA_INICIAL, DATA_FINAL).ConfigureAwait(true);
                                    // Zero authorizations only shows the alert. RetAutorizacoes
                                    // keeps the empty result, and printing code 10 would use it.
                                    if (RetAutorizacoes.Dados.Autorizacoes.Count == 0)
                                        await Application.Current.MainPage.DisplayAlert("Erro !!!", "NÃO ENCONTRADO", "OK").ConfigureAwait(true);
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Code 41 runs the plate-history load with a fixed text instead of asking for a
                // plate. Unlike code 40, an empty result also pops the page.
                case 41: // HISTORICO - NA DATA
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                REL = new PEDE_REL_CAIXA();
                                ListaHistoricoPlaca = null;
                                ListaHistoricoPlaca = new List<TAB_CAIXA>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    // This fixed text takes the place of a typed plate when
                                    // calling loadHistoricoPlaca.
                                    string Texto = "XXX";
                                    TITULO_TELA = "Carros Quando Não Salvo Placas";
                                    LABEL_EMISSAO = "Emitido em :" + DateTime.Now.ToString();

                                    await loadHistoricoPlaca(Texto).ConfigureAwait(true);

                                    if (ListaHistoricoPlaca == null || ListaHistoricoPlaca.Count == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro !!!", "Nada Encontrado !", "Home").ConfigureAwait(true);
                                        // The alert button reads "Home" and the page is popped
                                        // after it, so the screen does not stay on an empty
                                        // report.
                                        await _navigation.PopAsync().ConfigureAwait(true);
                                    }
                                    else
                                    {
                                        REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        REL.COD_PROG = COD_PROG;
                                        REL.DIA_PER = 0;
                                        REL.EXECUTAR_FECHAMENTO = 0;
                                        REL.DATA_INICIO = DATA_INICIAL;
                                        REL.DATA_FINAL = DATA_FINAL;
                                        REL.DIA_FECHAMENTO = 0;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Code 42 loads the ALPR list. An empty result leaves REL an empty, unfilled
                // request.
                case 42: // PLACAS - IDENTIFICADAS ALPR
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                REL = new PEDE_REL_CAIXA();
                                ListaALPR = null;
                                ListaALPR = new List<TAB_ALPR>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    TITULO_TELA = "Placas ALPR :";
                                    LABEL_EMISSAO = "Emitido em :" + DateTime.Now.ToString();

                                    await loadPlacaALPR().ConfigureAwait(true);

                                    if ((ListaALPR == null) || (ListaALPR.Count == 0))
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro !!!", "Nada Encontrado !", "OK").ConfigureAwait(true);
                                    }
                                    else
                                    {
                                        REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        REL.COD_PROG = COD_PROG;
                                        REL.DIA_PER = 0;
                                        REL.EXECUTAR_FECHAMENTO = 0;
                                        REL.DATA_INICIO = DATA_INICIAL;
                                        REL.DATA_FINAL = DATA_FINAL;
                                        REL.DIA_FECHAMENTO = 0;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Codes 43 and 44 load the monthly-payment list after the password. REL is
                // recreated only when rows exist, so an empty result leaves REL null.
                case 43: // MENSALISTAS - PAGAMENTOS MENSALIDADE
                case 44:
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                ListaMensalidadePaga = null;
                                ListaMensalidadePaga = new List<TAB_MENSALIDADE_PAGA>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    // The load fills ListaMensalidadePaga, which the check below
                                    // reads. A null list is treated the same as an empty one.
                                    await loadPagamentosMensalidadeMensalistas().ConfigureAwait(true);

                                    if (ListaMensalidadePaga == null || ListaMensalidadePaga.Count == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro !!!", "Nada Encontrado !", "OK").ConfigureAwait(true);
                                    }
                                    else
                                    {
                                        REL = new PEDE_REL_CAIXA();

                                        REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        REL.COD_PROG = COD_PROG;
                                        REL.DIA_PER = 0;
                                        REL.EXECUTAR_FECHAMENTO = 0;
                                        REL.DATA_INICIO = DATA_INICIAL;
                                        REL.DATA_FINAL = DATA_FINAL;
                                        REL.DIA_FECHAMENTO = 0;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Codes 45 and 46 do the same for room payments using ListaMensalidadeSalaPaga.
                case 45: // MENSALISTAS SALAS - PAGAMENTOS MENSALIDADE
                case 46:
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                ListaMensalidadeSalaPaga = null;
                                ListaMensalidadeSalaPaga = new List<TAB_MENSAL_SALA_PAGA>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    await loadPagamentosMensalidadeSalas().ConfigureAwait(true);

                                    if (ListaMensalidadeSalaPaga == null || ListaMensalidadeSalaPaga.Count == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro !!!", "Nada Encontrado !", "OK").ConfigureAwait(true);
                                    }
                                    else
                                    {
                                        REL = new PEDE_REL_CAIXA();

                                        REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        REL.COD_PROG = COD_PROG;
                                        REL.DIA_PER = 0;
                                        REL.EXECUTAR_FECHAMENTO = 0;
                                        REL.DATA_INICIO = DATA_INICIAL;
                                        REL.DATA_FINAL = DATA_FINAL;
                                        REL.DIA_FECHAMENTO = 0;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Code 47 loads agreement payments into ListaConvenioPago. REL exists only when at
                // least one payment was found.
                case 47: // CONVENIO - PAGAMENTOS 
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                ListaConvenioPago = null;
                                ListaConvenioPago = new List<TAB_CONVENIO_PAGO>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    await loadPagamentosConvenios().ConfigureAwait(true);

                                    if (ListaConvenioPago == null || ListaConvenioPago.Count == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro !!!", "Nada Encontrado !", "OK").ConfigureAwait(true);
                                    }
                                    else
                                    {
                                        REL = new PEDE_REL_CAIXA();

                                        REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        REL.COD_PROG = COD_PROG;
                                        REL.DIA_PER = 0;
                                        REL.EXECUTAR_FECHAMENTO = 0;
                                        REL.DATA_INICIO = DATA_INICIAL;
                                        REL.DATA_FINAL = DATA_FINAL;
                                        REL.DIA_FECHAMENTO = 0;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Code 50 lists unpaid monthly members. REL is built when rows exist, although
                // Imprime code 50 prints the list alone.
                case 50: // MENSALISTA NÃO PAGO
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                ListaMensalistaNaoPago = null;
                                ListaMensalistaNaoPago = new List<TAB_MENSALISTAS>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    await loadMensalistaNaoPago().ConfigureAwait(true);

                                    if (ListaMensalistaNaoPago == null || ListaMensalistaNaoPago.Count == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro !!!", "Nada Encontrado !", "OK").ConfigureAwait(true);
                                    }
                                    else
                                    {
                                        REL = new PEDE_REL_CAIXA();

                                        REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        REL.COD_PROG = COD_PROG;
                                        REL.DIA_PER = 0;
                                        REL.EXECUTAR_FECHAMENTO = 0;
                                        REL.DATA_INICIO = DATA_INICIAL;
                                        REL.DATA_FINAL = DATA_FINAL;
                                        REL.DIA_FECHAMENTO = 0;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Code 51 lists unpaid rooms in ListaSalaNaoPago, with the same empty-result
                // handling.
                case 51: // SALA NÃO PAGO
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                ListaSalaNaoPago = null;
                                ListaSalaNaoPago = new List<TAB_SALAS>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    await loadSalaNaoPago().ConfigureAwait(true);

                                    if (ListaSalaNaoPago == null || ListaSalaNaoPago.Count == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro !!!", "Nada Encontrado !", "OK").ConfigureAwait(true);
                                    }
                                    else
                                    {
                                        REL = new PEDE_REL_CAIXA();

                                        REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        REL.COD_PROG = COD_PROG;
                                        REL.DIA_PER = 0;
                                        REL.EXECUTAR_FECHAMENTO = 0;
                                        REL.DATA_INICIO = DATA_INICIAL;
                                        REL.DATA_FINAL = DATA_FINAL;
                                        REL.DIA_FECHAMENTO = 0;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }
                // Code 52 lists agreement debits in ListaConvenioDebito. Imprime prints it without
                // REL.
                case 52: // DÉBITOS DOS CONVENIOS
                    {
                        IsBusy = true;
                        LoadingMessage = "Gerando";
                        await Task.Delay(30).ConfigureAwait(true);
                        try
                        {
                            if (_relatorioRepository != null)
                            {
                                REL = null;
                                ListaConvenioDebito = null;
                                ListaConvenioDebito = new List<TAB_CONVENIO_DEBITOS>();

                                var senha = await Pega_Senha(1).ConfigureAwait(true);
                                if (senha == true)
                                {
                                    await loadConvenioDebito().ConfigureAwait(true);

                                    if (ListaConvenioDebito == null || ListaConvenioDebito.Count == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro !!!", "Nada Encontrado !", "OK").ConfigureAwait(true);
                                    }
                                    else
                                    {
                                        REL = new PEDE_REL_CAIXA();

                                        REL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        REL.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        REL.COD_PROG = COD_PROG;
                                        REL.DIA_PER = 0;
                                        REL.EXECUTAR_FECHAMENTO = 0;
                                        REL.DATA_INICIO = DATA_INICIAL;
                                        REL.DATA_FINAL = DATA_FINAL;
                                        REL.DIA_FECHAMENTO = 0;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                        break;
                    }

                // Codes 61, 70 and 96 to 99 go straight to Apaga with the original code. This
                // switch adds no password prompt, busy flag or catch around that call.
                case 61: // RECUPERA RPS
                case 70: // APAGA DEBITOS DOS CONVENIOS
                case 96: // APAGA OCORRENCIAS
                case 97: // APAGA MOVIMENTOS COM MAIS DE 6 MESES
                case 98: // APAGA MOVIMENTOS
                case 99: // APAGA TUDO
                    await Apaga(COD_PROG).ConfigureAwait(true);
                    break;

                // Codes with no case here, such as 11, 20 or 30, do nothing in the switch but
                // still reach MontaRelatorio.
                default:
                    break;
            }
            // MontaRelatorio receives the unmapped code, 23 rather than 3 and 90 rather than 1. It
            // runs after the case's finally has cleared IsBusy, including when the password was
            // refused or the page was already popped.
            await MontaRelatorio(COD_PROG).ConfigureAwait(true);
        }
    }
}
