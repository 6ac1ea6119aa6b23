/*
 * Drives a check-in screen for parked cars. The constructor copies App.PARAMETROS into screen
 * flags and builds the commands, and ExecuteCarregaViewsCommandAsync fills the pick lists the
 * flags ask for. The plate can come from typing, from voice input, or from a photo posted to a web
 * API, which returns plate, make, model and a printable image checked by CalculateChecksum.
 * ExecuteAddEntradaCommandAsync validates the data and classifies the entry, then saves the
 * TAB_ENTRADA header and its service rows, prints, and finally leaves the screen or resets it for
 * the next car. IsBusy is the shared guard: each loader and the save return at once while it is
 * set, and their finally blocks clear it. RECARREGAR_CONTROLES links the photo command to the next
 * view load.
 */
using Acr.UserDialogs;
using quabeTro.Models;
using quabeTro.Services.Eventos;
using quabeTro.Services.Mensalista;
using quabeTro.Services.Salas;
using quabeTro.Services.Tabelas;
using quabeTro.Utils;
using MvvmHelpers;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Entrada
{
    /// <summary>
    /// Fields such as PLACA, FOTO_1 to FOTO_4, COD_SALA, _entrada and most repositories are not
    /// declared here, so they come from BaseEntradaViewModel. This class adds the commands and the
    /// flow that fills those fields and saves them.
    /// </summary>
    public class DetalheEntradaViewModel : BaseEntradaViewModel
    {
        /// <summary>
        /// Set to true by the photo command only after a plate read passed its checks, and set to
        /// false when the photo web call returns a failed status. The save copies it into
        /// _entrada.USOU_OPENALPR as 1 or 0.
        /// </summary>
        bool USEI_ALPR;
        /// <summary>
        /// A single static client, so every instance of this screen shares it for both POSTs in the
        /// photo command instead of creating a client per request.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Services picked on this screen, in the order they were added; the same service can
        /// appear more than once. EntradaServicosList is rebuilt from it with ToList after each add
        /// or removal, and the save reads that copy.
        /// </summary>
        public ObservableRangeCollection<TAB_SERVICOS> ServicosSelecionados { get; } = new ObservableRangeCollection<TAB_SERVICOS>();
        /// <summary>
        /// Receives the TAB_ENTRADA_SERVICOS row returned by each successful insert during the
        /// save.
        /// </summary>
        public ObservableRangeCollection<TAB_ENTRADA_SERVICOS> EntradaServico { get; } = new ObservableRangeCollection<TAB_ENTRADA_SERVICOS>();

        /// <summary>
        /// Created in the constructor; the save uses it to insert one row per selected service.
        /// </summary>
        public Services.EntradaServicos.IEntradaServicoRepository _entradaServicoRepository;

        /// <summary>
        /// Text built during the save for monthly customers (name, spots used, warnings) and passed
        /// to Imprime_Entrada for the ticket. It is emptied at the start of every save attempt.
        /// </summary>
        string MSG_PARA_MENSALISTA = string.Empty;
        /// <summary>
        /// Starts true so the first view load fills the pick lists. The photo command sets it to
        /// false, and a finished save that stays on the screen sets it back to true.
        /// </summary>
        bool RECARREGAR_CONTROLES = true;

        /// <summary>
        /// Assigned once in the constructor; ApagarServicoCommand is the exception and is built in
        /// its property getter.
        /// </summary>
        public ICommand AddEntradaCommand { get; set; }
        public ICommand CarregaViewsCommand { get; set; }
        public ICommand TiraFotoCommand { get; set; }
        public ICommand LimparFotoCommand { get; set; }
        public ICommand RecarregarSalasCommand { get; set; }
        public ICommand RecarregarEventosCommand { get; set; }
        /// <summary>
        /// Runs VoltarInicio, which does nothing while IsBusy is set.
        /// </summary>
        public ICommand BACKTOHOME { get; private set; }
        public ICommand MicrofoneCommand { get; private set; }

        /// <summary>
        /// Resolved from DependencyService on each microphone use, not in the constructor.
        /// </summary>
        Services.Speech.ISpeechToText _pegaVoz;

        //*************************************************************************
        public DetalheEntradaViewModel(INavigation navigation)
        {
            // If any step throws, the steps after it do not run, so commands assigned later stay
            // unset and only a generic alert is shown.
            try
            {
                _navigation = navigation;

                // The record that InsertEntrada saves. It is new for each screen instance, and
                // SelectedTabela and the save write into it directly.
                _entrada = new TAB_ENTRADA();
                //*************************************
                BACKTOHOME = new Command(() => VoltarInicio());

                //Carregar Dados dos Repositorios
                _entradaRepository = new Services.Entrada.EntradaRepository();
                // Each repository is created directly rather than injected, so this view model
                // always uses these concrete classes.
                _entradaServicoRepository = new Services.EntradaServicos.EntradaServicoRepository();
                _carromensalistaRepository = new Services.Mensalista.MensalistaRepository();
                _carrofabricanteRepository = new Services.Fabricante.FabricanteRepository();
                _modelofabricanteRepository = new Services.Modelo.ModeloRepository();
                _eventoRepository = new EventoRepository();
                _salaRepository = new SalaRepository();
                _tabelaRepository = new TabelaRepository();
                _servicoRepository = new Services.Servicos.ServicoRepository();

                // Settings are read only here, so a setting changed while the screen is open takes
                // effect the next time the screen is built.
                CONTROLA_VAGA_SALA = App.PARAMETROS.CONTROLA_VAGA_SALA;
                CONTROLA_SERVICO = App.PARAMETROS.CONTROLA_SERVICO;
                // PERGUNTA_SO_SERVICO follows CONTROLA_SERVICO: 1 when services are controlled,
                // otherwise 0.
                if (CONTROLA_SERVICO == 1) { PERGUNTA_SO_SERVICO = 1; }
                else { PERGUNTA_SO_SERVICO = 0; }

                // SO_SERVICOS is only set to 1 here and is not set to 0 here. The stay-on-screen
                // reset at the end of a save sets it to 0, and the save refuses a SO_SERVICOS
                // entry that has no services.
                if (App.PARAMETROS.AVULSOS_SO_SERVICO == 1) { SO_SERVICOS = 1; }

                CONTROLA_BOX = App.PARAMETROS.CONTROLA_BOX;
                CONTROLA_EVENTO = App.PARAMETROS.CONTROLA_EVENTO;
                PEDE_TAB_ENTRADA = App.PARAMETROS.PEDE_TAB_ENTRADA;

                // Voice entry is always off on iOS, whatever the setting.
                if (Device.RuntimePlatform=="iOS") { USA_MICROFONE = 0; }
                else { USA_MICROFONE = App.PARAMETROS.USA_VOZ_PEDE_PLACA; }

                // Both start at 0, so with neither make setting on, the save skips the make and
                // model checks.
                CONTROLA_MARCA = 0;
                CONTROLA_MODELO = 0;
                // Asking for the model always means asking for the make too; the make-and-model
                // setting overrides the make-only setting.
                if (App.PARAMETROS.PEDE_SO_FABRICANTE == 1) { CONTROLA_MARCA = 1; CONTROLA_MODELO = 0; }
                if (App.PARAMETROS.CONTROLA_MARCA_MODELO == 1) { CONTROLA_MARCA = 1; CONTROLA_MODELO = 1; }

                PEDE_AVARIA = App.PARAMETROS.PEDE_AVARIA;
                TIRA_FOTO = App.PARAMETROS.TIRA_FOTO;
                // Starts at 1; ExecuteCarregaViewsCommandAsync may turn it off.
                PEDE_PLACA = 1;

                // Besides the view's own binding, the save calls this method directly when it
                // stays on the screen for the next car.
                CarregaViewsCommand = new Command(async() => await ExecuteCarregaViewsCommandAsync());

                AddEntradaCommand = new Command(async () => await ExecuteAddEntradaCommandAsync());
                TiraFotoCommand = new Command(async () => await ExecuteTiraFotoCommandAsync());
                // Runs synchronously, because clearing only assigns fields.
                LimparFotoCommand = new Command(() => ExecuteLimparFotoCommand());
                RecarregarSalasCommand = new Command(async()=> await ExecuteLoadSalasCommandAsync());
                RecarregarEventosCommand = new Command(async() => await ExecuteLoadEventosCommandAsync());
                MicrofoneCommand = new Command(async()=> await ExecuteUsaMicrofoneCommandAsync());
                //*********************************************
            }
            catch
            {
                // A constructor cannot await, so the alert task is started and not waited for.
                Application.Current.MainPage.DisplayAlert("Erro !", "DetalheEntrada", "OK");
            }
        }
        //*************************************************************************
        private void VoltarInicio()
        {
            // Ignores going back while a save or load is running.
            if (IsBusy) { return; }

            // Navigation back is handed to Utils.BackToHome.VoltarNome with this screen's
            // INavigation.
            Utils.BackToHome.VoltarNome(_navigation);
        }
        //*************************************************************************
        public async Task ExecuteUsaMicrofoneCommandAsync()
        {
            try
            {
                // The speech service is looked up on every tap, so the platform implementation can
                // differ per device.
                _pegaVoz = DependencyService.Get<Services.Speech.ISpeechToText>();
                // Waits for the recognized text; the prompt asks the user to spell the plate.
                string text = await _pegaVoz.StartVoiceInput("Soletre a Placa");
                // "SEMMIC" is the reply returned when the device has no microphone; any other
                // reply must be a 7-character plate.
                if (text == "SEMMIC") { await Application.Current.MainPage.DisplayAlert("Ops!!", "Este aparelho NÃO possui Microfone", "OK"); return; }
                else if (text.ToString().Length != 7) { await Application.Current.MainPage.DisplayAlert("Ops!!", "Não deu certo, tente novamente", "OK"); return; }
                // Only the length is checked here; Utils.Valida.ValidaPlaca checks the format
                // later, when saving.
                PLACA = text;
            }
            catch 
            { await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteUsaMicrofone", "OK"); }
        }
        //*************************************************************************
        public async Task ExecuteCarregaViewsCommandAsync()
        {
            // Check-in needs internet to save to the cloud, so without it the screen closes at
            // once.
            if (TEM_INTERNET == 0) { await Application.Current.MainPage.DisplayAlert("Ops !", "Precisa ter Internet, tente mais tarde...", "OK"); await _navigation.PopAsync(); return; }

            // The flags set below drive which photo and plate controls the screen shows.
            try
            {
                // Both branches set the photo flags the same way; only the plate-reading flag
                // differs, and with neither plate reading nor photos, photos are turned off.
                if (TEM_INTERNET == 1 && App.CLIENTERPS.USA_OPENALPR)
                {
                    // TIRA_FOTO is read from the settings again on every load, because the last
                    // branch below sets it to 0.
                    TIRA_FOTO = App.PARAMETROS.TIRA_FOTO;
                    if (TIRA_FOTO == 1)
                    {
                        // With damage photos on, the screen asks for three photos instead of one.
                        if (PEDE_AVARIA == 1) { TIRA_UMA_FOTO = 0;TIRA_TRES_FOTO = 1; }
                        else { TIRA_UMA_FOTO = 1; TIRA_TRES_FOTO = 0; }
                    }
                    else { TIRA_UMA_FOTO = 0;TIRA_TRES_FOTO = 0; }
                    // In this branch USA_OPENALPR is true, so USA_ALPR becomes true.
                    USA_ALPR = App.CLIENTERPS.USA_OPENALPR;
                }
                else if (App.PARAMETROS.TIRA_FOTO == 1 && !App.CLIENTERPS.USA_OPENALPR)
                {
                    // Reached when photos are on in the settings but plate reading is off.
                    TIRA_FOTO = App.PARAMETROS.TIRA_FOTO;
                    if (TIRA_FOTO == 1)
                    {
                        if (PEDE_AVARIA == 1) { TIRA_UMA_FOTO = 0; TIRA_TRES_FOTO = 1; }
                        else { TIRA_UMA_FOTO = 1; TIRA_TRES_FOTO = 0; }
                    }
                    else { TIRA_UMA_FOTO = 0; TIRA_TRES_FOTO = 0; }
                    // In this branch USA_OPENALPR is false, so USA_ALPR becomes false.
                    USA_ALPR = App.CLIENTERPS.USA_OPENALPR;
                }
                else
                { TIRA_FOTO = 0; USA_ALPR=false; }

                // Skipped after a photo so the pick lists and choices are not reset.
                if (RECARREGAR_CONTROLES)
                {
                    // The loaders run one after another and each is awaited. Each returns at once
                    // if IsBusy is already set, and each clears IsBusy in its finally block, so
                    // the next loader can run.
                    if(CONTROLA_MARCA==1){ await ExecuteLoadFabricantesCommandAsync(); }
                    if (CONTROLA_VAGA_SALA == 1) {await ExecuteLoadSalasCommandAsync(); }
                    if (CONTROLA_EVENTO == 1) { await ExecuteLoadEventosCommandAsync(); }
                    if (PEDE_TAB_ENTRADA == 1) { await ExecuteLoadTabelasCommandAsync(); }
                    if (CONTROLA_SERVICO == 1) { await ExecuteLoadServicoCommandAsync(); }
                }

                // The count of registered monthly cars matters only for the PEDE_PLACA decision
                // below.
                int quantos = await _carromensalistaRepository.VeExisteCarroMensalistaCadastrado();
                // The plate prompt is hidden only when photos replace it: sequential numbering, no
                // plate reading and no monthly cars to match by plate.
                if (TIRA_FOTO == 1 && App.PARAMETROS.ENTRADA_POR_SEQUENCIAL == 1 && !App.CLIENTERPS.USA_OPENALPR && quantos == 0) { PEDE_PLACA = 0; }
                else { PEDE_PLACA = 1; }
                

            }
            catch
            {
                // Any failure above ends here with a generic alert; flags set before the failure
                // keep their values.
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteCarregaViews", "OK");
            }


        }
        //*************************************************************************
        async Task ExecuteAddEntradaCommandAsync()
        {
            try
            {
                // A second tap while a save runs returns here, and the finally block still runs.
                if (IsBusy) { return; }
                
                IsBusy = true;
               
                // The delay after this lets the busy message be shown before the checks start.
                LoadingMessage = "Verificando dados...";
                
                await Task.Delay(App.DelayIsBusy);

                // Cleared per attempt, so warnings from an earlier rejected attempt are not
                // printed on this ticket.
                MSG_PARA_MENSALISTA = string.Empty;
               
                //VERIFICAÇÔES DOS DADOS OBRIGATORIOS=======================                
                List<TAB_PRECOS_ESTADIA> Tabelas;

                // The table list is fetched again on each save, which also refreshes the list
                // bound to the screen.
                Tabelas = await _tabelaRepository.GetAllTabela();
                NomesTabelasList = Tabelas;

                // Stops early if no price table exists, because a table is always needed to price
                // the entry.
                if(NomesTabelasList.Count==0) 
                { 
                    await Application.Current.MainPage.DisplayAlert("Faltam Dados", "É necessário cadastrar Tabela de Preços", "OK");
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                    return; 
                }

                // In sequential mode the plate is not needed; the ticket number identifies the
                // car, so only the photo is checked.
                if (App.PARAMETROS.ENTRADA_POR_SEQUENCIAL == 0)
                {
                    // A null plate and an empty plate give the same message; both leave PLACA
                    // unchanged.
                    if (PLACA == null)
                    {
                        await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar a PLACA", "OK");
                        IsBusy = false;
                        LoadingMessage = string.Empty;
                        return;
                    }
                    if (string.IsNullOrEmpty(PLACA))
                    {
                        await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar a PLACA", "OK");
                        IsBusy = false;
                        LoadingMessage = string.Empty;
                        return;
                    }
                    // Plates must have exactly 7 characters, matching the voice check; a wrong
                    // plate is cleared so the user types it again.
                    if (PLACA.Length > 0 && PLACA.Length != 7)
                    {
                        // The length test only runs for a non-empty plate; the empty case already
                        // returned above.
                        await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar a PLACA no formato correto", "OK");
                        IsBusy = false;
                        LoadingMessage = string.Empty;
                        PLACA = "";
                        return;
                    }
                    // A plate of the right length that ValidaPlaca rejects is also cleared.
                    if (!Utils.Valida.ValidaPlaca(PLACA))
                    {
                        await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar a PLACA no formato correto", "OK");
                        IsBusy = false;
                        LoadingMessage = string.Empty;
                        PLACA = "";
                        return;
                    }
                }
                else
                {
                    // Reads App.PARAMETROS.TIRA_FOTO, not the TIRA_FOTO field the view load may
                    // have set to 0.
                    if (App.PARAMETROS.TIRA_FOTO==1 && FOTO_1 == null)
                    {
                        await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor tirar FOTO", "OK");
                        IsBusy = false;
                        LoadingMessage = string.Empty;
                        return;
                    }
                }

                // A BOX of 0 counts as no box chosen.
                if (CONTROLA_BOX == 1 && BOX == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar BOX", "OK");
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                    return;
                }

                // A room past its DATA_VALIDO_ATE only gets a warning here; the save continues.
                if (App.PARAMETROS.CONTROLA_VAGA_SALA == 1 && COD_SALA > 0)
                {
                    TAB_SALAS dado = await _salaRepository.GetSala(COD_SALA);
                    if (dado.DATA_VALIDO_ATE <= DateTime.Now) { await Application.Current.MainPage.DisplayAlert("Mensalidade Vencida !!", "Avisar dono da SALA sobre mensalidade em atraso ?", "Ok"); }
                }

                // A car found as a monthly customer by its plate lookup, or by an earlier try to
                // check it in, fills in make and model, which satisfies the checks below.
                if (_carroMensalista != null)
                {
                    // Only non-null values from the monthly record are copied, so a null field
                    // keeps what the screen already had.
                    if (_carroMensalista.MARCA != null) { FABRICANTE_CARRO = _carroMensalista.MARCA; }
                    if (_carroMensalista.MODELO != null) { MODELO_CARRO = _carroMensalista.MODELO; }
                }

                // The inner checks run only when make or model is empty. Example: with
                // CONTROLA_MARCA = 1, CONTROLA_MODELO = 0, a make of "FIAT" and an empty model,
                // none of the three inner tests matches, and the save goes on.
                if (CONTROLA_MARCA == 1 || CONTROLA_MODELO == 1)
                {
                    if (string.IsNullOrEmpty(FABRICANTE_CARRO) || string.IsNullOrEmpty(MODELO_CARRO))
                    {
                        // Asks for both at once when the settings require both.
                        if (CONTROLA_MARCA == 1 && CONTROLA_MODELO == 1)
                        {
                            if (string.IsNullOrEmpty(FABRICANTE_CARRO) || string.IsNullOrEmpty(MODELO_CARRO))
                            {
                                await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar Fabricante e Modelo", "OK");
                                IsBusy = false;
                                LoadingMessage = string.Empty;
                                return;
                            }
                        }
                        if (CONTROLA_MARCA == 1 && string.IsNullOrEmpty(FABRICANTE_CARRO))
                        {
                            await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar Fabricante", "OK");
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            return;
                        }
                        if (CONTROLA_MODELO == 1 && string.IsNullOrEmpty(MODELO_CARRO))
                        {
                            await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar Modelo", "OK");
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            return;
                        }
                    }
                }

                // An event is required only when EVENTO_COM_AVULSO is 0; otherwise a car can enter
                // without one.
                if (CONTROLA_EVENTO == 1 && COD_EVENTO == 0 && App.PARAMETROS.EVENTO_COM_AVULSO == 0) 
                {
                    await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar o EVENTO", "OK");
                    // This exit leaves IsBusy set, and only the finally block clears it.
                    return; 
                }

                // When the settings say the table must be chosen, 0 means none was picked.
                if (PEDE_TAB_ENTRADA == 1 && COBRA_QUE_TABELA == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar qual Tabela cobrar", "OK");
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                    return;
                }
               
                // With no table chosen, the table set for today's weekday is used; the default
                // branch cannot run because DayOfWeek has only seven values.
                if (COBRA_QUE_TABELA == 0)
                {
                    switch (DateTime.Now.DayOfWeek)
                    {
                        case DayOfWeek.Sunday: COBRA_QUE_TABELA = App.PARAMETROS.USA_TABELA_DOMINGO; break;
                        case DayOfWeek.Monday: COBRA_QUE_TABELA = App.PARAMETROS.USA_TABELA_SEGUNDA; break;
                        case DayOfWeek.Tuesday: COBRA_QUE_TABELA = App.PARAMETROS.USA_TABELA_TERCA; break;
                        case DayOfWeek.Wednesday: COBRA_QUE_TABELA = App.PARAMETROS.USA_TABELA_QUARTA; break;
                        case DayOfWeek.Thursday: COBRA_QUE_TABELA = App.PARAMETROS.USA_TABELA_QUINTA; break;
                        case DayOfWeek.Friday: COBRA_QUE_TABELA = App.PARAMETROS.USA_TABELA_SEXTA; break;
                        case DayOfWeek.Saturday: COBRA_QUE_TABELA = App.PARAMETROS.USA_TABELA_SABADO; break;
                        default: COBRA_QUE_TABELA = 1; break;
                    }
                }

                //VERIFICA SE TROCA TABELA APÓS DETERMINADA HORA
                if (App.PARAMETROS.TROCA_TABELA_APOS > 0) 
                { 
                    // After the cutoff hour the evening table replaces even a table the user
                    // picked; with QUE_HORA_APOS = 18, an entry at 18:05 uses TABELA_APOS_HORA.
                    if(DateTime.Now.Hour>= App.PARAMETROS.QUE_HORA_APOS)
                    { COBRA_QUE_TABELA = App.PARAMETROS.TABELA_APOS_HORA; }
                }
                //==================================================

                IsBusy = true;
                // IsBusy is already true here; only the message changes.
                LoadingMessage = "Verificando";
                await Task.Delay(App.DelayIsBusy);

                // The new object is replaced by the repository result on the next line.
                TAB_PRECOS_ESTADIA tabela_cobrar = new TAB_PRECOS_ESTADIA();
                // The table number must exist in the repository; a null result throws at
                // NOME_TABELA and ends in the general error alert.
                tabela_cobrar = await _tabelaRepository.GetTabela(COBRA_QUE_TABELA);
                // Fails if COBRA_QUE_TABELA names a table the repository does not return.
                NOME_TABELA = tabela_cobrar.NOME_TABELA;


                //ACERTOS DE DADOS PARA INCLUSAO========================
                ENTROU_COMO = 1; // 1=AVULSO;2=MENSALISTA;3=SÓ SERVIÇO ;4=EVENTO
                // The plate-based lookups below run only outside sequential mode; in sequential
                // mode the entry keeps ENTROU_COMO = 1.
                if (App.PARAMETROS.ENTRADA_POR_SEQUENCIAL == 0)
                {
                    // Blocks a second entry for a plate that is already parked.
                    if (await _entradaRepository.VerificaEstacionado(PLACA))
                    {
                        await Application.Current.MainPage.DisplayAlert("Estacionado", "Veículo JÁ Estacionado.", "OK");
                        // Clears photos, plate, make, model, box and services as well, so the
                        // operator starts over.
                        ExecuteLimparFotoCommand();
                        IsBusy = false;
                        LoadingMessage = string.Empty;
                        return;
                    }

                    // 1 is the starting value; the checks below may raise it to 2, 3, 4 or 5.
                    ENTROU_COMO = 1; //ENTRA SEMPRE COMO AVULSO

                    try
                    {
                        TAB_CARROS_MENSALISTAS seEhMensalista;
                        // A failed lookup is swallowed, and _carroMensalista keeps whatever value
                        // it held before.
                        seEhMensalista = await _carromensalistaRepository.GetCarroMensalistaPlacaExiste(PLACA); //PLACA
                        _carroMensalista = seEhMensalista;
                    }
                    catch (Exception e)
                    {
                        // The exception text is kept in a local only and is not shown.
                        string ssss = e.ToString();
                    }

                    //******************AQUI PODE INDICAR QUE É MENSALISTA==========
                    if (_carroMensalista.IDENTIFICADOR != null && _carroMensalista.IDENTIFICADOR==App.AUTORIZADO.CPF_CNPJ)
                    {
                        // Reached only when the found record belongs to the logged-in store
                        // (IDENTIFICADOR equals App.AUTORIZADO.CPF_CNPJ). A matching record
                        // without CPF_CNPJ_MENSALISTA skips both this block and the room, event,
                        // service and toll checks of the else branch, so it enters as regular.
                        if (_carroMensalista.CPF_CNPJ_MENSALISTA != null) //==> Existe = é Mensalista
                        {
                            ENTROU_COMO = 2;// SE LOCALIZADO MENSALITA, entra como mensalista
                            CPF_CNPJ_MENSALISTA = _carroMensalista.CPF_CNPJ_MENSALISTA;

                            // The owner is looked up by the document number stored on the car
                            // record.
                            TAB_MENSALISTAS mensalista = await _carromensalistaRepository.GetMensalista(CPF_CNPJ_MENSALISTA);

                            if (mensalista == null) 
                            { 
                                // A car linked to an owner that no longer exists stops the save.
                                await Application.Current.MainPage.DisplayAlert("Erro", "Mensalista não encontrado, recadastrar.", "OK");
                               IsBusy = false;
                               LoadingMessage = string.Empty;
                                return;
                            }

                            // Starts the ticket message with the customer's name.
                            MSG_PARA_MENSALISTA = MSG_PARA_MENSALISTA + "Nome: " + mensalista.NOME + ( "\n");

                                // Counts this owner's cars already parked, which does not include
                                // the car being checked in.
                                int CARROS_DESTE_MENSALISTA_ESTACIONADOS = await _entradaRepository.Pega_Qtos_Carros_Mensalista_Estacionados(CPF_CNPJ_MENSALISTA);
                                // For example, "Vagas: 1 usadas de: 2" when one of two contracted
                                // spots is in use.
                                MSG_PARA_MENSALISTA += "Vagas: " + CARROS_DESTE_MENSALISTA_ESTACIONADOS + " usadas de: " + mensalista.VAGAS + "\n";

                            // Past the due date plus DIAS_TOL_PARA_PAGAR the operator chooses
                            // how the car enters; within the tolerance an expired contract is
                            // only warned about and still enters as monthly.
                            if (mensalista.DATA_VALIDO_ATE.AddDays(mensalista.DIAS_TOL_PARA_PAGAR) <= DateTime.Now)
                            {
                                if (await Application.Current.MainPage.DisplayAlert("Mensalidade Vencida !!", "Mensalista em débito.  Deixa entrar como MENSALISTA (sim), se (não) entra como AVULSO ?", "Sim", "Não"))
                                { ENTROU_COMO = 2; }
                                else
                                {
                                    // Choosing "Não" turns the entry into a regular one, and the
                                    // ticket message says why.
                                    ENTROU_COMO = 1;
                                    MSG_PARA_MENSALISTA += "Mensalista entra como AVULSO\n";
                                    MSG_PARA_MENSALISTA += "Mensalidade em ATRASO\n";
                                }
                            }
                            else if (mensalista.DATA_VALIDO_ATE <= DateTime.Now)
                            {
                                // This branch covers the tolerance window, where the car still
                                // enters as monthly.
                                await Application.Current.MainPage.DisplayAlert("Mensalidade Vencida !!", "Avisar MENSALISTA de mensalidade em atraso ?", "Ok");
                                MSG_PARA_MENSALISTA += "Mensalidade VENCIDA\n";
                            }

                            //Verifica Horario
                            if ((mensalista.HORA_ENTRADA > 0 && DateTime.Now.Hour < mensalista.HORA_ENTRADA)
                                || (mensalista.HORA_SAIDA > 0 && DateTime.Now.Hour > mensalista.HORA_SAIDA))
                            {
                                // The hour window check runs after the due-date choice and can
                                // override a "Sim" above. With HORA_ENTRADA 8 and HORA_SAIDA 18,
                                // 07:30 gives hour 7 < 8, so the car enters as regular; 18:40
                                // gives hour 18, which is not > 18, so it is allowed; 19:00 enters
                                // as regular. A 0 bound is not checked.
                                MSG_PARA_MENSALISTA += "MENSALISTA entra como Avulso\n";
                                MSG_PARA_MENSALISTA += "Fora de horario contratado\n";
                                ENTROU_COMO = 1;
                            }

                            //Verifica Quantidade
                            if (CARROS_DESTE_MENSALISTA_ESTACIONADOS >= mensalista.VAGAS)
                            {
                                // With VAGAS 2 and two cars already parked, 2 >= 2, so this car
                                // enters as regular; this check also runs after, and can override,
                                // the earlier choices.
                                MSG_PARA_MENSALISTA += "MENSALISTA entra como Avulso\n";
                                MSG_PARA_MENSALISTA += "Por falta de vagas\n";
                                ENTROU_COMO = 1;
                            }
                        }

                    }
                    else //*****************NÃO LOCALIZADO EM MENSALISTA=====================    
                    { 
                        // A car not found, or found for another store, has no monthly owner on the
                        // entry.
                        CPF_CNPJ_MENSALISTA = string.Empty;

                        //PROGRAMAÇÃO->PARAMETROS-> CONTROLA SALAS
                        if (CONTROLA_VAGA_SALA == 1 && COD_SALA > 0)
                        {
                            // The room is read again to get its spot count.
                            TAB_SALAS dados_sala = await _salaRepository.GetSala(COD_SALA);                            
                            // A full room either changes the entry to a regular car or cancels it
                            // and leaves the screen; with free spots it enters as a room entry
                            // (5).
                            if (await _entradaRepository.PegaQteCarrosNaSala(COD_SALA) >= dados_sala.VAGAS)
                            {
                                // On "Não" the screen is popped and the method returns, and the
                                // finally block clears IsBusy.
                                if (await Application.Current.MainPage.DisplayAlert("Vagas da Sala Ocupadas", "Entra como AVULSO ?", "Sim", "Não")) { ENTROU_COMO = 1; }
                               
                                else { await _navigation.PopAsync(); return; }                              
                            }
                            else { ENTROU_COMO = 5; }
                        }

                        // Event beats room, and service-only (3) beats both, because each later
                        // assignment overwrites the earlier one.
                        if (CONTROLA_EVENTO == 1 && COD_EVENTO > 0) { ENTROU_COMO = 4; }

                       
                        // EntradaServicosList is null after a reset, which counts as zero
                        // services.
                        if (EntradaServicosList != null) { CONTA_QTE_SERVICO_LANCADO = EntradaServicosList.Count; }
                        else { CONTA_QTE_SERVICO_LANCADO = 0; }

                        if (SO_SERVICOS == 1 && CONTA_QTE_SERVICO_LANCADO > 0) { ENTROU_COMO = 3; }
                        else if (SO_SERVICOS == 1 && CONTA_QTE_SERVICO_LANCADO == 0)
                        {
                            // A service-only entry with no service stops the save without leaving
                            // the screen.
                            await Application.Current.MainPage.DisplayAlert("Sem serviço !!", "Está marcado SÓ SERVIÇOS, mas NÃO existe SERVIÇO lançado", "Ok");
                            IsBusy = false;
                            LoadingMessage = string.Empty;
                            return;
                        }



                        //Antes de gravar testa se tem conectCar
                        if (ENTROU_COMO == 1 && App.ConectCar.USA_CONECTCAR)
                        {
                            // The lookup below runs only for regular entries and only when
                            // App.ConectCar.USA_CONECTCAR is set.
                            LoadingMessage = "ConectCar";

                            // A short pause so the new message is shown before the lookup.
                            await Task.Delay(50);

                            quabeTro.Services.ConectCar.ISempararRepository _semParar = new Services.ConectCar.ConectCarRepository();
                            // The lookup is keyed by _entrada.PLACA.
                            var teste = await _semParar.ConsultarCliente(_entrada.PLACA);
                            if (teste.Sucesso)
                            {
                                // On Sucesso the entry records a match and the customer name from
                                // the reply; otherwise both fields are cleared.
                                _entrada.CONECTCAR_TEM = true;
                                _entrada.CONECTCAR_NOME = teste.Dados.NomeCliente;
                            }
                            else
                            {
                                _entrada.CONECTCAR_TEM = false;
                                _entrada.CONECTCAR_NOME = "";
                            }
                                                       
                        }
                        else
                        {
                            // Entries other than regular, and all entries when the lookup is off,
                            // clear both sets of tag fields.
                            _entrada.CONECTCAR_TEM = false;
                            _entrada.CONECTCAR_NOME = "";
                            _entrada.SEMPARAR_TEM = false;
                            _entrada.SEMPARAR_NOME = "";
                        }
                    }
                }//Fim do Parametro
         
                //=================================
                if (App.PARAMETROS.PEDE_DECLARACAO_OBJETOS == 1)
                {
                    string descricao_de_objetos = string.Empty;
                    // The prompt cannot be cancelled, so the save waits here until the operator
                    // confirms; an empty answer is stored as typed.
                    PromptResult result2 = await UserDialogs.Instance.PromptAsync(new PromptConfig
                    {
                        InputType = InputType.Default,
                        IsCancellable = false,
                        Message = "",
                        Title = "Declaração de objetos."
                    });
                    
                    descricao_de_objetos = result2.Text;
                    _entrada.DECLARACAO_OBJETOS = descricao_de_objetos;
                    
                }
                else { _entrada.DECLARACAO_OBJETOS = ""; }

             

                // The sequence number is taken just before saving, so a cancelled check-in above
                // does not use up a number.
                int lasequencial = await Utils.Pega_Sequencial.Pega_SEQUENCIAL(true);
                // The number taken here identifies the entry on the header and on every service
                // row.
                SEQUENCIAL_ENTRADA = lasequencial;

                // The terminal number is the logged-in store number.
                NUMERO_TERMINAL = App.AUTORIZADO.NUMERO_LOJA;
                VALIDADO = 0;
                // The entry time and the validation time are both set to now, with VALIDADO = 0.
                DATA_ENTRADA = DateTime.Now;
                DATA_HORA_VALIDADO = DateTime.Now;

                // No customer document is attached at check-in.
                CPF_CNPJ_CLIENTE = string.Empty;

                // USEI_ALPR comes from the last photo analysis on this screen.
                if (USEI_ALPR) { _entrada.USOU_OPENALPR = 1; }
                else { _entrada.USOU_OPENALPR = 0; }

                LoadingMessage = "Armazenando...";

                // A separate repository instance does the insert. The returned record supplies Id,
                // IDENTIFICADOR, NUMERO_LOJA and SEQUENCIAL_ENTRADA for the service rows and is
                // what gets printed.
                Services.Entrada.EntradaRepository repository1 = new Services.Entrada.EntradaRepository();
                TAB_ENTRADA _entrou = await repository1.InsertEntrada(_entrada); //salva o cabeçalho da entrada

                // A save with no IDENTIFICADOR skips services and printing but still falls through
                // to the end-of-entry navigation.
                if (_entrou.IDENTIFICADOR != null)
                {
                    if (EntradaServicosList != null && EntradaServicosList.Count > 0 )
                    {
                        // Any exception while inserting services is swallowed, and the flow goes
                        // on to printing.
                        try
                        {
                            // One object is reused and replaced by each insert result; Id is
                            // cleared so every service row is inserted as new.
                            TAB_ENTRADA_SERVICOS _entradaServico = new TAB_ENTRADA_SERVICOS();
                            foreach (TAB_SERVICOS item in EntradaServicosList)
                            {
                                // Each service row is tied to the saved header by its Id and its
                                // sequence number.
                                _entradaServico.ID_TAB_ENTRADA = _entrou.Id;
                                _entradaServico.IDENTIFICADOR = _entrou.IDENTIFICADOR;
                                _entradaServico.NUMERO_LOJA = _entrou.NUMERO_LOJA;
                                _entradaServico.SEQ_ENTRADA = _entrou.SEQUENCIAL_ENTRADA;
                                _entradaServico.CODIGO_SERVICO = item.CODIGO_SERVICO;
                                _entradaServico.DESCRICAO_SERVICO = item.DESCRICAO;
                                // Every selected service is saved with quantity 1; a service
                                // picked twice becomes two rows.
                                _entradaServico.QTE_SERVICO = 1;
                                _entradaServico.VALOR_SERVICO = item.VALOR_SERVICO;
                                _entradaServico.Id = null;
                                _entradaServico = await _entradaServicoRepository.InsertEntradaServico(_entradaServico);
                                // A failed cloud insert stops the remaining services but keeps the
                                // entry header already saved.
                                if (_entradaServico == null) { await Application.Current.MainPage.DisplayAlert("Erro Nuvem !", "Erro ao acessar nuvem", "OK"); break; }
                                // Only rows the cloud insert returned are added.
                                EntradaServico.Add(_entradaServico);
                            }
                        }
                        catch { }
                    }

                    // Event entries skip printing and go straight to checkout, where the event
                    // price is charged at entry.
                    if (_entrada.COD_EVENTO>0)
                    {
                        // The screen state is cleared before moving to checkout, and the method
                        // returns without the end-of-entry reset.
                        IsBusy = false;
                        LoadingMessage = string.Empty;
                        _entrada.TOTAL_CONTA = 0.00M;
                        // The saved record _entrou, not _entrada, is handed to the checkout
                        // screen.
                        await _navigation.PushAsync(new Views.Saida.DetalheSaidaView(_entrou));
                        return;
                    }



                        // Printing is skipped entirely on devices without a printer.
                        if (App.USA_IMPRESSORA)
                    {

                        bool Quereimprimir = true;
                        // With PERGUNTA_IMPRIME off, the ticket prints without asking.
                        if(App.PARAMETROS.PERGUNTA_IMPRIME==1) { Quereimprimir = await Application.Current.MainPage.DisplayAlert("Cupom", "Deseja imprimir o Cupom de Entrada ?", "Sim", "Não"); }


                        if(Quereimprimir)
                        {
                            IsBusy = true;
                            LoadingMessage = "Imprimindo...";
                            await Task.Delay(App.DelayIsBusy);

                            // Imprime_Entrada receives the printable photo bytes, the saved entry,
                            // the monthly message and the services, and reports whether it
                            // printed.
                            ImprimeRecibo PRT = new ImprimeRecibo();
                            bool imprimiu = await PRT.Imprime_Entrada(FOTO_IMPRIMIR, _entrou, MSG_PARA_MENSALISTA, EntradaServicosList);

                            IsBusy = false;
                            LoadingMessage = string.Empty;

                            // After a second failed print the screen is left, with the entry
                            // already saved; a ticket can only be had by deleting the car and
                            // checking in again.
                            if (!imprimiu)
                            {
                                // After the first failure the operator is told to check the
                                // printer and may retry once.
                                await Application.Current.MainPage.DisplayAlert("Erro !", "Verificar se Impressora está LIGADA ou se foi Programada !!!!", "OK");
                                bool quereimprimir = await Application.Current.MainPage.DisplayAlert("Cupom", "Deseja tentar de Novo ?", "Sim", "Não");
                                if (quereimprimir)
                                {
                                    IsBusy = true;
                                    LoadingMessage = "Imprimindo...";
                                    await Task.Delay(App.DelayIsBusy);

                                    // A successful retry does nothing here and goes on to the
                                    // second-copy offer below.
                                    if (await PRT.Imprime_Entrada(FOTO_IMPRIMIR, _entrou, MSG_PARA_MENSALISTA, EntradaServicosList)) { }
                                    else 
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro de novo !!", "Verificar se Impressora está LIGADA ou se foi Programada. Para obter cupom, LIGUE/CONFIGURE a impressora, exclua o carro e faça nova entrada !!!!", "OK");
                                        await _navigation.PopAsync();
                                        return;
                                    }

                                    // The optional second copy is only offered once the first copy
                                    // printed.
                                    if (App.PARAMETROS.EMITE_2_ENTRADAS == 1)
                                    {
                                        Quereimprimir = true;
                                        if (App.PARAMETROS.PERGUNTA_IMPRIME == 1) { Quereimprimir = await Application.Current.MainPage.DisplayAlert("Cupom", "Deseja o Segundo Cupom ?", "Sim", "Não"); }

                                        if (Quereimprimir)
                                        {
                                            IsBusy = true;
                                            LoadingMessage = "Imprimindo...";
                                            await Task.Delay(App.DelayIsBusy);
                                            // The result of the second copy is not checked.
                                            await PRT.Imprime_Entrada(FOTO_IMPRIMIR, _entrou, MSG_PARA_MENSALISTA, EntradaServicosList);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The first copy printed; the same second-copy offer as in the
                                // retry path follows.
                                if (App.PARAMETROS.EMITE_2_ENTRADAS == 1)
                                {
                                    Quereimprimir = true;
                                    if (App.PARAMETROS.PERGUNTA_IMPRIME == 1) { Quereimprimir = await Application.Current.MainPage.DisplayAlert("Cupom", "Deseja o Segundo Cupom ?", "Sim", "Não"); }

                                    if (Quereimprimir)
                                    {
                                        IsBusy = true;
                                        LoadingMessage = "Imprimindo...";
                                        await Task.Delay(App.DelayIsBusy);
                                        // As in the retry path, a failed second copy is not
                                        // reported.
                                        await PRT.Imprime_Entrada(FOTO_IMPRIMIR, _entrou, MSG_PARA_MENSALISTA, EntradaServicosList);
                                    }
                                }
                            }
                        }
                    }


                }

                // Cleared before the reset below, so the loaders called from
                // ExecuteCarregaViewsCommandAsync are not skipped by their IsBusy check.
                IsBusy = false;
                LoadingMessage = string.Empty;
                // Either leave the screen, or stay and reset it for the next car, reloading the
                // lists because RECARREGAR_CONTROLES is set.
                if (App.PARAMETROS.VOLTA_INICIO_ENTRADA == 0)
                {
                    await _navigation.PopAsync();
                }
                else
                {
                    RECARREGAR_CONTROLES = true;
                    // Cleared so the make-and-model fill at the start of the next save does not
                    // reuse this car's monthly record.
                    _carroMensalista = null;

                    // Also nulls EntradaServicosList and sets the service count to 0.
                    ExecuteLimparFotoCommand();
                    // Runs with RECARREGAR_CONTROLES true, so every configured pick list is
                    // fetched again.
                    await ExecuteCarregaViewsCommandAsync();
                    // The picked services are cleared after the reload; their copy was already
                    // nulled above.
                    ServicosSelecionados.Clear();
                    SO_SERVICOS = 0;
                    // The model list stays empty until a make is picked again.
                    NomesModelosList = null;
                }

            }
            catch (Exception e)
            {
                // The exception text is only kept in a local; the operator sees a generic alert.
                string PORQUE = e.ToString();
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteAddEntrada", "OK");
            }
            finally
            {
                // Runs on every exit, including the early returns above.
                IsBusy = false;
                LoadingMessage = string.Empty;
            }

        }
        //*************************************************************************
        async Task ExecuteLoadFabricantesCommandAsync()
        {
            try
            {
                // Returning here still runs the finally block, which sets IsBusy to false.
                if (IsBusy) { return; }
                LoadingMessage = "Carregando Fabricantes...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);

                List<TAB_FABRICANTES> Lista;
                // The whole make list is loaded; the models are loaded later, per make, by
                // Pega_Modelos.
                Lista = await _carrofabricanteRepository.GetAllFabricante();               
                NomesFabricantesList = Lista;

                // An empty list only warns, and the screen stays usable.
                if (NomesFabricantesList.Count == 0) { await Application.Current.MainPage.DisplayAlert("Sem Fabricantes", "Importar Fabricantes, vá em Programação -> Download dos Fabricantes e Modelos da Nuvem", "OK"); };  

                return;
            }
            catch { return; }
            finally { IsBusy = false; LoadingMessage = string.Empty; }
        }
        //*************************************************************************
        async Task ExecuteLoadSalasCommandAsync()
        {
            try
            {
                // Same IsBusy guard and finally pattern as the make loader.
                if (IsBusy) { return; }


                LoadingMessage = "Carregando Salas...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);

                List<TAB_SALAS> Salas;

                // Rooms feed SelectedSala, whose setter fills COD_SALA and NOME_SALA.
                Salas = await _salaRepository.GetAllSala();

                NomesSalasList = Salas;

                return;
            }
            catch { return; }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        //*************************************************************************
        async Task ExecuteLoadEventosCommandAsync()
        {
            try
            {
                if (IsBusy) { return; }


                LoadingMessage = "Carregando Eventos...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                
                List<TAB_EVENTOS> Eventos;

                // Events feed SelectedEvento, whose setter fills the event code, name and value.
                Eventos = await _eventoRepository.GetAllEvento();

                NomesEventosList = Eventos;
                
                return;
            }
            catch { return; }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        //*************************************************************************
        async Task ExecuteLoadTabelasCommandAsync()
        {
            try
            {
                if (IsBusy) { return; }
                               
                LoadingMessage = "Carregando Tabelas...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);

                List<TAB_PRECOS_ESTADIA> Tabelas;

                // The same list the save reloads on each attempt.
                Tabelas = await _tabelaRepository.GetAllTabela();
               
                NomesTabelasList = Tabelas;
               
                return;
            }
            catch { return; }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        //*************************************************************************
        async Task ExecuteLoadServicoCommandAsync()
        {
            try
            {
                if (IsBusy) { return; }

                LoadingMessage = "Carregando Serviços...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);

                List<TAB_SERVICOS> Servicos;
                // Called again after each picked service, so the picker list is refreshed.
                Servicos = await _servicoRepository.GetAllServico();
                NomesServicosList = Servicos;

                return;
            }
            catch { return; }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        //*************************************************************************        
        TAB_FABRICANTES _selectedFabricanteItem;
        /// <summary>
        /// Null values are ignored, so clearing the picker keeps the last make and
        /// FABRICANTE_CARRO.
        /// </summary>
        public TAB_FABRICANTES SelectedNomeFabricante
        {
            get { return _selectedFabricanteItem; }
            set
            {
                if (value != null)
                {
                    _selectedFabricanteItem = value;
                    // FABRICANTE_CARRO is what the save checks and stores.
                    FABRICANTE_CARRO = _selectedFabricanteItem.NOME_FABRICANTE;
                    NotifyPropertyChanged("SelectedNomeFabricante");
                    // Not awaited, so the model list loads after the setter returns.
                    Pega_Modelos();
                }
            }
        }
        //*************************************************************************
        public async Task Pega_Modelos()
        {
            try
            {
                // Models are loaded only when the make is controlled; the constructor sets
                // CONTROLA_MARCA whenever models are asked for.
                if (CONTROLA_MARCA == 1)
                {
                    LoadingMessage = "Carregando Modelos...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);

                    List<TAB_MODELO> Lista;
                    // Models are filtered by the selected make's name.
                    Lista = await _modelofabricanteRepository.GetAllModelosDoFabricante(_selectedFabricanteItem.NOME_FABRICANTE);
                    NomesModelosList = Lista;

                    LoadingMessage = string.Empty;
                    IsBusy = false;
                }
            }
            catch
            {
                // A failed model load shows an alert, and the finally block clears the busy state.
                await Application.Current.MainPage.DisplayAlert("Erro !", "PegaModelos", "OK");
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        //*************************************************************************
        TAB_MODELO _selectedModeloItem;
        /// <summary>
        /// Like the make picker, a null pick is ignored and MODELO_CARRO keeps its value.
        /// </summary>
        public TAB_MODELO SelectedNomeModelo
        {
            get { return _selectedModeloItem; }
            set
            {
                if (value != null)
                {
                    _selectedModeloItem = value;
                    MODELO_CARRO = _selectedModeloItem.MODELO;
                    NotifyPropertyChanged("SelectedNomeModelo");
                }
            }
        }
        //*************************************************************************
        TAB_SALAS _selectedSala;
        public TAB_SALAS SelectedSala
        {
            get { return _selectedSala; }
            set
            {
                if (value != null)
                {
                    _selectedSala = value;
                    // COD_SALA > 0 is what makes the save check the room's spots and due date.
                    COD_SALA = _selectedSala.NUMERO_SALA;
                    NOME_SALA = _selectedSala.NOME_SALA;

                    NotifyPropertyChanged("SelectedSala");
                }
            }
        }
        //*************************************************************************
        TAB_EVENTOS _selectedEvento;
        public TAB_EVENTOS SelectedEvento
        {
            get { return _selectedEvento; }
            set
            {
                if (value != null)
                {
                    _selectedEvento = value;
                    // COD_EVENTO > 0 makes the save classify the entry as an event and go to
                    // checkout instead of printing.
                    COD_EVENTO = _selectedEvento.COD_EVENTO;
                    NOME_EVENTO = _selectedEvento.NOME_EVENTO;
                    VALOR_EVENTO = _selectedEvento.VALOR_EVENTO;

                    NotifyPropertyChanged("SelectedEvento");
                }
            }
        }
        //*************************************************************************
        TAB_PRECOS_ESTADIA _selectedTabela;
        /// <summary>
        /// A null pick is ignored, so the last chosen table stays on the entry.
        /// </summary>
        public TAB_PRECOS_ESTADIA SelectedTabela
        {
            get { return _selectedTabela; }
            set
            {
                if (value != null)
                {
                    _selectedTabela = value;
                    // Writes straight to the entry model rather than through a property, so
                    // COBRA_QUE_TABELA is changed without a change notification.
                    _entrada.COBRA_QUE_TABELA = _selectedTabela.TABELA;
                    
                    NotifyPropertyChanged("SelectedTabela");
                }
            }
        }
        //*************************************************************************
        TAB_SERVICOS _selectedServico;
        /// <summary>
        /// A null pick is ignored; each non-null pick adds one more service, even the same one
        /// again.
        /// </summary>
        public TAB_SERVICOS SelectedServico
        {
            get { return _selectedServico; }
            set
            {
                if (value != null)
                {
                    _selectedServico = value;
                    // Queued on the UI thread, so the setter returns before the service is added
                    // and the prompt and list updates run where the screen's bindings live.
                    Device.BeginInvokeOnMainThread(async () => await Ve_Servico_Existe());
                    NotifyPropertyChanged("SelectedServico");
                }
            }
        }
        //*************************************************************************
        async Task Ve_Servico_Existe()
        {
            try
            {
                decimal val;
                val = 0;

                // PRECO_FIXO 0 means the price is typed for each use.
                if (_selectedServico.PRECO_FIXO == 0)
                {
                    // A variable-price service keeps asking until a non-zero amount parses; text
                    // that does not parse gives 0 and asks again, so there is no way out without
                    // entering a value.
                    do
                    {
                        decimal v3;
                        string Valor = string.Empty;
                        PromptResult result = await UserDialogs.Instance.PromptAsync(new PromptConfig
                        {
                            InputType = InputType.Default,
                            OnTextChanged = (args) =>
                            {
                                // Typed text is turned to upper case as it is entered; digits and
                                // separators are unchanged.
                                args.Value = args.Value.ToUpper();
                            },
                            IsCancellable = false,
                            Message = "",
                            Title = "Digite Valor do Serviço"
                        });
                        // Parsed with the current culture; text that does not parse leaves v3 at
                        // 0, which repeats the loop.
                        decimal.TryParse(result.Text, out v3);
                        val = v3;
                    } while (val == 0);
                    // The typed price is written onto the shared list item itself, so it remains
                    // when the same service is picked again.
                    _selectedServico.VALOR_SERVICO = val;
                }

                // The item itself is added, not a copy, so every entry of the same service shares
                // one VALOR_SERVICO.
                this.ServicosSelecionados.Add(_selectedServico);
                // The save reads this copy, not ServicosSelecionados.
                EntradaServicosList = this.ServicosSelecionados.ToList();

                if (EntradaServicosList.Count > 0)
                {
                    // The count shown on screen and tested by the service-only rule in the save.
                    CONTA_QTE_SERVICO_LANCADO = EntradaServicosList.Count;
                }
                else { CONTA_QTE_SERVICO_LANCADO = 0; }

                // Reloading the service list fetches the services again from the repository.
                await ExecuteLoadServicoCommandAsync();
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "VeServicoExiste", "OK");
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        //*************************************************************************
        public ICommand ApagarServicoCommand
        {
            get
            {
                // Each read of the property builds a new Command; the parameter is the tapped list
                // item.
                return new Command(async (e) =>
                {
                    try
                    {
                        // A parameter that is not a TAB_SERVICOS becomes null and fails at
                        // DESCRICAO, which ends in the error alert.
                        TAB_SERVICOS item = e as TAB_SERVICOS;
                        if (await Application.Current.MainPage.DisplayAlert("Apaga Serviço", "Apaga esta Serviço " + item.DESCRICAO + " ?", "OK", "Cancelar"))
                        {
                            LoadingMessage = "Removendo...";
                            IsBusy = true;
                            await Task.Delay(App.DelayIsBusy);

                            // The same service may be added twice; one of them is removed.
                            this.ServicosSelecionados.Remove(this.ServicosSelecionados.First(x => x.CODIGO_SERVICO == item.CODIGO_SERVICO));

                            // The copy the save reads is rebuilt after the removal.
                            EntradaServicosList = this.ServicosSelecionados.ToList();

                            LoadingMessage = string.Empty;
                            IsBusy = false;

                            // The count is only updated when the list empties; otherwise it keeps
                            // the count from before the removal.
                            if (EntradaServicosList.Count == 0) { CONTA_QTE_SERVICO_LANCADO = EntradaServicosList.Count; }
                        }
                    }
                    catch
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !", "ApagaServico", "OK");
                    }
                    finally
                    {
                        IsBusy = false;
                        LoadingMessage = string.Empty;
                    }
                });

            }
        }
        //*************************************************************************        
        public void ExecuteLimparFotoCommand()
        {
            // Also drops the chosen services and box, so this resets the whole entry, not just the
            // photos.
            FOTO_1 = null; FOTO_2 = null; FOTO_3 = null; FOTO_4 = null; FOTO_IMPRIMIR = null; EntradaServicosList = null; CONTA_QTE_SERVICO_LANCADO = 0;
            // FABRICANTE_CARRO and MODELO_CARRO become empty strings, which the save's make and
            // model checks treat as missing.
            PLACA = "";FABRICANTE_CARRO = "";MODELO_CARRO = "";BOX = 0;
        }
        //*************************************************************************
        public async Task ExecuteTiraFotoCommandAsync()
        {
            try
            {
               
                // The first photo clears any typed or earlier values so its result is not mixed
                // with stale data; later photos are not read and keep them.
                if (FOTO_1 == null) { PLACA = "";FABRICANTE_CARRO = "";MODELO_CARRO = ""; }
                // A photo fills in plate, make and model itself, so the next view reload must not
                // refetch the pick lists and reset the screen.
                RECARREGAR_CONTROLES = false;
                // The media plugin must be initialized before its capability checks.
                await CrossMedia.Current.Initialize();

                // All three capabilities are required; if any is missing the method returns with
                // the fields already cleared above.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsPickPhotoSupported || !CrossMedia.Current.IsTakePhotoSupported)
                { await App.Current.MainPage.DisplayAlert("Não existe câmera", "A câmera não está disponível.", "OK"); return; }

                try
                {
                    // The photo is saved under an Images folder with a name built from the current
                    // time in yyyyMMddTHHmmss form, and is not added to the album.
                    MediaFile tirar = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        CompressionQuality = 50,
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        CustomPhotoSize=15,
                        Directory = "Images",
                        SaveToAlbum = false,
                        Name = $"{DateTime.Now.ToString("yyyyMMddTHHmmss")}.jpg"
                    });
                    // A cancelled capture returns null and ends here, with RECARREGAR_CONTROLES
                    // already false.
                    if (tirar == null) { return; }
                    string xxx = tirar.AlbumPath;
                    string sss = tirar.Path;
                    // The whole image file is read into memory; these bytes are both sent for
                    // analysis and kept as FOTO_1 to FOTO_4.
                    byte[] FOTO = System.IO.File.ReadAllBytes(sss);

                    int tam_foto = FOTO.Length;

                    Models.Interface_App_WebAPI TIPO = new Models.Interface_App_WebAPI();
                   
                    //Só primeira Foto que traz informação
                    if (FOTO_1==null)
                    {
                        // Tells the web API whether to attempt a plate read for this client.
                        if (App.CLIENTERPS.USA_OPENALPR) { TIPO.USA_ALPR = 1; }
                        else { TIPO.USA_ALPR = 0; }                        


                        IsBusy = true;
                        loadingMessage = "Analizando Foto...";
                        await Task.Delay(App.DelayIsBusy);

                        // The paper setting defaults to true and the brightness defaults to "115"
                        // when they were never saved.
                        bool b58 = Xamarin.Essentials.Preferences.Get("BOBINA58", true);
                        string brilho = Xamarin.Essentials.Preferences.Get("BRILHO", "115");

                        if (b58)
                        {
                            // The width, height and converter flags depend on the paper setting
                            // (58 mm or 80 mm); brightness comes from a saved preference that
                            // defaults to "115".
                            TIPO.LARGURA = 320;
                            TIPO.ALTURA = 320;
                            TIPO.PARAMETROS_EPSON = "/c -2s -58mm -center -b16 -b"+ brilho + " -h80 -180dpi -errdiff -bmp ";
                        }
                        else
                        {
                            // The 80 mm branch asks for a 350 by 350 image instead of 320 by 320.
                            TIPO.LARGURA = 350;
                            TIPO.ALTURA = 350;
                            TIPO.PARAMETROS_EPSON = "/c -2s -80mm -center -b16 -b" + brilho + " -h80 -180dpi -errdiff -bmp ";
                        }

                        // The request carries the photo bytes plus store and device identity from
                        // App.CLIENTERPS and App.AUTORIZADO.
                        TIPO.IMAGEM = FOTO;
                        TIPO.IDENTIFICADOR = App.CLIENTERPS.IDENTIFICADOR;
                        TIPO.SERIAL_APARELHO = App.AUTORIZADO.SERIAL_APARELHO;
                        TIPO.NUMERO_LOJA = App.CLIENTERPS.NUMERO_LOJA;
                        TIPO.NOME_REVENDA = App.CLIENTERPS.NOME_REVENDA;
                        TIPO.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                        TIPO.NOME = App.AUTORIZADO.NOME_LOJA;
                       

                        //verifica se esta sincronizando e mantem o app carregando
                        quabeTro.Helpers.DatabaseHelper databaseHelper = new Helpers.DatabaseHelper();
                        // Waits for any running server sync before the upload.
                        await databaseHelper.Verifica_Atualizando_Servidor();
                        

                        // The request body must match Interface_App_WebAPI, because the same type
                        // is used to deserialize the reply.
                        string url = $"https://parking-api.example/api/Foto";
                        // The request body is sent as UTF-8 JSON.
                        var contentt = new StringContent(JsonConvert.SerializeObject(TIPO), Encoding.UTF8, "application/json");
                        // Awaited until the upload finishes; the photo
                        // bytes travel inside the JSON body, so the request grows with the photo
                        // size.
                        var resp = await client.PostAsync(url, contentt);
                        if (resp.IsSuccessStatusCode)
                        {
                            // The read task is not awaited; .Result waits for the body before it
                            // is deserialized.
                            var result = resp.Content.ReadAsStringAsync();
                            dados_foto = JsonConvert.DeserializeObject<Models.Interface_App_WebAPI>(result.Result);

                            if (TIPO.USA_ALPR == 1)
                            {
                                // With plate reading on, a reply missing any of plate, make or
                                // model counts as a failed read and the whole photo set is
                                // discarded.
                                if (dados_foto.PLACA_API == null || dados_foto.MARCA_API == null || dados_foto.MODELO_API == null)
                                {
                                    await Application.Current.MainPage.DisplayAlert("Não identificado", "Favor tentar outra Foto", "OK");
                                    ExecuteLimparFotoCommand();
                                    IsBusy = false;
                                    LoadingMessage = string.Empty;
                                    return;
                                }
                            }

                            string sarea = "";
                            string mmoddelo = "";

                            if (TIPO.USA_ALPR == 1)
                            {
                                // The plate from the reply replaces the cleared PLACA; the
                                // 7-character and format checks run when saving.
                                PLACA = dados_foto.PLACA_API;
                                if (dados_foto.MARCA_API != null && dados_foto.MODELO_API != null)
                                {
                                    if (dados_foto.MARCA_API.Length > 0 && dados_foto.MODELO_API.Length > 0)
                                    {
                                        sarea = dados_foto.MARCA_API.Replace('_', ' ').ToUpper().Trim();
                                        // The make is stripped out of the model text, so for a
                                        // make "FIAT" and a model "FIAT_UNO" the model becomes
                                        // "UNO".
                                        mmoddelo = dados_foto.MODELO_API.Replace('_', ' ').ToUpper().Replace(sarea, "").Trim();
                                    }
                                }
                                // Make and model are only overwritten when the settings ask for
                                // them, so any other settings keep the values cleared at the start
                                // of this method.
                                if (CONTROLA_MARCA == 1) { FABRICANTE_CARRO = sarea; }
                                if (CONTROLA_MODELO == 1) { MODELO_CARRO = mmoddelo; }
                            }

                            // FOTO_IMPRIMIR is the image later passed to Imprime_Entrada for the
                            // ticket.
                            if (b58) { FOTO_IMPRIMIR = dados_foto.BIN_EPSON_API; }
                            else { FOTO_IMPRIMIR = dados_foto.BIN_EPSON_API; }
                            //=================


                            if (CalculateChecksum(dados_foto.BIN_EPSON_API) != dados_foto.CHECKSUM_EPSON)
                            {
                                // Reached when the low-byte sum of BIN_EPSON_API differs from
                                // CHECKSUM_EPSON; clearing also drops the FOTO_IMPRIMIR set just
                                // above.
                                await Application.Current.MainPage.DisplayAlert("Erro checksum", "Favor tirar outra Foto", "OK");
                                ExecuteLimparFotoCommand();
                                IsBusy = false;
                                LoadingMessage = string.Empty;
                                return;
                            }

                            if (TIPO.USA_ALPR == 1)
                            {
                                try
                                {
                                    // USEI_ALPR is set before the log call, so the entry is marked
                                    // as plate-read even if logging fails; the failure is
                                    // swallowed on purpose so it cannot block the check-in.
                                    USEI_ALPR = true;

                                    // The log record pairs the read plate and colour with the make
                                    // and model as stored on screen.
                                    TAB_ALPR _gravaLOGAlpr = new TAB_ALPR();
                                    _gravaLOGAlpr.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                    _gravaLOGAlpr.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                    _gravaLOGAlpr.SERIAL_APARELHO = App.AUTORIZADO.SERIAL_APARELHO;
                                    _gravaLOGAlpr.SOLICITADO_POR = App.AUTORIZADO.SOLICITADO_POR;
                                    _gravaLOGAlpr.DATA = DateTime.Now;                                    
                                    _gravaLOGAlpr.PLACA = dados_foto.PLACA_API;
                                    _gravaLOGAlpr.FABRICANTE = FABRICANTE_CARRO;
                                    _gravaLOGAlpr.MODELO = MODELO_CARRO;
                                    _gravaLOGAlpr.COR = dados_foto.COR_API;

                                    // A second POST to the same client sends the log; its boolean
                                    // reply is read but does not change the check-in.
                                    url = $"https://parking-api.example/GravaLOG";
                                    contentt = new StringContent(JsonConvert.SerializeObject(_gravaLOGAlpr), Encoding.UTF8, "application/json");
                                    resp = await client.PostAsync(url, contentt);
                                    if (resp.IsSuccessStatusCode)
                                    {
                                        result = resp.Content.ReadAsStringAsync();
                                        Boolean retorna = JsonConvert.DeserializeObject<bool>(result.Result);
                                    }
                                    else
                                    {
                                        var r = resp.Content.ReadAsStringAsync();
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                        else
                        {
                            // A failed HTTP status leaves FOTO_IMPRIMIR and the plate unset but
                            // still stores the photo below.
                            USEI_ALPR = false;
                            // The error body is read and discarded.
                            var r = await resp.Content.ReadAsStringAsync();
                        }

                        // The response is disposed here on both the success and the failure path;
                        // the early returns above skip this line.
                        resp.Dispose();


                    }

                    // With damage photos on, up to four photos are kept; a fifth shifts the others
                    // down and drops the oldest, while FOTO_1 always holds the newest.
                    if (PEDE_AVARIA == 1)
                    {
                        // FOTO_1 is still null here on the first photo, so the web call above ran
                        // for it before it was stored.
                        if (FOTO_1 == null) { FOTO_1 = FOTO; }
                        else if (FOTO_2 == null) { FOTO_2 = FOTO; }
                        else if (FOTO_3 == null) { FOTO_3 = FOTO; }
                        else if (FOTO_4 == null) { FOTO_4 = FOTO; }
                        else
                        {
                            // Example: with photos A, B, C and D in FOTO_1 to FOTO_4, a new photo
                            // E gives FOTO_1 = E, FOTO_2 = A, FOTO_3 = B and FOTO_4 = C, and D is
                            // dropped.
                            FOTO_4 = FOTO_3;
                            FOTO_3 = FOTO_2;
                            FOTO_2 = FOTO_1;
                            FOTO_1 = FOTO;
                        }
                    }
                    else { FOTO_1 = FOTO; }

                }
                catch(Exception e) 
                { e.ToString(); await Application.Current.MainPage.DisplayAlert("Ops!!", "Tente novamente....", "Ok"); }
                

                // Cleared here and again in finally, so the screen is released whichever path was
                // taken.
                IsBusy = false;
                LoadingMessage = string.Empty;

            }
            catch(Exception e)
            {
                e.ToString();
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteTirarFoto", "OK");
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        //*************************************************************************
        private int CalculateChecksum(byte[] byteToCalculate)
        {
            // int addition wraps on overflow in unchecked code, and 2^32 is a multiple of 256, so
            // the low 8 bits stay correct even for very large images.
            int CheckSum = 0;
            foreach (byte dados in byteToCalculate)
            {
                CheckSum += dados;
            }
            // Sums every byte of the image and keeps only the low 8 bits, so the result is always
            // 0..255; for bytes 200, 100 and 10 the sum 310 becomes 310 & 0xFF = 54. An empty
            // array gives 0, and a null array throws inside the foreach.
            CheckSum = CheckSum & 0xFF;
            // The value is compared with CHECKSUM_EPSON from the web reply.
            return CheckSum;
        }
    }
}
