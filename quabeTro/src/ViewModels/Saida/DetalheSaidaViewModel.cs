/*
 * Shows a parked vehicle's bill at exit and gets it ready for payment. A vehicle can come from the
 * patio list passed to the constructor, from a typed plate or sequential number, or from a scanned
 * code, and each of these paths ends in CarregaCarro. CarregaCarro copies the entry into the
 * screen's properties and recalculates it with Calculos. For zero bills, entries with a COD_SALA
 * and entries with a CPF_CNPJ_MENSALISTA, it also writes the cash record and deletes the entry
 * without going through payment. Choosing a TAB_PRECOS_ESTADIA table or a service, or deleting a
 * service, recalculates the shared _entrada and refreshes TOTAL_DA_CONTA, and ReceberCommand then
 * hands _entrada and the service list to RecebimentoView. IsBusy, LoadingMessage and PODE_RECEBER
 * are set and cleared around each async step.
 */
using quabeTro.Models;
using quabeTro.PedeSenha;
using quabeTro.Services.Caixa;
using quabeTro.Services.Entrada;
using quabeTro.Services.EntradaServicos;
using quabeTro.Services.Mensalista;
using quabeTro.Services.Servicos;
using quabeTro.Services.Tabelas;
using quabeTro.Utils;
using quabeTro.Views.Recebimento;
using Plugin.InputKit.Shared.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Saida
{
    /// <summary>
    /// The properties and repository fields assigned here (PLACA, TOTAL_DA_CONTA, IsBusy,
    /// _navigation and so on) are not declared in this class, so they come from BaseSaidaViewModel.
    /// _entrada is the single entry being worked on, and every recalculation replaces it with the
    /// object Calcula_Conta returns.
    /// </summary>
    public class DetalheSaidaViewModel : BaseSaidaViewModel
    {
        #region Propertys/Command



        /// <summary>
        /// The constructor wires every command declared here. ApagarServicoCommand, further down,
        /// is a getter that builds its own command instead.
        /// </summary>
        public ICommand ReceberCommand { get; set; }
        public ICommand CarregaViewsCommand { get; set; }
        public ICommand LerQrCodeCommand { get; set; }
        public ICommand LocalizarCommand { get; set; }
        public ICommand LimparCommand { get; set; }
        public ICommand BACKTOHOME { get; private set; }

        #endregion

        #region Constructors
        /// <summary>
        /// VEIO_LISTAGEM_PATIO may be null. In that case the screen starts empty and waits for a
        /// plate, a sequential number or a scanned code.
        /// </summary>
        public DetalheSaidaViewModel(INavigation navigation, TAB_ENTRADA VEIO_LISTAGEM_PATIO)
        {
            _navigation = navigation;
            // An empty entry is set first, so that code reading _entrada.COD_EVENTO or _entrada.Id
            // before any vehicle is loaded finds an object.
            _entrada = new TAB_ENTRADA();
            _servicoRepository = new ServicoRepository();
            _entradaRepository = new EntradaRepository();
            _tabelaRepository = new TabelaRepository();
            _entradaServicosRepository = new EntradaServicoRepository();
            _carromensalistaRepository = new MensalistaRepository();

            ReceberCommand = new Command(async () => await ExecuteReceberCommandAsync());
            LerQrCodeCommand = new Command(async () => await ExecuteLerQrCodeCommandAsync());
            LocalizarCommand = new Command(async () => await ExecuteLocalizarCommandAsync());
            LimparCommand = new Command(async () => await ExecuteLimparCommandAsync());
            BACKTOHOME = new Command(() => VoltarInicio());


            // The parameter flags are copied once, at construction, and later reads on this screen
            // use these copies.
            CONTROLA_MARCA_MODELO = App.PARAMETROS.CONTROLA_MARCA_MODELO;
            CONTROLA_VAGA_SALA = App.PARAMETROS.CONTROLA_VAGA_SALA;
            PEDE_SO_FABRICANTE = App.PARAMETROS.PEDE_SO_FABRICANTE;
            CONTROLA_SERVICO = App.PARAMETROS.CONTROLA_SERVICO;
            CONTROLA_BOX = App.PARAMETROS.CONTROLA_BOX;
            CONTROLA_EVENTO = App.PARAMETROS.CONTROLA_EVENTO;
            PEDE_TAB_ENTRADA = App.PARAMETROS.PEDE_TAB_ENTRADA;
            // TIRA_FOTO is the only flag turned into a bool here, and any value other than 1 gives
            // false.
            if (App.PARAMETROS.TIRA_FOTO == 1)
            {
                TIRA_FOTO = true;
            }
            else { TIRA_FOTO = false; }


            // CarregaCarro forces USA_RECALCULO to 0 when the loaded entry has an event.
            USA_RECALCULO = App.PARAMETROS.USA_RECALCULO;
            // PODE_RECEBER stays false until a vehicle has been loaded and calculated.
            PODE_RECEBER = false;

            TEM_SERVICO = false;
            //  Recebendo a lista de Estacionados
            if (VEIO_LISTAGEM_PATIO != null)
            {
                PODE_RECEBER = false;
                // The call is not awaited, so the constructor returns while loading runs, and the
                // properties fill in as CarregaCarro sets them.
                CarregaCarro(VEIO_LISTAGEM_PATIO);
            }

            //  Carregando Views
            CarregaViewsCommand = new Command(async () => await ExecuteLoadTabelasCommandAsync());

        }

        #endregion



        #region Methods


        /// <summary>
        /// Goes back to the home screen only when no operation is in progress.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        ///  carrega carro lido
        /// </summary>
        /// <param name="carro"></param>
        /// <returns></returns>
        private async Task CarregaCarro(TAB_ENTRADA carro)
        {

            // This check sits outside the try, so without internet the screen is popped before
            // anything is copied or calculated, and the finally below does not run.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await Application.Current.MainPage.DisplayAlert("Ops !", "Precisa ter Internet, tente mais tarde...", "OK");
                await _navigation.PopAsync();
                return;
            }


            try
            {

                LoadingMessage = "Calculando...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);

                // From here on, _entrada is the object handed in, either the patio item or the
                // repository result.
                _entrada = carro;
                
                SEQUENCIAL_ENTRADA = _entrada.SEQUENCIAL_ENTRADA;
                FOTO_1 = _entrada.FOTO_1;
                FOTO_2 = _entrada.FOTO_2;
                FOTO_3 = _entrada.FOTO_3;
                FOTO_4 = _entrada.FOTO_4;
                PLACA = _entrada.PLACA;
                NUMERO_TERMINAL = _entrada.NUMERO_TERMINAL;
                VALIDADO = _entrada.VALIDADO;
                ENTROU_COMO = _entrada.ENTROU_COMO;
                COBRA_QUE_TABELA = _entrada.COBRA_QUE_TABELA;
                MODELO_CARRO = _entrada.MODELO_CARRO;
                FABRICANTE_CARRO = _entrada.FABRICANTE_CARRO;
                COR_CARRO = _entrada.COR_CARRO;
                BOX = _entrada.BOX;
                COD_SALA = _entrada.COD_SALA;
                NOME_SALA = _entrada.NOME_SALA;
                DECLARACAO_OBJETOS = _entrada.DECLARACAO_OBJETOS;
                
                COD_EVENTO = _entrada.COD_EVENTO;
                NOME_EVENTO = _entrada.NOME_EVENTO;
                VALOR_EVENTO = _entrada.VALOR_EVENTO;
                SO_SERVICOS = _entrada.SO_SERVICOS;

                // Date and time are joined into display text using the device culture's short
                // formats.
                DATA_ENTRADA = _entrada.DATA_ENTRADA.ToShortDateString() + " " + _entrada.DATA_ENTRADA.ToShortTimeString();
                DATA_HORA_VALIDADO = _entrada.DATA_HORA_VALIDADO;

                CPF_CNPJ_MENSALISTA = _entrada.CPF_CNPJ_MENSALISTA;
                CPF_CNPJ_CLIENTE = _entrada.CPF_CNPJ_CLIENTE;


                // Carregando Serviços lançados
                if (CONTROLA_SERVICO == 1)
                {
                    // Services are loaded before Calcula_Conta, which fills EntradaServicosList
                    // and TEM_SERVICO for display.
                    await ExecuteLoadServicosLancadosCommandAsync(_entrada.Id);
                }

                // Recalculando
                _entrada = await new Calculos().Calcula_Conta(_entrada, 0);


                // TOTAL_DA_CONTA is estadia plus services minus the promotional discount; for
                // example, 20.00 + 5.00 - 3.00 gives 22.00.
                TOTAL_DA_CONTA = _entrada.TOTAL_ESTADIA + _entrada.TOTAL_SERVICO - _entrada.TOTAL_DESC_PROMOCAO;
                // TOTAL_TEMPO_UTILIZADO holds minutes, shown as whole hours and minutes (1500
                // minutes is "25:00").
                TimeSpan TEMPOSHOW = TimeSpan.FromMinutes((double)_entrada.TOTAL_TEMPO_UTILIZADO);
                // Total hours are cast to int, so values past 24 stay in the hour field instead of
                // becoming days. For example, 65 minutes gives "01:05".
                String TOTALTEMPOR = ((int)TEMPOSHOW.TotalHours).ToString("00") + TEMPOSHOW.ToString(@"\:mm");

                TOTAL_TEMPO_UTILIZADO = TOTALTEMPOR;
                TOTAL_PERIODO_UTILIZADO = _entrada.TOTAL_PERIODO_UTILIZADO;
                NOME_TABELA = _entrada.NOME_TABELA;


                // Contas zeradas ( GRAVA CAIXA SEM PASSAR VIA RECEBIMENTO ) e Limpa Entrada
                if (_entrada.TOTAL_ESTADIA == 0M && _entrada.TOTAL_SERVICO == 0M && (_entrada.ENTROU_COMO == 7)  ||  (_entrada.COD_SALA > 0 && _entrada.TOTAL_ESTADIA == 0M && _entrada.TOTAL_SERVICO == 0M)  ||  (_entrada.CPF_CNPJ_MENSALISTA != null && _entrada.CPF_CNPJ_MENSALISTA.Length > 0))         
                {

                    // This branch is entered when any of three groups holds, because && binds
                    // tighter than ||. The groups are: zero estadia and services with ENTROU_COMO
                    // 7; zero totals with COD_SALA above 0; or any non-empty CPF_CNPJ_MENSALISTA,
                    // whatever the totals. A holder owing 12.00 therefore comes here too, and that
                    // amount goes into the debit rows below instead of to payment.
                    IsBusy = true;
                    LoadingMessage = "Armazenando...";
                    await Task.Delay(App.DelayIsBusy);

                    // The cash record copies the calculated entry. A_RECEBER is services plus
                    // estadia with no discount subtracted, and the discount is stored apart in
                    // DESCONTO_PROMO.
                    TAB_CAIXA CAIXA = new TAB_CAIXA();
                    CAIXA.FOTO_1 = _entrada.FOTO_1;
                    CAIXA.IDENTIFICADOR = _entrada.IDENTIFICADOR;
                    CAIXA.NUMERO_LOJA = _entrada.NUMERO_LOJA;
                    CAIXA.OPERADOR = App.COD_OPERADOR;
                    CAIXA.NOME_OPERADOR = App.NOME_OPERADOR;
                    CAIXA.SEQUENCIAL = _entrada.SEQUENCIAL_ENTRADA;
                    CAIXA.DATA_MOVIMENTO = DateTime.Now;
                    CAIXA.DATA_ENTRADA = _entrada.DATA_ENTRADA;
                    CAIXA.DATA_HORA_VALIDADO = _entrada.DATA_HORA_VALIDADO;
                    CAIXA.TIPO_OPERACAO = _entrada.ENTROU_COMO;
                    CAIXA.A_RECEBER = _entrada.TOTAL_SERVICO + _entrada.TOTAL_ESTADIA;
                    CAIXA.SERVICOS = _entrada.TOTAL_SERVICO;
                    CAIXA.ESTADIA = _entrada.TOTAL_ESTADIA;
                    CAIXA.TOTAL_TEMPO_UTILIZADO = _entrada.TOTAL_TEMPO_UTILIZADO;
                    CAIXA.TOTAL_PERIODO_UTILIZADO = _entrada.TOTAL_PERIODO_UTILIZADO;

                    CAIXA.PLACA = _entrada.PLACA;
                    CAIXA.MODELO_CARRO = _entrada.MODELO_CARRO;
                    CAIXA.FABRICANTE_CARRO = _entrada.FABRICANTE_CARRO;
                    CAIXA.COR_CARRO = _entrada.COR_CARRO;

                    CAIXA.COD_EVENTO = _entrada.COD_EVENTO;
                    CAIXA.NOME_EVENTO = _entrada.NOME_EVENTO;
                    CAIXA.EVENTO = _entrada.VALOR_EVENTO;

                    CAIXA.COD_SALA = _entrada.COD_SALA;
                    CAIXA.NOME_SALA = _entrada.NOME_SALA;
                    CAIXA.TABELA_COBRADA = _entrada.COBRA_QUE_TABELA;
                    CAIXA.DESCONTO_PROMO = _entrada.TOTAL_DESC_PROMOCAO;

                    CAIXA.QTE_SELO = 0;
                    CAIXA.USOU_OPENALPR = _entrada.USOU_OPENALPR;

                    CAIXA.RZ = 0;

                    ICaixaRepository _caixaRepository = new CaixaRepository();

                    // Id is cleared before the insert, and CAIXA is replaced by what InsertCaixa
                    // returns; that returned object is the one printed later.
                    CAIXA.Id = null;
                    CAIXA = await _caixaRepository.InsertCaixa(CAIXA);

                    _entradaRepository = new EntradaRepository();
                    // The entry is deleted only after the cash insert. If the insert throws,
                    // control goes to the catch before this delete and the entry stays.
                    await _entradaRepository.DeleteEntrada(_entrada);

                    // The occurrence is logged with TIPO_OPERACAO as copied from ENTROU_COMO,
                    // before the monthly branch below changes it to 2.
                    await GravaOcorrencia.Grava_Ocorrencia(CAIXA.TIPO_OPERACAO, 0);

                    TAB_MENSALISTAS_DEBITOS DEB_MENS = new TAB_MENSALISTAS_DEBITOS();
                    IMensalistaRepository DB_INCLUIR_DEBITO = new MensalistaRepository();
                    // This local list shadows the EntradaServicosList property. It stays empty
                    // unless the monthly branch below fills it, and it is the list the first
                    // receipt receives.
                    List <TAB_ENTRADA_SERVICOS> EntradaServicosList = new List<TAB_ENTRADA_SERVICOS>();
                    IEntradaServicoRepository _entradaServicoRepository = new EntradaServicoRepository();

                    // Debit rows are written only for a non-null, non-empty CPF_CNPJ_MENSALISTA
                    // together with a positive estadia or service total.
                    if (_entrada.CPF_CNPJ_MENSALISTA != null)
                    {
                        if (_entrada.TOTAL_ESTADIA > 0M || _entrada.TOTAL_SERVICO > 0M)
                        {
                            if (_entrada.CPF_CNPJ_MENSALISTA.Length > 0)
                            {
                                // This is set after InsertCaixa and Grava_Ocorrencia, so the value
                                // 2 is carried only by the CAIXA passed to the receipt.
                                CAIXA.TIPO_OPERACAO = 2;
                                EntradaServicosList = await _entradaServicoRepository.GetEntradaServico(_entrada.Id);

                                if (EntradaServicosList.Count > 0)
                                {
                                    // One debit row is written per launched service, each with
                                    // VALOR_ESTADIA 0 and the service's own value. The same
                                    // DEB_MENS object is reused: its Id is nulled before each
                                    // insert, and the object is replaced by the insert's result.
                                    foreach (TAB_ENTRADA_SERVICOS eve in EntradaServicosList)
                                    {

                                        DEB_MENS.COD_SERVICO = eve.CODIGO_SERVICO;
                                        DEB_MENS.CPF_CNPJ_MENSALISTA = _entrada.CPF_CNPJ_MENSALISTA;
                                        DEB_MENS.DATA_QDO_FOI = DateTime.Now;
                                        DEB_MENS.DESCRICAO_SERVICO = eve.DESCRICAO_SERVICO;
                                        DEB_MENS.FOI_PAGO = 0;
                                        DEB_MENS.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                        DEB_MENS.ID_TAB_ENTRADA = _entrada.Id;
                                        DEB_MENS.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                        DEB_MENS.PERIODOS = 0;
                                        DEB_MENS.PLACA = _entrada.PLACA;
                                        DEB_MENS.SEQUENCIAL = _entrada.SEQUENCIAL_ENTRADA;
                                        DEB_MENS.TEMPO_EXCEDIDO = 0;
                                        DEB_MENS.VALOR_ESTADIA = 0M;
                                        DEB_MENS.VALOR_SERVICO = eve.VALOR_SERVICO;
                                        DEB_MENS.Id = null;
                                        DEB_MENS = await DB_INCLUIR_DEBITO.InsertMensalistaDebito(DEB_MENS);
                                    }
                                }


                                // Estadia becomes one extra row with COD_SERVICO 0, an empty
                                // description, the minutes used and the periods used. For example,
                                // a holder with 8.00 estadia and two services gets three rows.
                                if (_entrada.TOTAL_ESTADIA > 0M)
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
                                    DEB_MENS.VALOR_SERVICO = 0M;
                                    DEB_MENS.VALOR_ESTADIA = _entrada.TOTAL_ESTADIA;
                                    DEB_MENS.TEMPO_EXCEDIDO = _entrada.TOTAL_TEMPO_UTILIZADO;
                                    // This overwrites the PERIODOS value of 0 set a few lines
                                    // above.
                                    DEB_MENS.PERIODOS = _entrada.TOTAL_PERIODO_UTILIZADO;

                                    DEB_MENS.Id = null;
                                    DEB_MENS = await DB_INCLUIR_DEBITO.InsertMensalistaDebito(DEB_MENS);
                                }
                            }
                        }
                    }


                    IsBusy = false;
                    LoadingMessage = string.Empty;

                    // Receipts are offered only when EMITE_RECIBO is 1 and App.USA_IMPRESSORA is
                    // set. Otherwise the flow goes straight to navigation.
                    if (App.PARAMETROS.EMITE_RECIBO == 1 && App.USA_IMPRESSORA)
                    {
                        if (await Application.Current.MainPage.DisplayAlert("Recibo", "Deseja imprimir o Recibo ?", "Sim", "Não"))
                        {
                            IsBusy = true;
                            LoadingMessage = "Imprimindo...";
                            await Task.Delay(App.DelayIsBusy);

                            // An empty TAB_MENSALISTAS is passed when the entry has no holder
                            // document.
                            TAB_MENSALISTAS MENSALISTA = new TAB_MENSALISTAS();
                            if (_entrada.CPF_CNPJ_MENSALISTA != null)
                            {
                                if (_entrada.CPF_CNPJ_MENSALISTA.Length > 0)
                                {
                                    MENSALISTA = await _carromensalistaRepository.GetMensalista(_entrada.CPF_CNPJ_MENSALISTA);
                                }
                            }

                            var PRT = new ImprimeRecibo();
                            // The first receipt gets the holder and the local service list. A
                            // false result only shows the printer-setup alert, and the flow then
                            // continues.
                            var msg = await PRT.Imprime_Recibo_Caixa("", CAIXA, MENSALISTA, null, null, null, null, EntradaServicosList);

                            IsBusy = false;
                            LoadingMessage = string.Empty;

                            if (!msg)
                            {
                                await Application.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora foi Programada (Programação -> Configurar Impressora) !!!!", "OK");

                            }

                            // The second copy is offered only when EMITE_2_RECIBOS is 1 and the
                            // first receipt was accepted. It prints without holder or services,
                            // and its result is not checked.
                            if (App.PARAMETROS.EMITE_2_RECIBOS == 1)
                            {
                                if (await Application.Current.MainPage.DisplayAlert("Recibo", "Deseja o segundo Recibo ?", "Sim", "Não"))
                                {
                                    IsBusy = true;
                                    LoadingMessage = "Imprimindo...";
                                    await Task.Delay(App.DelayIsBusy);

                                    await PRT.Imprime_Recibo_Caixa("", CAIXA, null, null, null, null, null, null);

                                    IsBusy = false;
                                    LoadingMessage = string.Empty;
                                }
                            }
                        }
                    }

                    // This is the same guard as in VoltarInicio. IsBusy was cleared on each print
                    // path above, so after a direct-storage bill the screen returns home.
                    if (!IsBusy)
                    {
                        BackToHome.VoltarNome(_navigation);
                    }
                }

                // This is reached in both the normal path and the direct-storage path, the latter
                // after the navigation above.
                PODE_RECEBER = true;


                // With an event, USA_RECALCULO 0 makes ExecuteLoadTabelasCommandAsync skip loading
                // NomesTabelasList.
                if (_entrada.COD_EVENTO > 0)
                {
                    USA_RECALCULO = 0;
                }


            }
            catch
            {
                // Any failure inside the try ends here with a generic alert, including failures in
                // the cash, debit or print steps, and no navigation happens.
                await Application.Current.MainPage.DisplayAlert("Erro!!", "CarregaCarro", "OK");
            }
            finally
            {
                // Clears the busy state even when the direct-storage branch left it set.
                IsBusy = false;
                LoadingMessage = string.Empty;
            }

        }

        /// <summary>
        /// Limpa Tela para localizar novo veiculo
        /// </summary>
        /// <returns></returns>
        private async Task ExecuteLimparCommandAsync()
        {
            // Resets the displayed vehicle, but _entrada itself is not replaced, so
            // ExecuteLoadTabelasCommandAsync below still reads the last entry's COD_EVENTO.
            PLACA = "";
            SEQUENCIAL_ENTRADA = 0;
            FABRICANTE_CARRO = "";
            MODELO_CARRO = "";
            FOTO_1 = null;
            FOTO_2 = null;
            FOTO_3 = null;
            FOTO_4 = null;
            BOX = 0;
            EntradaServicosList = null;
            PODE_RECEBER = false;

            TOTAL_DA_CONTA = 0;
            TOTAL_ESTADIA = 0;
            TOTAL_SERVICO = 0;

            TOTAL_TEMPO_UTILIZADO = "";
            TOTAL_PERIODO_UTILIZADO = 0;
            COD_SALA = 0;
            NOME_SALA = "";
            DECLARACAO_OBJETOS = "";
            NOME_EVENTO = null;
            BOX = 0;
            NOME_EVENTO = "";
            NOME_TABELA = "";
            DATA_ENTRADA = "";

            // Carregando Tabelas de Preço
            await ExecuteLoadTabelasCommandAsync();

        }

        /// <summary>
        /// The rejection below applies only to a null PLACA together with SEQUENCIAL_ENTRADA 0. An
        /// empty-string plate, as left by Limpar, passes on to the repository search.
        /// </summary>
        private async Task ExecuteLocalizarCommandAsync()
        {
            try
            {
                // Valida se digitou alguma informação
                if (PLACA == null && SEQUENCIAL_ENTRADA == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Erro", "Informar PLACA ou SEQUENCIAL para localizar Veículo !!!", "Ok");
                    return;
                }

                LoadingMessage = "Localizando...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);

                try
                {

                    // A result whose IDENTIFICADOR is null counts as not found. In that case the
                    // displayed vehicle fields are cleared before the alert.
                    _entrada = await _entradaRepository.GetEntradaPlacaSequencial(PLACA, SEQUENCIAL_ENTRADA);

                    if (_entrada.IDENTIFICADOR == null)
                    {
                        PLACA = "";
                        SEQUENCIAL_ENTRADA = 0;
                        FABRICANTE_CARRO = "";
                        MODELO_CARRO = "";
                        FOTO_1 = null;
                        FOTO_2 = null;
                        FOTO_3 = null;
                        FOTO_4 = null;
                        BOX = 0;

                        await Application.Current.MainPage.DisplayAlert("Erro", "Veículo não localizado, verificar PLACA ou SEQUENCIAL informado !!!", "Ok");
                    }
                    else

                    {
                        // CarregaCarro has its own try/catch/finally, so its errors are reported
                        // there and do not reach the catches of this method.
                        await CarregaCarro(_entrada);
                    }
                }
                catch
                {
                    // An exception thrown by the lookup itself is reported as vehicle not found.
                    await Application.Current.MainPage.DisplayAlert("Erro", "Veículo não localizado !!!", "Ok");
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "LocalizarCmd", "OK");
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }


        /// <summary>
        /// Accepts only codes of exactly 36 or 9 characters. A null QrCodeLido throws on Length and
        /// is reported by the outer catch.
        /// </summary>
        private async Task ExecuteLerQrCodeCommandAsync()
        {
            try
            {
                #region CONVERTE CODIGO DE BARRAS
                //  Verifica se o código de barras lido é válido
                if (QrCodeLido.Length != 36 && QrCodeLido.Length != 9)
                {
                    await Application.Current.MainPage.DisplayAlert("Erro", "Codigo de Barras lido é inválido !!!", "Ok");
                    return;
                }

                LoadingMessage = "Localizando...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                #endregion

                string identificador = QrCodeLido;

                // This local repository shadows the _entradaRepository field for this method only.
                IEntradaRepository _entradaRepository = new EntradaRepository();
                //  Localiza o carro no banco de dados
                try
                {
                    // Codes of 36 characters are looked up as an IDENTIFICADOR. Codes of 9
                    // characters are parsed as the sequential number, so "000001234" becomes 1234,
                    // and searched with an empty plate.
                    if (QrCodeLido.Length != 9)
                    {
                        _entrada = await _entradaRepository.GetEntrada(identificador);
                    }
                    else
                    {
                        int i;

                        // Non-numeric or out-of-range text throws here and is reported by the
                        // inner catch as an invalid code.
                        i = System.Convert.ToInt32(identificador);

                        _entrada = await _entradaRepository.GetEntradaPlacaSequencial("", i);

                    }


                    // Treated as not found. IsBusy is cleared before the alert, and the finally
                    // clears it again.
                    if (_entrada.IDENTIFICADOR == null)
                    {
                        IsBusy = false;
                        await Application.Current.MainPage.DisplayAlert("Erro", "Veículo não localizado !!!", "Ok");
                        return;
                    }
                    else
                    {
                        await CarregaCarro(_entrada);
                    }
                }

                catch
                {
                    await Application.Current.MainPage.DisplayAlert("Erro", "QrCode lido é inválido !!!", "Ok");
                }


            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "lerQrcode", "OK");
            }
            finally { IsBusy = false; LoadingMessage = string.Empty; }

        }

        /// <summary>
        /// A selection stores the table's TABELA code in _entrada.COBRA_QUE_TABELA and then
        /// recalculates. Null selections are ignored.
        /// </summary>
        public TAB_PRECOS_ESTADIA SelectedTabela
        {
            get
            {
                return _selectedTabela;
            }
            set
            {
                try
                {
                    if (value != null)
                    {
                        _selectedTabela = value;

                        _entrada.COBRA_QUE_TABELA = _selectedTabela.TABELA;

                        // The recalculation runs on a thread-pool task that is not awaited. The
                        // finally below therefore clears IsBusy at once, and the task sets it
                        // again while it works.
                        Task.Run(async () =>
                        {
                            PODE_RECEBER = false;
                            LoadingMessage = "Recalculando";
                            IsBusy = true;
                            await Task.Delay(App.DelayIsBusy);

                            // Recalculando
                            _entrada = await new Calculos().Calcula_Conta(_entrada, 0);

                            PODE_RECEBER = true;

                            TOTAL_DA_CONTA = _entrada.TOTAL_ESTADIA + _entrada.TOTAL_SERVICO - _entrada.TOTAL_DESC_PROMOCAO;
                            TimeSpan TEMPOSHOW = TimeSpan.FromMinutes((double)_entrada.TOTAL_TEMPO_UTILIZADO);
                            String TOTALTEMPOR = ((int)TEMPOSHOW.TotalHours).ToString("00") + TEMPOSHOW.ToString(@"\:mm");
                            TOTAL_TEMPO_UTILIZADO = TOTALTEMPOR;
                            TOTAL_PERIODO_UTILIZADO = _entrada.TOTAL_PERIODO_UTILIZADO;
                            // VALIDADO is set after Calcula_Conta, so it has no effect on this
                            // calculation, but it travels with _entrada to RecebimentoView.
                            _entrada.VALIDADO = 1;
                            NOME_TABELA = _entrada.NOME_TABELA;
                            LoadingMessage = "";
                            IsBusy = false;

                        });



                    }


                }

                catch
                {
                    Application.Current.MainPage.DisplayAlert("Erro!!", "selecionartabela", "OK");
                }
                finally
                {
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                }

            }

        }


        /// <summary>
        /// Backing fields for the two pickers. Each keeps the last non-null selection.
        /// </summary>
        private TAB_PRECOS_ESTADIA _selectedTabela;
        private TAB_SERVICOS _selectedServico;


        /// <summary>
        /// Each selection launches one unit of the chosen service on the current entry, copying the
        /// service's code, description and price.
        /// </summary>
        public TAB_SERVICOS SelectedServico
        {
            get
            {
                return _selectedServico;
            }
            set
            {
                try
                {
                    if (value != null)
                    {
                        _selectedServico = value;

                        TAB_ENTRADA_SERVICOS SERV = new TAB_ENTRADA_SERVICOS();
                        
                       
                        SERV.ID_TAB_ENTRADA = _entrada.Id;
                        SERV.IDENTIFICADOR = _entrada.IDENTIFICADOR;
                        SERV.NUMERO_LOJA = _entrada.NUMERO_LOJA;
                        SERV.SEQ_ENTRADA = _entrada.SEQUENCIAL_ENTRADA;
                        SERV.CODIGO_SERVICO = _selectedServico.CODIGO_SERVICO;
                        SERV.DESCRICAO_SERVICO = _selectedServico.DESCRICAO;
                        SERV.QTE_SERVICO = 1;
                        SERV.VALOR_SERVICO = _selectedServico.VALOR_SERVICO;
                        SERV.Id = null;

                        IEntradaServicoRepository _entradaServicoRepository;
                        _entradaServicoRepository = new EntradaServicoRepository();



                        // The insert is queued on the main thread and not awaited, so this
                        // setter's finally clears IsBusy before the insert starts, and the lambda
                        // sets it again.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                PODE_RECEBER = false;
                                LoadingMessage = "Inserindo...";
                                IsBusy = true;
                                await Task.Delay(App.DelayIsBusy);

                                SERV = await _entradaServicoRepository.InsertEntradaServico(SERV);

                                // A null from InsertEntradaServico is shown as a cloud error. The
                                // return still runs the inner finally, which reloads the pickers
                                // and clears busy.
                                if (SERV == null)
                                {
                                    await Application.Current.MainPage.DisplayAlert("Erro Nuvem !", "Erro ao acessar nuvem", "OK");
                                    return;
                                }
                                

                                // The service list is reloaded before Calcula_Conta, in the same
                                // order as in CarregaCarro.
                                await ExecuteLoadServicosLancadosCommandAsync(_entrada.Id);

                                LoadingMessage = "Calculando...";

                                _entrada = await new Calculos().Calcula_Conta(_entrada, 0);

                                PODE_RECEBER = true;

                                TOTAL_DA_CONTA = _entrada.TOTAL_ESTADIA + _entrada.TOTAL_SERVICO - _entrada.TOTAL_DESC_PROMOCAO;
                            }
                            catch { return; }
                            finally { await ExecuteLoadTabelasCommandAsync(); LoadingMessage = String.Empty; IsBusy = false; }


                        });
                    }


                }

                catch
                {
                    Application.Current.MainPage.DisplayAlert("Erro!!", "Selecionartabela", "OK");
                }
                finally
                {
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                }
            }
        }


        /// <summary>
        /// A new Command is built on every read of this property. Its parameter is cast to
        /// TAB_ENTRADA_SERVICOS, so any other type throws and is reported by the catch.
        /// </summary>
        public ICommand ApagarServicoCommand
        {
            get
            {
                return new Command<object> (async (e) =>
                {

                    try
                    {
                     
                        if (await Application.Current.MainPage.DisplayAlert("Apaga Serviço", "Apaga este Serviço " + ((TAB_ENTRADA_SERVICOS)e).DESCRICAO_SERVICO + " " + String.Format("{0:N2}", ((TAB_ENTRADA_SERVICOS)e).VALOR_SERVICO) + " ?", "OK", "Cancelar"))
                        {

                            // With SENHA_TECLA_EXCLUI at 0 no password is asked. At 1, any of the
                            // six supervisor passwords or the master is accepted; at 2, only the
                            // master. Any other value opens the dialog with an empty header and
                            // then returns without deleting.
                            if (App.SENHAS.SENHA_TECLA_EXCLUI != 0)
                            {
                                string CABECALHO = String.Empty;

                                switch (App.SENHAS.SENHA_TECLA_EXCLUI)
                                {
                                    case 1:
                                        CABECALHO = "Digite a Senha de Supervisor";
                                        break;
                                    case 2:
                                        CABECALHO = "Digite a Senha Mestre";
                                        break;
                                }

                                var SENHA = await new InputAlertDialogService().OpenCancellableTextInputAlertDialog(CABECALHO, "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário uma SENHA !");

                                // A null answer, which is the cancel case, returns without
                                // deleting.
                                if (SENHA != null)
                                {
                                    bool senha_correta = false;

                                    switch (App.SENHAS.SENHA_TECLA_EXCLUI)
                                    {
                                        case 1:
                                            if (SENHA == App.SENHAS.SENHA_SUPERVISOR_1 || SENHA == App.SENHAS.SENHA_SUPERVISOR_2 || SENHA == App.SENHAS.SENHA_SUPERVISOR_3 || SENHA == App.SENHAS.SENHA_SUPERVISOR_4 || SENHA == App.SENHAS.SENHA_SUPERVISOR_5 || SENHA == App.SENHAS.SENHA_SUPERVISOR_6 || SENHA == App.SENHAS.SENHA_MESTRE) { senha_correta = true; }
                                            break;
                                        case 2:
                                            if (SENHA == App.SENHAS.SENHA_MESTRE) { senha_correta = true; }
                                            break;
                                        default:
                                            return;
                                    }

                                    if (!senha_correta)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK");
                                        return;
                                    }
                                }
                                else
                                {
                                    return;
                                }
                            }

                            PODE_RECEBER = false;
                            LoadingMessage = "Removendo...";
                            IsBusy = true;
                            await Task.Delay(App.DelayIsBusy);

                            // The same service may be launched twice; one of them is removed.
                            EntradaServicosList.Remove(EntradaServicosList.First(x => (x.CODIGO_SERVICO == ((TAB_ENTRADA_SERVICOS)e).CODIGO_SERVICO)));
                          
                            // The list item was removed by matching CODIGO_SERVICO before this
                            // delete, and First throws into the catch if no item matches.
                            // Occurrence 27 is logged with the service value only when the delete
                            // reports success.
                            if (await _entradaServicosRepository.DeleteEntradaServico((TAB_ENTRADA_SERVICOS)e))
                            {
                                await GravaOcorrencia.Grava_Ocorrencia(27, ((TAB_ENTRADA_SERVICOS)e).VALOR_SERVICO);
                            }

                            LoadingMessage = "Calculando...";
                            // Recalculates after the delete. The list is then reloaded from the
                            // repository, replacing the locally edited one.
                            _entrada = await new Calculos().Calcula_Conta(_entrada, 0);

                            PODE_RECEBER = true;
                            TOTAL_DA_CONTA = _entrada.TOTAL_ESTADIA + _entrada.TOTAL_SERVICO - _entrada.TOTAL_DESC_PROMOCAO;

                            LoadingMessage = string.Empty;
                            IsBusy = false;

                            await ExecuteLoadServicosLancadosCommandAsync(_entrada.Id);

                        }


                    }
                    catch
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro!!", "ApagarServico", "OK");
                    }
                    finally { IsBusy = false; LoadingMessage = string.Empty; }


                });

            }
        }


        /// <summary>
        /// Comando de Recebimento
        /// </summary>
        /// <returns></returns>

        private async Task ExecuteReceberCommandAsync()
        {
            // Ignored while busy. Otherwise the current _entrada and the service list are pushed
            // to RecebimentoView.
            if (IsBusy)
            {
                return;
            }

            //  Passa por uma Tela de cobrança
            await _navigation.PushAsync(new RecebimentoView(_entrada, EntradaServicosList));

        }

        /// <summary>
        /// Carrega Pickers
        /// </summary>
        /// <returns></returns>
        private async Task ExecuteLoadTabelasCommandAsync()
        {


            // Tables load only when USA_RECALCULO is 1 and the entry has no event, and services
            // load only when CONTROLA_SERVICO is 1. A list that is not loaded keeps its previous
            // contents.
            try
            {
                

                // Carregando As Tabelas
                if (USA_RECALCULO == 1 && _entrada.COD_EVENTO == 0)
                {
                    List<TAB_PRECOS_ESTADIA> t = await _tabelaRepository.GetAllTabela();
                    NomesTabelasList = t;
                }

                if (CONTROLA_SERVICO == 1)
                {
                    List<TAB_SERVICOS> s = await _servicoRepository.GetAllServico();
                    NomesServicosList = s;

                }
              
            }
            catch
            {
               await Application.Current.MainPage.DisplayAlert("Erro!!", "CarregarTabelas", "OK");
            }


        }

        /// <summary>
        /// Carrega Serviços lançados
        /// </summary>
        /// <returns></returns>
        private async Task ExecuteLoadServicosLancadosCommandAsync(string ID)
        {
            // Replaces EntradaServicosList with the repository result and sets TEM_SERVICO from
            // its count. A null result throws on Count and is reported by the catch.
            try
            {
                List<TAB_ENTRADA_SERVICOS> list = await _entradaServicosRepository.GetEntradaServico(ID);
                EntradaServicosList = list;

                if (EntradaServicosList.Count > 0) { TEM_SERVICO = true; } else { TEM_SERVICO = false; }
                
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!", "CaregarServicos", "OK"); ;
            }


        }
        #endregion
    }
}
