/*
 * Handles login and store selection, sharing results through static App fields and Preferences.
 * VeOperCommand reloads App.AUTORIZADO and App.CLIENTERPS, sets the hint shown when no operator
 * exists and posts a request to a cloud endpoint. LoginCommand runs VerificarLogin. Its
 * Checa_Senha reloads the authorization record, resolves the selected store, sets the reseller
 * flag, warns about missing setup and matches the password to an operator before pushing MainPage.
 * Choosing a store through SelectedFilial starts Trata_Troca_Loja, which can require the master
 * password and persists the new store number. IsBusy and LoadingMessage bracket each step.
 */
using FluentValidation.Results;
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.PedeSenha;
using quabeTro.Services.Autorizado;
using quabeTro.Services.ClienteRPS;
using quabeTro.Services.Operadores;
using quabeTro.Services.Revendas;
using quabeTro.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Login
{
    public class LoginViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private INavigation _navigation;

        private List<TAB_AUTORIZADO> _nomesFilialList;
        /// <summary>
        /// This public field backs SelectedFilial. The parameter of the same name in
        /// Trata_Troca_Loja shadows it inside that method.
        /// </summary>
        public TAB_AUTORIZADO _selectedFilialItem;

        private bool mostra_picker;
        private string dica;
        private string loadingMessage;
        private bool isbusy;

        private string senha;
        public Command LoginCommand { get; }
        public Command VeOperCommand { get; }

        public LoginViewModel(INavigation navigation)
        {
            // Senha is read when the command executes, so the password bound at that moment is the
            // one checked.
            LoginCommand = new Command(async () => await VerificarLogin(Senha).ConfigureAwait(true));
            VeOperCommand = new Command(async () => { await VeTemOperadorCommandAsync().ConfigureAwait(true); });
            _navigation = navigation;
        }
        public List<TAB_AUTORIZADO> ListaFiliais
        {
            get => _nomesFilialList;
            set
            {
                _nomesFilialList = value;
                NotifyPropertyChanged(nameof(ListaFiliais));
            }
        }

        /// <summary>
        /// Runs as async void from the SelectedFilial setter, so the caller does not wait and every
        /// failure must be handled here. The inner catch shows an alert. The outer finally always
        /// clears the busy state, including after the early returns.
        /// </summary>
        public async void Trata_Troca_Loja(TAB_AUTORIZADO _selectedFilialItem)
        {
            try
            {
                try
                {
                    // The master password prompt appears only when App.SENHAS is set; otherwise
                    // the store changes with no prompt.
                    if (App.SENHAS != null)
                    {
                        var senhax = await new InputAlertDialogService()
                              .OpenCancellableTextInputAlertDialog(
                              "Digite a SENHA MESTRE para Acesso. ",
                              "Digite a Senha..", "OK", "Cancelar",
                              "Ops! É necessário a SENHA MESTRE !")
                              .ConfigureAwait(true);

                        // A null reply means the dialog was cancelled: the store data is reloaded
                        // through VeTemOperadorCommandAsync and nothing changes. A non-null reply
                        // must equal SENHA_MESTRE exactly, or the switch stops after an alert.
                        if (senhax != null)
                        {
                            if (senhax != App.SENHAS.SENHA_MESTRE)
                            {
                                await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                                return;
                            }
                        }
                        else
                        {
                            await VeTemOperadorCommandAsync().ConfigureAwait(true);
                            return;
                        }

                    }

                    // The previous store is kept before it is overwritten, so the comparison below
                    // can tell a real change from picking the same store. The new number and name
                    // are written to Preferences in both cases.
                    int loja_selecionada_antiga = App.AUTORIZADO.LOJA_SELECIONADA;

                    App.AUTORIZADO.LOJA_SELECIONADA = _selectedFilialItem.NUMERO_LOJA;
                    Preferences.Set("LOJA_SELECIONADA", App.AUTORIZADO.LOJA_SELECIONADA);
                    Preferences.Set("NOME_LOJA_SELECIONADA", _selectedFilialItem.NOME_LOJA);

                    // Example: with current store 1 and store 3 picked, the record is updated and
                    // the user is told to use the password of the new store. Picking 1 again only
                    // shows the same-store notice.
                    if (loja_selecionada_antiga != _selectedFilialItem.NUMERO_LOJA)
                    {
                        IsBusy = true;
                        LoadingMessage = "Trocando ...";
                        await Task.Delay(App.DelayIsBusy);

                        IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
                        // NUMERO_LOJA and CPF_CNPJ are restored from Preferences before saving.
                        // They default to 1 and an empty string when those keys were never
                        // written.
                        App.AUTORIZADO.NUMERO_LOJA = Preferences.Get("NUMERO_LOJA", 1);
                        App.AUTORIZADO.CPF_CNPJ = Preferences.Get("CPF_CNPJ_CLIENTE", string.Empty);

                        await _autorizadoRepository.UpdateAutorizado(App.AUTORIZADO).ConfigureAwait(true);

                        // Reads back the value just stored under LOJA_SELECIONADA, so
                        // App.LOJA_SELECIONADA matches the new store.
                        App.LOJA_SELECIONADA = Preferences.Get("LOJA_SELECIONADA", App.AUTORIZADO.LOJA_SELECIONADA);

                        await Application.Current.MainPage.DisplayAlert("* Aviso *", "Você agora está na Loja " + _selectedFilialItem.NOME_LOJA + " Use a senha desta nova Loja.", "Ok").ConfigureAwait(true);
                    }
                    else await Application.Current.MainPage.DisplayAlert("* Aviso *", "Mesma loja atual selecionada", "Ok").ConfigureAwait(true);
                }
                catch
                {
                    await Application.Current.MainPage.DisplayAlert("Erro !!", "TrataTrocaLoja", "Ok").ConfigureAwait(true);
                }
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        public TAB_AUTORIZADO SelectedFilial
        {
            get => _selectedFilialItem;
            set
            {
                _selectedFilialItem = value;
                // Setting null only clears the selection; any other value starts the store switch
                // without awaiting it.
                if (value != null) Trata_Troca_Loja(_selectedFilialItem);
            }
        }

        public bool MostraPicker
        {
            set
            {
                mostra_picker = value;
                NotifyPropertyChanged(nameof(MostraPicker));
            }
            get => mostra_picker;
        }

        /// <summary>
        /// This method is public, and Trata_Troca_Loja also calls it when the master password
        /// prompt is cancelled. App.AUTORIZADO must already be set, because its SERIAL_APARELHO is
        /// read below.
        /// </summary>
        public async Task VeTemOperadorCommandAsync()
        {
            IsBusy = true;
            LoadingMessage = "Verifica Filiais";
            await Task.Delay(App.DelayIsBusy);

            try
            {
                MostraPicker = false;
                IOperadorRepository _operadorRepository = new OperadorRepository();
                // When no operators are stored, the hint tells the user to log in with an empty
                // password, which Checa_Senha accepts in that case.
                if ((await _operadorRepository.GetAllOperador().ConfigureAwait(true)).Count == 0)
                {
                    Dica = "Como ainda não tem OPERADOR cadastrado, toque no botão 'LOGIN' sem digitar NADA";

                }
                else Dica = string.Empty;

                IClienteRPSRepository _clienteRPSRepository = new ClienteRPSRepository();
                App.CLIENTERPS = await _clienteRPSRepository.GetClienteRPS().ConfigureAwait(true);
                IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
                var teste = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
                // The record loaded by serial replaces the global App.AUTORIZADO that the rest of
                // this class reads.
                App.AUTORIZADO = teste;
                teste.PERMITE_VER_LOJAS = 0;
                if (teste.PERMITE_VER_LOJAS == 1)
                {
                    var comp = _autorizadoRepository.GetFiliais(App.AUTORIZADO.CPF_CNPJ).ConfigureAwait(true);
                    var gdi = await comp;
                    App.NUMERO_DE_LOJAS = gdi.Count;
                    if (gdi.Count > 1)
                    {
                        List<TAB_AUTORIZADO> gdi_sem_repetir = new List<TAB_AUTORIZADO>();
                        foreach (TAB_AUTORIZADO gdixy in gdi)
                        {
                            //ve loja repetida
                            bool tem = false;
                            foreach (TAB_AUTORIZADO iService in gdi_sem_repetir)
                            {
                                if (gdixy.NUMERO_LOJA == iService.NUMERO_LOJA)
                                {
                                    tem = true;
                                }
                            }
                            if (!tem) gdi_sem_repetir.Add(gdixy);
                        }
                        MostraPicker = true;
                        ListaFiliais = gdi_sem_repetir;
                    }
                }
                else MostraPicker = false;
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "VeTemOperador", "OK").ConfigureAwait(true);
            }
            // Runs in its own try, so a failure in the lookups above does not skip it. Its own
            // failure shows a separate cloud-error alert.
            try
            {
                DatabaseHelper DBHelper = new DatabaseHelper();
                await DBHelper.Verifica_Atualizando_Servidor();

                var urlxx = "http://cloud-api.example/ZERA_MOV_MAIS_6_MESES";
                // The request body carries the CPF_CNPJ of the device as IDENTIFICADOR, its
                // NUMERO_LOJA, and both dates set to the current time.
                var content = new StringContent(JsonConvert.SerializeObject(new PEDE_REL_CAIXA
                {
                    IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                    NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA,
                    COD_PROG = 97,
                    EXECUTAR_FECHAMENTO = 0,
                    DATA_INICIO = DateTime.Now,
                    DATA_FINAL = DateTime.Now
                }), Encoding.UTF8, "application/json");

                using (var newHttpClient = new HttpClient())
                {
                    var result = await newHttpClient.PostAsync(urlxx, content).ConfigureAwait(true);
                    // A failed status code passes with no message; only exceptions reach the alert
                    // below.
                    if (result.IsSuccessStatusCode)
                    {
                        JsonConvert.DeserializeObject<List<TAB_CAIXA>>(await result.Content.ReadAsStringAsync().ConfigureAwait(true));
                    }
                }

            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro", "Ocorreu erro na Nuvem.", "Ok").ConfigureAwait(true);
            }
            // The busy state is cleared only after both blocks, since each block catches its own
            // errors.
            IsBusy = false;
            LoadingMessage = "";
        }
        /// <summary>
        /// Order matters here. The authorization record is reloaded before the store and reseller
        /// checks read it, and those changes are saved before the password lookup. A missing client
        /// registration or missing parameters only produce warnings and do not block login.
        /// </summary>
        private async Task Checa_Senha(string senha)
        {
            IsBusy = true;
            LoadingMessage = "Procura Operador";
            await Task.Delay(App.DelayIsBusy);
            
            // Set when no operators exist, which lets any password through with a placeholder
            // operator.
            bool Deixa_Passar = false;
            IOperadorRepository _operadorRepository = new OperadorRepository();
            if ((await _operadorRepository.GetAllOperador().ConfigureAwait(true)).Count == 0)
            {
                Deixa_Passar = true;
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não tem OPERADOR cadastrado. IMPORTANTE fazer TODOS OS CADASTRAMENTOS, acesse o menu 'PROGRAMAÇÃO'.", "Entendi").ConfigureAwait(true);
            }

            IAutorizadoRepository _autorizadoRepository = new AutorizadoRepository();
            App.AUTORIZADO = await _autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, checkFiliais: false).ConfigureAwait(true);

            //ve qual número de loja foi escolhida antes, senão pra todos operadores
            if (App.AUTORIZADO.LOJA_SELECIONADA != App.AUTORIZADO.NUMERO_LOJA)
            {
                // A chosen store that differs from the device's own store is taken from
                // Preferences, falling back to the record's values. Example: NUMERO_LOJA 1,
                // LOJA_SELECIONADA 3 and Preferences holding 3 from an earlier switch give
                // App.LOJA_SELECIONADA 3.
                App.LOJA_SELECIONADA = Preferences.Get("LOJA_SELECIONADA", App.AUTORIZADO.LOJA_SELECIONADA);
                App.NOME_LOJA_SELECIONADA = Preferences.Get("NOME_LOJA_SELECIONADA", App.AUTORIZADO.NOME_LOJA);
            }
            else
            {
                // When both numbers match, the device's own store number and name are used and
                // Preferences are not read.
                App.LOJA_SELECIONADA = App.AUTORIZADO.NUMERO_LOJA;
                App.NOME_LOJA_SELECIONADA = App.AUTORIZADO.NOME_LOJA;
            }

            //ve se é revenda
            IRevendaRepository _revendaRepository = new RevendaRepository();

            // Any reseller with the same CPF_CNPJ marks this device as a reseller, and the flag is
            // then saved with the record.
            if ((await _revendaRepository.GetAllRevenda()).Where(x => x.CPF_CNPJ == App.AUTORIZADO.CPF_CNPJ).FirstOrDefault() != null)
            {
                App.AUTORIZADO.SOU_REVENDA = true;
            }
            else App.AUTORIZADO.SOU_REVENDA = false;

            await _autorizadoRepository.UpdateAutorizado(App.AUTORIZADO).ConfigureAwait(true);

            IClienteRPSRepository _clienteRPSRepository = new ClienteRPSRepository();
            // A missing IDENTIFICADOR only raises a warning, and login continues.
            if ((await _clienteRPSRepository.GetClienteRPS().ConfigureAwait(true)).IDENTIFICADOR == null)
            {
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não existe seu CADASTRO.\r\nAcesse o menu 'PROGRAMAÇÃO' e 'Cadastra Usuário deste Programa'.\r\nApós o cadastro o App estará LIBERADO.", "Entendi").ConfigureAwait(true);

            }

            if (App.PARAMETROS.INX == 1)
            {
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não existe PARÂMETROS programados. Acesse o menu 'PROGRAMAÇÃO' e 'Altera Parâmetros'", "Entendi").ConfigureAwait(true);
            }


            try
            {
                // When no operators exist, the lookup result is replaced by a placeholder operator
                // with code 1 and name "nenhum", so the check below passes for any password.
                var _selectedOperador = await _operadorRepository.GetOperadorPelaSenha(senha).ConfigureAwait(true);
                if (Deixa_Passar)
                {
                    _selectedOperador = new TAB_OPERADORES(); _selectedOperador.CODIGO_OPERADOR = 1; _selectedOperador.NOME_OPERADOR = "nenhum"; _selectedOperador.SENHA_OPERADOR = "";
                }
                // A CODIGO_OPERADOR of zero counts as no operator for the typed password.
                if (_selectedOperador.CODIGO_OPERADOR != 0 || Deixa_Passar)
                {
                    // The accepted password is stored in Preferences under SENHA.
                    Preferences.Set("SENHA", senha);

                    try
                    {
                        //ve se está chegando prazo de enviar nfse

                        if (App.PARAMETROS.GERA_RPS == 1 || App.PARAMETROS.GERA_NFSE == 1)
                        {
                            // The RPS age check runs only when the parameters enable RPS or NFSe
                            // generation and the authorization is active.
                            if (App.AUTORIZADO.ATIVO == true)
                            {
                                IsBusy = true;
                                LoadingMessage = "Verifica prazo p/ converter NFSe";
                                await Task.Delay(App.DelayIsBusy);

                                var urlxx = "";
                                PEDE_REL_CAIXA _gerCaixax = new PEDE_REL_CAIXA();
                                List<TAB_RPS> _gerCaixa = new List<TAB_RPS>();
                                _gerCaixax.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                                _gerCaixax.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                                _gerCaixax.COD_PROG = 0;
                                _gerCaixax.DIA_PER = 0;
                                _gerCaixax.EXECUTAR_FECHAMENTO = 0;
                                _gerCaixax.DATA_INICIO = DateTime.Now.Date;
                                _gerCaixax.DATA_FINAL = DateTime.Now.Date;

                                var content = new StringContent(JsonConvert.SerializeObject(_gerCaixax), Encoding.UTF8, "application/json");

                                urlxx = "http://nfse-api.example/GET_COUNT_RPS";
                                content = new StringContent(JsonConvert.SerializeObject(_gerCaixax), Encoding.UTF8, "application/json");

                                using (var newHttpClient = new HttpClient())
                                {
                                    var result = await newHttpClient.PostAsync(urlxx, content).ConfigureAwait(true);
                                    if (result.IsSuccessStatusCode)
                                    {
                                        _gerCaixa = JsonConvert.DeserializeObject<List<TAB_RPS>>(await result.Content.ReadAsStringAsync().ConfigureAwait(true));
                                        // Only the first returned RPS is examined. Example: a
                                        // DATA_RPS 7 days old gives TotalDays of about 7, which
                                        // reaches 6 and shows the conversion warning; one 5.5 days
                                        // old shows nothing.
                                        if (_gerCaixa.Count > 0)
                                        {
                                            if ((DateTime.Now - _gerCaixa[0].DATA_RPS).TotalDays >= 6)
                                            {
                                                await Application.Current.MainPage.DisplayAlert("* Aviso *", "É PRECISO CONVERTER OS RPS em NFSe. Avise seu Contador.", "Entendi").ConfigureAwait(true);
                                            }
                                        }
                                    }
                                }

                            }
                        }


                    }
                    catch
                    {
                        // Errors in this cloud check are caught here, so login still goes on to
                        // MainPage.
                        await Application.Current.MainPage.DisplayAlert("Erro", "Ocorreu erro na Nuvem.", "Ok").ConfigureAwait(true);
                    }
                    finally
                    {
                        IsBusy = false;
                        LoadingMessage = "";
                    }


                    // MainPage is pushed before the operator name and code are set in App, so both
                    // are filled in after the push completes. Names longer than 8 characters keep
                    // only their first 8, so "ADMINISTRADOR" becomes "ADMINIST".
                    await _navigation.PushAsync(new MainPage()).ConfigureAwait(true);
                    //classe estática pra ver dado do Operador em qualquer lugar
                    if (_selectedOperador.NOME_OPERADOR.Length > 8)
                        App.NOME_OPERADOR = _selectedOperador.NOME_OPERADOR.Substring(0, 8);
                    else
                        App.NOME_OPERADOR = _selectedOperador.NOME_OPERADOR;
                    App.COD_OPERADOR = _selectedOperador.CODIGO_OPERADOR;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Não foi possível logar", "Dados inválidos...", "Ok").ConfigureAwait(true);
                    // The password field is cleared so the user types it again.
                    Senha = string.Empty;

                }
            }
            catch { }

            // Because the catch above is empty, a failure in the lookup or navigation ends with no
            // message; the busy state is still cleared here.
            IsBusy = false;
            LoadingMessage = "";

        }



        public string Dica
        {
            set
            {
                dica = value;
                NotifyPropertyChanged(nameof(Dica));
            }
            get => dica;
        }

        public string LoadingMessage
        {
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged(nameof(LoadingMessage));
            }
            get => loadingMessage;
        }

        public bool IsBusy
        {
            set
            {
                isbusy = value;
                NotifyPropertyChanged(nameof(IsBusy));
            }
            get => isbusy;
        }

        public string Senha
        {
            set
            {
                senha = value;
                NotifyPropertyChanged(nameof(Senha));
            }
            get => senha;
        }

        /// <summary>
        /// Sets its own busy message before Checa_Senha replaces it, and clears the busy state
        /// again after Checa_Senha returns.
        /// </summary>
        private async Task VerificarLogin(string senha)
        {
            IsBusy = true;
            LoadingMessage = "Verificando ...";
            await Task.Delay(App.DelayIsBusy);
            await Checa_Senha(senha).ConfigureAwait(true);
            IsBusy = false;
            LoadingMessage = "";
        }




    }
}
