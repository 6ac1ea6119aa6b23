/*
 * Receives a subscriber's monthly fee, together with any outstanding debts, into the cash
 * register. CarregaViewsCommand first loads the cards and then the subscribers. Choosing a
 * subscriber loads that subscriber's debts and builds the amount due. The cash, cheque and card
 * amounts the user enters are stored straight into one TAB_CAIXA instance, and the finalize step
 * later inserts that same instance. Finalizing writes the cash record and a paid-fee record,
 * extends the subscriber's validity, removes the debts, logs the operation, optionally prints and
 * issues a service invoice, and then goes home. Every async step shares IsBusy and LoadingMessage,
 * and the navigation home checks IsBusy.
 */
using MvvmHelpers;
using quabeTro.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading.Tasks;
using quabeTro.Helpers;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Linq;
using quabeTro.Utils;
using quabeTro.Services;
using quabeTro.Services.Caixa;
using quabeTro.Services.Mensalista;

namespace quabeTro.ViewModels.PagRecDiversos
{
    public class RecMensalistaViewModel : INotifyPropertyChanged
    {
        public INavigation _navigation;
        public ICartaoRepository _cartaoRepository;
        public ICaixaRepository _caixaRepository;
        public IMensalistaRepository _mensalistaRepository;
        /// <summary>
        /// Single cash record behind DINHEIRO, CHEQUE, CARTAO, TROCO, COD_CARTAO, NOME_CARTAO and
        /// TOTAL_DA_CONTA (as A_RECEBER). What the screen shows is therefore exactly what
        /// ExecuteFinalizarCommand inserts.
        /// </summary>
        private TAB_CAIXA _caixa = new TAB_CAIXA();

        /// <summary>
        /// Unfiltered subscriber list kept for SearchUserText, so clearing the search can restore
        /// every entry.
        /// </summary>
        private List<TAB_MENSALISTAS> MENSALISTA_TEMP;
        /// <summary>
        /// Debts of the selected subscriber, filled by PegaDebitosMensalistaAsync and read when
        /// finalizing and when printing debts.
        /// </summary>
        private List<TAB_MENSALISTAS_DEBITOS> DEBITOS_MENSALISTA;

        private List<TAB_CARTOES> _cartaoList;
        private TAB_CARTOES _selectedCartao;
        private List<TAB_MENSALISTAS> _mensalistaList;
        private TAB_MENSALISTAS _selectedMensalistaItem;
        private string _searchText;

        public RecMensalistaViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _cartaoRepository = new CartaoRepository();
            _mensalistaRepository = new MensalistaRepository();
            // ConfigureAwait(true) keeps each continuation on the captured UI context, so the
            // property notifications and alerts raised afterwards run there.
            CarregaViewsCommand = new Command(async () => await ExecuteCarregaViewsCommandAsync().ConfigureAwait(true));
            FINALIZARCOMMAND = new Command(async () => await ExecuteFinalizarCommand().ConfigureAwait(true));
            PRINT_DEBITOS_COMMAND = new Command(async () => await ImprimirDebitosCommand().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
            _caixaRepository = new CaixaRepository();
        }

        private void VoltarInicio()
        {
            // Navigation home is ignored while a load, save or print is in progress.
            if (!IsBusy)
                BackToHome.VoltarNome(_navigation);
        }

        public async Task<bool> ImprimirDebitosCommand()
        {
            try
            {
                // Printing is offered only when debts were loaded, a subscriber is selected and
                // App.USA_IMPRESSORA is set; otherwise the method falls through and still returns
                // true.
                if (DEBITOS_MENSALISTA != null && DEBITOS_MENSALISTA.Count > 0)
                {
                    if (SelectedMensalistaItem != null)
                    {
                        // The busy state is cleared before the question is asked, and set again
                        // only after a yes.
                        IsBusy = false;
                        LoadingMessage = string.Empty;
                        if (App.USA_IMPRESSORA)
                        {
                            var answer = await Application.Current.MainPage.DisplayAlert("Débitos", "Deseja imprimir os Débitos ?", "Sim", "Não").ConfigureAwait(true);
                            if (answer)
                            {
                                IsBusy = true;
                                LoadingMessage = "Imprimindo...";
                                await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                                var iii = new ImprimeRecibo();
                                bool imprime_debitos = await iii.Imprime_Debitos_Mensalista(DEBITOS_MENSALISTA,SelectedMensalistaItem).ConfigureAwait(true);
                                IsBusy = false;
                                LoadingMessage = string.Empty;
                                if (!imprime_debitos)
                                {
                                    await Application.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora foi Programada (Programação -> Configurar Impressora) !!!!", "OK").ConfigureAwait(true);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "ImprimirDebMensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
            // The returned value is true on every path, including a print failure or a caught
            // exception; failures are reported only through the alerts.
            return true;
        }

        public async Task ExecuteCarregaViewsCommandAsync()
        {
            // The loads run one after the other, cards first. Each sets and clears IsBusy on its
            // own, so the busy state briefly drops between them.
            await ExecuteLoadCartaoCommandAsync().ConfigureAwait(true);
            await ExecuteLoadMensalistaCommandAsync().ConfigureAwait(true);
        }

        private async Task ExecuteLoadMensalistaCommandAsync()
        {
            try
            {
                LoadingMessage = "Carregando...";
                IsBusy = true;
                // The delay runs after the busy state and message are set, so they are in place
                // for that interval before the repository call starts.
                await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                var mmm = await _mensalistaRepository.GetAllMensalista().ConfigureAwait(true);
                MensalistaList = mmm;
                // MENSALISTA_TEMP takes the same list reference. This still works because
                // filtering builds new lists with ToList instead of changing this one.
                MENSALISTA_TEMP = MensalistaList;
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Carregarmensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        private async Task ExecuteLoadCartaoCommandAsync()
        {
            try
            {
                LoadingMessage = "Carregando Cartões...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                var ccc = await _cartaoRepository.GetAllCartao().ConfigureAwait(true);
                CartaoList = ccc;
                // TEM_CARTAO is only ever set to true here and is never reset, so an empty card
                // list leaves it at its previous value.
                if (CartaoList.Count > 0) TEM_CARTAO = true;
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "CarregarCartao", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        public ICommand BACKTOHOME { private set; get; }
        public ICommand FINALIZARCOMMAND { set; get; }
        public ICommand PRINT_DEBITOS_COMMAND { set; get; }
        public ICommand CarregaViewsCommand { set; get; }

        public ICommand LIMPARCOMMAND
        {
            get
            {
                // A new Command is built on each read. It resets the entered amounts, the card and
                // the amount due, but leaves the selected subscriber, DEBITOS_MENSALISTA, TROCO
                // and SelectedCartao as they are.
                return new Command(() =>
                {
                    DINHEIRO = Decimal.Zero;
                    CHEQUE = Decimal.Zero;
                    CARTAO = Decimal.Zero;
                    COD_CARTAO = 0;
                    NOME_CARTAO = "";
                    TOTAL_DA_CONTA = Decimal.Zero;
                    MENSALISTA_SELECIONADO = false;
                });
            }
        }

        public async Task ExecuteFinalizarCommand()
        {
            try
            {
                // An amount entered as card requires a chosen card, which SelectedCartao writes
                // into COD_CARTAO. On this early return VoltarInicio is not reached, so the screen
                // stays open.
                if (CARTAO > Decimal.Zero && COD_CARTAO == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Selecionar", "Selecionar QUAL CARTÃO", "OK").ConfigureAwait(true);
                    return;
                }

                // Payment is accepted only when cash, cheque and card together cover the amount
                // due; overpaying is allowed and is the case where change applies. These read
                // _caixa directly, which is the same store the DINHEIRO, CHEQUE and CARTAO
                // properties use. The amount due is the fee plus the debts, not TOTAL_DA_CONTA,
                // which the REPETE commands lower to show what is left to receive.
                var totalDevido = (SelectedMensalistaItem?.VALOR_MENSALIDADE ?? 0) + (DEBITOS_MENSALISTA?.Sum(d => d.VALOR_ESTADIA + d.VALOR_SERVICO) ?? 0);
                if (SelectedMensalistaItem != null && (_caixa.DINHEIRO + _caixa.CHEQUE + _caixa.CARTAO) >= totalDevido)
                {
                    IsBusy = true;
                    LoadingMessage = "Armazenando...";
                    await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                    _caixa.OPERADOR = App.COD_OPERADOR;
                    _caixa.NOME_OPERADOR = App.NOME_OPERADOR;
                    // The sequence number is fetched before the insert, so both the stored record
                    // and the printed receipt carry it.
                    _caixa.SEQUENCIAL = await Pega_Sequencial.Pega_SEQUENCIAL_RELATORIOS(true).ConfigureAwait(true);
                    _caixa.DATA_MOVIMENTO = System.DateTime.Now;
                    _caixa.DATA_ENTRADA = System.DateTime.Now;
                    _caixa.DATA_HORA_VALIDADO = System.DateTime.Now;
                    _caixa.TIPO_OPERACAO = (int)App.TIPO_OPERACAO.RECEBIMENTO_MENSALISTA;
                    // The Id is cleared so that InsertCaixa treats _caixa as a new record.
                    _caixa.Id = null;

                    var ret = await _caixaRepository.InsertCaixa(_caixa).ConfigureAwait(true);

                    var mp = new MensalistaRepository();
                    var mp_ret = new TAB_MENSALIDADE_PAGA();
                    mp_ret.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                    mp_ret.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                    mp_ret.NOME = SelectedMensalistaItem.NOME;
                    mp_ret.CPF_CNPJ_MENSALISTA = SelectedMensalistaItem.CPF_CNPJ;
                    mp_ret.DATA_VALIDO_ATE = SelectedMensalistaItem.DATA_VALIDO_ATE.AddMonths(1);
                    mp_ret.OPERADOR = App.COD_OPERADOR;
                    mp_ret.NOME_OPERADOR = App.NOME_OPERADOR;
                    mp_ret.DATA_PAGAMENTO = System.DateTime.Now;
                    // VALOR_PAGO is what was tendered, capped at the amount due, so change is not
                    // counted.
                    mp_ret.VALOR_PAGO = Math.Min(_caixa.DINHEIRO + _caixa.CHEQUE + _caixa.CARTAO, totalDevido);
                    // The paid-fee record is written whatever ret holds; only the validity
                    // extension and the removal of debts depend on the cash insert returning a
                    // record.
                    mp_ret = await mp.InsertMensalidadePaga(mp_ret).ConfigureAwait(true);

                    if (ret != null)
                    {
                        SelectedMensalistaItem.DATA_VALIDO_ATE = SelectedMensalistaItem.DATA_VALIDO_ATE.AddMonths(1);
                        var update = await _mensalistaRepository.UpdateMensalista(SelectedMensalistaItem).ConfigureAwait(true);
                        // Debts are removed only when the update reports OBS equal to "OK". They
                        // are removed by the subscriber's CPF_CNPJ, so a failed update leaves them
                        // in place for the next receipt.
                        if (update.OBS == "OK")
                        {
                            LoadingMessage = "Apagando débitos...";
                            await Task.Delay(50).ConfigureAwait(true);
                            await _mensalistaRepository.DeleteMensalistaDebito(SelectedMensalistaItem.CPF_CNPJ).ConfigureAwait(true);
                        }
                    }

                    // This passes TOTAL_DA_CONTA, the amount currently shown as due, which any
                    // REPETE taps may have lowered, rather than the totalDevido computed above.
                    await GravaOcorrencia.Grava_Ocorrencia((int)App.TIPO_OPERACAO.RECEBIMENTO_MENSALISTA, TOTAL_DA_CONTA).ConfigureAwait(true);
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                    if (App.USA_IMPRESSORA)
                    {
                        var answer = await Application.Current.MainPage.DisplayAlert("Recibo", "Deseja imprimir o Recibo ?", "Sim", "Não").ConfigureAwait(true);
                        if (answer)
                        {
                            IsBusy = true;
                            LoadingMessage = "Imprimindo...";
                            await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                            var iii = new ImprimeRecibo();
                            // The receipt is built from the stored _caixa and the debts loaded for
                            // this subscriber; the remaining arguments are passed as null for this
                            // receipt type.
                            bool imprime = await iii.Imprime_Recibo_Caixa("Mensalista", _caixa, SelectedMensalistaItem, DEBITOS_MENSALISTA, null, null, null, null).ConfigureAwait(true);

                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            if (!imprime)
                            {
                                await Application.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora foi Programada (Programação -> Configurar Impressora) !!!!", "OK").ConfigureAwait(true);
                            }
                        }
                    }

                    bool EMITENOTA = false; bool answer_nota = false;

                    // Lançar Nota de Serviço para os Pagamentos de Mensalidade
                    if ((App.PARAMETROS.GERA_RPS == 1) || (App.PARAMETROS.GERA_NFSE == 1))
                    {
                        // When GERA_RPS and GERA_NFSE are both 1, the question asks about RPS.
                        if (App.PARAMETROS.GERA_RPS == 1)
                        {
                            answer_nota = await Application.Current.MainPage.DisplayAlert("Emite RPS", "Deseja emitir RPS ?", "Sim", "Não").ConfigureAwait(true);
                        }
                        else
                        {
                            answer_nota = await Application.Current.MainPage.DisplayAlert("Emite Nota", "Deseja emitir a Nota de Serviço ?", "Sim", "Não").ConfigureAwait(true);
                        }
                        if (answer_nota) EMITENOTA = true;
                    }

                    if (EMITENOTA)
                    {
                        IsBusy = true;
                        // GERA_NFSE takes precedence here, so with both flags set the message
                        // reads NFSe even though the question asked about RPS.
                        if (App.PARAMETROS.GERA_NFSE == 1)
                        {
                            LoadingMessage = "Emitindo NFSe";
                        }
                        else
                        {
                            LoadingMessage = "Emitindo RPS";
                        }

                        await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                        var eee = new Emite_RPS_NFSE();
                        // The invoice value is TOTAL_DA_CONTA, the same amount sent to
                        // Grava_Ocorrencia.
                        await eee.Emite_Nota(SelectedMensalistaItem.CPF_CNPJ, TOTAL_DA_CONTA, "").ConfigureAwait(true);
                        IsBusy = false;
                        LoadingMessage = string.Empty;
                        await Task.Delay(30).ConfigureAwait(true);
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Recebimento", "Valor diferente ou não informado, corrigir", "OK").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "FinalizarRecMensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
                await Task.Delay(50).ConfigureAwait(true);
            }
            // Reached after a successful receipt, after the amount-mismatch message and after a
            // caught error; IsBusy is already false here, so the navigation goes ahead.
            VoltarInicio();
        }

        public ICommand REPETE_DINHEIRO
        {
            get
            {
                return new Command(() =>
                {
                    // On the first tap with no cash entered, cash is filled with the whole amount
                    // due.
                    if (DINHEIRO == Decimal.Zero)
                    {
                        DINHEIRO = TOTAL_DA_CONTA;
                    }
                    else
                    {
                        if (DINHEIRO > TOTAL_DA_CONTA)
                        {
                            // The change compares only the cash with the amount due; for example,
                            // 150 due with 200 cash gives 50 change. Cheque and card are not
                            // counted in this comparison.
                            TROCO = DINHEIRO - TOTAL_DA_CONTA;
                        }
                        else
                        {
                            // When the amounts do not exceed the total, the amount shown as due is
                            // reduced by what was entered and the entered values stay. For example,
                            // 150 due with 100 cash shows 50 due. Tapping again subtracts the same
                            // amounts a second time. Finalize still checks the fee and debts.
                            if ((DINHEIRO + CHEQUE + CARTAO) <= TOTAL_DA_CONTA)
                            {
                                TOTAL_DA_CONTA -= (DINHEIRO + CHEQUE + CARTAO);
                            }
                        }
                    }
                });
            }
        }

        public ICommand REPETE_CHEQUE
        {
            get
            {
                return new Command(() =>
                {
                    // Like REPETE_DINHEIRO but with no change branch: the first tap fills the
                    // cheque with the amount due, and later taps lower the amount due while the
                    // combined amounts do not exceed it.
                    if (CHEQUE == Decimal.Zero)
                    {
                        CHEQUE = TOTAL_DA_CONTA;
                    }
                    else
                    {
                        if ((DINHEIRO + CHEQUE + CARTAO) <= TOTAL_DA_CONTA)
                        {
                            TOTAL_DA_CONTA -= (DINHEIRO + CHEQUE + CARTAO);
                        }
                    }
                });
            }
        }

        public ICommand REPETE_CARTAO
        {
            get
            {
                return new Command(() =>
                {
                    // The first tap fills the card with the amount due. A card must still be
                    // chosen through SelectedCartao before finalizing.
                    if (CARTAO == Decimal.Zero)
                    {
                        CARTAO = TOTAL_DA_CONTA;
                    }
                    else
                    {
                        if ((DINHEIRO + CHEQUE + CARTAO) <= TOTAL_DA_CONTA)
                        {
                            TOTAL_DA_CONTA -= (DINHEIRO + CHEQUE + CARTAO);
                        }
                    }
                });
            }
        }
        public decimal DINHEIRO
        {
            get { return _caixa.DINHEIRO; }
            set
            {
                _caixa.DINHEIRO = value;
                NotifyPropertyChanged();
            }
        }
        public decimal CHEQUE
        {
            get { return _caixa.CHEQUE; }
            set
            {
                _caixa.CHEQUE = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Set only by REPETE_DINHEIRO when the cash exceeds the amount due.
        /// </summary>
        public decimal TROCO
        {
            get { return _caixa.TROCO; }
            set
            {
                _caixa.TROCO = value;
                NotifyPropertyChanged();
            }
        }
        private bool _tem_cartao { get; set; }
        public bool TEM_CARTAO
        {
            get { return _tem_cartao; }
            set
            {
                _tem_cartao = value;
                NotifyPropertyChanged();
            }
        }
        public decimal CARTAO
        {
            get { return _caixa.CARTAO; }
            set
            {
                _caixa.CARTAO = value;
                NotifyPropertyChanged();
            }
        }
        public int COD_CARTAO
        {
            get { return _caixa.COD_CARTAO; }
            set
            {
                _caixa.COD_CARTAO = value;
                NotifyPropertyChanged();
            }
        }
        public string NOME_CARTAO
        {
            get { return _caixa.NOME_CARTAO; }
            set
            {
                _caixa.NOME_CARTAO = value;
                NotifyPropertyChanged();
            }
        }
        public List<TAB_CARTOES> CartaoList
        {
            get
            {
                return _cartaoList;
            }
            set
            {
                _cartaoList = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// The card is written into _caixa directly, not through COD_CARTAO and NOME_CARTAO, so
        /// only a SelectedCartao change is raised for them. A null value is ignored, so a binding
        /// cannot clear the choice.
        /// </summary>
        public TAB_CARTOES SelectedCartao
        {
            get
            {
                return _selectedCartao;
            }
            set
            {
                if (value != null)
                {
                    _selectedCartao = value;
                    _caixa.COD_CARTAO = _selectedCartao.COD_CARTAO;
                    _caixa.NOME_CARTAO = _selectedCartao.NOME_CARTAO;
                    NotifyPropertyChanged();
                }
            }
        }

        private bool _temMensalistaSelecionado { get; set; }
        public bool MENSALISTA_SELECIONADO
        {
            get
            {
                return _temMensalistaSelecionado;
            }
            set
            {
                _temMensalistaSelecionado = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Stored in A_RECEBER, so the inserted cash record carries the amount due as last shown,
        /// after any reductions by the REPETE commands.
        /// </summary>
        public decimal TOTAL_DA_CONTA
        {
            get { return _caixa.A_RECEBER; }
            set
            {
                _caixa.A_RECEBER = value;
                NotifyPropertyChanged();
            }
        }

        public List<TAB_MENSALISTAS> MensalistaList
        {
            get
            {
                return _mensalistaList;
            }
            set
            {
                _mensalistaList = value;
                NotifyPropertyChanged();
            }
        }

        private bool _tem_debito { get; set; }
        public bool TEM_DEBITO
        {
            get { return _tem_debito; }
            set
            {
                _tem_debito = value;
                NotifyPropertyChanged();
            }
        }

        public async Task PegaDebitosMensalistaAsync(TAB_MENSALISTAS mens)
        {
            try
            {
                // The amount due starts at the fee. DEBITOS_MENSALISTA is cleared first, so if the
                // load fails, finalizing sees no debts instead of those of the previous
                // subscriber.
                MENSALISTA_SELECIONADO = true;
                TOTAL_DA_CONTA = mens.VALOR_MENSALIDADE;
                DEBITOS_MENSALISTA = null;
                LoadingMessage = "Verificando débitos...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                var deb = await _mensalistaRepository.GetAllMensalistaDebito(mens.CPF_CNPJ).ConfigureAwait(true);
                DEBITOS_MENSALISTA = deb;
                if (DEBITOS_MENSALISTA.Count > 0)
                {
                    TEM_DEBITO = true;
                    // Each debt adds its stay and its service value; for example, a fee of 100
                    // with debts of 20+5 and 10+0 gives 135.
                    foreach (TAB_MENSALISTAS_DEBITOS w in DEBITOS_MENSALISTA)
                    {
                        TOTAL_DA_CONTA += w.VALOR_ESTADIA;
                        TOTAL_DA_CONTA += w.VALOR_SERVICO;
                    }
                }
                else TEM_DEBITO = false;

                // A validity date of today or later only brings a warning; receiving the next
                // month is still allowed.
                if (mens.DATA_VALIDO_ATE >= System.DateTime.Now)
                {
                    await Application.Current.MainPage.DisplayAlert("Aviso !!", "Mensalidade do Mês foi PAGO, mas pode receber o próximo, se desejar.", "OK").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !!!", "PegaDebMensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        /// <summary>
        /// Choosing a subscriber starts the debt load without awaiting it, so the setter returns at
        /// once and TOTAL_DA_CONTA, TEM_DEBITO and DEBITOS_MENSALISTA update when the load ends. A
        /// null value is ignored.
        /// </summary>
        public TAB_MENSALISTAS SelectedMensalistaItem
        {
            get { return _selectedMensalistaItem; }

            set
            {
                if (value != null)
                {
                    _selectedMensalistaItem = value;
                    TEM_DEBITO = false;
                    NotifyPropertyChanged();
                    PegaDebitosMensalistaAsync(_selectedMensalistaItem);
                }
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                // The list is filtered before the notification for SearchText is raised.
                SearchUserText(_searchText);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Matching is case-insensitive on a trimmed substring of the name. An empty or all-space
        /// text restores the full list held in MENSALISTA_TEMP, which is kept unfiltered so each
        /// search starts from every subscriber. Before the subscriber list has loaded it does
        /// nothing.
        /// </summary>
        public void SearchUserText(string text)
        {
            if (MENSALISTA_TEMP == null) return;
            // The text must not be null, since ToLower is called on it directly. Names are lowered
            // too, so " Sil " matches "SILVA".
            string searchPhrase = text.ToLower().Trim();
            if (searchPhrase.Length > 0)
            {
                MensalistaList = MENSALISTA_TEMP.Where(x => x.NOME.ToLower().Contains(searchPhrase)).ToList();
            }
            else if (searchPhrase.Length == 0)
                MensalistaList = MENSALISTA_TEMP;
        }

        public string loadingMessage;
        public string LoadingMessage
        {
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged();
            }
            get
            {
                return loadingMessage;
            }
        }
        private bool isbusy;
        public bool IsBusy
        {
            set
            {
                isbusy = value;
                NotifyPropertyChanged();
            }
            get
            {
                return isbusy;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so each setter raises the
        /// change for itself only.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
