/*
 * View model for a Xamarin.Forms page that records an outgoing cash movement against the store's
 * current cash and check balance. The constructor starts a fetch that posts the store's identity
 * to a remote endpoint and keeps the returned balance. If the call fails, or if both balances are
 * zero, the fetch shows an alert and pops the page. The amount properties read and write straight
 * into the shared `_caixa` record. Finalizing checks those amounts against the balance, negates
 * them, stamps operator, sequence and dates, inserts the record, logs an occurrence, optionally
 * prints a receipt and returns home.
 */
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.Services;
using quabeTro.Services.Caixa;
using quabeTro.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.PagRecDiversos
{
    public class PagamentosViewModel : INotifyPropertyChanged
    {
        public INavigation _navigation;
        /// <summary>
        /// Record being built for insertion. The amount and card properties bind directly to its
        /// fields, and `ExecuteFinalizarCommand` negates and stores this same instance.
        /// </summary>
        private TAB_CAIXA _caixa = new TAB_CAIXA();
        public ICartaoRepository _cartaoRepository;
        public ICaixaRepository _caixaRepository;
        private List<TAB_CARTOES> _cartaoList;
        private TAB_CARTOES _selectedCartao;

        /// <summary>
        /// Balance returned by the server. Until the fetch succeeds it stays the new instance
        /// created here, and finalize compares the entered amounts against it.
        /// </summary>
        private TAB_CAIXA SaldoCaixa = new TAB_CAIXA();
        public string loadingMessage;
        private bool isbusy;
        private decimal saldodin;
        private decimal saldochq;

        public ICommand FINALIZARCOMMAND { get; set; }
        public ICommand BACKTOHOME { get; private set; }

        public PagamentosViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _cartaoRepository = new CartaoRepository();

            // `ConfigureAwait(true)` keeps continuations on the captured context, so bound
            // properties and alerts are updated from there.
            FINALIZARCOMMAND = new Command(async () => { await ExecuteFinalizarCommand().ConfigureAwait(true); });

            BACKTOHOME = new Command(() =>
            {
                VoltarInicio();
            });
            _caixaRepository = new CaixaRepository();

            // Not awaited, so the constructor returns while the fetch runs. `IsBusy` is set before
            // the fetch's first await, so the busy state is already on when the constructor
            // returns.
            ExecutePegasaldoCommand().ConfigureAwait(true);
        }

        /// <summary>
        /// Loads the cash and check balance for the authorized store into `SaldoCaixa` and the
        /// bound `SALDO_` properties. On a non-success status or a zero balance it shows an alert
        /// and leaves the page.
        /// </summary>
        public async Task ExecutePegasaldoCommand()
        {
            try
            {
                IsBusy = true;
                LoadingMessage = "Saldo...";
                await Task.Delay(App.DelayIsBusy);

                DatabaseHelper ADD = new DatabaseHelper();
                // The balance request is sent only after this call completes.
                await ADD.Verifica_Atualizando_Servidor();
                string url = "http://caixa-nuvem.example/SaldoCaixa";

                // Identifies the store by `App.AUTORIZADO`'s CPF_CNPJ and NUMERO_LOJA. The
                // remaining request fields are sent as zero.
                PEDE_REL_CAIXA ESTOQUE = new PEDE_REL_CAIXA
                {
                    IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                    NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA,
                    COD_PROG = 0,
                    DIA_PER = 0,
                    EXECUTAR_FECHAMENTO = 0
                };

                // Local handling makes Json.NET convert any DateTime values to local time when
                // serializing.
                var settings = new JsonSerializerSettings
                {
                    DateTimeZoneHandling = DateTimeZoneHandling.Local
                };

                var json = JsonConvert.SerializeObject(ESTOQUE, Formatting.Indented, settings);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpClient httpClient = new HttpClient();
                // Awaits the response, so this thread is not held while the server answers.
                HttpResponseMessage resp = await httpClient.PostAsync(url, content).ConfigureAwait(true);

                if (resp.IsSuccessStatusCode)
                {
                    // `result.Result` waits for the body string, which is then deserialized into
                    // `SaldoCaixa`.
                    var result = resp.Content.ReadAsStringAsync();
                    SaldoCaixa = JsonConvert.DeserializeObject<TAB_CAIXA>(result.Result);
                    // Copies the balance to the bound properties so the view can show it. The
                    // finalize check still reads `SaldoCaixa` and not these properties.
                    SALDO_DINHEIRO = SaldoCaixa.DINHEIRO;
                    SALDO_CHEQUE = SaldoCaixa.CHEQUE;
                    // Both zero means nothing can be taken out, so the page is popped. The return
                    // still runs the finally block, which clears the busy state a second time.
                    if (SaldoCaixa.DINHEIRO == 0 && SaldoCaixa.CHEQUE == 0)
                    {
                        IsBusy = false;
                        LoadingMessage = "";
                        await Application.Current.MainPage.DisplayAlert("Aviso !!", "Não existem valores para Sangria", "Ok").ConfigureAwait(true);
                        await _navigation.PopAsync().ConfigureAwait(true);
                        return;
                    }
                }
                else
                {
                    // The error body is read and then discarded.
                    await resp.Content.ReadAsStringAsync().ConfigureAwait(true);
                    IsBusy = false;
                    LoadingMessage = "";
                    await Application.Current.MainPage.DisplayAlert("Erro", "Ocorreu erro na Nuvem.", "Ok").ConfigureAwait(true);
                    await _navigation.PopAsync().ConfigureAwait(true);
                    return;
                }
            }
            catch
            {
                // Any exception, network or deserialization, shows this alert but does not pop the
                // page, unlike the non-success status path.
                await Application.Current.MainPage.DisplayAlert("Erro", "Ocorreu erro na Nuvem.", "Ok").ConfigureAwait(true);
            }
            finally
            {
                // Runs on every exit, including the early returns, so the busy indicator never
                // stays on.
                IsBusy = false;
                LoadingMessage = "";
            }
        }

        /// <summary>
        /// The back-to-home command does nothing while a fetch or save is in progress.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        /// <summary>
        /// A new Command is built on each read. It zeroes the entered values through their setters
        /// so the view is notified.
        /// </summary>
        public ICommand LIMPARCOMMAND
        {
            get
            {
                return new Command(() =>
                {
                    DINHEIRO = 0;
                    CHEQUE = 0;
                    CARTAO = 0;
                    COD_CARTAO = 0;
                });
            }
        }

        /// <summary>
        /// Validates, stores and optionally prints the movement, then returns home. Both the inner
        /// catch and the outer finally guarantee the user sees an alert and the busy flags end
        /// cleared.
        /// </summary>
        public async Task ExecuteFinalizarCommand()
        {
            try
            {
                try
                {
                    // Only cash and check are compared, not CARTAO. Example: a balance of 100 in
                    // DINHEIRO with 150 entered shows this alert and saves nothing.
                    if (_caixa.DINHEIRO > SaldoCaixa.DINHEIRO || _caixa.CHEQUE > SaldoCaixa.CHEQUE)
                    {
                        await Application.Current.MainPage.DisplayAlert("Aviso !!", "Valor informado ACIMA do Saldo", "Ok").ConfigureAwait(true);
                        return;
                    }

                    // At least one of cash or check must be positive. For example, cash 0 with
                    // check 20 passes this test.
                    if ((_caixa.DINHEIRO > 0) || (_caixa.CHEQUE > 0))
                    {
                        // The amounts are stored as negatives, so 50 entered becomes -50. The
                        // setters are bypassed here, so no change notification is raised.
                        _caixa.DINHEIRO *= -1;
                        _caixa.CHEQUE *= -1;
                        _caixa.CARTAO *= -1;


                        IsBusy = true;
                        LoadingMessage = "Armazenando...";
                        await Task.Delay(App.DelayIsBusy);

                        _caixa.OPERADOR = App.COD_OPERADOR;
                        _caixa.NOME_OPERADOR = App.NOME_OPERADOR;
                        // The sequence number is awaited before the insert, so it is set on the
                        // stored record.
                        _caixa.SEQUENCIAL = await Pega_Sequencial.Pega_SEQUENCIAL_SANGRIA(true).ConfigureAwait(true);
                        _caixa.DATA_MOVIMENTO = DateTime.Now;
                        _caixa.DATA_ENTRADA = DateTime.Now;
                        _caixa.DATA_HORA_VALIDADO = DateTime.Now;
                        // Same operation code that is passed to `Grava_Ocorrencia` below.
                        _caixa.TIPO_OPERACAO = 31;
                        _caixa.Id = null; // zera para inserir novo

                        // The occurrence is logged only after the insert completes.
                        await _caixaRepository.InsertCaixa(_caixa).ConfigureAwait(true);
                        await GravaOcorrencia.Grava_Ocorrencia(31, 0).ConfigureAwait(true);

                        IsBusy = false;
                        LoadingMessage = string.Empty;

                        // Imprime recibo automático configurado ou não
                        if (App.USA_IMPRESSORA == true)
                        if (await Application.Current.MainPage.DisplayAlert("Recibo", "Deseja imprimir o Recibo ?", "Sim", "Não").ConfigureAwait(true))
                        {
                            // Reached only when `App.USA_IMPRESSORA` is true and the user answers
                            // yes.
                            IsBusy = true;
                            LoadingMessage = "Imprimindo...";
                            await Task.Delay(App.DelayIsBusy);
                            ImprimeRecibo IMPRIME = new ImprimeRecibo();
                            // The receipt is built from `_caixa` after negation, so it carries the
                            // negative amounts.
                            Boolean OK1 = await IMPRIME.Imprime_Recibo_Caixa("Sangria", _caixa, null, null, null, null, null, null).ConfigureAwait(true);
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                                // A false result means printing did not succeed, and the user is
                                // pointed to the printer configuration.
                                if (OK1 == false)
                                {
                                await Application.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora foi Programada (Programação -> Configurar Impressora) !!!!", "OK").ConfigureAwait(true);
                                }
                        }
                        // REtorna a página de origem
                        BackToHome.VoltarNome(_navigation);

                    }
                    else
                    {
                        // Neither cash nor check is positive, so nothing is stored and the page
                        // stays open.
                        await Application.Current.MainPage.DisplayAlert("Recebimento", "Valor INCOMPLETO ou não informado", "OK").ConfigureAwait(true);
                        LoadingMessage = string.Empty;
                        IsBusy = false;
                        await Task.Delay(80).ConfigureAwait(true);
                    }
                }
                catch
                {
                    // Any exception in validation, insert, logging or printing ends up in this
                    // generic alert.
                    await Application.Current.MainPage.DisplayAlert("Erro !", "PagamentosFinalizar", "OK").ConfigureAwait(true);
                }
            }
            finally
            {
                // Clears the busy state on every exit, including the early return after the
                // balance check.
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }

        /// <summary>
        /// No backing field of its own: the value lives in `_caixa.DINHEIRO`, and `CHEQUE`,
        /// `CARTAO` and `COD_CARTAO` follow the same pattern.
        /// </summary>
        public decimal DINHEIRO
        {
            get { return _caixa.DINHEIRO; }
            set
            {
                _caixa.DINHEIRO = value;
                NotifyPropertyChanged(nameof(DINHEIRO));
            }
        }

        public decimal CHEQUE
        {
            get { return _caixa.CHEQUE; }
            set
            {
                _caixa.CHEQUE = value;
                NotifyPropertyChanged(nameof(CHEQUE));
            }
        }

        private bool _tem_cartao { get; set; }

        public bool TEM_CARTAO
        {
            get { return _tem_cartao; }
            set
            {
                _tem_cartao = value;
                this.NotifyPropertyChanged(nameof(TEM_CARTAO));
            }
        }

        public decimal CARTAO
        {
            get { return _caixa.CARTAO; }
            set
            {
                _caixa.CARTAO = value;
                NotifyPropertyChanged(nameof(CARTAO));
            }
        }

        public int COD_CARTAO
        {
            get { return _caixa.COD_CARTAO; }
            set
            {
                _caixa.COD_CARTAO = value;
                NotifyPropertyChanged(nameof(COD_CARTAO));
            }
        }

        public List<TAB_CARTOES> CartaoList
        {
            get { return _cartaoList; }
            set
            {
                _cartaoList = value;
                NotifyPropertyChanged(nameof(CartaoList));
            }
        }

        /// <summary>
        /// A null selection is ignored, so clearing the picker keeps the previous card. A card
        /// choice copies its code and name into `_caixa` without raising `COD_CARTAO`'s
        /// notification.
        /// </summary>
        public TAB_CARTOES SelectedCartao
        {
            get { return _selectedCartao; }
            set
            {
                if (value != null)
                {
                    _selectedCartao = value;
                    _caixa.COD_CARTAO = _selectedCartao.COD_CARTAO;
                    _caixa.NOME_CARTAO = _selectedCartao.NOME_CARTAO;
                    NotifyPropertyChanged(nameof(SelectedCartao));
                }
            }
        }

        public string LoadingMessage
        {
            get { return loadingMessage; }
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged(nameof(LoadingMessage));
            }
        }

        public bool IsBusy
        {
            get { return isbusy; }
            set
            {
                isbusy = value;
                NotifyPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Display copy of the fetched cash balance, set only in `ExecutePegasaldoCommand`.
        /// </summary>
        public decimal SALDO_DINHEIRO
        {
            get { return saldodin; }
            set
            {
                saldodin = value;
                NotifyPropertyChanged("SALDO_DINHEIRO");
            }
        }
        public decimal SALDO_CHEQUE
        {
            get { return saldochq; }
            set
            {
                saldochq = value;
                NotifyPropertyChanged("SALDO_CHEQUE");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// `CallerMemberName` fills in the caller's name when no argument is given. The setters
        /// here all pass the name explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
