/*
 * Backs a screen that shows up to four damage photos of a vehicle, either from a record handed to
 * the constructor or found by searching the cloud service by plate and date. Each bindable
 * property raises PropertyChanged through NotifyPropertyChanged, and the two MOSTRA_ flags decide
 * whether the search controls appear. The search command checks the plate and sets IsBusy. It then
 * shifts the chosen date by the hour gap that GetCountryTime gives between two fixed country
 * offsets, posts a JSON request with the authorised user's identifier and store number, and copies
 * the photos of the first returned record. IsBusy is shared state: a new search and the back
 * command do nothing while it is set, and the finally block clears it on every way out of a
 * search.
 */
using Acr.UserDialogs;
using FluentValidation;
using FluentValidation.Results;
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.Services.Entrada;
using quabeTro.Validator;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace quabeTro.ViewModels.Avaria
{
    /// <summary>
    /// Looks up a vehicle's damage photos for one date by plate from the cloud service, or shows
    /// photos passed in.
    /// </summary>
    class AvariaViewModel : INotifyPropertyChanged
    {
        #region Declaração

        /// <summary>
        /// Public fields set once in the constructor; navigation is passed on to the back-to-home
        /// helper when the back command runs.
        /// </summary>
        public INavigation _navigation;
        public IEntradaRepository _entradaRepository;

        /// <summary>
        /// Backing fields for the loading text, busy flag and the two visibility flags; they are
        /// read and written only through the notifying properties below.
        /// </summary>
        string loadingMessage;
        bool isbusy;
        bool _mostraPicker;
        bool _mostraBotoes;
        /// <summary>
        /// These public underscore auto-properties hold the values behind the notifying properties.
        /// Writing one directly skips PropertyChanged, so a bound view keeps showing the old value;
        /// assign through the upper-case property instead.
        /// </summary>
        public DateTime _datepicker { get; set; }
        /// <summary>
        /// Start date of the search. The same value is sent as both start and end of the requested
        /// range after the hour shift.
        /// </summary>
        public DateTime DINICIO
        {
            get => _datepicker;
            set
            {
                _datepicker = value;
                NotifyPropertyChanged(nameof(DINICIO));
            }
        }
        /// <summary>
        /// Raises change notice like the others, but no shown method reads or writes it.
        /// </summary>
        public int _sequencial { get; set; }
        public int SEQUENCIAL
        {
            get => _sequencial;
            set
            {
                _sequencial = value;
                NotifyPropertyChanged(nameof(SEQUENCIAL));
            }
        }
        /// <summary>
        /// Starts as null until something assigns PLACA, which is why the search tests for null
        /// before testing for empty.
        /// </summary>
        public string _placa { get; set; }
        public string PLACA
        {
            get => _placa;
            set
            {
                // Stored upper case so the search sends a uniform plate; a null assignment throws
                // here.
                _placa = value.ToUpper();
                NotifyPropertyChanged(nameof(PLACA));
            }
        }
        public DateTime _dataentrada { get; set; }
        public DateTime DATA_ENTRADA
        {
            get => _dataentrada;
            set
            {
                _dataentrada = value;
                NotifyPropertyChanged(nameof(DATA_ENTRADA));
            }
        }
        public DateTime _datasaida { get; set; }
        public DateTime DATA_HORA_VALIDADO
        {
            get => _datasaida;
            set
            {
                _datasaida = value;
                NotifyPropertyChanged(nameof(DATA_HORA_VALIDADO));
            }
        }
        /// <summary>
        /// Raw image bytes for the four photo slots. Null means the slot shows nothing; the clear
        /// command, an empty search result and a record without that photo all leave it null.
        /// </summary>
        public byte[] _foto1 { get; set; }
        public byte[] FOTO_1
        {
            get => _foto1;
            set
            {
                _foto1 = value;
                NotifyPropertyChanged(nameof(FOTO_1));
            }
        }
        public byte[] _foto2 { get; set; }
        public byte[] FOTO_2
        {
            get => _foto2;
            set
            {
                _foto2 = value;
                NotifyPropertyChanged(nameof(FOTO_2));
            }
        }
        public byte[] _foto3 { get; set; }
        public byte[] FOTO_3
        {
            get => _foto3;
            set
            {
                _foto3 = value;
                NotifyPropertyChanged(nameof(FOTO_3));
            }
        }
        public byte[] _foto4 { get; set; }
        public byte[] FOTO_4
        {
            get => _foto4;
            set
            {
                _foto4 = value;
                NotifyPropertyChanged(nameof(FOTO_4));
            }
        }
        /// <summary>
        /// Text shown with the busy indicator. It is set to "Procurando..." when a search starts
        /// and emptied whenever the search ends.
        /// </summary>
        public string LoadingMessage
        {
            get => loadingMessage;
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged(nameof(LoadingMessage));
            }
        }
        /// <summary>
        /// Guard shared by the search and back commands. Both check it first and return without
        /// acting while it is true.
        /// </summary>
        public bool IsBusy
        {
            get => isbusy;
            set
            {
                isbusy = value;
                NotifyPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Both flags are true when the screen opens for searching and false when it opens with a
        /// given record; the clear command leaves them as they are.
        /// </summary>
        public bool MOSTRA_PICKER
        {
            get => _mostraPicker;
            set
            {
                _mostraPicker = value;
                NotifyPropertyChanged(nameof(MOSTRA_PICKER));
            }
        }
        public bool MOSTRA_BOTOES
        {
            get => _mostraBotoes;
            set
            {
                _mostraBotoes = value;
                NotifyPropertyChanged(nameof(MOSTRA_BOTOES));
            }
        }
        public ICommand LoadCarrosCommand { get;  private set; }
        /// <summary>
        /// Created in the constructor; the private setters mean a view can bind to these commands
        /// but cannot replace them.
        /// </summary>
        public ICommand BACKTOHOME { get; private set; }
        public ICommand ProcurarCommand { get; private set; }
        public ICommand LimparCommand { get;  private set; }

        #endregion Declaração

        #region Código
        /// <summary>
        /// With a record given, its photos and plate are shown and the search controls hidden; with
        /// null, the search controls are shown.
        /// </summary>
        public AvariaViewModel(INavigation navigation, TAB_ENTRADA CarroFoto)
        {
            // The repository is created here and kept in a public field; the search path shown
            // does not go through it.
            _navigation = navigation;
            _entradaRepository = new EntradaRepository();

            // ConfigureAwait(true) brings the continuation back to the calling context, so the
            // property changes after the await raise PropertyChanged there. Any exception is
            // caught inside ExecuteProcurarCommandAsync, so the async lambda does not throw.
            ProcurarCommand = new Command(async () => await ExecuteProcurarCommandAsync().ConfigureAwait(true));
            LimparCommand = new Command(() => ExecuteLimparCommand());
            BACKTOHOME = new Command(() => VoltarInicio());

            // A record whose PLACA is null would throw in the PLACA setter, because the setter
            // upper-cases the value.
            if (CarroFoto != null)
            {
                FOTO_1 = CarroFoto.FOTO_1;
                FOTO_2 = CarroFoto.FOTO_2;
                FOTO_3 = CarroFoto.FOTO_3;
                FOTO_4 = CarroFoto.FOTO_4;
                PLACA = CarroFoto.PLACA;
                MOSTRA_BOTOES = false;
                MOSTRA_PICKER = false;
            }
            else
            {
                MOSTRA_BOTOES = true;
                MOSTRA_PICKER = true;
            }
        }
        /// <summary>
        /// While a search runs, a back tap is ignored rather than queued, so the page cannot be
        /// left in the middle of a request.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                Utils.BackToHome.VoltarNome(_navigation);
            }
        }
        /// <summary>
        /// Clears plate and photos; DINICIO keeps its value.
        /// </summary>
        void ExecuteLimparCommand()
        {
            // An empty string, not null, is used because the PLACA setter calls ToUpper on the
            // value. A search right after clearing stops at the IsNullOrEmpty check with the same
            // prompt.
            PLACA = string.Empty;
            FOTO_1 = null;
            FOTO_2 = null;
            FOTO_3 = null;
            FOTO_4 = null;
        }

        /// <summary>
        /// Checks the plate, then posts the search and shows the first returned record's four
        /// photos.
        /// </summary>
        async Task ExecuteProcurarCommandAsync()
        {
            try
            {
                #region Validações

                // A second tap while a search is running returns here before any alert or request.
                if (IsBusy)
                    return;
                LoadingMessage = $"Procurando...";
                IsBusy = true;
                // The pause runs after IsBusy and the loading text are set, so any bound indicator
                // is already showing while the checks and request that follow run.
                await Task.Delay(App.DelayIsBusy);

                // Null and empty share one message; both checks end the search before any network
                // call.
                if (PLACA == null)
                {
                    // Each validation branch clears the busy state itself before returning; the
                    // finally block then does the same again.
                    await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar a PLACA", "OK").ConfigureAwait(true);
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                    return;
                }

                if (string.IsNullOrEmpty(PLACA))
                {
                    await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar a PLACA", "OK").ConfigureAwait(true);
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                    return;
                }
                // Plates must be exactly 7 characters; with empty ruled out above, the length test
                // alone decides.
                if (PLACA.Length > 0 && PLACA.Length != 7)
                {
                    await Application.Current.MainPage.DisplayAlert("Faltam Dados", "Favor informar a PLACA com 7 Letras/Números", "OK").ConfigureAwait(true);
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                    return;
                }
                // Any failure in this block is swallowed, so network or parse errors show no
                // alert; the finally below still clears the busy state.
                try
                {
                    // Exceptions raised here or anywhere else in the request block end in the
                    // silent catch below.
                    DatabaseHelper dh = new DatabaseHelper();
                    // Checked against the server before the request is sent.
                    await dh.Verifica_Atualizando_Servidor();

                    var url = $"https://servidor-nuvem.example/ListaHistoricoFotoNaData";
                    HttpClient c2 = new HttpClient();

                    // The identifier and store number come from App.AUTORIZADO; if that is null,
                    // building the request throws into the silent catch and the user sees nothing.
                    var _caixa = new PEDE_REL_CAIXA()
                    {
                        IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                        NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA
                    };

                    // Worked trace: at a local 12:00:00, data1 is 07:30:00 and data2 is 03:30:00,
                    // each written in the current culture's format. Convert.ToDateTime reads them
                    // back with that same culture.
                    var data1 = GetCountryTime("Czech Republic");
                    var data2 = GetCountryTime("Brazil");
                    var d1 = Convert.ToDateTime(data1); var d2 = Convert.ToDateTime(data2);
                    // Difference between the two strings built by GetCountryTime, both offset from
                    // the same clock: (+60) minus (-180) minutes gives 4 hours.
                    var horas = (d1 - d2).TotalHours;

                    // Start and end are the same shifted instant; e.g. a DINICIO of 10:00 becomes
                    // 14:00.
                    _caixa.DATA_INICIO = DINICIO.AddHours(horas);
                    _caixa.DATA_FINAL = DINICIO.AddHours(horas);
                    _caixa.PLACA = PLACA;

                    // RoundtripKind writes each date with its DateTimeKind kept, so a Local value
                    // carries its UTC offset and an Unspecified one carries none. The body is
                    // UTF-8 JSON with the application/json content type.
                    StringContent content = new StringContent(JsonConvert.SerializeObject(_caixa, Formatting.Indented,
                                            new JsonSerializerSettings()
                                            {
                                                DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind
                                            }), Encoding.UTF8, "application/json");
                    // Awaited so the calling thread stays free until the response arrives.
                    HttpResponseMessage response2 = await c2.PostAsync(url, content).ConfigureAwait(true);

                    // Only 2xx status codes take this branch; any other status goes to the
                    // cloud-error alert.
                    if (response2.IsSuccessStatusCode == true)
                    {
                        var responseString = await response2.Content.ReadAsStringAsync().ConfigureAwait(true);
                        // A response body of JSON null gives a null list, and reading its Count
                        // then throws into the silent catch.
                        var Caixa = JsonConvert.DeserializeObject<List<TAB_CAIXA>>(responseString);

                        // No match clears old photos, so a previous search's images are not left
                        // showing.
                        if (Caixa.Count == 0)
                        {
                            FOTO_1 = null;
                            FOTO_2 = null;
                            FOTO_3 = null;
                            FOTO_4 = null;
                            IsBusy = false;
                            LoadingMessage = "";
                            await Application.Current.MainPage.DisplayAlert("Relatório", $"Não existem dados para mostrar", "Ok").ConfigureAwait(true);
                            return;
                        }

                        // Only the first record is shown when several are returned.
                        FOTO_1 = Caixa[0].FOTO_1;
                        FOTO_2 = Caixa[0].FOTO_2;
                        FOTO_3 = Caixa[0].FOTO_3;
                        FOTO_4 = Caixa[0].FOTO_4;
                        // This return does not clear IsBusy here; the finally block clears it and
                        // the loading text.
                        return;
                    }
                    else
                    {
                        // The error body is read and discarded; the user sees a general cloud
                        // error.
                        await response2.Content.ReadAsStringAsync().ConfigureAwait(true);
                        // Busy state is dropped before the alert, so the indicator is gone while
                        // the message is on screen.
                        IsBusy = false;
                        LoadingMessage = "";
                        await Application.Current.MainPage.DisplayAlert("Erro", $"Ocorreu erro na Nuvem.", "Ok").ConfigureAwait(true);
                        return;
                    }
                }
                catch
                {
                }

                #endregion Validações
            }
            catch
            {
                // This catch only sees failures from outside the inner try, such as the validation
                // alerts or the delay, because the inner catch swallows everything from the
                // request block.
                await Application.Current.MainPage.DisplayAlert("Erro !", $"ExecuteLoadMensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Runs on every exit, including the early returns above, so the busy flag and
                // loading text are never left set after a search.
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        /// <summary>
        /// Returns local time shifted by a fixed minute offset per country name, as a
        /// culture-formatted string; unknown names give an empty string, which makes
        /// Convert.ToDateTime above throw.
        /// </summary>
        private string GetCountryTime(string country)
        {
            // Every path returns a string from DateTime.ToString() in the current culture's
            // default pattern, which keeps whole seconds but drops fractions.
            var _dateTime = new DateTime();

            // Base is local time minus 330 minutes; every case adds its offset to this base.
            _dateTime = DateTime.Now.AddMinutes(-330);

            // Example: "Czech Republic" gives local time minus 270 minutes and "Brazil" gives
            // local time minus 510 minutes; only these two names are passed by the search.
            switch (country)
            {
                case "India":
                case "Sri Lanka":
                    // These names return the unshifted local time, i.e. the base plus 330 minutes.
                    return DateTime.Now.ToString();
                // The cases in this group add 0 minutes, so they return the base itself, local
                // time minus 330 minutes.
                case "United Kingdom":
                case "Portugal":
                case "Sierra Leone":
                case "Senegal":
                case "Morocco":
                case "Mali":
                    return _dateTime.ToString();
                case "France":
                case "Spain":
                case "Slovenia":
                case "Slovakia":
                case "Poland":
                case "Nigeria":
                case "Niger":
                case "Hungary":
                case "Denmark":
                case "Czech Republic":
                    return _dateTime.AddMinutes(60).ToString();
                case "Botswana":
                case "Moldova":
                case "South Africa":
                case "Malawi":
                case "Lithuania":
                case "Libya":
                case "Turkey":
                case "Finland":
                case "Egypt":
                    return _dateTime.AddMinutes(120).ToString();
                case "Bahrain":
                case "Somalia":
                case "Saudi Arabia":
                case "Russia":
                case "Qatar":
                case "Sudan":
                case "Madagascar":
                case "Iraq":
                    return _dateTime.AddMinutes(180).ToString();
                case "Iran":
                    return _dateTime.AddMinutes(220).ToString();
                case "Armenia":
                case "Seychelles":
                case "Reunion":
                case "Oman":
                case "Mauritius":
                case "United Arab Emirates":
                case "Georgia":
                case "Azerbaijan":
                    return _dateTime.AddMinutes(240).ToString();
                case "Afghanistan":
                    return _dateTime.AddMinutes(270).ToString();
                case "Pakistan":
                case "Maldives":
                case "Kyrgyzstan":
                    return _dateTime.AddMinutes(300).ToString();
                case "Nepal":
                    return _dateTime.AddMinutes(345).ToString();
                case "Bangladesh":
                case "Kazakhstan":
                    return _dateTime.AddMinutes(360).ToString();
                case "Myanmar":
                    return _dateTime.AddMinutes(390).ToString();
                case "Cambodia":
                case "Laos":
                    return _dateTime.AddMinutes(420).ToString();
                case "Philippines":
                case "Malaysia":
                case "Hong Kong":
                // These four names, and Singapore and Taiwan further down, all return the base
                // plus 480 minutes.
                case "China":
                    return _dateTime.AddMinutes(480).ToString();
                case "Japan":
                case "Korea":
                    return _dateTime.AddMinutes(540).ToString();
                case "Micronesia":
                    return _dateTime.AddMinutes(720).ToString();
                case "Papua New Guinea":
                case "Australia":
                    return _dateTime.AddMinutes(600).ToString();
                case "New Caledonia":
                    return _dateTime.AddMinutes(660).ToString();
                case "New Zealand":
                case "Fiji":
                    return _dateTime.AddMinutes(720).ToString();
                case "Argentina":
                case "Brazil":
                    // Brazil's value is the base minus a further 180 minutes. The search subtracts
                    // it from the Czech value to get the 4-hour shift.
                    return _dateTime.AddMinutes(-180).ToString();
                case "Cuba":
                    return _dateTime.AddMinutes(-300).ToString();
                case "Aruba":
                case "Paraguay":
                case "Netherlands Antilles":
                case "Barbados":
                case "Chile":
                case "Dominican Republic":
                case "Guyana":
                    return _dateTime.AddMinutes(-240).ToString();
                case "Bahamas":
                    return _dateTime.AddMinutes(-240).ToString();
                case "Peru":
                case "Panama":
                case "Jamaica":
                case "Haiti":
                case "Colombia":
                case "Canary Islands":
                    return _dateTime.AddMinutes(-300).ToString();
                case "Bhutan":
                    return _dateTime.AddMinutes(360).ToString();
                case "Belize":
                case "Mexico":
                case "Honduras":
                case "Canada":
                    return _dateTime.AddMinutes(-360).ToString();
                case "Nicaragua":
                    return _dateTime.AddMinutes(-300).ToString();
                case "United States Of America":
                    // "United States Of America" and "USA" below both map to the base minus 480
                    // minutes, so either spelling gives the same result.
                    return _dateTime.AddMinutes(-480).ToString();
                case "French Polynesia":
                    return _dateTime.AddMinutes(720).ToString();
                case "Samoa":
                    return _dateTime.AddMinutes(-660).ToString();
                case "Singapore":
                    return _dateTime.AddMinutes(480).ToString();
                // Separate case from "Slovakia" above; both give the base plus 60 minutes.
                case "Slovak Republic":
                    return _dateTime.AddMinutes(60).ToString();
                case "Solomon Islands":
                    return _dateTime.AddMinutes(660).ToString();
                case "St Helena":
                    return _dateTime.AddMinutes(0).ToString();
                case "St Kitts & Nevia":
                    return _dateTime.AddMinutes(-240).ToString();
                case "St Lucia":
                    return _dateTime.AddMinutes(-240).ToString();
                case "Surinam":
                    return _dateTime.AddMinutes(-180).ToString();
                case "Swaziland":
                    return _dateTime.AddMinutes(120).ToString();
                case "Sweden":
                    return _dateTime.AddMinutes(60).ToString();
                case "Switzerland":
                    return _dateTime.AddMinutes(60).ToString();
                case "Syria":
                    return _dateTime.AddMinutes(120).ToString();
                case "Taiwan":
                    return _dateTime.AddMinutes(480).ToString();
                case "Tajikistan":
                    return _dateTime.AddMinutes(300).ToString();
                case "Tanzania":
                    return _dateTime.AddMinutes(180).ToString();
                case "Thailand":
                    return _dateTime.AddMinutes(420).ToString();
                case "Tonga":
                    return _dateTime.AddMinutes(0).ToString();
                case "Trinidad & Tobago":
                    return _dateTime.AddMinutes(-240).ToString();
                case "Tunisia":
                    return _dateTime.AddMinutes(60).ToString();
                case "Turkmenistan":
                    return _dateTime.AddMinutes(300).ToString();
                case "Turks & Caicos Islands":
                    return _dateTime.AddMinutes(-240).ToString();
                case "Tuvalu":
                    return _dateTime.AddMinutes(720).ToString();
                case "Uganda":
                    return _dateTime.AddMinutes(180).ToString();
                case "Ukraine":
                    return _dateTime.AddMinutes(120).ToString();
                case "Uruguay":
                    return _dateTime.AddMinutes(-180).ToString();
                // Matching is exact and case-sensitive, so "usa" or "Usa" falls through to the
                // default.
                case "USA":
                    return _dateTime.AddMinutes(-480).ToString();
                case "Uzbekistan":
                    return _dateTime.AddMinutes(300).ToString();
                case "Vanuatu":
                    return _dateTime.AddMinutes(660).ToString();
                case "Venezuela":
                    return _dateTime.AddMinutes(-240).ToString();
                case "Vietnam":
                    return _dateTime.AddMinutes(420).ToString();
                case "Wallis & Futuna Islands":
                    return _dateTime.AddMinutes(720).ToString();
                case "Yemen":
                    return _dateTime.AddMinutes(180).ToString();
                case "Zambia":
                    return _dateTime.AddMinutes(120).ToString();
                case "Zimbabwe":
                    return _dateTime.AddMinutes(120).ToString();
                // An empty result means the name matched no case; the search parses this value
                // with Convert.ToDateTime.
                default:
                    return "";
            }
        }

        #endregion Código

        /// <summary>
        /// Raised by every notifying setter; a view that binds to this model subscribes here.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter in this class passes nameof explicitly, so the CallerMemberName default is
        /// not used. With no subscribers, the null-conditional call does nothing.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    }
}
