/*
 * Drives a screen that takes payment of a room's monthly fee. It loads the card list and the room
 * list, lets the user pick a room (which sets the amount due) and split that amount across cash,
 * cheque and card, then records the payment. The amount properties read and write straight into
 * one TAB_CAIXA instance held by the view model, so what the UI edits is exactly what gets
 * inserted. Finalizing writes the cash entry, a paid-month record and the room's extended validity
 * date, and logs an occurrence. It then optionally prints a receipt and issues an RPS or NFSe
 * before returning home. CarregaViewsCommand fills the lists the card and room pickers bind to.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using System.ComponentModel;
using Xamarin.Forms;
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.Services;
using quabeTro.Services.Caixa;
using quabeTro.Services.Salas;
using quabeTro.Utils;
using Plugin.Media;
using System.Runtime.CompilerServices;

namespace quabeTro.ViewModels.PagRecDiversos
{
    public class RecSalaViewModel : INotifyPropertyChanged
    {
        #region DECLARATIONS
        public INavigation _navigation;
        public ICartaoRepository _cartaoRepository;
        public ICaixaRepository _caixaRepository;
        public ISalaRepository _salaRepository;

        /// <summary>
        /// Single cash-entry record behind DINHEIRO, CHEQUE, CARTAO, COD_CARTAO, NOME_CARTAO and
        /// SelectedCartao, and the object ExecuteFinalizarCommand inserts; it is never replaced
        /// here, so after a finalize it still holds the last amounts, sequential and dates.
        /// </summary>
        private TAB_CAIXA _caixa = new TAB_CAIXA();

        private List<TAB_CARTOES> _cartaoList;
        private TAB_CARTOES _selectedCartao;
        private List<TAB_SALAS> _salaList;
        private TAB_SALAS _selectedSalaItem;
        public string loadingMessage;
        private bool isbusy;
        public ICommand BACKTOHOME { get; private set; }
        /// <summary>
        /// Set to the same list instance as SalaList after loading, so both names refer to one
        /// list, not a copy.
        /// </summary>
        private List<TAB_SALAS> SALA_TEMP;
        public ICommand FINALIZARCOMMAND { get; set; }
        public ICommand CarregaViewsCommand { get; set; }
        #endregion

        /// <summary>
        /// Only the navigation is supplied; the three repositories are created here. The commands
        /// wrap the async methods, whose awaits resume on the captured context because of
        /// ConfigureAwait(true).
        /// </summary>
        public RecSalaViewModel(INavigation navigation)
        {
            _navigation = navigation;

            _cartaoRepository = new CartaoRepository();
            CarregaViewsCommand = new Command(async () => await ExecuteCarregaViewsCommandAsync().ConfigureAwait(true));
            FINALIZARCOMMAND = new Command(async () => await ExecuteFinalizarCommand().ConfigureAwait(true));
            _salaRepository = new SalaRepository();
            _caixaRepository = new CaixaRepository();
            BACKTOHOME = new Command(() => VoltarInicio());
        }

        private void VoltarInicio()
        {
            BackToHome.VoltarNome(_navigation);
        }

        /// <summary>
        /// Loads cards first, then rooms, one after the other; each loader sets and clears IsBusy
        /// on its own, so the busy indicator drops briefly between the two.
        /// </summary>
        public async Task ExecuteCarregaViewsCommandAsync()
        {
            await ExecuteLoadCartaoCommandAsync().ConfigureAwait(true);
            await ExecuteLoadSalaCommandAsync().ConfigureAwait(true);
        }

        private async Task ExecuteLoadSalaCommandAsync()
        {
            try
            {
                LoadingMessage = "Carregando...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                // A failure in the repository call is turned into a generic alert, and SalaList
                // then keeps its previous value.
                var SALA_TLC = await _salaRepository.GetAllSala().ConfigureAwait(true);
                SalaList = SALA_TLC;
                SALA_TEMP = SalaList;
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "LoadaSala", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }

        private async Task ExecuteLoadCartaoCommandAsync()
        {
            try
            {
                LoadingMessage = "Carregando Cartões...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                var CRT = await _cartaoRepository.GetAllCartao().ConfigureAwait(true);
                CartaoList = CRT;
                // TEM_CARTAO is only ever raised here, never lowered, so reloading with an empty
                // list leaves an earlier true in place. A null list throws at Count and lands in
                // the catch.
                if (CartaoList.Count > 0)
                {
                    TEM_CARTAO = true;
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "CarregarCartao", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }


        /// <summary>
        /// A new Command is built on every read of this property. It clears the amounts and card
        /// choice and hides the room details, but leaves SelectedSalaItem, SelectedCartao and
        /// TOTAL_DA_CONTA as they were, so finalize would still see the earlier room.
        /// </summary>
        public ICommand LIMPARCOMMAND => new Command(() =>
        {
            DINHEIRO = 0;
            CHEQUE = 0;
            CARTAO = 0;
            COD_CARTAO = 0;
            NOME_CARTAO = "";
            SALA_SELECIONADO = false;
        });

        public async Task ExecuteFinalizarCommand()
        {
            try
            {
                // A card amount needs a card picked through SelectedCartao. Returning here skips
                // the navigation at the end of the method, so the user stays on the screen to
                // correct it.
                if (CARTAO > 0 && COD_CARTAO == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Selecionar", "Selecionar QUAL CARTÃO", "OK").ConfigureAwait(true);
                    return;
                }

                // The split must match the fee exactly. With TOTAL_DA_CONTA 150, DINHEIRO 100,
                // CHEQUE 0 and CARTAO 50, the check passes; with 100 + 40 it fails, takes the else
                // branch, stores nothing and still ends by navigating home.
                if (SelectedSalaItem != null && (_caixa.DINHEIRO + _caixa.CHEQUE + _caixa.CARTAO) == TOTAL_DA_CONTA)
                {
                    IsBusy = true;
                    LoadingMessage = "Armazenando...";
                    await Task.Delay(App.DelayIsBusy);

                    _caixa.OPERADOR = App.COD_OPERADOR;
                    _caixa.NOME_OPERADOR = App.NOME_OPERADOR;

                    _caixa.SEQUENCIAL = await Pega_Sequencial.Pega_SEQUENCIAL_RELATORIOS(true).ConfigureAwait(true);
                    _caixa.DATA_MOVIMENTO = DateTime.Now;
                    _caixa.DATA_ENTRADA = DateTime.Now;
                    _caixa.DATA_HORA_VALIDADO = DateTime.Now;
                    // The same code 34 is passed to Grava_Ocorrencia further down.
                    _caixa.TIPO_OPERACAO = 34;
                    _caixa.Id = null;

                    // ret is tested only after the paid-month record below is inserted, so that
                    // record is written even when this insert returns null.
                    var ret = await _caixaRepository.InsertCaixa(_caixa).ConfigureAwait(true);

                    ISalaRepository cep = new SalaRepository();
                    var s = new TAB_MENSAL_SALA_PAGA();
                    s.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                    s.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                    s.NOME_SALA = SelectedSalaItem.NOME_SALA;
                    s.NUMERO_SALA = SelectedSalaItem.NUMERO_SALA;
                    // The paid-month record gets the room's current validity date plus one month;
                    // AddMonths clamps to the month's last day, so 31 January becomes 28 or 29
                    // February.
                    s.DATA_VALIDO_ATE = SelectedSalaItem.DATA_VALIDO_ATE.AddMonths(1);
                    s.OPERADOR = App.COD_OPERADOR;
                    s.NOME_OPERADOR = App.NOME_OPERADOR;
                    s.DATA_PAGAMENTO = DateTime.Now;
                    s.VALOR_PAGO = _caixa.DINHEIRO + _caixa.CHEQUE + _caixa.CARTAO;
                    s = await cep.InsertMensalSalaPaga(s).ConfigureAwait(true);

                    // The room's own date is advanced and saved only when the cash insert returned
                    // a value; the new date then equals the one just stored in s.
                    if (ret != null)
                    {
                        SelectedSalaItem.DATA_VALIDO_ATE = SelectedSalaItem.DATA_VALIDO_ATE.AddMonths(1);
                        await _salaRepository.UpdateSala(SelectedSalaItem).ConfigureAwait(true);
                    }

                    await GravaOcorrencia.Grava_Ocorrencia(34,TOTAL_DA_CONTA).ConfigureAwait(true);

                    IsBusy = false;
                    LoadingMessage = string.Empty;

                    #region IMPRESSAO RECIBO
                    if (App.USA_IMPRESSORA)
                    {
                        // Declining the print or a failed print does not stop the flow; a failure
                        // only shows an alert. The receipt receives the room after its date may
                        // already have been advanced.
                        if (await Application.Current.MainPage.DisplayAlert("Recibo", "Deseja imprimir o Recibo ?", "Sim", "Não").ConfigureAwait(true))
                        {
                            IsBusy = true;
                            LoadingMessage = "Imprimindo...";
                            await Task.Delay(App.DelayIsBusy);
                            var imp = new ImprimeRecibo();
                            var retImp = await imp.Imprime_Recibo_Caixa("Sala", _caixa,null,null,_selectedSalaItem).ConfigureAwait(true);
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            if (!retImp)
                            {
                                await Application.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora foi Programada (Programação -> Configurar Impressora) !!!!", "OK").ConfigureAwait(true);
                            }
                        }
                    }
                    #endregion

                    var EMITENOTA = false;
                    var resp = false;
                    // When both flags are 1, the prompt uses the RPS text but the busy message
                    // below says NFSe. Either way the same Emite_Nota call runs, for the room's
                    // CPF_CNPJ and TOTAL_DA_CONTA.
                    if (App.PARAMETROS.GERA_RPS == 1 || App.PARAMETROS.GERA_NFSE == 1)
                    {
                        if (App.PARAMETROS.GERA_RPS == 1)
                            resp = await Application.Current.MainPage.DisplayAlert("Emite RPS", "Deseja emitir RPS ?", "Sim", "Não").ConfigureAwait(true);
                        else
                            resp = await Application.Current.MainPage.DisplayAlert("Emite Nota", "Deseja emitir a Nota de Serviço ?", "Sim", "Não").ConfigureAwait(true);

                        if (resp)
                        {
                            EMITENOTA = true;
                        }
                    }

                    if (EMITENOTA)
                    {
                        IsBusy = true;
                        if (App.PARAMETROS.GERA_NFSE == 1)
                        {
                            LoadingMessage = "Emitindo NFSe";
                        }
                        else
                        {
                            LoadingMessage = "Emitindo RPS";
                        }
                        await Task.Delay(App.DelayIsBusy);

                        var RPS = new Emite_RPS_NFSE();
                        await RPS.Emite_Nota(SelectedSalaItem.CPF_CNPJ, TOTAL_DA_CONTA,"").ConfigureAwait(true);

                        IsBusy = false;
                        LoadingMessage = string.Empty;
                        await Task.Delay(30).ConfigureAwait(true);
                    }

                    IsBusy = false;
                    LoadingMessage = string.Empty;
                    await Task.Delay(30).ConfigureAwait(true);
                }
                else
                {
                    await Task.Delay(50).ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "FinalizarRecSala", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
                await Task.Delay(50).ConfigureAwait(true);
            }
            // Reached after success, after a total that does not match, or after an error; only
            // the missing-card guard returns before this.
            BackToHome.VoltarNome(_navigation);
            return;
        }

        /// <summary>
        /// Each REPETE command fills its own field with the whole fee, but only while all three
        /// amounts are zero. With a fee of 150 and nothing entered, DINHEIRO becomes 150; once any
        /// amount is non-zero the command does nothing.
        /// </summary>
        public ICommand REPETE_DINHEIRO => new Command(() =>
        {
            if (DINHEIRO == 0 && CHEQUE == 0 && CARTAO == 0)
            {
                DINHEIRO = TOTAL_DA_CONTA;
            }
        });

        public ICommand REPETE_CHEQUE => new Command(() =>
        {
            if (DINHEIRO == 0 && CHEQUE == 0 && CARTAO == 0)
            {
                CHEQUE = TOTAL_DA_CONTA;
            }
        });

        public ICommand REPETE_CARTAO => new Command(() =>
        {
            if (DINHEIRO == 0 && CHEQUE == 0 && CARTAO == 0)
            {
                CARTAO = TOTAL_DA_CONTA;
            }
        });

        /// <summary>
        /// The amount properties have no fields of their own and store into _caixa, so their
        /// notifications are what keep the bound views current.
        /// </summary>
        public decimal DINHEIRO
        {
            get
            {
                return (this._caixa?.DINHEIRO ?? 0);
            }
            set
            {
                (_caixa.DINHEIRO) = value;
                NotifyPropertyChanged("DINHEIRO");
            }
        }

        public decimal CHEQUE
        {
            get
            {
                return (this._caixa?.CHEQUE ?? 0);
            }
            set
            {
                (_caixa.CHEQUE) = value;
                NotifyPropertyChanged("CHEQUE");
            }
        }
        private bool _tem_cartao { get; set; }
        public bool TEM_CARTAO
        {
            get { return _tem_cartao; }
            set
            {
                _tem_cartao = value;
                NotifyPropertyChanged("TEM_CARTAO");
            }
        }
        public decimal CARTAO
        {
            get
            {
                return (this._caixa?.CARTAO ?? 0);
            }
            set
            {
                (_caixa.CARTAO) = value;
                NotifyPropertyChanged("CARTAO");
            }
        }

        public int COD_CARTAO
        {
            get
            {
                return (this._caixa?.COD_CARTAO ?? 0);
            }
            set
            {
                (_caixa.COD_CARTAO) = value;
                NotifyPropertyChanged("COD_CARTAO");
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
                (_caixa.NOME_CARTAO) = value;
                NotifyPropertyChanged("NOME_CARTAO");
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
                NotifyPropertyChanged("CartaoList");
            }
        }

        /// <summary>
        /// A null value is ignored, so the picker cannot clear the card. Code and name go straight
        /// into _caixa without raising COD_CARTAO or NOME_CARTAO, so views bound to those
        /// properties are not told of the change.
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
                    this._caixa.COD_CARTAO = _selectedCartao.COD_CARTAO;
                    this._caixa.NOME_CARTAO = _selectedCartao.NOME_CARTAO;
                    NotifyPropertyChanged("SelectedCartao");
                }
            }
        }

        private bool _temSalaSelecionado { get; set; }
        public bool SALA_SELECIONADO
        {
            get { return _temSalaSelecionado; }
            set
            {
                _temSalaSelecionado = value;
                NotifyPropertyChanged("SALA_SELECIONADO");
            }
        }

        private decimal _ttcta { get; set; }
        public decimal TOTAL_DA_CONTA
        {
            get { return _ttcta; }
            set
            {
                _ttcta = value;
                NotifyPropertyChanged("TOTAL_DA_CONTA");
            }
        }

        public List<TAB_SALAS> SalaList
        {
            get
            {
                return _salaList;
            }
            set
            {
                _salaList = value;
                NotifyPropertyChanged("SalaList");
            }
        }

        /// <summary>
        /// Called from the SelectedSalaItem setter; the room's fee becomes the amount the split
        /// must match in ExecuteFinalizarCommand.
        /// </summary>
        public void ShowSalaDetails(TAB_SALAS sala)
        {
            SALA_SELECIONADO = true;
            TOTAL_DA_CONTA = sala.MENSALIDADE_SALA;
        }

        public TAB_SALAS SelectedSalaItem
        {
            get
            {
                return _selectedSalaItem;
            }

            set
            {
                // Null is ignored, so a selection stays once made. Every non-null assignment, even
                // of the same room, notifies again and reruns ShowSalaDetails.
                if (value != null)
                {
                    _selectedSalaItem = value;
                    NotifyPropertyChanged("SelectedSalaItem");
                    ShowSalaDetails(_selectedSalaItem);
                }
            }
        }

        #region Loading
        /// <summary>
        /// LoadingMessage and IsBusy pass no name, so CallerMemberName supplies their own property
        /// names.
        /// </summary>
        public string LoadingMessage
        {
            get { return loadingMessage; }
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get { return isbusy; }
            set
            {
                isbusy = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
