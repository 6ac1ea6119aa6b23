/*
 * A view model for the screen that receives payment of a TAB_CONVENIO entry's outstanding charges.
 * CarregaViewsCommand loads the card list and then the convenio list. Picking a convenio loads its
 * TAB_CONVENIO_DEBITOS and sums them into TOTAL_DA_CONTA. The operator enters cash, cheque and
 * card amounts, or fills them with the REPETE commands, and every amount is written into the one
 * shared TAB_CAIXA record. FINALIZARCOMMAND checks the amounts, stores the cash record and a paid
 * record, logs an occurrence, deletes the charges, offers a receipt and an RPS or NFSe, and
 * returns home. All operations share IsBusy and LoadingMessage for the busy indicator.
 */
namespace quabeTro.ViewModels.PagRecDiversos
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using quabeTro.Helpers;
    using quabeTro.Models;
    using quabeTro.Services;
    using quabeTro.Services.Caixa;
    using quabeTro.Services.Convenios;
    using quabeTro.Utils;
    using Xamarin.Forms;

    /// <summary>
    /// Most money and card properties have no field of their own. They read and write the fields of
    /// _caixa, so the values the operator types are the values that get stored.
    /// </summary>
    public class RecConvenioViewModel : INotifyPropertyChanged
    {
        public INavigation _navigation;
        public ICartaoRepository _cartaoRepository;
        public ICaixaRepository _caixaRepository;
        public IConvenioRepository _convenioRepository;
        /// <summary>
        /// The unfiltered convenio list that search filters from. After loading it is the same list
        /// instance as ConvenioList until a search replaces ConvenioList with a new list.
        /// </summary>
        private List<TAB_CONVENIO> CONVENIO_TEMP;

        /// <summary>
        /// The charges of the selected convenio. It is null before any selection and is set back to
        /// null at the start of each load.
        /// </summary>
        private List<TAB_CONVENIO_DEBITOS> DEBITOS_CONVENIO;
        /// <summary>
        /// The single cash record kept for the life of the view model. InsertCaixa receives this
        /// same instance on finalise.
        /// </summary>
        private TAB_CAIXA _caixa = new TAB_CAIXA();
        private List<TAB_CARTOES> _cartaoList;
        private TAB_CARTOES _selectedCartao;
        private List<TAB_CONVENIO> _convenioList;
        private TAB_CONVENIO _selectedConvenioItem;
        private string _searchText;

        public RecConvenioViewModel(INavigation navigation)
        {
            this._navigation = navigation;
            this._cartaoRepository = new CartaoRepository();
            this._convenioRepository = new ConvenioRepository();

            // Each command awaits its method with ConfigureAwait(true), so the work resumes on the
            // UI context, where the property setters raise PropertyChanged. Each method catches
            // its own exceptions and shows an alert.
            this.CarregaViewsCommand = new Command(async () => await this.ExecuteCarregaViewsCommandAsync().ConfigureAwait(true));
            this.FINALIZARCOMMAND = new Command(async () => await this.ExecuteFinalizarCommand().ConfigureAwait(true));
            this.PRINT_DEBITOS_COMMAND = new Command(async () => await this.ImprimirDebitosCommand().ConfigureAwait(true));
            this._caixaRepository = new CaixaRepository();
            this.BACKTOHOME = new Command(() => this.VoltarInicio());
        }

        public ICommand FINALIZARCOMMAND { get; set; }

        public ICommand BACKTOHOME { get; private set; }

        public ICommand PRINT_DEBITOS_COMMAND { get; set; }

        public ICommand CarregaViewsCommand { get; set; }

        private void VoltarInicio()
        {
            BackToHome.VoltarNome(this._navigation);
        }

        /// <summary>
        /// Prints only when charges are loaded, a convenio is selected, App.USA_IMPRESSORA is set
        /// and the user confirms. It returns true in every case, including a printer failure or an
        /// exception.
        /// </summary>
        public async Task<bool> ImprimirDebitosCommand()
        {
            try
            {
                if ((this.DEBITOS_CONVENIO != null) && (this.DEBITOS_CONVENIO.Count > 0) && (this.SelectedConvenioItem != null))
                {
                    // The busy state is cleared before the confirmation dialog so that the dialog
                    // is not shown under a leftover loading indicator.
                    this.IsBusy = false;
                    this.LoadingMessage = string.Empty;

                    if (App.USA_IMPRESSORA)
                    {
                        if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Débitos", "Deseja imprimir os Débitos ?", "Sim", "Não").ConfigureAwait(true))
                        {
                            this.IsBusy = true;
                            this.LoadingMessage = "Imprimindo...";
                            // This await hands control back to the UI loop for App.DelayIsBusy, so
                            // the indicator bound to IsBusy can be drawn before printing starts.
                            await Task.Delay(App.DelayIsBusy);
                            ImprimeRecibo id = new ImprimeRecibo();
                            var cc = await id.Imprime_Debitos_Convenio(this.DEBITOS_CONVENIO, this.SelectedConvenioItem).ConfigureAwait(true);

                            this.IsBusy = false;
                            this.LoadingMessage = string.Empty;

                            // A false result from the printer call only produces this alert.
                            // Nothing is retried.
                            if (cc == false)
                            {
                                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora foi Programada (Programação -> Configurar Impressora) !!!!", "OK").ConfigureAwait(true);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception ends in this fixed alert, and the finally block then clears the
                // busy state.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "ImprimairDebitosConv", "OK").ConfigureAwait(true);
            }
            finally
            {
                this.LoadingMessage = string.Empty;
                this.IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// The cards load first and the convenios second, one after the other, because both loaders
        /// write the same LoadingMessage and IsBusy. The indicator goes off briefly between the two
        /// loads.
        /// </summary>
        public async Task ExecuteCarregaViewsCommandAsync()
        {
            await this.ExecuteLoadCartaoCommandAsync().ConfigureAwait(true);
            await this.ExecuteLoadConvenioCommandAsync().ConfigureAwait(true);
        }

        private async Task ExecuteLoadConvenioCommandAsync()
        {
            try
            {
                this.LoadingMessage = "Carregando...";
                this.IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var itens = await this._convenioRepository.GetAllConvenio().ConfigureAwait(true);
                this.ConvenioList = itens;
                // Search rebuilds ConvenioList from this reference and never changes CONVENIO_TEMP
                // itself.
                this.CONVENIO_TEMP = this.ConvenioList;
            }
            catch
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "CarregarConvenios", "OK").ConfigureAwait(true);
            }
            finally
            {
                this.LoadingMessage = string.Empty;
                this.IsBusy = false;
            }
        }

        private async Task ExecuteLoadCartaoCommandAsync()
        {
            try
            {
                this.LoadingMessage = "Carregando Cartões...";
                this.IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var itens = await this._cartaoRepository.GetAllCartao().ConfigureAwait(true);
                this.CartaoList = itens;
                // A null result throws here, which leads to the CarregarCartao alert. TEM_CARTAO
                // is only ever set to true in this view model and is never set back to false.
                if (this.CartaoList.Count > 0)
                {
                    this.TEM_CARTAO = true;
                }
            }
            catch
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "CarregarCartao", "OK").ConfigureAwait(true);
            }
            finally
            {
                this.LoadingMessage = string.Empty;
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// The getter builds a new Command on every read. It clears the entered amounts, the card
        /// code and name, and CONVENIO_SELECIONADO. TOTAL_DA_CONTA, TROCO, SelectedCartao,
        /// SelectedConvenioItem and the loaded charges are left as they are.
        /// </summary>
        public ICommand LIMPARCOMMAND
        {
            get
            {
                return new Command(() =>
                {
                    this.DINHEIRO = 0;
                    this.CHEQUE = 0;
                    this.CARTAO = 0;
                    this.COD_CARTAO = 0;
                    this.NOME_CARTAO = string.Empty;
                    this.CONVENIO_SELECIONADO = false;
                });
            }
        }

        /// <summary>
        /// Pressing this button has three outcomes. Take a total of 150. With no cash entered,
        /// DINHEIRO becomes 150. With 200 in cash, TROCO becomes 50 and the total stays. With 50 in
        /// cash plus 30 by cheque, the 80 is at most 150, so the total drops to 70. When the sum
        /// exceeds the total but the cash does not, nothing changes.
        /// </summary>
        public ICommand REPETE_DINHEIRO
        {
            get
            {
                return new Command(() =>
                {
                    if (this.DINHEIRO == 0)
                    {
                        this.DINHEIRO = this.TOTAL_DA_CONTA;
                        return;
                    }

                    // TROCO is written only here, so it keeps its last value until the next time
                    // this case runs.
                    if (this.DINHEIRO > this.TOTAL_DA_CONTA)
                    {
                        this.TROCO = this.DINHEIRO - this.TOTAL_DA_CONTA;
                        return;
                    }

                    if ((this.DINHEIRO + this.CHEQUE + this.CARTAO) <= this.TOTAL_DA_CONTA)
                    {
                        // This changes TOTAL_DA_CONTA, which is the A_RECEBER stored with the cash
                        // record, so after this step the stored amount uses the reduced figure. The
                        // finalise check uses the charges themselves.
                        this.TOTAL_DA_CONTA -= (this.DINHEIRO + this.CHEQUE + this.CARTAO);
                    }
                });
            }
        }

        /// <summary>
        /// Works like REPETE_DINHEIRO but has no change case. With a total of 150 and a cheque of
        /// 200, the sum exceeds the total and nothing happens.
        /// </summary>
        public ICommand REPETE_CHEQUE
        {
            get
            {
                return new Command(() =>
                {
                    if (this.CHEQUE == 0)
                    {
                        this.CHEQUE = this.TOTAL_DA_CONTA;
                        return;
                    }

                    if ((this.DINHEIRO + this.CHEQUE + this.CARTAO) <= this.TOTAL_DA_CONTA)
                    {
                        this.TOTAL_DA_CONTA -= (this.DINHEIRO + this.CHEQUE + this.CARTAO);
                    }
                });
            }
        }

        /// <summary>
        /// Filling CARTAO does not choose a card. SelectedCartao must still set COD_CARTAO, or
        /// finalising stops at the card check.
        /// </summary>
        public ICommand REPETE_CARTAO
        {
            get
            {
                return new Command(() =>
                {
                    if (this.CARTAO == 0)
                    {
                        this.CARTAO = this.TOTAL_DA_CONTA;
                        return;
                    }

                    if ((this.DINHEIRO + this.CHEQUE + this.CARTAO) <= this.TOTAL_DA_CONTA)
                    {
                        this.TOTAL_DA_CONTA -= (this.DINHEIRO + this.CHEQUE + this.CARTAO);
                    }
                });
            }
        }

        /// <summary>
        /// The steps run in a fixed order: card check, amount check, cash record, paid record,
        /// occurrence, deleting charges, receipt, RPS or NFSe. None of this is transactional. If a
        /// later step throws, the earlier inserts stay, the FinalizarRecConvenio alert appears, and
        /// the screen still returns home.
        /// </summary>
        public async Task ExecuteFinalizarCommand()
        {
            try
            {
                // This return inside try runs the finally block but skips VoltarInicio. The screen
                // stays open so the operator can pick a card.
                if ((this.CARTAO > 0) && (this.COD_CARTAO == 0))
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Selecionar", "Selecionar QUAL CARTÃO", "OK").ConfigureAwait(true);
                    return;
                }

                // The check uses the amounts held on _caixa, which the DINHEIRO, CHEQUE and CARTAO
                // properties write through to, so what the operator typed is what is compared
                // against the total. If the sum falls short, nothing is stored and the method
                // still returns to the home screen. The sum is compared with the charges themselves,
                // since the REPETE commands lower TOTAL_DA_CONTA to show what is left to receive.
                var totalDebitos = this.DEBITOS_CONVENIO?.Sum(d => d.VALOR_DEBITO) ?? this.TOTAL_DA_CONTA;
                if (this.SelectedConvenioItem != null && (this._caixa.DINHEIRO + this._caixa.CHEQUE + this._caixa.CARTAO) >= totalDebitos)
                {
                    this.IsBusy = true;
                    this.LoadingMessage = "Armazenando...";
                    await Task.Delay(App.DelayIsBusy);
                    this._caixa.OPERADOR = App.COD_OPERADOR;
                    this._caixa.NOME_OPERADOR = App.NOME_OPERADOR;
                    // The sequential number is fetched just before the insert, so every stored
                    // cash record gets its own fetch.
                    this._caixa.SEQUENCIAL = await Pega_Sequencial.Pega_SEQUENCIAL_RELATORIOS(true).ConfigureAwait(true);
                    this._caixa.DATA_MOVIMENTO = DateTime.Now;
                    this._caixa.DATA_ENTRADA = DateTime.Now;
                    this._caixa.DATA_HORA_VALIDADO = DateTime.Now;
                    this._caixa.TIPO_OPERACAO = 35;
                    this._caixa.Id = null;

                    await this._caixaRepository.InsertCaixa(this._caixa).ConfigureAwait(true);

                    // The paid record goes through a new ConvenioRepository instance rather than
                    // _convenioRepository. It is called through the interface.
                    ConvenioRepository cc = new ConvenioRepository();
                    TAB_CONVENIO_PAGO gg = new TAB_CONVENIO_PAGO();
                    gg.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                    gg.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                    gg.NOME = this.SelectedConvenioItem.NOME;
                    gg.CPF_CNPJ_CONVENIO = this.SelectedConvenioItem.CPF_CNPJ;
                    gg.OPERADOR = App.COD_OPERADOR;
                    gg.NOME_OPERADOR = App.NOME_OPERADOR;
                    gg.DATA_PAGAMENTO = DateTime.Now;
                    // VALOR_PAGO is what was tendered, capped at the charges owed. With charges of 80
                    // and 100 in cash, 80 is recorded here.
                    gg.VALOR_PAGO = Math.Min(this._caixa.DINHEIRO + this._caixa.CHEQUE + this._caixa.CARTAO, totalDebitos);
                    // The returned record replaces gg but is not used afterwards.
                    gg = await ((IConvenioRepository)cc).InsertConvenioPago(gg).ConfigureAwait(true);

                    // The occurrence is logged with the current TOTAL_DA_CONTA, which the REPETE
                    // commands may have lowered below totalDebitos.
                    await GravaOcorrencia.Grava_Ocorrencia(30, this.TOTAL_DA_CONTA).ConfigureAwait(true);
                    this.LoadingMessage = "Apagando Débitos...";
                    await Task.Delay(50).ConfigureAwait(true);

                    // This deletes every stored charge for the convenio's CPF_CNPJ.
                    // DEBITOS_CONVENIO still holds them in memory, and the receipt below prints
                    // from that list.
                    await this._convenioRepository.DeleteAllConvenioDebito(this._selectedConvenioItem.CPF_CNPJ).ConfigureAwait(true);
                    this.IsBusy = false;
                    this.LoadingMessage = string.Empty;

                    if (App.USA_IMPRESSORA)
                    {
                        if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Recibo", "Deseja imprimir o Recibo ?", "Sim", "Não").ConfigureAwait(true))
                        {
                            this.IsBusy = true;
                            this.LoadingMessage = "Imprimindo...";
                            await Task.Delay(App.DelayIsBusy);
                            ImprimeRecibo id = new ImprimeRecibo();
                            // The receipt receives the stored _caixa, the selected convenio and
                            // the charges, which are still in memory after the deletion.
                            var cc2 = await id.Imprime_Recibo_Caixa("Convenio", this._caixa, null, null, null, this.SelectedConvenioItem, this.DEBITOS_CONVENIO, null).ConfigureAwait(true);

                            this.IsBusy = false;
                            this.LoadingMessage = string.Empty;

                            if (cc2 == false)
                            {
                                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora foi Programada (Programação -> Configurar Impressora) !!!!", "OK").ConfigureAwait(true);
                            }
                        }
                    }

                    var EMITENOTA = false;
                    var ABC = false;

                    // The question asked and the loading message follow different flags. With
                    // GERA_RPS and GERA_NFSE both set to 1, the user is asked about an RPS but
                    // sees "Emitindo NFSe".
                    if (App.PARAMETROS.GERA_RPS == 1 || App.PARAMETROS.GERA_NFSE == 1)
                    {
                        if (App.PARAMETROS.GERA_RPS == 1)
                        {
                            ABC = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Emite RPS", "Deseja emitir RPS ?", "Sim", "Não").ConfigureAwait(true);
                        }
                        else
                        {
                            ABC = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Emite Nota", "Deseja emitir a Nota de Serviço ?", "Sim", "Não").ConfigureAwait(true);
                        }

                        if (ABC)
                        {
                            EMITENOTA = true;
                        }
                    }

                    if (EMITENOTA)
                    {
                        this.IsBusy = true;

                        if (App.PARAMETROS.GERA_NFSE == 1)
                        {
                            this.LoadingMessage = "Emitindo NFSe";
                        }
                        else
                        {
                            this.LoadingMessage = "Emitindo RPS";
                        }

                        await Task.Delay(App.DelayIsBusy);
                        Emite_RPS_NFSE r = new Emite_RPS_NFSE();
                        // The note is issued for the convenio's CPF_CNPJ, using TOTAL_DA_CONTA as
                        // it stands at this point.
                        await r.Emite_Nota(this.SelectedConvenioItem.CPF_CNPJ, this.TOTAL_DA_CONTA, string.Empty).ConfigureAwait(true);

                        this.IsBusy = false;
                        this.LoadingMessage = string.Empty;

                        await Task.Delay(30).ConfigureAwait(true);
                    }

                    this.IsBusy = false;
                    this.LoadingMessage = string.Empty;

                    await Task.Delay(30).ConfigureAwait(true);
                }
            }
            catch
            {
                // Any exception from the storing, printing or note steps ends here. Execution then
                // goes on through finally to VoltarInicio.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro !", "FinalizarRecConvenio", "OK").ConfigureAwait(true);
            }
            finally
            {
                this.LoadingMessage = string.Empty;
                this.IsBusy = false;
                await Task.Delay(50).ConfigureAwait(true);
            }

            // This is reached after success, after a shortfall and after an exception. Only the
            // card check returns before it.
            this.VoltarInicio();
        }

        /// <summary>
        /// Reads and writes _caixa.DINHEIRO directly, and the setter raises PropertyChanged for
        /// DINHEIRO.
        /// </summary>
        public decimal DINHEIRO
        {
            get
            {
                return this._caixa.DINHEIRO;
            }

            set
            {
                this._caixa.DINHEIRO = value;
                this.NotifyPropertyChanged();
            }
        }

        public decimal CHEQUE
        {
            get
            {
                return this._caixa.CHEQUE;
            }

            set
            {
                this._caixa.CHEQUE = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A private auto-property used as the backing store for TEM_CARTAO.
        /// </summary>
        private bool _tem_cartao { get; set; } = false;

        public bool TEM_CARTAO
        {
            get
            {
                return this._tem_cartao;
            }

            set
            {
                this._tem_cartao = value;
                this.NotifyPropertyChanged();
            }
        }

        public decimal CARTAO
        {
            get
            {
                return this._caixa.CARTAO;
            }

            set
            {
                this._caixa.CARTAO = value;
                this.NotifyPropertyChanged();
            }
        }

        public int COD_CARTAO
        {
            get
            {
                return this._caixa.COD_CARTAO;
            }

            set
            {
                this._caixa.COD_CARTAO = value;
                this.NotifyPropertyChanged();
            }
        }

        public string NOME_CARTAO
        {
            get
            {
                return this._caixa.NOME_CARTAO;
            }

            set
            {
                this._caixa.NOME_CARTAO = value;
                this.NotifyPropertyChanged();
            }
        }

        public decimal TROCO
        {
            get
            {
                return this._caixa.TROCO;
            }

            set
            {
                this._caixa.TROCO = value;
                this.NotifyPropertyChanged();
            }
        }

        public List<TAB_CARTOES> CartaoList
        {
            get
            {
                return this._cartaoList;
            }

            set
            {
                this._cartaoList = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A null value is ignored, so clearing the picker keeps the last card. The setter writes
        /// COD_CARTAO and NOME_CARTAO straight into _caixa and raises a change only for
        /// SelectedCartao, not for COD_CARTAO or NOME_CARTAO.
        /// </summary>
        public TAB_CARTOES SelectedCartao
        {
            get
            {
                return this._selectedCartao;
            }

            set
            {
                if (value != null)
                {
                    this._selectedCartao = value;
                    this._caixa.COD_CARTAO = this._selectedCartao.COD_CARTAO;
                    this._caixa.NOME_CARTAO = this._selectedCartao.NOME_CARTAO;
                    this.NotifyPropertyChanged();
                }
            }
        }

        private bool _temConvenioSelecionado { get; set; } = false;

        public bool CONVENIO_SELECIONADO
        {
            get
            {
                return this._temConvenioSelecionado;
            }

            set
            {
                this._temConvenioSelecionado = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Backed by _caixa.A_RECEBER, so the loaded total, and any reduction made by a REPETE
        /// command, is what the cash record stores.
        /// </summary>
        public decimal TOTAL_DA_CONTA
        {
            get
            {
                return this._caixa.A_RECEBER;
            }

            set
            {
                this._caixa.A_RECEBER = value;
                this.NotifyPropertyChanged();
            }
        }

        public List<TAB_CONVENIO> ConvenioList
        {
            get
            {
                return this._convenioList;
            }

            set
            {
                this._convenioList = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Loads the charges for one convenio and sums them. Charges of 30.50 and 49.50 give a
        /// TOTAL_DA_CONTA of 80. A null CPF_CNPJ or a null result ends in the PegaDebitos alert. In
        /// that case DEBITOS_CONVENIO is null, while TOTAL_DA_CONTA and TEM_DEBITO keep their
        /// earlier values.
        /// </summary>
        public async Task PegaDebitosDoConvenioAsync(TAB_CONVENIO SelectedConvenioItem)
        {
            try
            {
                // Clearing the list first means that a failed load leaves no charges from the
                // previous convenio to be printed or summed on finalise.
                this.DEBITOS_CONVENIO = null;

                this.LoadingMessage = "Carregando...";
                this.IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var itens = await this._convenioRepository.GetAllConvenioDebitoCPFCNPJ(SelectedConvenioItem.CPF_CNPJ).ConfigureAwait(true);
                this.DEBITOS_CONVENIO = itens;
                // When no charges come back, TOTAL_DA_CONTA, TEM_DEBITO and CONVENIO_SELECIONADO
                // are cleared so nothing from the previous partner remains.
                if (this.DEBITOS_CONVENIO.Count > 0)
                {
                    this.TEM_DEBITO = true;
                    // The total is reset before summing. Each addition goes through the setter, so
                    // PropertyChanged is raised once per charge.
                    this.TOTAL_DA_CONTA = 0;

                    foreach (var item in this.DEBITOS_CONVENIO)
                    {
                        this.TOTAL_DA_CONTA += item.VALOR_DEBITO;
                    }

                    this.CONVENIO_SELECIONADO = true;
                }
                else
                {
                    this.TEM_DEBITO = false;
                    this.TOTAL_DA_CONTA = 0;
                    this.CONVENIO_SELECIONADO = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Sem Débitos", "Não existem débitos para este Convênio", "OK").ConfigureAwait(true);
                }
            }
            catch
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Erro!!", "PegaDebitos", "OK").ConfigureAwait(true);
            }
            finally
            {
                this.LoadingMessage = string.Empty;
                this.IsBusy = false;
            }
        }

        private bool _tem_debito { get; set; } = false;

        public bool TEM_DEBITO
        {
            get
            {
                return this._tem_debito;
            }

            set
            {
                this._tem_debito = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A null value is ignored, so filtering the list does not drop the chosen convenio.
        /// </summary>
        public TAB_CONVENIO SelectedConvenioItem
        {
            get
            {
                return this._selectedConvenioItem;
            }

            set
            {
                if (value != null)
                {
                    this._selectedConvenioItem = value;
                    this.NotifyPropertyChanged();
                    // The load is started but not awaited, so the setter returns before the
                    // charges arrive. Its exceptions are caught inside the method.
                    this.PegaDebitosDoConvenioAsync(this._selectedConvenioItem);
                }
            }
        }

        /// <summary>
        /// The list is filtered before the SearchText change is raised, so both updates come from
        /// one keystroke.
        /// </summary>
        public string SearchText
        {
            get
            {
                return this._searchText;
            }

            set
            {
                this._searchText = value;
                this.SearchUserText(this._searchText);
                this.NotifyPropertyChanged();
            }
        }

        public void SearchUserText(string text)
        {
            // Matching ignores case and surrounding spaces. Blank text restores the full list
            // loaded into CONVENIO_TEMP, and a null text throws. Before that list has loaded the
            // search does nothing.
            if (this.CONVENIO_TEMP == null) return;
            var searchPhrase = text.ToLower().Trim();
            if (searchPhrase.Length > 0)
            {
                // Matches any substring of NOME. "  Cent " becomes "cent", which matches "MERCADO
                // CENTRAL". A null NOME in the list throws here.
                this.ConvenioList = this.CONVENIO_TEMP
                    .Where(x => x.NOME.ToLower().Contains(searchPhrase))
                    .ToList();
            }
            else
            {
                this.ConvenioList = this.CONVENIO_TEMP;
            }
        }

        /// <summary>
        /// A public backing field for LoadingMessage. Writing to it directly raises no change
        /// notification.
        /// </summary>
        public string loadingMessage;

        public string LoadingMessage
        {
            get
            {
                return this.loadingMessage;
            }

            set
            {
                this.loadingMessage = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// One flag shared by all operations. Each operation sets it back to false in its finally
        /// block, whatever the outcome.
        /// </summary>
        private bool isbusy;

        public bool IsBusy
        {
            get
            {
                return this.isbusy;
            }

            set
            {
                this.isbusy = value;
                this.NotifyPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter raises the change
        /// under its own name without passing a string.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
