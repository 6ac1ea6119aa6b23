/*
 * Keeps the bindable state of a screen built around an entry record (TAB_ENTRADA): repository and
 * navigation handles, integer and boolean option flags, vehicle, room, event and customer details,
 * account totals, lookup lists and four photo slots. Every public wrapper property stores its
 * value in a backing member and then raises PropertyChanged with its own name through
 * NotifyPropertyChanged, so views bound to it refresh. PLACA also upper-cases the value first. The
 * handles and many backing members are public, so outside code can write them directly, and such a
 * write raises no notification. No property validates its value or derives it from another
 * property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using quabeTro.Models;
using quabeTro.Services.Entrada;
using quabeTro.Services.EntradaServicos;
using quabeTro.Services.Mensalista;
using quabeTro.Services.Servicos;
using quabeTro.Services.Tabelas;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Saida
{
    /// <summary>
    /// The class declares no constructor, so every member starts at its default. References are
    /// null, ints are 0, bools are false and DateTime is DateTime.MinValue until something assigns
    /// them.
    /// </summary>
    public class BaseSaidaViewModel:INotifyPropertyChanged
    {
        /// <summary>
        /// These handles are public fields that are not initialized here. Whoever creates or uses
        /// the view model must assign them before any code reads them, or that code meets null.
        /// </summary>
        public INavigation _navigation;
        public TAB_ENTRADA _entrada;
        public IServicoRepository _servicoRepository;
        public IEntradaRepository _entradaRepository;
        public IEntradaServicoRepository _entradaServicosRepository;
        public ITabelaRepository _tabelaRepository;
        public IMensalistaRepository _carromensalistaRepository;
        /// <summary>
        /// This public field backs LoadingMessage. Assigning it directly changes the value without
        /// notifying bound views, so assign through the property when the screen must update.
        /// </summary>
        public string loadingMessage;
        private bool isbusy;
        /// <summary>
        /// The three lookup lists start as null, not empty. A view bound to them receives null
        /// until the matching property is set.
        /// </summary>
        private List<TAB_SERVICOS> _servicoList;
        private List<TAB_PRECOS_ESTADIA> _tabelaList;
        private List<TAB_ENTRADA_SERVICOS> _entradaservicoList;

        /// <summary>
        /// This backing member is a private auto-property rather than a field, which behaves the
        /// same here. The wrapper stores any string, including null.
        /// </summary>
        private string qrlido { get; set; }
        public string QrCodeLido
        {

            get { return qrlido; }
            set { qrlido = value; NotifyPropertyChanged("QrCodeLido"); }
        }
        /// <summary>
        /// TEM_INTERNET is an int, not a bool, so any integer is accepted. Like every setter in
        /// this class, it raises the change event even when the new value equals the old one.
        /// </summary>
        private int _tem_internet { get; set; }
        public int TEM_INTERNET
        {

            get { return _tem_internet; }
            set { _tem_internet = value;  NotifyPropertyChanged("TEM_INTERNET"); }
        }
        private bool _tem_servico { get; set; }
        public bool TEM_SERVICO
        {

            get { return _tem_servico; }
            set { _tem_servico = value; NotifyPropertyChanged("TEM_SERVICO"); }
        }


        /// <summary>
        /// PODE_RECEBER and TEM_SERVICO are plain flags. Setting one does not affect the totals or
        /// any other property.
        /// </summary>
        private bool _podeReceber { get; set; }
        public bool PODE_RECEBER
        {            
            get { return _podeReceber; }
            set { _podeReceber = value; NotifyPropertyChanged("PODE_RECEBER"); }
        }

        /// <summary>
        /// This backing member is public, so code that writes _controla_marca_modelo directly
        /// bypasses CONTROLA_MARCA_MODELO and no binding refreshes. The same holds for the other
        /// public underscore members below.
        /// </summary>
        public int _controla_marca_modelo { get; set; }
        public int CONTROLA_MARCA_MODELO
        {
            
            get { return _controla_marca_modelo; }
            set {
                _controla_marca_modelo = value;
                NotifyPropertyChanged("CONTROLA_MARCA_MODELO");
            }
        }
        public int _controla_vaga_sala { get; set; }
        public int CONTROLA_VAGA_SALA
        {

            get { return _controla_vaga_sala; }
            set
            {
                _controla_vaga_sala = value;
                NotifyPropertyChanged("CONTROLA_VAGA_SALA");
            }
        }
        public int _controla_servico { get; set; }
        public int CONTROLA_SERVICO
        {
            
            get { return _controla_servico; }
            set
            {
                _controla_servico = value;
                NotifyPropertyChanged("CONTROLA_SERVICO");
            }
        }

        public int _pergunta_so_servico { get; set; }
        public int PERGUNTA_SO_SERVICO
        {
            get { return _pergunta_so_servico; }
            set
            {
                _pergunta_so_servico = value;
                NotifyPropertyChanged("PERGUNTA_SO_SERVICO");
            }
        }

        public int _controla_box { get; set; }
        public int CONTROLA_BOX
        {
            
            get { return _controla_box; }
            set
            {
                _controla_box = value;
                NotifyPropertyChanged("CONTROLA_BOX");
            }
        }

        public int _controla_evento { get; set; }
        public int CONTROLA_EVENTO
        {
            get { return _controla_evento; }
            set
            {
                _controla_evento = value;
                NotifyPropertyChanged("CONTROLA_EVENTO");
            }
        }
        public int _pede_tab_entrada { get; set; }
        public int PEDE_TAB_ENTRADA
        {

            get { return _pede_tab_entrada; }
            set
            {
                _pede_tab_entrada = value;
                NotifyPropertyChanged("PEDE_TAB_ENTRADA");
            }
        }

        /// <summary>
        /// The backing name differs from the property name: USA_RECALCULO reads and writes
        /// _permiteRecalcular. A search for one name will not find the other.
        /// </summary>
        public int _permiteRecalcular { get; set; }
        public int USA_RECALCULO
        {
            
            get { return _permiteRecalcular; }
            set
            {
                _permiteRecalcular = value;
                NotifyPropertyChanged("USA_RECALCULO");
            }
        }
        /// <summary>
        /// Unlike the neighbouring option flags, this backing member is private, so
        /// PEDE_SO_FABRICANTE is the only way to change it.
        /// </summary>
        private int _pede_so_fabricante { get; set; }
        public int PEDE_SO_FABRICANTE
        {
            
            get { return _pede_so_fabricante; }
            set
            {
                _pede_so_fabricante = value;
                NotifyPropertyChanged("PEDE_SO_FABRICANTE");
            }
        }

        /// <summary>
        /// TIRA_FOTO is a bool. Nothing here links it to the FOTO_1 to FOTO_4 slots, which are set
        /// separately.
        /// </summary>
        public bool _tira_foto { get; set; }
        public bool TIRA_FOTO
        {
             get { return _tira_foto; }
        set
        {
            _tira_foto = value;
            NotifyPropertyChanged("TIRA_FOTO");
            }
        }

        public string LoadingMessage
        {
            get { return loadingMessage; }
            set { loadingMessage = value; NotifyPropertyChanged("LoadingMessage"); }
        }
        public bool IsBusy
        {
            get { return isbusy; }
            set { isbusy = value; NotifyPropertyChanged("IsBusy"); }
        }

        public List<TAB_SERVICOS> NomesServicosList
        {
            get { return this._servicoList; }
            set { this._servicoList = value; NotifyPropertyChanged("NomesServicosList"); }
        }

        public List<TAB_PRECOS_ESTADIA> NomesTabelasList
        {
            get { return this._tabelaList; }
            set { this._tabelaList = value; NotifyPropertyChanged("NomesTabelasList"); }
        }
        public List<TAB_ENTRADA_SERVICOS> EntradaServicosList
        {
            get { return this._entradaservicoList; }
            set { this._entradaservicoList = value; NotifyPropertyChanged("EntradaServicosList"); }
        }
        private string _nomeTabela { get; set; }
        public string NOME_TABELA
        {

            get { return _nomeTabela; }
            set { _nomeTabela = value; NotifyPropertyChanged("NOME_TABELA"); }
        }
        /// <summary>
        /// The three totals are independent stored values. Setting TOTAL_ESTADIA or TOTAL_SERVICO
        /// does not recompute TOTAL_DA_CONTA, so the caller must assign each total it wants shown.
        /// </summary>
        private decimal _total_conta { get; set; }
        public decimal TOTAL_DA_CONTA
        {

            get { return _total_conta; }
            set { _total_conta = value; NotifyPropertyChanged("TOTAL_DA_CONTA"); }
        }
        private decimal _estadia { get; set; }
        public decimal TOTAL_ESTADIA
        {

            get { return _estadia; }
            set { _estadia = value; NotifyPropertyChanged("TOTAL_ESTADIA"); }
        }
        private decimal _servicos { get; set; }
        public decimal TOTAL_SERVICO
        {

            get { return _servicos; }
            set { _servicos = value; NotifyPropertyChanged("TOTAL_SERVICO"); }
        }
        /// <summary>
        /// The time used is kept twice in different forms: as text in TOTAL_TEMPO_UTILIZADO and as
        /// an integer count in TOTAL_PERIODO_UTILIZADO. Neither is derived from the other.
        /// </summary>
        private string _tempo_usado { get; set; }
        public string TOTAL_TEMPO_UTILIZADO
        {

            get { return _tempo_usado; }
            set { _tempo_usado = value; NotifyPropertyChanged("TOTAL_TEMPO_UTILIZADO"); }
        }
        private int _periodo_usado { get; set; }
        public int TOTAL_PERIODO_UTILIZADO
        {

            get { return _periodo_usado; }
            set { _periodo_usado = value; NotifyPropertyChanged("TOTAL_PERIODO_UTILIZADO"); }
        }
        public int _sequencial { get; set; }
        public int SEQUENCIAL_ENTRADA
        {
            get { return _sequencial; }
            set { _sequencial = value; NotifyPropertyChanged("SEQUENCIAL_ENTRADA"); }
        }

        public string _placa { get; set; }
        public string PLACA
        {
            get { return _placa; }
            // The plate is stored upper-cased using the current culture, so "abc1d23" becomes
            // "ABC1D23". Assigning null makes ToUpper throw a NullReferenceException. The empty
            // catch swallows it, so the previous plate stays unchanged and no notification is
            // raised.
            set { try
                {
                    _placa = value.ToUpper();
                    NotifyPropertyChanged("PLACA");
                }
                catch
                {

                }
            }
        }
        public int _terminal { get; set; }
        public int NUMERO_TERMINAL
        {
            get { return _terminal; }
            set { _terminal = value; NotifyPropertyChanged("NUMERO_TERMINAL"); }
        }
       
        /// <summary>
        /// VALIDADO and ENTROU_COMO are stored as plain integers. This class attaches no meaning to
        /// their values and checks no range.
        /// </summary>
        public int _validado { get; set; }
        public int VALIDADO
        {
            get { return _validado; }
            set { _validado = value; NotifyPropertyChanged("VALIDADO"); }
        }
        public int _entrou { get; set; }
        public int ENTROU_COMO
        {
            get { return _entrou; }
            set { _entrou = value; NotifyPropertyChanged("ENTROU_COMO"); }
        }

        /// <summary>
        /// COBRA_QUE_TABELA holds an integer selector, and NOME_TABELA is a separate string.
        /// Setting one does not update the other.
        /// </summary>
        public int _queTabela { get; set; }
        public int COBRA_QUE_TABELA
        {
            get { return _queTabela; }
            set { _queTabela = value; NotifyPropertyChanged("COBRA_QUE_TABELA"); }
        }
        public string _modelo { get; set; }
        public string MODELO_CARRO
        {
            get { return _modelo; }
            set { _modelo = value; NotifyPropertyChanged("MODELO_CARRO"); }
        }
        public string _fabricante { get; set; }
        public string FABRICANTE_CARRO
        {
            get { return _fabricante; }
            set { _fabricante = value; NotifyPropertyChanged("FABRICANTE_CARRO"); }
        }
        public string _cor { get; set; }
        public string COR_CARRO
        {
            get { return _cor; }
            set { _cor = value; NotifyPropertyChanged("COR_CARRO"); }
        }
        public int _box { get; set; }
        public int BOX
        {
            get { return _box; }
            set { _box = value; NotifyPropertyChanged("BOX"); }
        }
        public int _codsala { get; set; }
        public int COD_SALA
        {
            get { return _codsala; }
            set { _codsala = value; NotifyPropertyChanged("COD_SALA"); }
        }
        public string _nomesala { get; set; }
        public string NOME_SALA
        {
            get { return _nomesala; }
            set { _nomesala = value; NotifyPropertyChanged("NOME_SALA"); }
        }
        public string _declaracao { get; set; }
        public string DECLARACAO_OBJETOS
        {
            get { return _declaracao; }
            set { _declaracao = value; NotifyPropertyChanged("DECLARACAO_OBJETOS"); }
        }
        public int _codevento { get; set; }
        public int COD_EVENTO
        {
            get { return _codevento; }
            set { _codevento = value; NotifyPropertyChanged("COD_EVENTO"); }
        }
        public string _nomevento { get; set; }
        public string NOME_EVENTO
        {
            get { return _nomevento; }
            set { _nomevento = value; NotifyPropertyChanged("NOME_EVENTO"); }
        }
        /// <summary>
        /// VALOR_EVENTO is stored as given and is not added into TOTAL_DA_CONTA here.
        /// </summary>
        public decimal _valorEvento { get; set; }
        public decimal VALOR_EVENTO
        {
            get { return _valorEvento; }
            set { _valorEvento = value; NotifyPropertyChanged("VALOR_EVENTO"); }
        }
        public int _soserv { get; set; }
        public int SO_SERVICOS
        {
            get { return _soserv; }
            set { _soserv = value; NotifyPropertyChanged("SO_SERVICOS"); }
        }
        /// <summary>
        /// DATA_ENTRADA is kept as text, while DATA_HORA_VALIDADO is a DateTime. Until it is
        /// assigned, DATA_HORA_VALIDADO reads DateTime.MinValue rather than null.
        /// </summary>
        public string _dataentrada { get; set; }
        public string DATA_ENTRADA
        {
            get { return _dataentrada; }
            set { _dataentrada = value; NotifyPropertyChanged("DATA_ENTRADA"); }
        }
        public DateTime _datavalidado { get; set; }
        public DateTime DATA_HORA_VALIDADO
        {
            get { return _datavalidado; }
            set { _datavalidado = value; NotifyPropertyChanged("DATA_HORA_VALIDADO"); }
        }
        /// <summary>
        /// Two separate document numbers are kept, one in CPF_CNPJ_MENSALISTA and one in
        /// CPF_CNPJ_CLIENTE. Neither is formatted or validated here.
        /// </summary>
        public string _cpfcnpj { get; set; }
        public string CPF_CNPJ_MENSALISTA
        {
            get { return _cpfcnpj; }
            set { _cpfcnpj = value; NotifyPropertyChanged("CPF_CNPJ_MENSALISTA"); }
        }
        public string _cpfCliente { get; set; }
        public string CPF_CNPJ_CLIENTE
        {
            get { return _cpfCliente; }
            set { _cpfCliente = value; NotifyPropertyChanged("CPF_CNPJ_CLIENTE"); }
        }

        /// <summary>
        /// Each photo slot stores the array reference it is given. Replacing the array raises a
        /// notification, but changing its bytes in place does not, so views showing it will not
        /// refresh.
        /// </summary>
        public byte[] _foto1 { get; set; }
        public byte[] FOTO_1
        {
            get { return _foto1; }
            set { _foto1 = value; NotifyPropertyChanged("FOTO_1"); }
        }
        public byte[] _foto2 { get; set; }
        public byte[] FOTO_2
        {
            get { return _foto2; }
            set { _foto2 = value; NotifyPropertyChanged("FOTO_2"); }
        }
        public byte[] _foto3 { get; set; }
        public byte[] FOTO_3
        {
            get { return _foto3; }
            set { _foto3 = value; NotifyPropertyChanged("FOTO_3"); }
        }
        public byte[] _foto4 { get; set; }
        public byte[] FOTO_4
        {
            get { return _foto4; }
            set { _foto4 = value; NotifyPropertyChanged("FOTO_4"); }
        }
        //INotifyPropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter passes its property name as an explicit string literal, so the
        /// CallerMemberName default is not used by them. If a property is renamed, the literal must
        /// change too, or bindings on the new name stop refreshing.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null check skips raising the event when nothing has subscribed, so setting a
            // property before any view binds does not throw.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
