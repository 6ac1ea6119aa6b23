/*
 * Holds the bindable state shared by report screens: one visibility flag per report list, one
 * property per report result, a screen title, a closing flag, and the IsBusy/LoadingMessage pair.
 * It has no behaviour beyond storing values and raising PropertyChanged. A caller fills a list and
 * sets the matching flag, and the view reacts to the notifications. _navigation and
 * _relatorioRepository are public fields that are never assigned here, so code using them must set
 * them first.
 */
using quabeTro.ModelConectCar;
using quabeTro.Models;
using quabeTro.ModelsRelatorios;
using quabeTro.Services.Relatorios;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Relatorios
{
    /// <summary>
    /// Derived view models inherit these properties. Because PropertyChanged is raised only through
    /// the protected NotifyPropertyChanged, any property added in a subclass should call it the
    /// same way.
    /// </summary>
    public class BaseRelatorioViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// These are public fields, not properties, so they raise no notifications and cannot be
        /// targets of change-tracked bindings.
        /// </summary>
        public INavigation _navigation;
        public IRelatorioRepository _relatorioRepository;

        /// <summary>
        /// The backing auto-property is private and typed int, not bool. This class assigns no
        /// meaning to its values.
        /// </summary>
        int _tem_internet { get; set; }
        public int TEM_INTERNET
        {
            get { return _tem_internet; }
            set
            {
                // Every setter passes a literal name that must equal its own property name.
                // Renaming a property without updating the string would leave bindings to it
                // stale.
                _tem_internet = value;
                NotifyPropertyChanged("TEM_INTERNET");
            }
        }

        /// <summary>
        /// All VISIVEL_ flags default to false, so every list starts hidden. The flags are
        /// independent: setting one never clears another, so showing a single list means turning
        /// the others off explicitly.
        /// </summary>
        bool _visivmostramov_caixa;
        public bool VISIVEL_LST_MOV_CAIXA_DIA
        {
            get { return _visivmostramov_caixa; }
            set
            {
                _visivmostramov_caixa = value;
                NotifyPropertyChanged("VISIVEL_LST_MOV_CAIXA_DIA");
            }
        }
        bool _visivfatoperador;
        public bool VISIVEL_LST_FAT_OPERADOR_DIA
        {
            get { return _visivfatoperador; }
            set
            {
                _visivfatoperador = value;
                NotifyPropertyChanged("VISIVEL_LST_FAT_OPERADOR_DIA");
            }
        }
        bool _visivservvend;
        public bool VISIVEL_LST_SERVICOS_VENDIDOS_DIA
        {
            get { return _visivservvend; }
            set
            {
                _visivservvend = value;
                NotifyPropertyChanged("VISIVEL_LST_SERVICOS_VENDIDOS_DIA");
            }
        }
        bool _visivtabelas;
        public bool VISIVEL_LST_FAT_POR_TABELAS_DIA
        {
            get { return _visivtabelas; }
            set
            {
                _visivtabelas = value;
                NotifyPropertyChanged("VISIVEL_LST_FAT_POR_TABELAS_DIA");
            }
        }
        bool _visivfatrps;
        public bool VISIVEL_LST_CAIXA_FAT_RPS_DIA
        {
            get { return _visivfatrps; }
            set
            {
                _visivfatrps = value;
                NotifyPropertyChanged("VISIVEL_LST_CAIXA_FAT_RPS_DIA");
            }
        }
        bool _visivfatcrt;
        public bool VISIVEL_LST_FAT_CARTAO_DIA
        {
            get { return _visivfatcrt; }
            set
            {
                _visivfatcrt = value;
                NotifyPropertyChanged("VISIVEL_LST_FAT_CARTAO_DIA");
            }
        }
        bool _visivfatconv;
        public bool VISIVEL_LST_FAT_CONVENIO_DIA
        {
            get { return _visivfatconv; }
            set
            {
                _visivfatconv = value;
                NotifyPropertyChanged("VISIVEL_LST_FAT_CONVENIO_DIA");
            }
        }
        bool _visivfateven;
        public bool VISIVEL_LST_CARROS_EVENTOS_DIA
        {
            get { return _visivfateven; }
            set
            {
                _visivfateven = value;
                NotifyPropertyChanged("VISIVEL_LST_CARROS_EVENTOS_DIA");
            }
        }
        bool _visivocorr;
        public bool VISIVEL_LST_OCORRENCIAS_DIA
        {
            get { return _visivocorr; }
            set
            {
                _visivocorr = value;
                NotifyPropertyChanged("VISIVEL_LST_OCORRENCIAS_DIA");
            }
        }
        bool _visivconectcar;
        public bool VISIVEL_LST_AUTORIZACOES_CONECTCAR_DIA
        {
            get { return _visivconectcar; }
            set
            {
                _visivconectcar = value;
                NotifyPropertyChanged("VISIVEL_LST_AUTORIZACOES_CONECTCAR_DIA");
            }
        }
        bool _visivsemparar;
        public bool VISIVEL_LST_AUTORIZACOES_SEMPARAR_DIA
        {
            get { return _visivsemparar; }
            set
            {
                _visivsemparar = value;
                NotifyPropertyChanged("VISIVEL_LST_AUTORIZACOES_SEMPARAR_DIA");
            }
        }
        bool _visivhistumaplaca;
        public bool VISIVEL_LST_HISTORICO_UMA_PLACA
        {
            get { return _visivhistumaplaca; }
            set
            {
                _visivhistumaplaca = value;
                NotifyPropertyChanged("VISIVEL_LST_HISTORICO_UMA_PLACA");
            }
        }
        bool _visivhistdata;
        public bool VISIVEL_LST_HISTORICO_NA_DATA
        {
            get { return _visivhistdata; }
            set
            {
                _visivhistdata = value;
                NotifyPropertyChanged("VISIVEL_LST_HISTORICO_NA_DATA");
            }
        }
        /// <summary>
        /// Several flags can be true at once, since nothing here enforces that only one list is
        /// visible.
        /// </summary>
        bool _visialpr;
        public bool VISIVEL_LST_PLACAS_IDENTIFICADAS_ALPR
        {
            get { return _visialpr; }
            set
            {
                _visialpr = value;
                NotifyPropertyChanged("VISIVEL_LST_PLACAS_IDENTIFICADAS_ALPR");
            }
        }
        bool _visipagsmensalista;
        public bool VISIVEL_LST_PAGAMENTOS_MENSALISTA
        {
            get { return _visipagsmensalista; }
            set
            {
                _visipagsmensalista = value;
                NotifyPropertyChanged("VISIVEL_LST_PAGAMENTOS_MENSALISTA");
            }
        }
        bool _visipagssala;
        public bool VISIVEL_LST_PAGAMENTOS_SALA
        {
            get { return _visipagssala; }
            set
            {
                _visipagssala = value;
                NotifyPropertyChanged("VISIVEL_LST_PAGAMENTOS_SALA");
            }
        }
        bool _visipagsconv;
        public bool VISIVEL_LST_PAGAMENTOS_CONVENIO
        {
            get { return _visipagsconv; }
            set
            {
                _visipagsconv = value;
                NotifyPropertyChanged("VISIVEL_LST_PAGAMENTOS_CONVENIO");
            }
        }
        bool _visinpmens;
        public bool VISIVEL_LST_NAO_PAGO_MENSALIDADE
        {
            get { return _visinpmens; }
            set
            {
                _visinpmens = value;
                NotifyPropertyChanged("VISIVEL_LST_NAO_PAGO_MENSALIDADE");
            }
        }
        bool _visinpsala;
        public bool VISIVEL_LST_NAO_PAGO_SALA
        {
            get { return _visinpsala; }
            set
            {
                _visinpsala = value;
                NotifyPropertyChanged("VISIVEL_LST_NAO_PAGO_SALA");
            }
        }
        bool _visidebconv;
        public bool VISIVEL_LST_DEBITOS_DOS_CONVENIOS
        {
            get { return _visidebconv; }
            set
            {
                _visidebconv = value;
                NotifyPropertyChanged("VISIVEL_LST_DEBITOS_DOS_CONVENIOS");
            }
        }
        bool _visizrevvercliente;
        /// <summary>
        /// The backing field name differs from the property name; only the string passed to
        /// NotifyPropertyChanged matters to bindings.
        /// </summary>
        public bool VISIVEL_OUTROS_RELATORIOS_NAODEVEXPRESS
        {
            get { return _visizrevvercliente; }
            set
            {
                _visizrevvercliente = value;
                NotifyPropertyChanged("VISIVEL_OUTROS_RELATORIOS_NAODEVEXPRESS");
            }
        }

        /// <summary>
        /// This is a single ConectCar_Transacoes object rather than a list. Its backing field is
        /// public, and assigning the field directly changes the value without notifying bindings.
        /// </summary>
        public ConectCar_Transacoes _conectcar;
        public ConectCar_Transacoes RetAutorizacoes 
        { 
            get => _conectcar;
            set
            {
                _conectcar = value;
                NotifyPropertyChanged("RetAutorizacoes");
            }
        }

        /// <summary>
        /// Every list property notifies only when the whole list reference is replaced.
        /// List&lt;T&gt; raises no change events, so adding to or clearing an already bound list
        /// does not refresh the view; assign a new list instead. All list properties stay null
        /// until assigned.
        /// </summary>
        public List<TAB_CAIXA> _lstCaixa;
        public List<TAB_CAIXA> ListaCaixa
        {
            get => _lstCaixa;
            set
            {
                _lstCaixa = value;
                NotifyPropertyChanged("ListaCaixa");
            }
        }

        /// <summary>
        /// Six of these lists share TAB_CAIXA as their element type. Each is still a separate
        /// property with its own notification, so filling one leaves the others untouched.
        /// </summary>
        public List<TAB_CAIXA> _lstfattab;
        public List<TAB_CAIXA> ListaFatTabelas
        {
            get => _lstfattab;
            set
            {
                _lstfattab = value;
                NotifyPropertyChanged("ListaFatTabelas");
            }
        }

        public List<TAB_CAIXA> _lstcrtconv;
        public List<TAB_CAIXA> ListaFatCrtConv
        {
            get => _lstcrtconv;
            set
            {
                _lstcrtconv = value;
                NotifyPropertyChanged("ListaFatCrtConv");
            }
        }

        public List<TAB_CAIXA> _lstcarroevento;
        public List<TAB_CAIXA> ListaCarro_Evento
        {
            get => _lstcarroevento;
            set
            {
                _lstcarroevento = value;
                NotifyPropertyChanged("ListaCarro_Evento");
            }
        }

        public List<TAB_CAIXA> _lsthistplaca;
        public List<TAB_CAIXA> ListaHistoricoPlaca
        {
            get => _lsthistplaca;
            set
            {
                _lsthistplaca = value;
                NotifyPropertyChanged("ListaHistoricoPlaca");
            }
        }

        /// <summary>
        /// ListaOperador and ListaOperadorv2 carry different element types, REL_OPERADOR and
        /// TAB_CAIXA, so a view must bind to the one its item template expects.
        /// </summary>
        public List<REL_OPERADOR> _lstoperador;
        public List<REL_OPERADOR> ListaOperador
        {
            get => _lstoperador;
            set
            {
                _lstoperador = value;
                NotifyPropertyChanged("ListaOperador");
            }
        }
        /// <summary>
        /// Its backing field is public like the others; writing _lstoperadorv2 directly updates the
        /// data but skips the notification.
        /// </summary>
        public List<TAB_CAIXA> _lstoperadorv2;
        public List<TAB_CAIXA> ListaOperadorv2
        {
            get => _lstoperadorv2;
            set
            {
                _lstoperadorv2 = value;
                NotifyPropertyChanged("ListaOperadorv2");
            }
        }


        public List<TAB_SERVICOS_VENDIDOS> _lstservvend;
        public List<TAB_SERVICOS_VENDIDOS> ListaServicoVendido
        {
            get => _lstservvend;
            set
            {
                _lstservvend = value;
                NotifyPropertyChanged("ListaServicoVendido");
            }
        }

        public List<TAB_RPS> _lstrps;
        public List<TAB_RPS> ListaRPS
        {
            get => _lstrps;
            set
            {
                _lstrps = value;
                NotifyPropertyChanged("ListaRPS");
            }
        }

        public List<TAB_OCORRENCIAS> _lstocorre;
        public List<TAB_OCORRENCIAS> ListaOcorrencias
        {
            get => _lstocorre;
            set
            {
                _lstocorre = value;
                NotifyPropertyChanged("ListaOcorrencias");
            }
        }

        /// <summary>
        /// ListaOcorrencias and ListaOcorrenciasv2 likewise hold different types, TAB_OCORRENCIAS
        /// and TAB_OCORRENCIAS_LISTA, and are notified independently.
        /// </summary>
        public List<TAB_OCORRENCIAS_LISTA> _lstocorrev2;
        public List<TAB_OCORRENCIAS_LISTA> ListaOcorrenciasv2
        {
            get => _lstocorrev2;
            set
            {
                _lstocorrev2 = value;
                NotifyPropertyChanged("ListaOcorrenciasv2");
            }
        }


        /// <summary>
        /// The payment and debt lists below each use their own model type. A caller must assign the
        /// property whose element type matches the query result.
        /// </summary>
        public List<TAB_MENSALIDADE_PAGA> _lstmenspaga;
        public List<TAB_MENSALIDADE_PAGA> ListaMensalidadePaga
        {
            get => _lstmenspaga;
            set
            {
                _lstmenspaga = value;
                NotifyPropertyChanged("ListaMensalidadePaga");
            }
        }

        public List<TAB_MENSAL_SALA_PAGA> _lstsalapaga;
        public List<TAB_MENSAL_SALA_PAGA> ListaMensalidadeSalaPaga
        {
            get => _lstsalapaga;
            set
            {
                _lstsalapaga = value;
                NotifyPropertyChanged("ListaMensalidadeSalaPaga");
            }
        }

        public List<TAB_CONVENIO_PAGO> _lstconvpago;
        public List<TAB_CONVENIO_PAGO> ListaConvenioPago
        {
            get => _lstconvpago;
            set
            {
                _lstconvpago = value;
                NotifyPropertyChanged("ListaConvenioPago");
            }
        }

        public List<TAB_MENSALISTAS> _lstmensnaopago;
        public List<TAB_MENSALISTAS> ListaMensalistaNaoPago
        {
            get => _lstmensnaopago;
            set
            {
                _lstmensnaopago = value;
                NotifyPropertyChanged("ListaMensalistaNaoPago");
            }
        }

        public List<TAB_SALAS> _lstsalanaopago;
        public List<TAB_SALAS> ListaSalaNaoPago
        {
            get => _lstsalanaopago;
            set
            {
                _lstsalanaopago = value;
                NotifyPropertyChanged("ListaSalaNaoPago");
            }
        }

        public List<TAB_CONVENIO_DEBITOS> _lstconvdebito;
        public List<TAB_CONVENIO_DEBITOS> ListaConvenioDebito
        {
            get => _lstconvdebito;
            set
            {
                _lstconvdebito = value;
                NotifyPropertyChanged("ListaConvenioDebito");
            }
        }

        public List<TAB_ALPR> _lstalpr;
        public List<TAB_ALPR> ListaALPR
        {
            get => _lstalpr;
            set
            {
                _lstalpr = value;
                NotifyPropertyChanged("ListaALPR");
            }
        }

        /// <summary>
        /// A new list assigned here replaces the previous reference entirely; no merging with
        /// earlier items takes place.
        /// </summary>
        public List<TAB_AUTORIZADO> _lstautorizados;
        public List<TAB_AUTORIZADO> ListaAutorizados
        {
            get => _lstautorizados;
            set
            {
                _lstautorizados = value;
                NotifyPropertyChanged("ListaAutorizados");
            }
        }

        /// <summary>
        /// Unlike the other list backings this field is private, so RELATORIO can change only
        /// through its notifying setter, even from derived classes.
        /// </summary>
        private List<TAB_RELATORIO> _relatorio;
        public List<TAB_RELATORIO> RELATORIO
        {
            get => _relatorio;
            set
            {
                _relatorio = value;
                NotifyPropertyChanged("RELATORIO");
            }
        }

        /// <summary>
        /// _fazer_Fechamento is a public auto-property. Setting it directly changes what
        /// EXECUTAR_FECHAMENTO returns but raises no PropertyChanged.
        /// </summary>
        public bool _fazer_Fechamento { get; set; }
        public bool EXECUTAR_FECHAMENTO
        {
            get => _fazer_Fechamento;
            set
            {
                _fazer_Fechamento = value;
                NotifyPropertyChanged("EXECUTAR_FECHAMENTO");
            }
        }

        /// <summary>
        /// The title stays null until a caller assigns it, so a bound label shows nothing before
        /// then.
        /// </summary>
        string _titulotela;
        public string TITULO_TELA
        {
            get => _titulotela;
            set
            {
                _titulotela = value;
                NotifyPropertyChanged("TITULO_TELA");
            }
        }

        /// <summary>
        /// LoadingMessage and IsBusy are set separately by callers, and each raises its own
        /// notification, so the message and the indicator can briefly disagree between the two
        /// assignments.
        /// </summary>
        private string loadingMessage;
        public string LoadingMessage
        {
            get { return loadingMessage; }
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged("LoadingMessage");
            }
        }

        bool isbusy;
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
        /// Handlers receive this instance as the sender. The null-conditional invoke means raising
        /// with no subscribers does nothing instead of throwing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName would supply the calling member's name when the argument is omitted.
        /// Every setter here passes an explicit string instead, so a mismatched literal notifies a
        /// name no binding listens to.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
