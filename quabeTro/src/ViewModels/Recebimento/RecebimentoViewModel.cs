/*
 * Drives the payment screen for an open parking entry. It recalculates the entry's bill, lets the
 * operator split it among cash, cheque, card, convenio, courtesy, discount, surcharge and the
 * ConectCar and SemParar tag services, and then records the result. Almost every amount the view
 * binds reads and writes one TAB_CAIXA record, _caixa, so the record inserted at the end holds
 * what was entered. TOTAL_DA_CONTA_ORIGINAL is fixed when ExecuteCarregaViewsCommandAsync runs and
 * is the reference for each payment check, while TOTAL_DA_CONTA shows the amount still open. That
 * load has to run before payments are taken, and choosing a convenio starts a recalculation
 * through its setter. ExecuteFinalizarCommandAsync then inserts the caixa row, deletes the entry
 * and writes debts, sold services, receipts, an invoice and a customer car record in a fixed order
 * before going home.
 */
using quabeTro.Helpers;
using quabeTro.ModelConectCar;
using static quabeTro.ModelSemParar.SemParar;
using quabeTro.Models;
using quabeTro.PedeSenha;
using quabeTro.Services;
using quabeTro.Services.Caixa;
using quabeTro.Services.Convenios;
using quabeTro.Services.CarrosCliente;
using quabeTro.Services.ConectCar;
using quabeTro.Services.Eventos;
using quabeTro.Services.Tabelas;
using quabeTro.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Forms;
using quabeTro.Services.EntradaServicos;
using quabeTro.Services.ServicosVendidos;
using quabeTro.Services.Entrada;
using quabeTro.Services.Mensalista;
using quabeTro.Services.SemParar;

namespace quabeTro.ViewModels.Recebimento
{
    /// <summary>
    /// Holds the state of one receipt. Payment amounts, codes and vehicle details live on _caixa
    /// behind the properties at the bottom. The remaining total, the rates and the screen flags
    /// have their own backing fields.
    /// </summary>
    public class RecebimentoViewModel : INotifyPropertyChanged
    {
        public INavigation _navigation;
        /// <summary>
        /// Not assigned in the constructor. ExecuteFinalizarCommandAsync creates it just before
        /// deleting the entry, so it is null until then.
        /// </summary>
        public IEntradaRepository _entradaRepository;
        public ITabelaRepository _tabelaRepository;
        public ICartaoRepository _cartaoRepository;
        public IConvenioRepository _convenioRepository;
        public ICaixaRepository _caixaRepository;
        public IEventoRepository _eventoRepository;
        public IServicoVendidoRepository _ServicoVendidoRepostory;
        /// <summary>
        /// Used to look up the monthly customer for the first receipt copy.
        /// </summary>
        public IMensalistaRepository _carromensalistaRepository;
        /// <summary>
        /// Shared by the authorization, Recebe and Confirma calls of the SemParar flow.
        /// </summary>
        public ISemPararRepository _sempararRepository;
        /// <summary>
        /// Written by the selo prompt through int.TryParse's out argument. That call leaves 0 for
        /// unparsable text, which repeats the prompt. The count is then copied to _caixa.QTE_SELO.
        /// </summary>
        public int QTE_SELO;         
        /// <summary>
        /// Set only in ExecuteCarregaViewsCommandAsync. Discounts, surcharges, convenio
        /// recalculation and payments never change it, so every cap and the completeness test in
        /// ExecuteFinalizarCommandAsync compare against the bill as last loaded.
        /// </summary>
        public decimal TOTAL_DA_CONTA_ORIGINAL;
        private List<TAB_CARTOES> _cartaoList;
        private TAB_CARTOES _selectedCartao;
        private List<TAB_CONVENIO> _convenioList;
        private TAB_CONVENIO _selectedConvenio;
        /// <summary>
        /// The record built up on this screen. The constructor seeds stay, services and promotion
        /// on it. After the insert in ExecuteFinalizarCommandAsync it is replaced by the returned
        /// row.
        /// </summary>
        TAB_CAIXA _caixa = new TAB_CAIXA();
        /// <summary>
        /// Starts as the entry passed in. ExecuteCarregaViewsCommandAsync and the convenio
        /// recalculation replace it with what Calcula_Conta returns, so read it through this field
        /// rather than a saved copy.
        /// </summary>
        public TAB_ENTRADA _entrada = new TAB_ENTRADA();
        /// <summary>
        /// One sold-service record is reused for every service written at finalize, and each insert
        /// result replaces it.
        /// </summary>
        public TAB_SERVICOS_VENDIDOS _servicoVendido = new TAB_SERVICOS_VENDIDOS();
        public TAB_EVENTOS _evento = new TAB_EVENTOS();
        /// <summary>
        /// Refers to the caller's list object. At finalize it drives the sold-service rows and is
        /// passed to the first receipt copy. The monthly-customer debts instead read the services
        /// from storage.
        /// </summary>
        public List<TAB_ENTRADA_SERVICOS> _servicos = new List<TAB_ENTRADA_SERVICOS>();
        /// <summary>
        /// Public backing field for LoadingMessage. Writing it directly raises no change notice.
        /// </summary>
        public string loadingMessage;
        private bool isbusy;
        private bool _desabbotaoLimpar;        

        /// <summary>
        /// Loads cards, convenios and the bill. Until it has run, TOTAL_DA_CONTA_ORIGINAL keeps its
        /// default of zero.
        /// </summary>
        public ICommand CarregaViewsCommand { get; set; }
        public ICommand FINALIZARCOMMAND { get; set; }
        /// <summary>
        /// The setter is private, and the command is assigned once in the constructor.
        /// </summary>
        public ICommand BACKTOHOME { private set; get; }
        public ICommand TRATA_CONECTCAR { get; set; }
        public ICommand TRATA_SEMPARAR { get; set; }


        /// <summary>
        /// Seeds _caixa from the entry's totals and sets the feature flags from App.PARAMETROS and
        /// App.SemParar, but loads nothing. TOTAL_DA_CONTA starts at zero, and IsBusy stays raised
        /// with a waiting message until the load command runs.
        /// </summary>
        public RecebimentoViewModel(Xamarin.Forms.INavigation navigation, TAB_ENTRADA _veio_entrada, List<TAB_ENTRADA_SERVICOS> EntradaServicosList)
        {
            _navigation = navigation;
            // The entry, entry-service, car-client and ConectCar repositories are not created here
            // but at the point where each is used.
            _cartaoRepository = new CartaoRepository();
            _convenioRepository = new ConvenioRepository();
            _caixaRepository = new CaixaRepository();
            _eventoRepository = new EventoRepository();
            _ServicoVendidoRepostory = new ServicoVendidoRepository();
            _carromensalistaRepository = new MensalistaRepository();
            _sempararRepository = new SemPararRepository();

            _entrada = _veio_entrada;
            // _servicos refers to the same list object the caller passed.
            _servicos = EntradaServicosList;
            // The visible remaining total is zero until the bill is loaded.
            TOTAL_DA_CONTA = 0;
            // A_RECEBER starts as stay plus services minus the promotional discount. It is updated
            // again after the bill is recalculated on load.
            _caixa.A_RECEBER = _entrada.TOTAL_ESTADIA + _entrada.TOTAL_SERVICO - _entrada.TOTAL_DESC_PROMOCAO;
            _caixa.ESTADIA = _entrada.TOTAL_ESTADIA;
            _caixa.SERVICOS = _entrada.TOTAL_SERVICO;
            _caixa.DESCONTO_PROMO = -_entrada.TOTAL_DESC_PROMOCAO;
            // Both list flags start false and are raised only when the loads return at least one
            // item.
            TEM_CARTAO = false;
            TEM_CONVENIO = false;
            // The permission values are copied once as ints, so later parameter changes do not
            // reach this screen.
            PERMITE_DAR_DESCONTO_ACRESCIMO = App.PARAMETROS.PERMITE_DAR_DESCONTO_ACRESCIMO;
            PERMITE_DAR_CORTESIA = App.PARAMETROS.PERMITE_DAR_CORTESIA;
            // IsBusy is raised here and cleared by the load that follows, so VoltarInicio ignores
            // the back command in the meantime.
            IsBusy = true;
            LoadingMessage = "Aguarde...";
            Task.Delay(App.DelayIsBusy);

            // Each command wraps an async method. ConfigureAwait(true) resumes on the captured UI
            // context, which these methods need because they set bound properties and show dialogs
            // after each await.
            CarregaViewsCommand = new Command(async () =>
            await ExecuteCarregaViewsCommandAsync().ConfigureAwait(true));
            
            FINALIZARCOMMAND = new Command(async () =>
            await ExecuteFinalizarCommandAsync().ConfigureAwait(true));

            TRATA_CONECTCAR = new Command(async () =>
            await ExecuteTRATA_CONECTCARCommandAsync().ConfigureAwait(true));

            TRATA_SEMPARAR = new Command(async () =>
            await ExecuteTRATA_SEMPARARCommandAsync().ConfigureAwait(true));

            // Synchronous, so a tap during a busy operation is simply dropped by VoltarInicio.
            BACKTOHOME = new Command(() => VoltarInicio());
            // No discount or surcharge at start. These flags control whether change is computed.
            DEU_DESCONTO = DEU_ACRESCIMO = false;

            // Only the entry's flag is consulted. A refused ConectCar authorization later clears
            // CONECTCAR_TEM on the entry but leaves TEM_CONECTCAR as set here.
            if (_entrada.CONECTCAR_TEM)
            { TEM_CONECTCAR = true; }
            else
            { TEM_CONECTCAR = false; }

            // SemParar is offered only when both the lot parameters and the service settings
            // enable it (the settings are loaded at start only when the parameters enable it).
            if (App.PARAMETROS.USA_SEMPARAR == 1 && App.SemParar.USA_SEMPARAR == 1)
            { TEM_SEMPARAR = true; }
            else
            { TEM_SEMPARAR = false; }
            // Cleared at start. Only the SemParar flow raises it.
            DEVEFINALIZARSEMPARAR = false;

        }

        /// <summary>
        /// Going home is ignored while an operation is in progress.
        /// </summary>
        private void VoltarInicio()
        {
            if (IsBusy)
            { }
            else
            { BackToHome.VoltarNome(_navigation); }
        }

        /// <summary>
        /// Loads cards and convenios, then sets the bill. Event entries use the fixed event value
        /// and skip recalculation. All other entries are recalculated, and TOTAL_DA_CONTA_ORIGINAL,
        /// the reference for every payment check, is set from the result.
        /// </summary>
        public async Task ExecuteCarregaViewsCommandAsync()
        {
            // The two list loads catch their own errors and report them under their own titles.
            // Anything else thrown here ends in one alert, and the finally clears IsBusy and the
            // message.
            try
            {
                // Cards are loaded before convenios. For normal entries the convenio load clears
                // IsBusy in its finally, so the overlay drops before the bill is recalculated. For
                // event entries that load returns at once, and IsBusy stays raised until this
                // method's finally.
                await ExecuteLoadCartaoCommandAsync().ConfigureAwait(true);
                await ExecuteLoadConvenioCommandAsync().ConfigureAwait(true);
                if (_entrada.COD_EVENTO > 0)
                {
                    // Event entries are charged the event price, with no recalculation.
                    TOTAL_DA_CONTA = _entrada.VALOR_EVENTO;
                    // For an event entry the original total, the visible total and A_RECEBER all
                    // equal the event price. Stay, services and promotion play no part.
                    TOTAL_DA_CONTA_ORIGINAL = this.TOTAL_DA_CONTA;
                    _caixa.A_RECEBER = TOTAL_DA_CONTA;
                    // Returning inside the try still runs the finally.
                    return;
                }
                else
                {
                    Calculos CL = new Calculos();
                    // Calcula_Conta is called with 0 as its second argument and its result
                    // replaces _entrada, so the stay, services and promotion read next are the
                    // fresh values.
                    _entrada = await CL.Calcula_Conta(_entrada, 0).ConfigureAwait(true);
                    // For example, stay 20.00, services 5.00 and promotion 3.00 give a bill of
                    // 22.00.
                    TOTAL_DA_CONTA = _entrada.TOTAL_ESTADIA + _entrada.TOTAL_SERVICO - _entrada.TOTAL_DESC_PROMOCAO;
                    TOTAL_DA_CONTA_ORIGINAL = this.TOTAL_DA_CONTA;
                    // A_RECEBER is kept equal to the loaded bill. Later discounts, surcharges and
                    // convenio recalculations do not change it.
                    _caixa.A_RECEBER = TOTAL_DA_CONTA;
                }
                
            }
             catch
            { await Application.Current.MainPage.DisplayAlert("Erro !", "RecCarregaviews", "OK").ConfigureAwait(true); }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
                await Task.Delay(30).ConfigureAwait(true);
            }
        }


        /// <summary>
        /// Fills CartaoList and raises TEM_CARTAO when the list has at least one card. An empty
        /// list leaves the flag false. There is no finally here, so the busy state it raises stays
        /// until the convenio load or the caller clears it.
        /// </summary>
        private async Task ExecuteLoadCartaoCommandAsync()
        {
            try
            {
                LoadingMessage = "Carregando Cartões...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var cartao = await _cartaoRepository.GetAllCartao().ConfigureAwait(true);
                CartaoList = cartao;
                // A null list from the repository throws on Count, and the catch reports it under
                // the LoadCartao title.
                if (CartaoList.Count > 0)
                { TEM_CARTAO = true; }
                else
                { }
            }
            catch { await Application.Current.MainPage.DisplayAlert("Erro !", "LoadCartao", "OK").ConfigureAwait(true); }
        }

        /// <summary>
        /// Fills ConvenioList for non-event entries and raises TEM_CONVENIO when the list has at
        /// least one convenio. Its finally clears IsBusy and the message on every path past the
        /// event check.
        /// </summary>
        private async Task ExecuteLoadConvenioCommandAsync()
        {
            // Convenios are never loaded for event entries, so TEM_CONVENIO stays false for them.
            if (this._entrada.COD_EVENTO > 0) return;
            try
            {
                LoadingMessage = "Carregando Convenios...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var convenio = await _convenioRepository.GetAllConvenio().ConfigureAwait(true);
                ConvenioList = convenio;
                // As with cards, a null list throws on Count and ends in the LoadConvenio alert.
                if (ConvenioList.Count > 0)
                { TEM_CONVENIO = true; }
                else
                { }
            }
            catch {await Application.Current.MainPage.DisplayAlert("Erro !", "LoadConvenio", "OK").ConfigureAwait(true); }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
                await Task.Delay(30).ConfigureAwait(true);
            }
        }


        /// <summary>
        /// Takes a ConectCar tag payment. It refuses when other payments exist, asks for the
        /// vehicle token, requests an authorization for the entry and token, and captures the
        /// transaction with the returned code. Only when both calls succeed does it book the whole
        /// remaining total as CONECT_CAR. A refusal leaves every amount unchanged.
        /// </summary>
        public async Task ExecuteTRATA_CONECTCARCommandAsync()
        {
            // The test sums cash, cheque, card, courtesy and convenio. Any positive sum stops the
            // flow before the token prompt.
            if (DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO > 0)
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Limpar os recebimentos e receber somente ConectCar", "OK").ConfigureAwait(true);
                return;
            }
            // The token prompt repeats while the text does not parse to a non-zero integer. Empty
            // or cancelled input leaves TOKEN at zero and skips the authorization.
            int TOKEN = 0;
            do
            {
                string STOKEN = "";
                STOKEN = (await UserDialogs.Instance.PromptAsync(new PromptConfig
                {
                    Title = "Digite TOKEN do Veículo",
                    Message = "",
                    IsCancellable = true,
                    InputType = InputType.Name,

                    OnTextChanged = (args) =>
                    {
                        // Input is upper-cased as it is typed. Digits are unaffected, so the
                        // integer parse below sees the same value.
                        args.Value = args.Value.ToUpper();
                    },
                }).ConfigureAwait(true)).Text;
                if (string.IsNullOrEmpty(STOKEN))
                {
                    TOKEN = 0;
                    break;
                }
                // A negative number such as -5 parses as non-zero and ends the loop. It then fails
                // the positive test below, so nothing is sent and only the busy state is reset.
                int.TryParse(STOKEN, out TOKEN);
            } while (TOKEN == 0);
            if (TOKEN > 0)
            {
                LoadingMessage = "ConectCar";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                // One repository instance serves both the authorization and the capture.
                ISempararRepository _conectcar = new ConectCarRepository();
                ConectCar_Retorno_Autorizacao RetConect = new ConectCar_Retorno_Autorizacao();
                RetConect = await _conectcar.SolicitarAutorizacao(_entrada, TOKEN).ConfigureAwait(true);
                // A failed authorization goes to the refusal branch. Only a successful one is
                // followed by the capture.
                if (RetConect.Sucesso)
                {
                    ConectCarRetornoCapturarTransacao RetTrans = new ConectCarRetornoCapturarTransacao();
                    // Capture is requested only after a successful authorization, and it uses the
                    // authorization code returned by that call.
                    RetTrans = await _conectcar.CapturarTransacao(_entrada, RetConect.Dados.CodigoAutorizacao).ConfigureAwait(true);
                    if (RetTrans.Sucesso)
                    {
                        // The ConectCar value is set to the whole current bill, matching the rule
                        // that tag payments are exclusive.
                        CONECT_CAR = TOTAL_DA_CONTA;
                        // The code stored for the receipt is the authorization code, not a value
                        // from the capture reply.
                        COD_AUTORIZACAO_CONECTCAR_SEMPARAR = RetConect.Dados.CodigoAutorizacao;
                    }
                    else
                    { await Application.Current.MainPage.DisplayAlert("Erro !", "Recusado !!!!", "OK").ConfigureAwait(true); }
                }
                else {
                    // When authorization is refused, the tag flags on the entry are cleared for
                    // both ConectCar and SemParar.
                    _entrada.CONECTCAR_TEM = false;
                    _entrada.CONECTCAR_NOME = "";
                    _entrada.SEMPARAR_TEM = false;
                    _entrada.SEMPARAR_NOME = "";
                    await Application.Current.MainPage.DisplayAlert("Erro !", "Recusado !!!!", "OK").ConfigureAwait(true); }
            }
            // Every path past the payment check that does not throw reaches this point, including
            // a cancelled prompt, so the busy state is cleared here.
            LoadingMessage = string.Empty;
            IsBusy = false;
            await Task.Delay(30).ConfigureAwait(true);
        }
        /// <summary>
        /// Takes a SemParar tag payment in three calls: an authorization for the entry, a Recebe
        /// with a freshly numbered transaction, and a Confirma with the transaction id once the
        /// operator accepts. SEM_PARAR is set only when all three succeed. Each failure shows the
        /// service's code or analysis text and returns.
        /// </summary>
        public async Task ExecuteTRATA_SEMPARARCommandAsync()
        {
            // Tag payments must cover the whole bill alone. Any other payment already entered
            // blocks the flow until it is cleared.
            if (DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO > 0)
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Limpar os recebimentos e receber somente SemParar", "OK").ConfigureAwait(true);
                return;
            }
            // Busy state is raised once here. Every early return below clears IsBusy, while
            // LoadingMessage is cleared only at the normal end.
            LoadingMessage = "Autorização";
            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);
            SemParar_Retorno_Autorizacao aut = await _sempararRepository.SolicitarAutorizacao(_entrada);
            // A reply without dados is treated as the service being unreachable. Each early exit
            // clears IsBusy itself, because this method has no finally block.
            if (aut.dados == null)
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "SemParar indisponível", "OK").ConfigureAwait(true); ;
                IsBusy = false;
                return;
            }
            if (aut.dados.codigoRetorno == 123)//sem conexão com internet
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Sem Conexão com Internet, Verificar...", "OK").ConfigureAwait(true); ;
                IsBusy = false;
                return;
            }
            // Any other non-zero code ends the flow, with the code in the alert title and the
            // service's analysis text as the message.
            if (aut.dados.codigoRetorno != 0)
            {
                await Application.Current.MainPage.DisplayAlert("Erro ! " + aut.dados.codigoRetorno.ToString(), aut.dados.descricaoAnalise, "OK").ConfigureAwait(true); ;
                IsBusy = false;
                return;
            }

            // One request object serves every attempt. Each pass reassigns all its fields, so
            // between attempts only the NSU and dataSaida change.
            TAB_RECEBE_SEMPARAR recebesemparar = new TAB_RECEBE_SEMPARAR();
            // Declared outside the loop so the accepted reply is still in scope for the
            // confirmation.
            RetornoStatusRecebe cc;
            // The loop is left only by the break after a zero code or by one of the returns. A
            // duplicate reply restarts it.
            while (true)
            {
                // A new sequence number is drawn on every pass, including a retry after a
                // duplicate.
                int ULT_BILHETAGEM = await Pega_Sequencial.Pega_SEQUENCIAL_EXTRA_3(true);
                // The NSU is built from the establishment code left-padded to 5 digits, a fixed
                // "1", and the next extra sequence left-padded to 6 digits. For example, code "42"
                // with sequence 317 gives "000421000317".
                recebesemparar.cdNSU = App.SemParar.CodigoEstabelecimento.PadLeft(5, '0') + "1" + ULT_BILHETAGEM.ToString().PadLeft(6, '0');
                recebesemparar.dataEntrada = _entrada.DATA_ENTRADA;
                // Exit time is the moment of this attempt, not the moment of the authorization.
                recebesemparar.dataSaida = DateTime.Now;
                recebesemparar.token = aut.dados.token;
                // The ticket number is the entry's sequential number.
                recebesemparar.numeroTicket = _entrada.SEQUENCIAL_ENTRADA;
                recebesemparar.placaVeiculo = _entrada.PLACA;
                recebesemparar.sticker = aut.dados.sticker;
                // The amount charged to the tag is A_RECEBER, taken from the caixa record, not the
                // on-screen TOTAL_DA_CONTA.
                recebesemparar.valorTransacao = _caixa.A_RECEBER;


                cc = await _sempararRepository.Recebe(recebesemparar);
                if (cc.dados == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Erro !", "SemParar Não Responde, verificar Internet", "OK").ConfigureAwait(true); ;
                    IsBusy = false;
                    return;
                }
                if (cc.dados.codigoRetorno != 0)
                {
                    // A duplicate-transaction reply loops back and draws a fresh sequence, so a
                    // new NSU is sent. Any other non-zero code ends the attempt.
                    if (cc.dados.codigoRetorno == 63)//Transação Duplicada
                    { continue; }
                    if (cc.dados.codigoRetorno == 6)//Erro Genérico
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !", "SemParar Responde, Erro Genérico", "OK").ConfigureAwait(true);
                        IsBusy = false;
                        return;
                    }
                    // When the service sends no analysis text, the alert shows only the code.
                    if (string.IsNullOrEmpty(cc.dados.descricaoAnalise))
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !", "Erro código: " + cc.dados.codigoRetorno.ToString(), "OK").ConfigureAwait(true);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro ! " + cc.dados.codigoRetorno.ToString(), cc.dados.descricaoAnalise, "OK").ConfigureAwait(true);
                    }
                    IsBusy = false;
                    return;
                }
                // A zero code accepts the transaction and leaves the loop, with the accepted reply
                // kept for the confirmation.
                break;
            }

            // Declining skips the Confirma call and leaves SEM_PARAR at zero. The method then only
            // clears the busy state.
            if (await Application.Current.MainPage.DisplayAlert("Sem Parar", "Pagamento AUTORIZADO. Confirma ?", "Sim", "Não").ConfigureAwait(true))
            {
                // This flag is raised as soon as the operator accepts, before the confirmation
                // call. It stays raised even when the confirmation fails below.
                DEVEFINALIZARSEMPARAR = true;
                Semparar_Confirmar sp_confirma = new Semparar_Confirmar();
                // The confirmation is keyed by the transaction id from the accepted Recebe reply.
                sp_confirma.transactionID = cc.dados.transactionID;
                RetornoConfirma resp = new RetornoConfirma();
                resp = await _sempararRepository.Confirma(sp_confirma);
                // A null reply or a reply without dados is reported as a confirmation failure.
                if (resp == null || resp.dados == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Erro !", "Sem Parar não confirmou... Verificar Internet...", "OK").ConfigureAwait(true); ;
                    IsBusy = false;
                    return;
                }
                if (resp.dados.codigoRetorno != 0)
                {
                    // The connection-labelled code gets a fixed message. Other codes show the
                    // analysis text, or only the code when that text is empty.
                    if (resp.dados.codigoRetorno == 123)//Conexão com internet
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !", "Sem Conexão com Internet, Verificar...", "OK").ConfigureAwait(true);
                    }
                    else
                    if (string.IsNullOrEmpty(resp.dados.descricaoAnalise))
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !", "Erro código: " + resp.dados.codigoRetorno.ToString(), "OK").ConfigureAwait(true);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro ! " + resp.dados.codigoRetorno.ToString(), resp.dados.descricaoAnalise, "OK").ConfigureAwait(true);
                    }
                    IsBusy = false;
                    return;
                }
                // The tag payment is recorded only after the confirmation returns code zero, and
                // the transaction id from that reply is stored as the authorization code.
                SEM_PARAR = TOTAL_DA_CONTA;
                // Written to _caixa directly, so no change notice is raised for
                // COD_AUTORIZACAO_CONECTCAR_SEMPARAR. The ConectCar flow sets that property
                // instead.
                _caixa.COD_AUTORIZACAO_CONECTCAR_SEMPARAR = resp.dados.transactionID;
            }
            LoadingMessage = string.Empty;
            IsBusy = false;
            await Task.Delay(30).ConfigureAwait(true);
        }
        /// <summary>
        /// Only TROCO is written here. The remaining total in TOTAL_DA_CONTA is left to the REPETE
        /// commands.
        /// </summary>
        public void Vai_Totalizando()
        {
            // Change is computed from cash alone, adjusted by surcharge and discount, against the
            // original total. For example, cash 50.00 on a 42.00 bill gives 8.00 change. When a
            // surcharge has been applied, no change is ever computed.
            if (!DEU_ACRESCIMO && (DINHEIRO+ ACRESCIMO-DESCONTO) > TOTAL_DA_CONTA_ORIGINAL)
            {
                TROCO = (DINHEIRO + ACRESCIMO - DESCONTO) - TOTAL_DA_CONTA_ORIGINAL;
            }
            else { TROCO = 0; }

        }

        #region commands
        /// <summary>
        /// Each REPETE getter builds a new Command on every read. The lambda reads the live amounts
        /// when it runs, not when the binding is made. A tap on an empty field fills it with the
        /// open amount. A tap on a filled field refreshes the change or the remaining total.
        /// </summary>
        public ICommand REPETE_DINHEIRO
        {
            get
            {
                return new Command(() =>
                {
                    if (DINHEIRO == 0)
                    {
                        decimal ND = 0;
                        // Tapping a zero field fills it with whatever the other payments leave
                        // open. Surcharge raises the amount due and discount lowers it. For
                        // example, original 30.00, card 10.00 and discount 5.00 give cash 15.00.
                        ND = TOTAL_DA_CONTA_ORIGINAL - (CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO);
                        // When nothing is left open, the alert appears and DINHEIRO stays zero.
                        if (ND > 0)
                        {
                            DINHEIRO = ND;
                            // TOTAL_DA_CONTA shows what remains after the new cash value. It is
                            // zero once the fill succeeds.
                            TOTAL_DA_CONTA = TOTAL_DA_CONTA_ORIGINAL - (DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO);
                        }
                        else
                        { Application.Current.MainPage.DisplayAlert("Aviso !", "Valor informado superior ou igual ao total da estadia", "OK").ConfigureAwait(true); }
                    }
                    else
                    {
                        // With cash already entered, the tap recomputes change when cash alone
                        // exceeds the total. Otherwise it refreshes the remaining balance, but
                        // only while the payments do not exceed the original total.
                        if (!DEU_ACRESCIMO && (DINHEIRO +ACRESCIMO-DESCONTO) > TOTAL_DA_CONTA_ORIGINAL)
                        { TROCO = (DINHEIRO + ACRESCIMO - DESCONTO) - TOTAL_DA_CONTA_ORIGINAL; }
                        else
                        {
                            if ((DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR + ACRESCIMO - DESCONTO) <= TOTAL_DA_CONTA_ORIGINAL)
                            {
                                TOTAL_DA_CONTA = TOTAL_DA_CONTA_ORIGINAL - ( DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Fills or refreshes the cheque field like REPETE_DINHEIRO, but checks a cap first.
        /// Because the cap runs before the fill, an over-limit cheque is reset to zero, and the
        /// next tap finds CHEQUE at zero and fills it with the open amount.
        /// </summary>
        public ICommand REPETE_CHEQUE
        {
            get
            {
                return new Command(() =>
                {
                    // Cash, cheque and card together may not exceed the original total. The cheque
                    // field alone is reset when they do.
                    if ((DINHEIRO + CHEQUE + CARTAO) > TOTAL_DA_CONTA_ORIGINAL)
                    {
                        Application.Current.MainPage.DisplayAlert("Aviso !", "Valor informado superior ao total da estadia", "OK").ConfigureAwait(true);
                        CHEQUE = 0;
                        return;
                    }
                    if (CHEQUE == 0)
                    {
                        decimal ND = 0;
                        // For example, original 40.00 and cash 25.00 with nothing else give a
                        // cheque of 15.00.
                        ND = TOTAL_DA_CONTA_ORIGINAL - (DINHEIRO + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO);
                        if (ND > 0)
                        {
                            CHEQUE = ND;
                            TOTAL_DA_CONTA = TOTAL_DA_CONTA_ORIGINAL - (DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO);
                        }
                        else
                        { Application.Current.MainPage.DisplayAlert("Aviso !", "Valor informado superior ou igual ao total da estadia", "OK").ConfigureAwait(true); }
                    }
                    else
                    {
                        // Change is still computed from cash alone. The cheque amount plays no
                        // part in it.
                        if (!DEU_ACRESCIMO && (DINHEIRO + ACRESCIMO - DESCONTO) > TOTAL_DA_CONTA_ORIGINAL)
                        {
                            TROCO = (DINHEIRO + ACRESCIMO - DESCONTO) - TOTAL_DA_CONTA_ORIGINAL;
                        }
                        else
                        {
                            if ((DINHEIRO + CHEQUE + CARTAO + CONVENIO + SEM_PARAR + CONECT_CAR + ACRESCIMO - DESCONTO) <= TOTAL_DA_CONTA_ORIGINAL)
                            {
                                TOTAL_DA_CONTA = TOTAL_DA_CONTA_ORIGINAL - (DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Same shape as REPETE_CHEQUE, for the card field. A card amount also needs a card chosen
        /// through SelectedCartao, which ExecuteFinalizarCommandAsync checks through COD_CARTAO.
        /// </summary>
        public ICommand REPETE_CARTAO
        {
            get
            {
                return new Command(() =>
                {
                    // Same cap as for cheque, but the card field is the one reset.
                    if ((DINHEIRO + CHEQUE + CARTAO) > TOTAL_DA_CONTA_ORIGINAL)
                    {
                        Application.Current.MainPage.DisplayAlert("Aviso !", "Valor informado superior ao total da estadia", "OK").ConfigureAwait(true);
                        CARTAO = 0;
                        return;
                    }
                    if (CARTAO == 0)
                    {
                        decimal ND = 0;
                        // For example, original 60.00, cash 20.00 and a 5.00 discount give a card
                        // amount of 35.00.
                        ND = TOTAL_DA_CONTA_ORIGINAL - (DINHEIRO + CHEQUE + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO);
                        if (ND > 0)
                        {
                            CARTAO = ND;
                            TOTAL_DA_CONTA = TOTAL_DA_CONTA_ORIGINAL - (DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO);
                        }
                        else
                        { Application.Current.MainPage.DisplayAlert("Aviso !", "Valor informado superior ou igual ao total da estadia", "OK").ConfigureAwait(true); }
                    }
                    else
                    {
                        if (!DEU_ACRESCIMO && (DINHEIRO + ACRESCIMO - DESCONTO) > TOTAL_DA_CONTA_ORIGINAL)
                        {
                            TROCO = (DINHEIRO + ACRESCIMO - DESCONTO) - TOTAL_DA_CONTA_ORIGINAL;
                        }
                        else
                        {
                            if ((DINHEIRO + CHEQUE + CARTAO + CONVENIO + SEM_PARAR + CONECT_CAR + ACRESCIMO - DESCONTO) <= TOTAL_DA_CONTA_ORIGINAL)
                            { TOTAL_DA_CONTA = TOTAL_DA_CONTA_ORIGINAL - (DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO); }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Fills or refreshes the convenio amount by hand. Choosing a convenio through
        /// SelectedConvenio sets CONVENIO on its own through the recalculation.
        /// </summary>
        public ICommand REPETE_CONVENIO
        {
            get
            {
                return new Command(() =>
                {
                    // The convenio value alone is capped at the original total. Unlike the other
                    // fields, filling it leaves TOTAL_DA_CONTA unchanged.
                    if (CONVENIO > TOTAL_DA_CONTA_ORIGINAL)
                    {
                        Application.Current.MainPage.DisplayAlert("Aviso !", "Valor informado superior ao total da estadia", "OK").ConfigureAwait(true);
                        CONVENIO = 0;
                        return;
                    }
                    if (CONVENIO == 0)
                    {
                        decimal ND = 0;
                        // For example, original 30.00 and cash 10.00 give a convenio amount of
                        // 20.00.
                        ND = TOTAL_DA_CONTA_ORIGINAL - (DINHEIRO + CHEQUE + CARTAO + CORTESIA + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO);
                        if (ND > 0)
                        {
                            CONVENIO = ND;
                        }
                        else
                        { Application.Current.MainPage.DisplayAlert("Aviso !", "Valor informado superior ou igual ao total da estadia", "OK").ConfigureAwait(true); }
                    }
                    else
                    {
                        if (!DEU_ACRESCIMO && (DINHEIRO + ACRESCIMO - DESCONTO) > TOTAL_DA_CONTA_ORIGINAL)
                        { TROCO = (DINHEIRO + ACRESCIMO - DESCONTO) - TOTAL_DA_CONTA_ORIGINAL; }
                        else
                        {
                            if ((DINHEIRO + CHEQUE + CARTAO + CONVENIO + SEM_PARAR + CONECT_CAR + ACRESCIMO - DESCONTO) <= TOTAL_DA_CONTA_ORIGINAL)
                            { TOTAL_DA_CONTA = TOTAL_DA_CONTA_ORIGINAL - (DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR - ACRESCIMO + DESCONTO); }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Grants a courtesy for the whole open total after the password check chosen by
        /// SENHA_TECLA_CORTESIA. Unlike the other REPETE commands, this lambda is async, so the
        /// password dialog and the alerts are awaited.
        /// </summary>
        public ICommand REPETE_CORTESIA
        {
            get
            {
                return new Command(
                    async () => {
                        // SENHA_TECLA_CORTESIA chooses who may grant a courtesy. At 0 no password
                        // is asked. At 1 any supervisor password or the master password is
                        // accepted. At 2 only the master password is accepted. Any other value
                        // leaves without granting.
                        if (App.SENHAS.SENHA_TECLA_CORTESIA != 0)
                        {
                            // For any other setting the title stays empty. The prompt still
                            // appears, and the second switch then returns.
                            string texto = string.Empty;
                            switch (App.SENHAS.SENHA_TECLA_CORTESIA)
                            {
                                case 1:
                                    texto = "Digite a Senha de Supervisor";
                                    break;
                                case 2:
                                    texto = "Digite a Senha Mestre";
                                    break;
                                default:
                                    break;
                            }
                            // A new dialog service is created for each tap.
                            IInputAlertDialogService __AlertDialog = new InputAlertDialogService();
                            var senha = await __AlertDialog.OpenCancellableTextInputAlertDialog(texto
                                                                                            , "Digite a Senha.."
                                                                                            , "OK"
                                                                                            , "Cancelar"
                                                                                            , "Ops! É necessário uma SENHA !").ConfigureAwait(true); ;

                            // A null result means the password dialog was cancelled.
                            if (senha == null)
                            {
                                return;
                            }
                            bool Senha_OK = false;
                            switch (App.SENHAS.SENHA_TECLA_CORTESIA)
                            {
                                case 1:
                                    // The typed text must equal one of the stored passwords
                                    // exactly. String equality in C# is ordinal, so case matters.
                                    if (senha == App.SENHAS.SENHA_SUPERVISOR_1 || senha == App.SENHAS.SENHA_SUPERVISOR_2
                                         || senha == App.SENHAS.SENHA_SUPERVISOR_3 || senha == App.SENHAS.SENHA_SUPERVISOR_4
                                         || senha == App.SENHAS.SENHA_SUPERVISOR_5 || senha == App.SENHAS.SENHA_SUPERVISOR_6
                                         || senha == App.SENHAS.SENHA_MESTRE)
                                    {
                                        Senha_OK = true;
                                    }
                                    break;
                                case 2:
                                    if (senha == App.SENHAS.SENHA_MESTRE)
                                    {
                                        Senha_OK = true;
                                    }
                                    break;
                                default:
                                    return;
                            }
                            if (!Senha_OK)
                            {
                                await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                                return;
                            }
                        }

                        // A courtesy must cover the whole bill. If any other payment, discount or
                        // surcharge is present, everything is cleared and the bill reloaded
                        // instead, and the operator has to tap again.
                        if (DINHEIRO > 0 || CHEQUE > 0 || CARTAO > 0 || CONVENIO > 0 || DESCONTO > 0 || ACRESCIMO > 0 || SEM_PARAR > 0 || CONECT_CAR > 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("Aviso !", "CORTESIA SOMENTE NO TOTAL DA CONTA. REFAÇA PAGAMENTO", "OK").ConfigureAwait(true);
                            // The chained assignment runs right to left, so DINHEIRO is cleared
                            // first. Every property setter in the chain raises its own notice, and
                            // the payment setters also run Vai_Totalizando.
                            _entrada.CONVENIO_GUARDA_DEBITO = DESCONTO = ACRESCIMO = SEM_PARAR = CONECT_CAR = CONVENIO = CORTESIA = CARTAO = CHEQUE = DINHEIRO = 0;
                            TAXA_ACRESCIMO = TAXA_DESCONTO = 0;
                            NOME_CARTAO = "";
                            DEU_DESCONTO = DEU_ACRESCIMO = false;
                            TROCO = 0;
                            // The reload is not awaited, so the fields may show zero until it
                            // completes.
                            ExecuteCarregaViewsCommandAsync();

                        }
                        else
                        {
                            // The courtesy takes the current TOTAL_DA_CONTA, then every other
                            // payment and the stored convenio debt are cleared.
                            CORTESIA = TOTAL_DA_CONTA;
                            _entrada.CONVENIO_GUARDA_DEBITO = CONECT_CAR = SEM_PARAR = ACRESCIMO = DESCONTO = CONVENIO = CARTAO = CHEQUE = DINHEIRO = 0;
                            TAXA_ACRESCIMO = TAXA_DESCONTO = 0;
                            DEU_DESCONTO = DEU_ACRESCIMO = false;
                            TROCO = 0;
                        }
                    });
            }
        }

        /// <summary>
        /// Resets the screen to the loaded bill. DEVEFINALIZARSEMPARAR and the tag authorization
        /// code are left untouched.
        /// </summary>
        public ICommand LIMPARCOMMAND
        {
            get
            {
                return new Command(() =>
                {
                    // Clears every payment, rate and flag, and reloads the bill so TOTAL_DA_CONTA
                    // and its original are recomputed from the entry.
                    _entrada.CONVENIO_GUARDA_DEBITO = CONECT_CAR = SEM_PARAR = ACRESCIMO = DESCONTO = CORTESIA = CONVENIO = CARTAO = CHEQUE = DINHEIRO = 0;
                    TAXA_ACRESCIMO = TAXA_DESCONTO = 0;
                    NOME_CARTAO = "";
                    DEU_DESCONTO = DEU_ACRESCIMO = false;
                    TROCO = 0;
                    // As in the courtesy reset, the reload is started without being awaited.
                    ExecuteCarregaViewsCommandAsync();
                });
            }
        }

        /// <summary>
        /// Applies DESCONTO to TOTAL_DA_CONTA, either as the typed amount or from TAXA_DESCONTO. It
        /// raises DEU_DESCONTO when the result is positive. Only LIMPARCOMMAND and the courtesy
        /// paths clear that flag.
        /// </summary>
        public ICommand CALCULADESCONTOCOMMAND
        {
            get
            {
                return new Command(() =>
                {
                    // A discount is allowed only before any payment. If payments exist they are
                    // cleared and the total restored, so the discount applies to the full bill.
                    if (DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR > 0)
                    {
                        Application.Current.MainPage.DisplayAlert("Aviso!!", "O DESCONTO deve ser aplicado ANTES de qualquer forma de Pagamento.", "OK").ConfigureAwait(true);
                        // This clear leaves DESCONTO and ACRESCIMO as they are. The total is
                        // restored to the original before the discount is applied.
                        CONECT_CAR = SEM_PARAR = CONVENIO = CORTESIA = CARTAO = CHEQUE = DINHEIRO = 0;
                        TOTAL_DA_CONTA = TOTAL_DA_CONTA_ORIGINAL;
                    }
                    // With a zero rate, the typed DESCONTO is taken as an amount. Otherwise
                    // DESCONTO is derived as a percentage of the current total. For example, 10 on
                    // 50.00 gives 5.00.
                    if (TAXA_DESCONTO == 0)
                    { TOTAL_DA_CONTA = TOTAL_DA_CONTA - DESCONTO; }
                    else
                    {
                        // The percentage uses TOTAL_DA_CONTA, not the original. Running the
                        // command twice therefore compounds the discount on the already reduced
                        // total.
                        DESCONTO = TOTAL_DA_CONTA * TAXA_DESCONTO / 100;
                        TOTAL_DA_CONTA = TOTAL_DA_CONTA - this.DESCONTO;
                    }
                    if (DESCONTO > 0)
                    { DEU_DESCONTO = true; }
                });
            }
        }

        /// <summary>
        /// Mirror of the discount command, using ACRESCIMO and TAXA_ACRESCIMO and raising
        /// DEU_ACRESCIMO when the result is positive.
        /// </summary>
        public ICommand CALCULAACRESCIMOCOMMAND
        {
            get
            {
                return new Command(() =>
                {
                    // Same rule as the discount: the surcharge must come before any payment.
                    if ((DINHEIRO + CHEQUE + CARTAO + CORTESIA + CONVENIO + SEM_PARAR + CONECT_CAR) > 0)
                    {
                        Application.Current.MainPage.DisplayAlert("Aviso!!", "O ACRÉSCIMO deve ser aplicado ANTES de qualquer forma de Pagamento.", "OK").ConfigureAwait(true);
                        CONECT_CAR = SEM_PARAR = CONVENIO = CORTESIA = CARTAO = CHEQUE = DINHEIRO = 0;
                        TOTAL_DA_CONTA = TOTAL_DA_CONTA_ORIGINAL;
                    }
                    // For example, a total of 50.00 with ACRESCIMO 4.00 and no rate gives 54.00.
                    if (TAXA_ACRESCIMO == 0)
                    { TOTAL_DA_CONTA = TOTAL_DA_CONTA + ACRESCIMO; }
                    else
                    {
                        // Derived as a percentage of the current total. For example, 10 on 50.00
                        // gives ACRESCIMO 5.00 and a total of 55.00.
                        ACRESCIMO = TOTAL_DA_CONTA * TAXA_ACRESCIMO / 100;
                        TOTAL_DA_CONTA = TOTAL_DA_CONTA + this.ACRESCIMO;
                    }
                    // Once this flag is raised, Vai_Totalizando sets TROCO to zero on each payment
                    // change, and the REPETE commands skip their change branch.
                    if (ACRESCIMO > 0)
                    { DEU_ACRESCIMO = true; }
                });
            }
        }
        #endregion
        /// <summary>
        /// Checks the entered payments and, when they cover the original total, persists the sale
        /// in a fixed order. The order is: caixa row, occurrences, deletion of the entry, convenio
        /// and monthly-customer debts, sold services, optional receipts, optional invoice, customer
        /// car, then navigation home. When a later step throws, the catch shows one alert, the
        /// screen stays open, and the earlier writes are kept.
        /// </summary>
        public async Task ExecuteFinalizarCommandAsync()
        {
            try
            {
                // COD_CARTAO is written by the SelectedCartao setter, and zero means no card was
                // picked. These validation alerts are not awaited, so the method returns while
                // they are on screen.
                if (CARTAO > 0 && this.COD_CARTAO == 0)
                {
                    Application.Current.MainPage.DisplayAlert("Recebimento", "Selecionar QUAL CARTÃO", "OK");
                    return;
                }
                // A convenio or courtesy larger than the original total is zeroed before the
                // operator is told.
                if (CONVENIO > TOTAL_DA_CONTA_ORIGINAL)
                {
                    CONVENIO = 0;
                    Application.Current.MainPage.DisplayAlert("Erro", "Valor em CONVENIO não pode ser superior ao valor da estadia", "OK");
                    return;
                }
                if (CORTESIA > TOTAL_DA_CONTA_ORIGINAL)
                {
                    CORTESIA = 0;
                    Application.Current.MainPage.DisplayAlert("Erro", "Valor em CORTESIA não pode ser superior ao valor da estadia", "OK");
                    return;
                }
                // COD_CONVENIO comes from the SelectedConvenio setter. An empty string, which the
                // convenio refusals store, passes this test, and the type assignment below then
                // skips it because its length is zero.
                if (CONVENIO > 0 && this.COD_CONVENIO == null)
                {
                    Application.Current.MainPage.DisplayAlert("Recebimento", "Selecionar QUAL CONVÊNIO", "OK");
                    return;
                }
                // A sale is complete when all payments, plus discount and minus surcharge, reach
                // the original total. For example, original 50.00, surcharge 5.00 and cash 55.00
                // give 55 - 5 = 50, which is complete.
                if (DINHEIRO + CHEQUE + CARTAO + CONVENIO + CORTESIA + CONECT_CAR + SEM_PARAR + DESCONTO - ACRESCIMO >= TOTAL_DA_CONTA_ORIGINAL)
                {
                    
                    // From here the sale is written. The busy overlay stays up until the end of
                    // the sale or the finally.
                    IsBusy = true;
                    LoadingMessage = "Gravando...";
                    await Task.Delay(App.DelayIsBusy);
                    // Vehicle photos, identification, operator and dates are copied from the entry
                    // and the app onto the caixa before the insert.
                    _caixa.FOTO_1 = _entrada.FOTO_1;
                    _caixa.FOTO_2 = _entrada.FOTO_2;
                    _caixa.FOTO_3 = _entrada.FOTO_3;
                    _caixa.FOTO_4 = _entrada.FOTO_4;
                    _caixa.IDENTIFICADOR = this._entrada.IDENTIFICADOR;
                    _caixa.NUMERO_LOJA = this._entrada.NUMERO_LOJA;
                    _caixa.OPERADOR = App.COD_OPERADOR;
                    _caixa.NOME_OPERADOR = App.NOME_OPERADOR;
                    _caixa.SEQUENCIAL = this._entrada.SEQUENCIAL_ENTRADA;
                    // The movement date is the moment of finalizing, not the entry date.
                    _caixa.DATA_MOVIMENTO = DateTime.Now;
                    _caixa.DATA_ENTRADA = this._entrada.DATA_ENTRADA;
                    _caixa.DATA_HORA_VALIDADO = this._entrada.DATA_HORA_VALIDADO;
                    // A convenio payment overrides the courtesy type when both are present,
                    // because it is assigned second.
                    if (CORTESIA > 0) { _entrada.ENTROU_COMO = (int)MotivosEntrada.CORTESIA; }
                    if (CONVENIO > 0 && COD_CONVENIO.Length > 0)
                    { _entrada.ENTROU_COMO = (int)MotivosEntrada.CONVENIO; }
                    // TIPO_OPERACAO takes the entry type after the courtesy and convenio
                    // overrides.
                    _caixa.TIPO_OPERACAO = this._entrada.ENTROU_COMO;
                    _caixa.SERVICOS = this._entrada.TOTAL_SERVICO;
                    _caixa.ESTADIA = this._entrada.TOTAL_ESTADIA;
                    _caixa.TOTAL_TEMPO_UTILIZADO = this._entrada.TOTAL_TEMPO_UTILIZADO;
                    _caixa.TOTAL_PERIODO_UTILIZADO = this._entrada.TOTAL_PERIODO_UTILIZADO;
                    _caixa.PLACA = this._entrada.PLACA;
                    _caixa.MODELO_CARRO = this._entrada.MODELO_CARRO;
                    _caixa.FABRICANTE_CARRO = this._entrada.FABRICANTE_CARRO;
                    _caixa.COR_CARRO = this._entrada.COR_CARRO;
                    _caixa.COD_EVENTO = this._entrada.COD_EVENTO;
                    _caixa.NOME_EVENTO = this._entrada.NOME_EVENTO;
                    _caixa.EVENTO = this._entrada.VALOR_EVENTO;
                    _caixa.COD_SALA = _entrada.COD_SALA;
                    _caixa.NOME_SALA = _entrada.NOME_SALA;
                    // TABELA_COBRADA takes the entry's COBRA_QUE_TABELA.
                    _caixa.TABELA_COBRADA = this._entrada.COBRA_QUE_TABELA;
                    _caixa.NOME_TABELA = _entrada.NOME_TABELA;
                    // The promotional discount is stored here as a positive number, while the
                    // constructor stored it as a negative one.
                    _caixa.DESCONTO_PROMO = _entrada.TOTAL_DESC_PROMOCAO;
                    _caixa.QTE_SELO = 0;

                    _caixa.USOU_OPENALPR = _entrada.USOU_OPENALPR;
                    _caixa.RZ = 0;
                    // Id is cleared so the insert creates a new caixa row. The returned row then
                    // replaces _caixa, so receipts and the invoice use the stored values.
                    _caixa.Id = null;
                    //Insert Caixa
                    TAB_CAIXA cai = await _caixaRepository.InsertCaixa(_caixa).ConfigureAwait(true);
                    _caixa = cai;
                    // One occurrence is logged for the operation type, then one each for services,
                    // validation, promotional discount, discount and surcharge when present.
                    await Utils.GravaOcorrencia.Grava_Ocorrencia(_caixa.TIPO_OPERACAO, 0).ConfigureAwait(true);
                    if (_entrada.TOTAL_SERVICO > 0)
                    {
                        await Utils.GravaOcorrencia.Grava_Ocorrencia((Int32)Ocorrencias.SERVICO, 0).ConfigureAwait(true);
                    }
                    if (_entrada.VALIDADO == 1)
                    {
                        await Utils.GravaOcorrencia.Grava_Ocorrencia((Int32)Ocorrencias.RECEBE_COM_VALIDACAO, 0).ConfigureAwait(true);
                    }
                    // These three tests read the row returned by InsertCaixa, which _caixa now
                    // holds.
                    if (_caixa.DESCONTO_PROMO > 0)
                    {
                        await Utils.GravaOcorrencia.Grava_Ocorrencia((Int32)Ocorrencias.RECEBE_COM_DESCONTO_PROMO, 0).ConfigureAwait(true);
                    }
                    if (_caixa.DESCONTO > 0)
                    {
                        await Utils.GravaOcorrencia.Grava_Ocorrencia((Int32)Ocorrencias.RECEBE_COM_DESCONTO, 0).ConfigureAwait(true);
                    }
                    if (_caixa.ACRESCIMO > 0)
                    {
                        await Utils.GravaOcorrencia.Grava_Ocorrencia((Int32)Ocorrencias.RECEBE_COM_ACRESCIMO, 0).ConfigureAwait(true);
                    }

                    //Delete Entrada
                    _entradaRepository = new EntradaRepository();
                    // The open entry is deleted right after the cash entry is written. The debt
                    // records below still use its Id and fields from the in-memory copy.
                    await _entradaRepository.DeleteEntrada(_entrada).ConfigureAwait(true);
                    // A convenio debt is written only when a value was kept in
                    // CONVENIO_GUARDA_DEBITO. It is keyed to the selected convenio's CPF_CNPJ.
                    if (_entrada.CONVENIO_GUARDA_DEBITO > 0)
                    {
                        TAB_CONVENIO_DEBITOS  DEB_CONV = new TAB_CONVENIO_DEBITOS();
                        // The debt is keyed by the convenio's CPF_CNPJ and carries its name. The
                        // store's own identity comes from App.AUTORIZADO.
                        DEB_CONV.CPF_CNPJ_CODIGO_CONV = this.SelectedConvenio.CPF_CNPJ;
                        DEB_CONV.DATA_HORA = DateTime.Now;
                        // FOI_PAGO is 0 on every debt written in this method.
                        DEB_CONV.FOI_PAGO = 0;
                        DEB_CONV.ID_TAB_ENTRADA = _entrada.Id;
                        DEB_CONV.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                        DEB_CONV.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                        DEB_CONV.PLACA = _entrada.PLACA;
                        DEB_CONV.SEQUENCIAL = _entrada.SEQUENCIAL_ENTRADA;
                        DEB_CONV.VALOR_DEBITO = _entrada.CONVENIO_GUARDA_DEBITO;
                        DEB_CONV.NOME = this.SelectedConvenio.NOME;
                        DEB_CONV = await _convenioRepository.InsertConvenioDebito(DEB_CONV).ConfigureAwait(true);
                    }
                    // Gravar Debitos Mensalistas

                    if (_entrada.CPF_CNPJ_MENSALISTA != null)
                    {
                        // Monthly-customer debts are written only for an entry tied to a non-empty
                        // CPF_CNPJ_MENSALISTA with a stay or service value. One row is written per
                        // stored service, plus one row for the stay.
                        if (_entrada.TOTAL_ESTADIA > 0 || _entrada.TOTAL_SERVICO > 0)
                            {
                            if (_entrada.CPF_CNPJ_MENSALISTA.Length > 0)
                            {
                                TAB_MENSALISTAS_DEBITOS DEB_MENS = new TAB_MENSALISTAS_DEBITOS();
                                IMensalistaRepository DB_INCLUIR_DEBITO = new MensalistaRepository();

                                List<TAB_ENTRADA_SERVICOS> servicosentradaList = new List<TAB_ENTRADA_SERVICOS>();

                                IEntradaServicoRepository _entradaServicoRepository = new EntradaServicoRepository();
                                // Services are read back from storage by the entry Id, not taken
                                // from the _servicos list passed to the constructor.
                                servicosentradaList = await _entradaServicoRepository.GetEntradaServico(_entrada.Id).ConfigureAwait(true);

                                //Grava débitos dos serviços da entrada em TAB_MENSALISTAS_DEBITOS
                                if (servicosentradaList.Count > 0)
                                {
                                    // The same DEB_MENS object is reused for every row, and it
                                    // takes the result of each insert. Each field is reassigned
                                    // before every insert so no value carries over.
                                    foreach (TAB_ENTRADA_SERVICOS itens in servicosentradaList)
                                    {
                                        DEB_MENS.COD_SERVICO = itens.CODIGO_SERVICO;
                                        DEB_MENS.CPF_CNPJ_MENSALISTA = _entrada.CPF_CNPJ_MENSALISTA;
                                        DEB_MENS.DATA_QDO_FOI = DateTime.Now;
                                        DEB_MENS.DESCRICAO_SERVICO = itens.DESCRICAO_SERVICO;
                                        DEB_MENS.FOI_PAGO = 0;
                                        DEB_MENS.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        DEB_MENS.ID_TAB_ENTRADA = _entrada.Id;
                                        DEB_MENS.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        DEB_MENS.PERIODOS = 0;
                                        DEB_MENS.PLACA = _entrada.PLACA;
                                        DEB_MENS.SEQUENCIAL = _entrada.SEQUENCIAL_ENTRADA;
                                        DEB_MENS.TEMPO_EXCEDIDO = 0;
                                        DEB_MENS.VALOR_ESTADIA = 0;
                                        DEB_MENS.VALOR_SERVICO = itens.VALOR_SERVICO;
                                        DEB_MENS.Id = null;
                                        DEB_MENS = await DB_INCLUIR_DEBITO.InsertMensalistaDebito(DEB_MENS).ConfigureAwait(true);
                                    }
                                }
                                // The stay row has COD_SERVICO 0, an empty description, and the
                                // entry's time and periods. It is written after the service rows.
                                if (_entrada.TOTAL_ESTADIA > 0)
                                {
                                    DEB_MENS.COD_SERVICO = 0;
                                    DEB_MENS.CPF_CNPJ_MENSALISTA = _entrada.CPF_CNPJ_MENSALISTA;
                                    DEB_MENS.DATA_QDO_FOI = DateTime.Now;
                                    DEB_MENS.DESCRICAO_SERVICO = "";
                                    DEB_MENS.FOI_PAGO = 0;
                                    DEB_MENS.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    DEB_MENS.ID_TAB_ENTRADA = _entrada.Id;
                                    DEB_MENS.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    DEB_MENS.PERIODOS = 0;
                                    DEB_MENS.PLACA = _entrada.PLACA;
                                    DEB_MENS.SEQUENCIAL = _entrada.SEQUENCIAL_ENTRADA;
                                    DEB_MENS.VALOR_SERVICO = 0;
                                    DEB_MENS.VALOR_ESTADIA = this._entrada.TOTAL_ESTADIA;
                                    DEB_MENS.TEMPO_EXCEDIDO = this._entrada.TOTAL_TEMPO_UTILIZADO;
                                    DEB_MENS.PERIODOS = this._entrada.TOTAL_PERIODO_UTILIZADO;
                                    DEB_MENS.Id = null;
                                    DEB_MENS = await DB_INCLUIR_DEBITO.InsertMensalistaDebito(DEB_MENS).ConfigureAwait(true);
                                }
                            }
                        }
                    }

                    // A null or empty _servicos list writes no sold-service rows.
                    if (this._servicos != null && this._servicos.Count > 0)
                    {
                        LoadingMessage = "Gravando serviços...";
                        foreach (TAB_ENTRADA_SERVICOS item in _servicos)
                        {
                            // A single TAB_SERVICOS_VENDIDOS is reused. Its Id is cleared after
                            // each insert so the next pass inserts a new row.
                            _servicoVendido.ID_TAB_ENTRADA = item.Id;
                            _servicoVendido.SEQUENCIAL = item.SEQ_ENTRADA;
                            _servicoVendido.CODIGO_SERVICO = item.CODIGO_SERVICO;
                            _servicoVendido.DESCRICAO_SERVICO = item.DESCRICAO_SERVICO;
                            _servicoVendido.VALOR_SERVICO = item.VALOR_SERVICO;
                            // TOTAL_SERVICO multiplies value by quantity, while QTE_SERVICO is
                            // stored as 1. For example, 2 × 15.00 stores a total of 30.00 with
                            // quantity 1.
                            _servicoVendido.TOTAL_SERVICO = item.VALOR_SERVICO * item.QTE_SERVICO;
                            _servicoVendido.DATA_SERVICO = DateTime.Now;
                            _servicoVendido.QTE_SERVICO = 1;
                            _servicoVendido.OPERADOR = App.COD_OPERADOR;
                            _servicoVendido.NOME_OPERADOR = App.NOME_OPERADOR;
                            _servicoVendido.RZ = 0;
                            TAB_SERVICOS_VENDIDOS ser = await _ServicoVendidoRepostory.InsertServicoVendido(_servicoVendido).ConfigureAwait(true);
                            _servicoVendido = ser;
                            _servicoVendido.Id = null;
                            
                        }
                    }

                    #region Imprimir Cupom
                     // A receipt is offered only when receipts are enabled and a printer is in
                     // use. The second copy is offered only after the first prompt was accepted.
                     if (App.PARAMETROS.EMITE_RECIBO == 1 && App.USA_IMPRESSORA)
                    {
                        // Declining the first receipt also skips the offer of a second.
                        if (await Application.Current.MainPage.DisplayAlert("Recibo", "Deseja imprimir o Recibo ?", "Sim", "Não").ConfigureAwait(true))
                        {
                            IsBusy = true;
                            LoadingMessage = "Imprimindo...";
                            await Task.Delay(App.DelayIsBusy);
                            // The monthly customer is looked up with the entry's
                            // CPF_CNPJ_MENSALISTA, and only for the first copy.
                            var Mensalista = await _carromensalistaRepository.GetMensalista(_entrada.CPF_CNPJ_MENSALISTA).ConfigureAwait(true);

                            ImprimeRecibo _PRT = new ImprimeRecibo();
                            // The first copy is printed from the stored caixa row together with
                            // the monthly customer, the selected convenio and the service list.
                            bool imprimiu = await _PRT.Imprime_Recibo_Caixa("", this._caixa, Mensalista, null, null, SelectedConvenio, null, this._servicos).ConfigureAwait(true);
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                            // A failed print shows a printer-setup hint. The second-copy offer
                            // still follows.
                            if (!imprimiu)
                            {
                                await Application.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora foi Programada (Programação -> Configurar Impressora) !!!!", "OK").ConfigureAwait(true);
                            }
                            #region Imprimir segundo Recibo
                            if (App.PARAMETROS.EMITE_2_RECIBOS == 1)
                            {
                                if (await Application.Current.MainPage.DisplayAlert("Recibo", "Deseja o segundo Recibo ?", "Sim", "Não").ConfigureAwait(true))
                                {
                                    IsBusy = true;
                                    LoadingMessage = "Imprimindo...";
                                    await Task.Delay(App.DelayIsBusy);
                                    // The second copy passes only the caixa row, with every
                                    // optional argument null.
                                    imprimiu = await _PRT.Imprime_Recibo_Caixa("", this._caixa, null, null, null, null, null, null).ConfigureAwait(true);
                                    IsBusy = false;
                                    LoadingMessage = string.Empty;
                                    await Task.Delay(30).ConfigureAwait(true);
                                }
                            }
                            #endregion

                        }
                    }
                    #endregion

                    #region Emissão RPS AND NFSES
                    #region [Pegar CPF/CNPJ Cliete/Mensalista/Você]
                    // The customer's CPF/CNPJ overrides the monthly customer's, because it is
                    // checked second.
                    string CPF_CNPJ = "";
                    if (_entrada.CPF_CNPJ_MENSALISTA != null)
                    {
                        if (_entrada.CPF_CNPJ_MENSALISTA.Length > 0)
                        {
                            CPF_CNPJ = _entrada.CPF_CNPJ_MENSALISTA;
                        }
                    }
                    if (_entrada.CPF_CNPJ_CLIENTE != null)
                    {
                        if (_entrada.CPF_CNPJ_CLIENTE.Length > 0)
                        {
                            CPF_CNPJ = _entrada.CPF_CNPJ_CLIENTE;
                        }
                    }
                    #endregion
                    // Becomes true only when the operator agrees to the first invoice question.
                    bool EMITENOTA = false;
                    bool Resposta = false;
                    if (CONVENIO == 0 || CORTESIA == 0)
                    {
                        // When both GERA_RPS and GERA_NFSE are on, the RPS wording is used for
                        // this question and the prompts below, while the busy message later says
                        // NFSe.
                        if (App.PARAMETROS.GERA_RPS == 1 || App.PARAMETROS.GERA_NFSE == 1)
                        {
                            if (App.PARAMETROS.GERA_RPS == 1)
                            {
                                Resposta = await Application.Current.MainPage.DisplayAlert("Emite RPS", "Deseja emitir RPS ?", "Sim", "Não").ConfigureAwait(true);
                            }
                            else
                            {
                                Resposta = await Application.Current.MainPage.DisplayAlert("Emite Nota", "Deseja emitir a Nota de Serviço ?", "Sim", "Não").ConfigureAwait(true);
                            }
                            if (Resposta)
                            {
                                EMITENOTA = true;
                            }
                        }
                    }
                    if (EMITENOTA)
                    {
                        // Starts true, so an entry that already has a CPF_CNPJ skips the prompts
                        // and goes straight to issuing.
                        bool PROSSEGUEEMISSAO = true;
                        // Without a document number, the operator is asked for one until a valid
                        // number is typed or the field is left empty. An empty answer then asks
                        // whether to issue without it.
                        if (string.IsNullOrEmpty(CPF_CNPJ))
                        {
                            Resposta = false;
                            // The prompt cannot be cancelled. The loop ends on an empty answer or
                            // on text that Valida.valida_CPF_CNPJ accepts. Invalid text shows an
                            // alert and asks again.
                            while (true)
                            {
                                if (App.PARAMETROS.GERA_RPS == 1)
                                {
                                    var PC_RPS = await UserDialogs.Instance.PromptAsync(new PromptConfig
                                    {
                                        Title = "Digite o CPF / CNPJ para RPS",
                                        Message = "",
                                        IsCancellable = false,
                                        InputType = InputType.Name,
                                        OnTextChanged = (args) =>
                                        {
                                            args.Value = args.Value.ToUpper();
                                        },
                                    }).ConfigureAwait(true);
                                    CPF_CNPJ = PC_RPS.Text;
                                }
                                else
                                {
                                    var PC_NFSE = await UserDialogs.Instance.PromptAsync(new PromptConfig
                                    {
                                        Title = "Digite o CPF / CNPJ para NFSe",
                                        Message = "",
                                        IsCancellable = false,
                                        InputType = InputType.Name,

                                        OnTextChanged = (args) =>
                                        {
                                            args.Value = args.Value.ToUpper();
                                        },
                                    }).ConfigureAwait(true);
                                    CPF_CNPJ = PC_NFSE.Text;
                                }
                                if (string.IsNullOrEmpty(CPF_CNPJ)) { break; }
                                if (Utils.Valida.valida_CPF_CNPJ(CPF_CNPJ)) { PROSSEGUEEMISSAO = true; break; }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert("Erro !!", "CPF / CNPJ INVÁLIDO !!!", "Ok").ConfigureAwait(true);
                                    continue;
                                }
                            }
                            // Only an empty answer reaches this question. Declining it sets
                            // PROSSEGUEEMISSAO to false, and no invoice is issued.
                            if (string.IsNullOrEmpty(CPF_CNPJ))
                            {
                                if (App.PARAMETROS.GERA_RPS == 1)
                                {
                                    Resposta = await Application.Current.MainPage.DisplayAlert("Aviso !!", "Deseja Emitir RPS sem informar CPF/CNPJ ?", "Sim", "Não").ConfigureAwait(true);
                                    if (Resposta) { PROSSEGUEEMISSAO = true; } else { PROSSEGUEEMISSAO = false; }
                                }
                                else
                                {
                                    Resposta = await Application.Current.MainPage.DisplayAlert("Aviso !!", "Deseja Emitir NFSe/RPS sem informar CPF/CNPJ ?", "Sim", "Não").ConfigureAwait(true);
                                    if (Resposta) { PROSSEGUEEMISSAO = true; } else { PROSSEGUEEMISSAO = false; }
                                }
                            }
                        }

                        if (PROSSEGUEEMISSAO)
                        {
                            IsBusy = true;
                            if (App.PARAMETROS.GERA_NFSE == 1)
                            { LoadingMessage = "Emitindo NFSe"; }
                            else { LoadingMessage = "Emitindo RPS"; }

                            await Task.Delay(App.DelayIsBusy);
                            Emite_RPS_NFSE em_rps = new Emite_RPS_NFSE();
                            // The invoice uses A_RECEBER from the stored caixa row.
                            await em_rps.Emite_Nota(CPF_CNPJ, this._caixa.A_RECEBER, "").ConfigureAwait(true);
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            await Task.Delay(30).ConfigureAwait(true);
                        }
                    }
                    #endregion
                    #region Histórico
                    // The car-history step runs whether or not a receipt or invoice was produced.
                    IsBusy = true;
                        LoadingMessage = "Histórico";
                        await Task.Delay(App.DelayIsBusy);
                        #region [Historico]
                        // A car is added to the customer list only when entry is by plate, brand
                        // and model are tracked, and the plate is not yet registered. A lookup
                        // result without IDENTIFICADOR is taken as not registered.
                        if (_entrada.PLACA != null)
                        {
                            if (App.PARAMETROS.ENTRADA_POR_PLACA == 1)
                            {
                                {
                                    if (App.PARAMETROS.CONTROLA_MARCA_MODELO == 1)
                                    {
                                        if (_entrada.PLACA.Length > 0)
                                        {
                                            ICarroClienteRepository _carroclienteRepository = new CarroClienteRepository();
                                            TAB_CARROS_CLIENTES carro_ = new TAB_CARROS_CLIENTES();
                                            var carro = await _carroclienteRepository.GetCarroCliente(_entrada.PLACA).ConfigureAwait(true);
                                            if (carro.IDENTIFICADOR == null)
                                            {
                                                carro_.NOME_MODELO = _entrada.MODELO_CARRO;
                                                carro_.NOME_FABRICANTE = _entrada.FABRICANTE_CARRO;
                                                carro_.COR = _entrada.COR_CARRO;
                                                carro_.PLACA = _entrada.PLACA;
                                                carro_.FOTO_1 = _entrada.FOTO_1;
                                                carro_.TAG_RF = "";
                                                // CPF_CNPJ is whatever the invoice step ended with:
                                                // the entry's number, one typed at its prompt, or
                                                // empty.
                                                carro_.CPF_CNPJ_CLIENTE = CPF_CNPJ;
                                                carro_.FOTO_1 = _entrada.FOTO_1;

                                                // Only the plate, vehicle details, first photo, an
                                                // empty TAG_RF and the document number are set on
                                                // the new car row.
                                                carro_ = await _carroclienteRepository.InsertCarroCliente(carro_).ConfigureAwait(true);
                                            }
                                            else
                                            { }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    #endregion
                    IsBusy = false;
                LoadingMessage = string.Empty;
                await Task.Delay(30).ConfigureAwait(true);
                    // Navigation home happens only on the complete path. An incomplete payment
                    // leaves the screen open.
                    BackToHome.VoltarNome(_navigation);
                }
                else
                {
                    // For example, original 50.00 with cash 30.00 and card 10.00 sums to 40.00, so
                    // nothing is written and the screen stays open.
                    await Application.Current.MainPage.DisplayAlert("Recebimento", "Valor INCOMPLETO", "OK").ConfigureAwait(true);
                }
            }
            catch
           { await Application.Current.MainPage.DisplayAlert("Erro !", "FinalizarRec", "OK").ConfigureAwait(true); }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
                await Task.Delay(30).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Backing field for the remaining total, kept outside _caixa.
        /// </summary>
        decimal _total_conta;
        /// <summary>
        /// The remaining amount shown to the operator. It is not a _caixa field, so the inserted
        /// row carries A_RECEBER, the loaded bill, instead.
        /// </summary>
        public decimal TOTAL_DA_CONTA
        {
            get { return _total_conta; }
            set
            {
                _total_conta = value;
                NotifyPropertyChanged("TOTAL_DA_CONTA");
            }
        }

        /// <summary>
        /// The public backing auto-property can be set without raising a notice. Only TEM_CARTAO
        /// notifies. TEM_CONVENIO, the permission ints and the DEU flags follow the same pattern.
        /// </summary>
        public bool _temCartao { get; set; }
        public bool TEM_CARTAO
        {
            get { return _temCartao; }
            set { _temCartao = value; NotifyPropertyChanged("TEM_CARTAO"); }
        }

        /// <summary>
        /// Replaced as a whole by the card load. The setter notifies, so bindings see the new list.
        /// </summary>
        public List<TAB_CARTOES> CartaoList
        {
            get { return _cartaoList; }
            set
            {
                _cartaoList = value;
                NotifyPropertyChanged("CartaoList");
            }
        }

        public TAB_CARTOES SelectedCartao
        {
            get
            {
                return _selectedCartao;
            }
            set
            {
                // Null is ignored, so the card code stays set even after the picker is cleared.
                if (value != null)
                {
                    _selectedCartao = value;
                    // The code and name go straight to _caixa, so the COD_CARTAO and NOME_CARTAO
                    // properties raise no notice of their own here.
                    _caixa.COD_CARTAO = _selectedCartao.COD_CARTAO;
                    _caixa.NOME_CARTAO = _selectedCartao.NOME_CARTAO;
                    NotifyPropertyChanged("SelectedCartao");
                }
            }
        }

        public bool _temConvenio { get; set; }
        public bool TEM_CONVENIO
        {
            get { return _temConvenio; }
            set { _temConvenio = value; NotifyPropertyChanged("TEM_CONVENIO"); }
        }
        public List<TAB_CONVENIO> ConvenioList
        {
            get { return _convenioList; }
            set
            {
                _convenioList = value;
                NotifyPropertyChanged("ConvenioList");
            }
        }

        /// <summary>
        /// Applies the chosen convenio to the current entry. Each branch sets CONVENIO, the debt
        /// kept in CONVENIO_GUARDA_DEBITO, and TOTAL_DA_CONTA, and the branches are checked in a
        /// fixed order: time, percentage, fixed value, pays all, exempt hours, selos. Several
        /// branches finalize the sale on their own when the bill reaches zero with no services.
        /// </summary>
        public async Task Recalcular_Convenio_Selecionado(TAB_CONVENIO SelectedConvenio)
        {
            try
            {
                // Used only for the purchase-amount check, and reset to zero once that check
                // passes.
                decimal ValorPago = 0;

                // Convenios apply only to entries made as ROTATIVO_AVULSO. Every other kind of
                // entry is refused before any recalculation.
                if (this._entrada.ENTROU_COMO != (int)MotivosEntrada.ROTATIVO_AVULSO)
                { await Application.Current.MainPage.DisplayAlert("Convênio", "Somente para Entrada de Avulso", "OK").ConfigureAwait(true); return; }
                // Busy state goes up only after the entry-type check, so this method does not
                // raise the overlay for a refused entry.
                IsBusy = true;
                LoadingMessage = "Convênio...";
                await Task.Delay(App.DelayIsBusy);

                Calculos Recalcular_Convenio = new Calculos();
                // The account is first recalculated with no discount, so every branch below starts
                // from the full stay value.
                _entrada = await Recalcular_Convenio.Calcula_Conta(this._entrada, 0).ConfigureAwait(true);

                   #region [Valida se tem valor passado]
                    // When the convenio requires a minimum purchase, the operator is asked for the
                    // purchase amount. Zero or unparsable input repeats the prompt.
                    if (SelectedConvenio.VALOR_COMPRA > 0)
                    {
                        do
                        { 
                        decimal.TryParse((await UserDialogs.Instance.PromptAsync(new PromptConfig
                        {
                            Title = "Digite o Valor da Compra (sem os centavos)",
                            Message = "",
                            IsCancellable = false,
                            InputType = InputType.Number,
                            }).ConfigureAwait(true)).Text, out ValorPago);
                        } while (ValorPago == 0);
                    // For example, with VALOR_COMPRA 100, a typed 120 passes and 80 is refused. A
                    // refusal clears the convenio code and name on the caixa but leaves
                    // SelectedConvenio and CONVENIO as they were.
                    if (ValorPago >= SelectedConvenio.VALOR_COMPRA)
                        { ValorPago = 0; }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Convênio", "VALOR INSUFICIENTE P/ ACEITAR O CONVENIO", "OK").ConfigureAwait(true);
                            this._caixa.COD_CONVENIO = "";
                            this._caixa.NOME_CONVENIO = "";
                            return;
                        }
                    }
                  #endregion
                     #region [Calcula Desconto Convenio]
                    #region [Desconta Tempo]
                    // Holds the convenio share computed by the time-based branches, and stays zero
                    // otherwise.
                    decimal VDESC_VALOR = 0;
                    // A SELO convenio also has DESCONTO_TEMPO (the time of one selo); it is
                    // handled by the SELO branch below, which asks the quantity.
                    if (SelectedConvenio.DESCONTO_TEMPO > 0 && !SelectedConvenio.NOME.Contains("SELO"))
                    {
                    #region [Calcula Desconto]
                    // VDESC_VALOR holds the full stay before the recalculation. After
                    // Calcula_Conta runs with the discount time, it becomes the amount the
                    // convenio covers.
                    VDESC_VALOR = this._entrada.TOTAL_ESTADIA;
                    // For example, a stay of 15.00 that recalculates to 5.00 with the discount
                    // time gives a convenio share of 10.00.
                    this._entrada = await Recalcular_Convenio.Calcula_Conta(this._entrada, SelectedConvenio.DESCONTO_TEMPO).ConfigureAwait(true);
                    #endregion

                    #region [Calcula Acha Diferença]
                    int Minutos = this._entrada.TOTAL_PERIODO_UTILIZADO;
                    decimal Valor = this._entrada.TOTAL_ESTADIA;
                    VDESC_VALOR = VDESC_VALOR - Valor;
                    #region [New Convenios]
                    CONVENIO = VDESC_VALOR;
                    // A reimbursing convenio stores its fixed CONVENIO_REEMBOLSO as the debt.
                    // Otherwise the debt is the share just computed.
                    if (SelectedConvenio.CONVENIO_FAZ_REEMBOLSO == 1)
                    {
                        this._entrada.CONVENIO_GUARDA_DEBITO = SelectedConvenio.CONVENIO_REEMBOLSO;
                    }
                    else
                    {
                        this._entrada.CONVENIO_GUARDA_DEBITO = VDESC_VALOR;
                    }
                    // Same reasoning as in the selo branch: the recalculated stay already carries
                    // the time discount, so CONVENIO is not taken off TOTAL_DA_CONTA.
                    TOTAL_DA_CONTA = this._entrada.TOTAL_ESTADIA + this._entrada.TOTAL_SERVICO;
                    // When nothing is left to pay and there are no services, the sale is finalized
                    // at once without waiting for the operator.
                    if (TOTAL_DA_CONTA == 0 && this._entrada.TOTAL_SERVICO == 0)
                    {
                        await ExecuteFinalizarCommandAsync().ConfigureAwait(true);
                    }
                    #endregion
                    #endregion
                    }
                    #endregion
                    #region [Desconta Percentual]
                    else if (SelectedConvenio.DESCONTO_PERC > 0)
                    {
                    // Percentage convenio applies only to the stay, never to services. For
                    // example, a stay of 40.00 at 25 gives CONVENIO = 10.00.
                    decimal Valor = this._entrada.TOTAL_ESTADIA * SelectedConvenio.DESCONTO_PERC / 100;
                    CONVENIO = Valor;
                    this._entrada.CONVENIO_GUARDA_DEBITO = Valor;
                    // When the convenio reimburses, the stored debt is its fixed
                    // CONVENIO_REEMBOLSO value instead of the discount actually given. The same
                    // override appears in every branch below.
                    if (SelectedConvenio.CONVENIO_FAZ_REEMBOLSO == 1)
                    {
                        this._entrada.CONVENIO_GUARDA_DEBITO = SelectedConvenio.CONVENIO_REEMBOLSO;
                    }
                    // For example, stay 40.00, services 6.00 and convenio 10.00 leave 36.00 to
                    // pay.
                    TOTAL_DA_CONTA = this._entrada.TOTAL_ESTADIA + this._entrada.TOTAL_SERVICO - CONVENIO;
                    if (TOTAL_DA_CONTA == 0 && this._entrada.TOTAL_SERVICO == 0)
                    {
                        await ExecuteFinalizarCommandAsync().ConfigureAwait(true);
                    }
                    }
                    #endregion
                    #region [Desconta Valor Fixo]
                    else if (SelectedConvenio.DESCONTO_VALOR > 0)
                    {
                        decimal Valor = SelectedConvenio.DESCONTO_VALOR;
                    
                        // A fixed-value convenio larger than or equal to the stay is capped at the
                        // stay, so CONVENIO never exceeds TOTAL_ESTADIA.
                        if (this._entrada.TOTAL_ESTADIA > SelectedConvenio.DESCONTO_VALOR)
                        {
                            // For example, stay 30.00 and a fixed value of 10.00 give CONVENIO
                            // 10.00 and a total of 20.00 plus services.
                            CONVENIO = Valor;
                            this._entrada.CONVENIO_GUARDA_DEBITO = Valor;
                            if (SelectedConvenio.CONVENIO_FAZ_REEMBOLSO == 1)
                            {
                                this._entrada.CONVENIO_GUARDA_DEBITO = SelectedConvenio.CONVENIO_REEMBOLSO;
                            }
                            TOTAL_DA_CONTA = this._entrada.TOTAL_ESTADIA + this._entrada.TOTAL_SERVICO - CONVENIO;
                            if (TOTAL_DA_CONTA == 0 && this._entrada.TOTAL_SERVICO == 0)
                            {
                                await ExecuteFinalizarCommandAsync().ConfigureAwait(true);
                            }
                        }
                        else
                        {
                            // Both sub-branches assign the same values. CONVENIO becomes the whole
                            // stay, so the total left is TOTAL_SERVICO, and finalizing starts on
                            // its own only when that is zero.
                            if (this._entrada.TOTAL_SERVICO == 0)
                            {
                                CONVENIO = this._entrada.TOTAL_ESTADIA;
                                this._entrada.CONVENIO_GUARDA_DEBITO = this._entrada.TOTAL_ESTADIA;
                                if (SelectedConvenio.CONVENIO_FAZ_REEMBOLSO == 1)
                                {
                                    this._entrada.CONVENIO_GUARDA_DEBITO = SelectedConvenio.CONVENIO_REEMBOLSO;
                                }
                                TOTAL_DA_CONTA = this._entrada.TOTAL_ESTADIA + this._entrada.TOTAL_SERVICO - CONVENIO;

                                if (TOTAL_DA_CONTA == 0 && this._entrada.TOTAL_SERVICO == 0)
                                {
                                    await ExecuteFinalizarCommandAsync().ConfigureAwait(true);
                                }
                            }
                            else
                            {
                                CONVENIO = this._entrada.TOTAL_ESTADIA;
                                this._entrada.CONVENIO_GUARDA_DEBITO = this._entrada.TOTAL_ESTADIA;
                                if (SelectedConvenio.CONVENIO_FAZ_REEMBOLSO == 1)
                                {
                                    this._entrada.CONVENIO_GUARDA_DEBITO = SelectedConvenio.CONVENIO_REEMBOLSO;
                                }
                                TOTAL_DA_CONTA = this._entrada.TOTAL_ESTADIA + this._entrada.TOTAL_SERVICO - CONVENIO;

                                if (TOTAL_DA_CONTA == 0 && this._entrada.TOTAL_SERVICO == 0)
                                {
                                    await ExecuteFinalizarCommandAsync().ConfigureAwait(true);
                                }
                            }
                        }
                    }
                    #endregion

                    #region [Paga Tudo]
                    else if (SelectedConvenio.CONVENIO_PAGA_TUDO == 1)
                {
                    // The convenio covers the stay only. Services are never included in CONVENIO
                    // here.
                    CONVENIO = this._entrada.TOTAL_ESTADIA;
                    {
                        this._entrada.CONVENIO_GUARDA_DEBITO = this._entrada.TOTAL_ESTADIA;
                        if (SelectedConvenio.CONVENIO_FAZ_REEMBOLSO == 1)
                        {
                            this._entrada.CONVENIO_GUARDA_DEBITO = SelectedConvenio.CONVENIO_REEMBOLSO;
                        }
                        CONVENIO = this._entrada.TOTAL_ESTADIA;
                    }
                    // Paga Tudo zeroes the current total. TOTAL_DA_CONTA_ORIGINAL stays, so the
                    // convenio alone passes the checks in ExecuteFinalizarCommandAsync and any
                    // services are still to be paid (the same in the two branches below).
                    TOTAL_DA_CONTA = 0;
                    if (TOTAL_DA_CONTA == 0 && this._entrada.TOTAL_SERVICO == 0)
                    {
                        await ExecuteFinalizarCommandAsync().ConfigureAwait(true);
                    }
                    }
                #endregion

                #region [Tempo Isento]
                else if (SelectedConvenio.HORA_INICIAL_ISENTA != 0 || SelectedConvenio.HORA_FINAL_ISENTA != 0)
                    {
                    // The isenção window is tested on the hour alone, and both the entry hour and
                    // the current hour must fall inside the window, inclusive at both ends. A
                    // window whose start hour is later than its end hour therefore never matches.
                    if (this._entrada.DATA_ENTRADA.Hour >= SelectedConvenio.HORA_INICIAL_ISENTA)
                    {
                        if (this._entrada.DATA_ENTRADA.Hour <= SelectedConvenio.HORA_FINAL_ISENTA)
                        {
                            if (DateTime.Now.Hour >= SelectedConvenio.HORA_INICIAL_ISENTA)
                            {
                                if (DateTime.Now.Hour <= SelectedConvenio.HORA_FINAL_ISENTA)
                                {
                                    this._entrada.CONVENIO_GUARDA_DEBITO = this._entrada.TOTAL_ESTADIA;
                                    if (SelectedConvenio.CONVENIO_FAZ_REEMBOLSO == 1)
                                    {
                                        this._entrada.CONVENIO_GUARDA_DEBITO = SelectedConvenio.CONVENIO_REEMBOLSO;
                                    }
                                    CONVENIO = this._entrada.TOTAL_ESTADIA;
                                    TOTAL_DA_CONTA = 0;
                                    if (TOTAL_DA_CONTA == 0 && this._entrada.TOTAL_SERVICO == 0)
                                    {
                                        await ExecuteFinalizarCommandAsync().ConfigureAwait(true);
                                    }
                                    // This return skips the out-of-window alert that follows,
                                    // which is reached only when one of the hour tests fails.
                                    return;
                                }
                            }
                        }
                    }
                    // Reached whenever the hour window is not met. It clears the convenio code and
                    // name on the caixa and leaves CONVENIO untouched.
                    await Application.Current.MainPage.DisplayAlert("Convênio", "ENTRADA / SAIDA FORA DO HORARIO CONTRATADO, CONVENIO NAO COBRE ESTE HORARIO", "OK").ConfigureAwait(true);
                     this._caixa.COD_CONVENIO = "";
                    this._caixa.NOME_CONVENIO = "";
                    return;
                }
                #endregion

                #region [SELOS]
                else if (_entrada.TOTAL_PERIODO_UTILIZADO > 0 && SelectedConvenio.NOME.Contains("SELO"))
                {
                    do
                    {
                        // The prompt cannot be cancelled, and it repeats until a non-zero integer
                        // is typed.
                        int.TryParse((await UserDialogs.Instance.PromptAsync(new PromptConfig
                        {
                            Title = "Digite a Qte de SELOS para Desconto",
                            Message = "1",
                            IsCancellable = false,
                            InputType = InputType.Number,
                            OnTextChanged = (args) =>
                            {
                                args.Value = args.Value.ToUpper();
                            },
                        }).ConfigureAwait(true)).Text, out QTE_SELO);
                    } while (QTE_SELO == 0);
                    // The count is kept on the caixa record alongside the convenio.
                    this._caixa.QTE_SELO = QTE_SELO;
                    // Selo branch. Each selo grants DESCONTO_TEMPO of discounted time, so the
                    // total grant is QTE_SELO * DESCONTO_TEMPO. For example, 3 selos at 30 each
                    // grant 90. If the time used is more than that, the stay is recalculated with
                    // the grant and CONVENIO takes the difference. Otherwise the whole stay is
                    // covered.
                    if (_entrada.TOTAL_TEMPO_UTILIZADO > QTE_SELO * SelectedConvenio.DESCONTO_TEMPO)
                    {
                        VDESC_VALOR = _entrada.TOTAL_ESTADIA;
                        // The stay total is captured before recalculating, because the convenio
                        // share is the old total minus the new one. For example, 20.00 before and
                        // 8.00 after gives CONVENIO = 12.00.
                        this._entrada = await Recalcular_Convenio.Calcula_Conta(_entrada, QTE_SELO * SelectedConvenio.DESCONTO_TEMPO).ConfigureAwait(true);
                        int Minutos = this._entrada.TOTAL_PERIODO_UTILIZADO;
                        decimal Valor = this._entrada.TOTAL_ESTADIA;
                        VDESC_VALOR = VDESC_VALOR - Valor;
                        CONVENIO = VDESC_VALOR;
                        this._entrada.CONVENIO_GUARDA_DEBITO = VDESC_VALOR;
                        if (SelectedConvenio.CONVENIO_FAZ_REEMBOLSO == 1)
                        {
                            this._entrada.CONVENIO_GUARDA_DEBITO = SelectedConvenio.CONVENIO_REEMBOLSO;
                        }
                        // CONVENIO is not subtracted here. The recalculated TOTAL_ESTADIA already
                        // excludes the discounted time, so subtracting again would count the
                        // discount twice.
                        TOTAL_DA_CONTA = this._entrada.TOTAL_ESTADIA + this._entrada.TOTAL_SERVICO;
                        if (TOTAL_DA_CONTA == 0 && this._entrada.TOTAL_SERVICO == 0)
                        {
                            await ExecuteFinalizarCommandAsync().ConfigureAwait(true);
                        }
                    }
                    else
                    {
                        this._entrada.CONVENIO_GUARDA_DEBITO = this._entrada.TOTAL_ESTADIA;
                        CONVENIO = this._entrada.TOTAL_ESTADIA;
                        if (SelectedConvenio.CONVENIO_FAZ_REEMBOLSO == 1)
                        {
                            this._entrada.CONVENIO_GUARDA_DEBITO = SelectedConvenio.CONVENIO_REEMBOLSO;
                        }
                        // TOTAL_ESTADIA is zeroed on the entry itself, so the later checks that
                        // compare TOTAL_SERVICO against zero see only the services still owed.
                        this._entrada.TOTAL_ESTADIA = 0;
                        TOTAL_DA_CONTA = 0;
                        if (TOTAL_DA_CONTA == 0 && this._entrada.TOTAL_SERVICO == 0)
                        {
                            await ExecuteFinalizarCommandAsync().ConfigureAwait(true);
                        }
                    }
                }
                #endregion
                #endregion

            }
            catch 
           { await Application.Current.MainPage.DisplayAlert("Erro !!", "REcalcularConvenioSelecionado", "OK").ConfigureAwait(true); }
            finally
            {
                // Every path ends here and clears the busy state, including the early returns and
                // an automatic finalize.
                IsBusy = false;
                LoadingMessage = string.Empty;
                await Task.Delay(30).ConfigureAwait(true);
            }
        }

        public TAB_CONVENIO SelectedConvenio
        {
            get
            {
                return _selectedConvenio;
            }
            // Null is ignored, so clearing the picker keeps the previous convenio and its codes in
            // the caixa.
            set
            {
                if (value != null)
                {
                    _selectedConvenio = value;
                    _caixa.COD_CONVENIO = _selectedConvenio.CPF_CNPJ;
                    _caixa.NOME_CONVENIO = _selectedConvenio.NOME;

                    // The reimbursement value is preloaded here. Recalcular_Convenio_Selecionado
                    // then overwrites it with the amount actually computed for the branch it
                    // takes.
                    _entrada.CONVENIO_GUARDA_DEBITO= _selectedConvenio.CONVENIO_REEMBOLSO;
                    // This call is not awaited, so the setter returns and raises the change notice
                    // while the recalculation and its prompts are still running.
                    Recalcular_Convenio_Selecionado(SelectedConvenio);
                    NotifyPropertyChanged("SelectedConvenio");
                }
            }
        }

        /// <summary>
        /// Permission value copied from App.PARAMETROS in the constructor.
        /// </summary>
        public int _da_desconto_acrescimo { get; set; }
        public int PERMITE_DAR_DESCONTO_ACRESCIMO
        {
            get { return _da_desconto_acrescimo; }
            set { _da_desconto_acrescimo = value; NotifyPropertyChanged("PERMITE_DAR_DESCONTO_ACRESCIMO"); }
        }
        public int _da_cortesia { get; set; }
        public int PERMITE_DAR_CORTESIA
        {
            get { return _da_cortesia; }
            set { _da_cortesia = value; NotifyPropertyChanged("PERMITE_DAR_CORTESIA"); }
        }
        /// <summary>
        /// Backing for TEM_CONECTCAR, which only the constructor sets.
        /// </summary>
        bool _tem_conectcar;
        public bool TEM_CONECTCAR
        {
            get { return _tem_conectcar; }
            set { _tem_conectcar = value; NotifyPropertyChanged("TEM_CONECTCAR"); }
        }
        /// <summary>
        /// Backing for TEM_SEMPARAR, which only the constructor sets, from both SemParar switches.
        /// </summary>
        bool _tem_semparar;
        public bool TEM_SEMPARAR
        {
            get { return _tem_semparar; }
            set { _tem_semparar = value; NotifyPropertyChanged("TEM_SEMPARAR"); }
        }
        /// <summary>
        /// Percentage read by CALCULADESCONTOCOMMAND. LIMPARCOMMAND and the courtesy paths zero it.
        /// </summary>
        decimal _tx_desconto;
        public decimal TAXA_DESCONTO
        {
            get { return _tx_desconto; }
            set { _tx_desconto = value; NotifyPropertyChanged("TAXA_DESCONTO"); }
        }

        /// <summary>
        /// Percentage read by CALCULAACRESCIMOCOMMAND. It is zeroed by the same resets as the
        /// discount rate.
        /// </summary>
        decimal _tx_acrescimo;
        public decimal TAXA_ACRESCIMO
        {
            get { return _tx_acrescimo; }
            set { _tx_acrescimo = value; NotifyPropertyChanged("TAXA_ACRESCIMO"); }
        }

        /// <summary>
        /// Changing any of the amount fields that call Vai_Totalizando recomputes the change.
        /// Surcharge, discount and the tag values do not trigger it.
        /// </summary>
        public decimal DINHEIRO
        {
            // Reads and writes _caixa.DINHEIRO. After the notice, the setter recomputes the
            // change.
            get
            {
                return _caixa.DINHEIRO;
            }
            set
            {
                _caixa.DINHEIRO = value;
                NotifyPropertyChanged("DINHEIRO");
                Vai_Totalizando();
            }
        }

        public decimal CHEQUE
        {
            get
            {
                return _caixa.CHEQUE;
            }
            set
            {
                _caixa.CHEQUE = value;
                NotifyPropertyChanged("CHEQUE");
                Vai_Totalizando();
            }
        }

        /// <summary>
        /// Zero means no card was picked. SelectedCartao writes the underlying _caixa field
        /// directly.
        /// </summary>
        public int COD_CARTAO
        {
            get
            {
                return _caixa.COD_CARTAO;
            }
            set
            {
                _caixa.COD_CARTAO = value;
                NotifyPropertyChanged("COD_CARTAO");
            }
        }

        public decimal CARTAO
        {
            get
            {
                return _caixa.CARTAO;
            }
            set
            {
                _caixa.CARTAO = value;
                NotifyPropertyChanged("CARTAO");
                Vai_Totalizando();
            }
        }

        public string NOME_CARTAO
        {
            get { return _caixa.NOME_CARTAO; }
            set
            {
                _caixa.NOME_CARTAO = value;
                NotifyPropertyChanged("NOME_CARTAO");
            }
        }

        /// <summary>
        /// Holds the selected convenio's CPF_CNPJ. The refusal paths in the recalculation set it to
        /// an empty string.
        /// </summary>
        public string COD_CONVENIO
        {
            get
            {
                return _caixa.COD_CONVENIO;
            }
            set
            {
                _caixa.COD_CONVENIO = value;
                NotifyPropertyChanged("COD_CONVENIO");
            }
        }

        public decimal CONVENIO
        {
            get
            {
                return _caixa.CONVENIO;
            }
            set
            {
                _caixa.CONVENIO = value;
                NotifyPropertyChanged("CONVENIO");
                Vai_Totalizando();
            }
        }

        public string NOME_CONVENIO
        {
            get { return _caixa.NOME_CONVENIO; }
            set
            {
                _caixa.NOME_CONVENIO = value;
                NotifyPropertyChanged("NOME_CONVENIO");
            }
        }

        /// <summary>
        /// Change owed. Vai_Totalizando, the REPETE commands and the resets write it, and it is
        /// stored on the caixa row.
        /// </summary>
        public decimal TROCO
        {
            get
            {
                return _caixa.TROCO;
            }
            set
            {
                _caixa.TROCO = value;
                NotifyPropertyChanged("TROCO");
            }
        }

        /// <summary>
        /// Set to the open total by REPETE_CORTESIA. ExecuteFinalizarCommandAsync caps it at the
        /// original total.
        /// </summary>
        public decimal CORTESIA
        {
            get
            {
                return _caixa.CORTESIA;
            }
            set
            {
                _caixa.CORTESIA = value;
                NotifyPropertyChanged("CORTESIA");
                Vai_Totalizando();
            }
        }

        /// <summary>
        /// Reads and writes _caixa.A_RECEBER, which is set from the loaded bill in
        /// ExecuteCarregaViewsCommandAsync.
        /// </summary>
        public decimal A_RECEBER
        {
            get
            {
                return _caixa.A_RECEBER;
            }
            set
            {
                _caixa.A_RECEBER = value;
                NotifyPropertyChanged("A_RECEBER");
            }
        }

        /// <summary>
        /// Changed only by the surcharge command and the resets.
        /// </summary>
        public decimal ACRESCIMO
        {
            get
            {
                return _caixa.ACRESCIMO;
            }
            set
            {
                _caixa.ACRESCIMO = value;
                NotifyPropertyChanged("ACRESCIMO");
            }
        }

        public decimal DESCONTO
        {
            get
            {
                return _caixa.DESCONTO;
            }
            set
            {
                _caixa.DESCONTO = value;
                NotifyPropertyChanged("DESCONTO");
            }
        }

        public bool _deuAcrescimo { get; set; }
        public bool DEU_ACRESCIMO
        {
            get { return _deuAcrescimo; }
            set { _deuAcrescimo = value; NotifyPropertyChanged("DEU_ACRESCIMO"); }
        }

        public bool _deuDesconto { get; set; }
        public bool DEU_DESCONTO
        {
            get { return _deuDesconto; }
            set { _deuDesconto = value; NotifyPropertyChanged("DEU_DESCONTO"); }
        }

        /// <summary>
        /// From here to COD_AUTORIZACAO_CONECTCAR_SEMPARAR, each property reads or writes the
        /// matching _caixa field and raises a notice under its own name.
        /// </summary>
        public int OPERADOR
        {
            get
            {
                return _caixa.OPERADOR;
            }
            set
            {
                _caixa.OPERADOR = value;
                NotifyPropertyChanged("OPERADOR");
            }
        }

        public int SEQUENCIAL
        {
            get
            {
                return _caixa.SEQUENCIAL;
            }
            set
            {
                _caixa.SEQUENCIAL = value;
                NotifyPropertyChanged("SEQUENCIAL");
            }
        }

        public DateTime DATA_MOVIMENTO
        {
            get
            {
                return _caixa.DATA_MOVIMENTO;
            }
            set
            {
                _caixa.DATA_MOVIMENTO = value;
                NotifyPropertyChanged("DATA_MOVIMENTO");
            }
        }

        public int TIPO_OPERACAO
        {
            get
            {
                return _caixa.TIPO_OPERACAO;
            }
            set
            {
                _caixa.TIPO_OPERACAO = value;
                NotifyPropertyChanged("TIPO_OPERACAO");
            }
        }

        public int TOTAL_TEMPO_UTILIZADO
        {
            get
            {
                return _caixa.TOTAL_TEMPO_UTILIZADO;
            }
            set
            {
                _caixa.TOTAL_TEMPO_UTILIZADO = value;
                NotifyPropertyChanged("TOTAL_TEMPO_UTILIZADO");
            }
        }

        public int TOTAL_PERIODO_UTILIZADO
        {
            get
            {
                return _caixa.TOTAL_PERIODO_UTILIZADO;
            }
            set
            {
                _caixa.TOTAL_PERIODO_UTILIZADO = value;
                NotifyPropertyChanged("TOTAL_PERIODO_UTILIZADO");
            }
        }

        public decimal EVENTO
        {
            get
            {
                return _caixa.EVENTO;
            }
            set
            {
                _caixa.EVENTO = value;
                NotifyPropertyChanged("EVENTO");
            }
        }

        public decimal SERVICOS
        {
            get
            {
                return _caixa.SERVICOS;
            }
            set
            {
                _caixa.SERVICOS = value;
                NotifyPropertyChanged("SERVICOS");
            }
        }

        public string PLACA
        {
            get
            {
                return _caixa.PLACA;
            }
            set
            {
                _caixa.PLACA = value;
                NotifyPropertyChanged("PLACA");
            }
        }

        public string MODELO_CARRO
        {
            get
            {
                return _caixa.MODELO_CARRO;
            }
            set
            {
                _caixa.MODELO_CARRO = value;
                NotifyPropertyChanged("MODELO_CARRO");
            }
        }

        public string FABRICANTE_CARRO
        {
            get
            {
                return _caixa.FABRICANTE_CARRO;
            }
            set
            {
                _caixa.FABRICANTE_CARRO = value;
                NotifyPropertyChanged("FABRICANTE_CARRO");
            }
        }

        public string COR_CARRO
        {
            get
            {
                return _caixa.COR_CARRO;
            }
            set
            {
                _caixa.COR_CARRO = value;
                NotifyPropertyChanged("COR_CARRO");
            }
        }

        public int COD_EVENTO
        {
            get
            {
                return _caixa.COD_EVENTO;
            }
            set
            {
                _caixa.COD_EVENTO = value;
                NotifyPropertyChanged("COD_EVENTO");
            }
        }

        public int RZ
        {
            get
            {
                return _caixa.RZ;
            }
            set
            {
                _caixa.RZ = value;
                NotifyPropertyChanged("RZ");
            }
        }

        public int TABELA_COBRADA
        {
            get
            {
                return _caixa.TABELA_COBRADA;
            }
            set
            {
                _caixa.TABELA_COBRADA = value;
                NotifyPropertyChanged("TABELA_COBRADA");
            }
        }

        /// <summary>
        /// Read through _caixa, so its sign depends on whether finalizing has begun.
        /// </summary>
        public decimal DESCONTO_PROMO
        {
            get
            {
                return _caixa.DESCONTO_PROMO;
            }
            set
            {
                _caixa.DESCONTO_PROMO = value;
                NotifyPropertyChanged("DESCONTO_PROMO");
            }
        }

        public decimal ESTADIA
        {
            get
            {
                return _caixa.ESTADIA;
            }
            set
            {
                _caixa.ESTADIA = value;
                NotifyPropertyChanged("ESTADIA");
            }
        }

        /// <summary>
        /// Written only after a SemParar confirmation returns code zero, and cleared by the resets.
        /// </summary>
        public decimal SEM_PARAR
        {
            get
            {
                return _caixa.SEM_PARAR;
            }
            set
            {
                _caixa.SEM_PARAR = value;
                NotifyPropertyChanged("SEM_PARAR");
            }
        }

        /// <summary>
        /// Written only after a ConectCar capture succeeds, and cleared by the resets.
        /// </summary>
        public decimal CONECT_CAR
        {
            get
            {
                return _caixa.CONECT_CAR;
            }
            set
            {
                _caixa.CONECT_CAR = value;
                NotifyPropertyChanged("CONECT_CAR");
            }
        }

        /// <summary>
        /// Shared by both tag services. ConectCar stores its authorization code here, and SemParar
        /// stores its confirmed transaction id on the underlying field.
        /// </summary>
        public string COD_AUTORIZACAO_CONECTCAR_SEMPARAR
        {
            get
            {
                return _caixa.COD_AUTORIZACAO_CONECTCAR_SEMPARAR;
            }
            set
            {
                _caixa.COD_AUTORIZACAO_CONECTCAR_SEMPARAR = value;
                NotifyPropertyChanged("COD_AUTORIZACAO_CONECTCAR_SEMPARAR");
            }
        }

        #region[Variaveis INotify]

        /// <summary>
        /// Text shown under the busy overlay. Operations set it along with IsBusy and clear it when
        /// they finish.
        /// </summary>
        public string LoadingMessage
        {
            get { return loadingMessage; }
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged("LoadingMessage");
            }
        }
        /// <summary>
        /// Raised around each long operation. VoltarInicio refuses to leave while it is set.
        /// </summary>
        public bool IsBusy
        {
            get { return isbusy; }
            set
            {
                isbusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }
        /// <summary>
        /// This flag is backed by the _desabbotaoLimpar field. It is raised once a SemParar payment
        /// has been accepted.
        /// </summary>
        public bool DEVEFINALIZARSEMPARAR
        {
            get { return _desabbotaoLimpar; }
            set
            {
                _desabbotaoLimpar = value;
                NotifyPropertyChanged("DEVEFINALIZARSEMPARAR");
            }
        }
        #endregion
        
        #region NotificaPropertyChanged
        /// <summary>
        /// Raised by NotifyPropertyChanged for every bound property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the property name when a setter calls this without an
        /// argument.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // With no subscribers, the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
