/*
 * A view model for a vehicle entry screen that exposes one entry record (_entrada) and a set of
 * screen options as bindable properties, each of which raises PropertyChanged when set. Typing a
 * full plate runs Procura_Placa. That method reads the car's history to prefill the owner
 * document, make, model and photo. When the photo option is on, it sends the photo to a web API
 * and keeps the returned printable image in FOTO_IMPRIMIR. It then lets a monthly-customer record
 * override make and model. _entrada and _carromensalistaRepository must be assigned before any
 * forwarding property is used or a plate is entered.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.ComponentModel;
using quabeTro.Helpers;
using quabeTro.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Entrada
{
    /// <summary>
    /// Properties named like the entry's columns read and write _entrada directly, so their values
    /// live in the record and not in this object; the int option properties keep their own backing
    /// members instead.
    /// </summary>
    public class BaseEntradaViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Public fields assigned from outside; of the repositories, only
        /// _carromensalistaRepository is called in this class, by Procura_Placa.
        /// </summary>
        public INavigation _navigation;
        /// <summary>
        /// The record behind most properties below; while it is null, any of those getters or
        /// setters throws NullReferenceException.
        /// </summary>
        public TAB_ENTRADA _entrada;
        public Services.Entrada.IEntradaRepository _entradaRepository;
		public Services.Modelo.IModeloRepository _modelofabricanteRepository;
		public Services.Fabricante.IFabricanteRepository _carrofabricanteRepository;
        public Services.Eventos.IEventoRepository _eventoRepository;
        public Services.Salas.ISalaRepository _salaRepository;
		public Services.Tabelas.ITabelaRepository _tabelaRepository;
		public Services.Servicos.IServicoRepository _servicoRepository;
		public Services.Mensalista.IMensalistaRepository _carromensalistaRepository;
        /// <summary>
        /// Printable image bytes; Procura_Placa fills it from the photo API's BIN_EPSON_API field
        /// and clears it at the start of each lookup.
        /// </summary>
        public byte[] FOTO_IMPRIMIR;
        /// <summary>
        /// The receipt image the plate lookup last put in FOTO_IMPRIMIR, so that a later plate can
        /// drop it without dropping a photo taken on this screen.
        /// </summary>
        private byte[] FOTO_IMPRIMIR_HISTORICO;

        /// <summary>
        /// Public backing field of LoadingMessage; writing it directly raises no change
        /// notification.
        /// </summary>
        public string loadingMessage;
        private bool isbusy;
        /// <summary>
        /// Private auto-property used as the backing store for TEM_INTERNET; the other option
        /// properties below follow the same pattern with public backing members, which change
        /// without notification when written directly.
        /// </summary>
        private int _tem_internet { get; set; }
        public int TEM_INTERNET
        {
            set
            {
                _tem_internet = value;
                NotifyPropertyChanged();
            }
            get { return _tem_internet; }
        }
        public int _usaMic { get; set; }
        public int USA_MICROFONE
        {
            set
            {
                _usaMic = value;
                NotifyPropertyChanged();
            }
            get { return _usaMic; }
        }
        public int _pedePlaca { get; set; }
        public int PEDE_PLACA
        {
            set
            {
                _pedePlaca = value;
                NotifyPropertyChanged();
            }
            get { return _pedePlaca; }
        }
        public int _controla_marca { get; set; }
        public int CONTROLA_MARCA
        {
            set
            {
                _controla_marca = value;
                NotifyPropertyChanged();
            }
            get { return _controla_marca; }
        }
        public int _pergServ { get; set; }
        public int PERGUNTA_SO_SERVICO
        {
            set
            {
                _pergServ = value;
                NotifyPropertyChanged();
            }
            get { return _pergServ; }
        }
        public int _controla_modelo { get; set; }
        public int CONTROLA_MODELO
        {
            set
            {
                _controla_modelo = value;
                NotifyPropertyChanged();
            }
            get { return _controla_modelo; }
        }
        public int _controla_vaga_sala { get; set; }
        public int CONTROLA_VAGA_SALA
        {
            set
            {
                _controla_vaga_sala = value;
                NotifyPropertyChanged();
            }
            get { return _controla_vaga_sala; }
        }
        /// <summary>
        /// From here on, properties that forward to _entrada hold no state of their own.
        /// </summary>
        public int COD_SALA
        {
            set
            {
                _entrada.COD_SALA = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.COD_SALA; }
        }
        public string NOME_SALA
        {
            set
            {
                _entrada.NOME_SALA = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.NOME_SALA; }
        }
        public int COD_EVENTO
        {
            set
            {
                _entrada.COD_EVENTO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.COD_EVENTO; }
        }
        public string NOME_EVENTO
        {
            set
            {
                _entrada.NOME_EVENTO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.NOME_EVENTO; }
        }
        public decimal VALOR_EVENTO
        {
            set
            {
                _entrada.VALOR_EVENTO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.VALOR_EVENTO; }
        }
        public int _controla_servico { get; set; }
        public int CONTROLA_SERVICO
        {
            set
            {
                _controla_servico = value;
                NotifyPropertyChanged();
            }
            get { return _controla_servico; }
        }
        public int _conta_qte_servico { get; set; }
        public int CONTA_QTE_SERVICO_LANCADO
        {
            set
            {
                _conta_qte_servico = value;
                NotifyPropertyChanged();
            }
            get { return _conta_qte_servico; }
        }
        public int _controla_box { get; set; }
        public int CONTROLA_BOX
        {
            set
            {
                _controla_box = value;
                NotifyPropertyChanged();
            }
            get { return _controla_box; }
        }
        public int _controla_evento { get; set; }
        public int CONTROLA_EVENTO
        {
            set
            {
                _controla_evento = value;
                NotifyPropertyChanged();
            }
            get { return _controla_evento; }
        }
        public int _pede_tab_entrada { get; set; }
        public int PEDE_TAB_ENTRADA
        {
            set
            {
                _pede_tab_entrada = value;
                NotifyPropertyChanged();
            }
            get { return _pede_tab_entrada; }
        }
        public int _tira_foto { get; set; }
        public int TIRA_FOTO
        {
            set
            {
                _tira_foto = value;
                NotifyPropertyChanged();
            }
            get { return _tira_foto; }
        }
        public int _pede_avaria{ get; set; }
        public int PEDE_AVARIA
        {
            set
            {
                _pede_avaria = value;
                NotifyPropertyChanged();
            }
            get { return _pede_avaria; }
        }
        public int _tira_uma_foto { get; set; }
        public int TIRA_UMA_FOTO
        {
            set
            {
                _tira_uma_foto = value;
                NotifyPropertyChanged();
            }
            get { return _tira_uma_foto; }
        }
        public int _tira_tres_foto { get; set; }
        public int TIRA_TRES_FOTO
        {
            set
            {
                _tira_tres_foto = value;
                NotifyPropertyChanged();
            }
            get { return _tira_tres_foto; }
        }
        public bool _usa_alpr{ get; set; }
        public bool USA_ALPR
        {
            set
            {
                _usa_alpr = value;
                NotifyPropertyChanged();
            }
            get { return _usa_alpr; }
        }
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
        public int SEQUENCIAL_ENTRADA
        {
            set
            {
                _entrada.SEQUENCIAL_ENTRADA = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.SEQUENCIAL_ENTRADA; }
        }
        /// <summary>
        /// Setting a value of exactly seven characters starts the history lookup after the change
        /// is announced; setting null throws at the Length check.
        /// </summary>
        public string PLACA
        {
            set
            {
                _entrada.PLACA = value;
                NotifyPropertyChanged();
                // Any assignment of a seven-character value starts a new lookup, even if it
                // repeats the current plate; because Procura_Placa is async void, the setter
                // returns before the lookup finishes.
                if (_entrada.PLACA.Length == 7)
                {
                    Procura_Placa();
                }
            }
            get { return _entrada.PLACA; }
        }

        /// <summary>
        /// Fire-and-forget lookup run from the PLACA setter; every exception is caught here and
        /// shown as an alert, and the busy state is always reset in finally.
        /// </summary>
        public async void Procura_Placa()
        {
            try
            {
                // With both the make/model and photo options off, the method does nothing, not
                // even the busy indicator or the monthly-customer check.
                if ((App.PARAMETROS.CONTROLA_MARCA_MODELO == 1) || (App.PARAMETROS.TIRA_FOTO == 1))
                {
                    IsBusy = true;
                    LoadingMessage = "Histórico...";
                    // Waits App.DelayIsBusy after setting the busy state and before any lookup
                    // starts.
                    await Task.Delay(App.DelayIsBusy);

                    Services.CarrosCliente.CarroClienteRepository _carroclienteRepository = new Services.CarrosCliente.CarroClienteRepository();
                    TAB_CARROS_CLIENTES _carrocliente = new TAB_CARROS_CLIENTES();
                    _carrocliente = await _carroclienteRepository.GetCarroCliente(PLACA).ConfigureAwait(true);
                    // Compares references, not contents: the image left by the previous lookup is
                    // dropped, while a different array put in FOTO_IMPRIMIR by other code
                    // survives. For example, plate one stores array A in both fields, then plate
                    // two finds FOTO_IMPRIMIR still A and clears it.
                    if (FOTO_IMPRIMIR == FOTO_IMPRIMIR_HISTORICO)
                        FOTO_IMPRIMIR = null;

                    // The history counts as found only when it has an identifier and neither the
                    // model nor the maker name is the empty string.
                    if ((_carrocliente.IDENTIFICADOR != null) && (_carrocliente.NOME_MODELO != "") && (_carrocliente.NOME_FABRICANTE != ""))
                    {
                        // Written to the record directly, so no change notification is raised for
                        // CPF_CNPJ_CLIENTE.
                        this._entrada.CPF_CNPJ_CLIENTE = _carrocliente.CPF_CNPJ_CLIENTE;
                        // The make/model option wins over the maker-only option. With
                        // CONTROLA_MARCA_MODELO 0 and PEDE_SO_FABRICANTE 1, only the maker is
                        // copied and MODELO_CARRO keeps its value.
                        if (App.PARAMETROS.CONTROLA_MARCA_MODELO == 1)
                        {
                            this.FABRICANTE_CARRO = _carrocliente.NOME_FABRICANTE;
                            this.MODELO_CARRO = _carrocliente.NOME_MODELO;
                        }
                        else if (App.PARAMETROS.PEDE_SO_FABRICANTE == 1)
                        {
                            this.FABRICANTE_CARRO = _carrocliente.NOME_FABRICANTE;
                        }

                        if (App.PARAMETROS.TIRA_FOTO == 1)
                        {
                            // FOTO_1 takes the history photo even when that is null; FOTO_IMPRIMIR
                            // is cleared first, so a failed or skipped request leaves no image
                            // from an earlier lookup.
                            this.FOTO_1 = _carrocliente.FOTO_1;
                            FOTO_IMPRIMIR = null;
                            if (this.FOTO_1 != null)
                            {
                                HttpClient client = new HttpClient();
                                Interface_App_WebAPI TIPO = new Interface_App_WebAPI();

                                // Builds the request for a 300 by 300 image; the printer argument
                                // string depends on the BOBINA58 preference, true by default, and
                                // the two variants differ only in -58mm versus -80mm.
                                TIPO.LARGURA = 300;
                                TIPO.ALTURA = 300;
                                if (Preferences.Get("BOBINA58", true) == true)
                                {
                                    TIPO.PARAMETROS_EPSON = "/c -2s -58mm -center -b16 -b100 -h80 -180dpi -errdiff -bmp ";
                                }
                                else
                                {
                                    TIPO.PARAMETROS_EPSON = "/c -2s -80mm -center -b16 -b100 -h80 -180dpi -errdiff -bmp ";
                                }

                                // The request always asks for no plate recognition, whatever the
                                // view model's USA_ALPR holds.
                                TIPO.USA_ALPR = 0;
                                TIPO.IMAGEM = this.FOTO_1;
                                // Store and device identity from the app's global state goes with
                                // the image; a null App.CLIENTERPS or App.AUTORIZADO throws here
                                // and ends in the alert.
                                TIPO.IDENTIFICADOR = App.CLIENTERPS.IDENTIFICADOR;
                                TIPO.SERIAL_APARELHO = App.AUTORIZADO.SERIAL_APARELHO;
                                TIPO.NUMERO_LOJA = App.CLIENTERPS.NUMERO_LOJA;
                                TIPO.NOME_REVENDA = App.CLIENTERPS.NOME_REVENDA;
                                TIPO.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                                TIPO.NOME = App.AUTORIZADO.NOME_LOJA;

                                DatabaseHelper _data = new DatabaseHelper();
                                // Awaited before the request is sent, so the photo post waits for
                                // it to complete.
                                await _data.Verifica_Atualizando_Servidor().ConfigureAwait(true);
                                string desURI = "https://photo-api.example/api/Foto";
                                // The request body is the whole TIPO object serialized as UTF-8
                                // JSON, including the image bytes.
                                var json = new StringContent(JsonConvert.SerializeObject(TIPO), Encoding.UTF8, "application/json");
                                var result = await client.PostAsync(desURI, json).ConfigureAwait(true);
                                // A non-success status leaves FOTO_IMPRIMIR null with no message;
                                // network or parsing exceptions go to the catch and show the
                                // alert.
                                if (result.IsSuccessStatusCode)
                                {
                                    var result2 = JsonConvert.DeserializeObject<Interface_App_WebAPI>(await result.Content.ReadAsStringAsync().ConfigureAwait(true));
                                    // Both fields get the same array, which is what lets the next
                                    // lookup recognize and drop it by reference.
                                    FOTO_IMPRIMIR = FOTO_IMPRIMIR_HISTORICO = result2.BIN_EPSON_API;
                                }
                                // Disposes the response once its body has been read; reached only
                                // when nothing above throws.
                                result.Dispose();
                            }
                        }
                    }
                    // Runs whether or not a history record was found. A monthly-customer record
                    // with an identifier overwrites make and model, so history maker X and monthly
                    // maker Y leave Y. The result is kept in _carroMensalista for binding.
                    _carroMensalista = await _carromensalistaRepository.GetCarroMensalistaPlacaExiste(this.PLACA).ConfigureAwait(true);
                    if (_carroMensalista.IDENTIFICADOR != null)
                    {
                        FABRICANTE_CARRO = _carroMensalista.MARCA;
						MODELO_CARRO = _carroMensalista.MODELO;
                    }
                    // Cleared here on the normal path and again in finally, which also covers the
                    // error path.
                    IsBusy = false;
                    LoadingMessage = string.Empty;
                }
            }
            catch
            {
                // Any failure in the lookup, such as a null repository, a null history result or a
                // failed HTTP call, ends here with one generic message.
                await Application.Current.MainPage.DisplayAlert("Erro !!", "ProcuraHistoricoPlaca", "OK").ConfigureAwait(true);
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        /// <summary>
        /// Backing store for _carroMensalista; writing it directly skips notification.
        /// </summary>
        public TAB_CARROS_MENSALISTAS _carMen { get; set; }
        /// <summary>
        /// Holds the last monthly-customer lookup result; it stays unset until a seven-character
        /// plate is entered with one of the lookup options on.
        /// </summary>
        public TAB_CARROS_MENSALISTAS _carroMensalista
        {
            set
            {
                _carMen = value;
                NotifyPropertyChanged();
            }
            get { return _carMen; }
        }
        public int NUMERO_TERMINAL
        {
            set
            {
                _entrada.NUMERO_TERMINAL = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.NUMERO_TERMINAL; }
        }
        public int VALIDADO
        {
            set
            {
                _entrada.VALIDADO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.VALIDADO; }
        }
        public int ENTROU_COMO
        {
            set
            {
                _entrada.ENTROU_COMO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.ENTROU_COMO; }
        }
        public int COBRA_QUE_TABELA
        {
            set
            {
                _entrada.COBRA_QUE_TABELA = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.COBRA_QUE_TABELA; }
        }
        public string NOME_TABELA
        {
            set
            {
                _entrada.NOME_TABELA = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.NOME_TABELA; }
        }
        public string MODELO_CARRO
        {
            set
            {
                _entrada.MODELO_CARRO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.MODELO_CARRO; }
        }
        public string FABRICANTE_CARRO
        {
            set
            {
                _entrada.FABRICANTE_CARRO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.FABRICANTE_CARRO; }
        }
        public string COR_CARRO
        {
            set
            {
                _entrada.COR_CARRO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.COR_CARRO; }
        }
        public int BOX
        {
            set
            {
                _entrada.BOX = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.BOX; }
        }
        public int SO_SERVICOS
        {
            set
            {
                _entrada.SO_SERVICOS = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.SO_SERVICOS; }
        }
        public DateTime DATA_ENTRADA
        {
            set
            {
                _entrada.DATA_ENTRADA = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.DATA_ENTRADA; }
        }
        public DateTime DATA_HORA_VALIDADO
        {
            set
            {
                _entrada.DATA_HORA_VALIDADO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.DATA_HORA_VALIDADO; }
        }
        public string CPF_CNPJ_MENSALISTA
        {
            set
            {
                _entrada.CPF_CNPJ_MENSALISTA = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.CPF_CNPJ_MENSALISTA; }
        }
        public string CPF_CNPJ_CLIENTE
        {
            set
            {
                _entrada.CPF_CNPJ_CLIENTE = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.CPF_CNPJ_CLIENTE; }
        }
        /// <summary>
        /// The photo slots map to the record's four photo columns; Procura_Placa writes only
        /// FOTO_1.
        /// </summary>
        public byte[] FOTO_1
        {
            set
            {
                _entrada.FOTO_1 = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.FOTO_1; }
        }
        public byte[] FOTO_2
        {
            set
            {
                _entrada.FOTO_2 = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.FOTO_2; }
        }
        public byte[] FOTO_3
        {
            set
            {
                _entrada.FOTO_3 = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.FOTO_3; }
        }
        public byte[] FOTO_4
        {
            set
            {
                _entrada.FOTO_4 = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.FOTO_4; }
        }
        public decimal TOTAL_CONTA
        {
            set
            {
                _entrada.TOTAL_CONTA = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.TOTAL_CONTA; }
        }
        public decimal TOTAL_ESTADIA
        {
            set
            {
                _entrada.TOTAL_ESTADIA = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.TOTAL_ESTADIA; }
        }
        public decimal TOTAL_SERVICO
        {
            set
            {
                _entrada.TOTAL_SERVICO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.TOTAL_SERVICO; }
        }
        public decimal TOTAL_DESC_PROMOCAO
        {
            set
            {
                _entrada.TOTAL_DESC_PROMOCAO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.TOTAL_DESC_PROMOCAO; }
        }
        public decimal CONVENIO_GUARDA_DEBITO
        {
            set
            {
                _entrada.CONVENIO_GUARDA_DEBITO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.CONVENIO_GUARDA_DEBITO; }
        }
        public int TOTAL_TEMPO_UTILIZADO
        {
            set
            {
                _entrada.TOTAL_TEMPO_UTILIZADO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.TOTAL_TEMPO_UTILIZADO; }
        }
        public int TOTAL_PERIODO_UTILIZADO
        {
            set
            {
                _entrada.TOTAL_PERIODO_UTILIZADO = value;
                NotifyPropertyChanged();
            }
            get { return _entrada.TOTAL_PERIODO_UTILIZADO; }
        }

        #region Interface_Validacoes
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, so every setter above announces
        /// itself; with no subscribers the null-conditional call does nothing.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region List
        /// <summary>
        /// Each list setter notifies only when a new list is assigned; adding or removing items in
        /// the current List raises nothing, so bound views refresh only on reassignment.
        /// </summary>
        private List<TAB_FABRICANTES> _nomesfabricantesList;
        public List<TAB_FABRICANTES> NomesFabricantesList
        {
         set
            {
                _nomesfabricantesList = value;
                NotifyPropertyChanged();
            }
         get { return _nomesfabricantesList; }
         }

        private List<TAB_MODELO> _nomesmodelosList;
        public List<TAB_MODELO> NomesModelosList
        {
            set
            {
                _nomesmodelosList = value;
                NotifyPropertyChanged();
            }
            get { return _nomesmodelosList; }
        }

        private List<TAB_EVENTOS> _eventoList;
        public List<TAB_EVENTOS> NomesEventosList
        {
            set
            {
                _eventoList = value;
                NotifyPropertyChanged();
            }
            get { return _eventoList; }
        }

        private List<TAB_SERVICOS> _servicoList;
        public List<TAB_SERVICOS> NomesServicosList
        {
            set
            {
                _servicoList = value;
                NotifyPropertyChanged();
            }
            get { return _servicoList; }
        }

        /// <summary>
        /// Separate from NomesServicosList though it holds the same element type, so the entry's
        /// own services and the full service catalogue can differ.
        /// </summary>
        private List<TAB_SERVICOS> _entradaservicoList;
        public List<TAB_SERVICOS> EntradaServicosList
        {
            set
            {
                _entradaservicoList = value;
                NotifyPropertyChanged();
            }
            get { return _entradaservicoList; }
        }

        private List<TAB_PRECOS_ESTADIA> _tabelaList;
        public List<TAB_PRECOS_ESTADIA> NomesTabelasList
        {
            set
            {
                _tabelaList = value;
                NotifyPropertyChanged();
            }
            get { return _tabelaList; }
        }
        private List<TAB_SALAS> _salaList;
        public List<TAB_SALAS> NomesSalasList
        {
            set
            {
                _salaList = value;
                NotifyPropertyChanged();
            }
            get { return _salaList; }
        }
        #endregion  
        /// <summary>
        /// Starts as an empty instance rather than null; Procura_Placa builds its own request
        /// object and does not read this field.
        /// </summary>
        public Interface_App_WebAPI dados_foto = new Interface_App_WebAPI();
    }
}
