/*
 * Holds the bindable state of an online payment screen: the busy indicator, the payment-button
 * text, a month count and a label for each of one to twelve months, the total, and a cardholder
 * form with per-field error flags. Most properties go through SetProperty, which stores and
 * notifies only when the value changes, while a few setters notify on every assignment. Entering
 * an eight-character CEP while the house number is empty starts an address lookup that fills the
 * street and flags the missing number. The commands and PancakeView references are plain settable
 * properties with no logic here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using quabeTro.Models;
using quabeTro.Services.CEP;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace quabeTro.ViewModels.PagamentoOnLineViewModel
{
    public class BasePagamentoOnLineViewModel : INotifyPropertyChanged
    {
        public INavigation _navigation;
        private bool _isbusy;
        private string _loading;
        private string _textobotao;
        private int _qtemeses;
        private string _1mes;
        private string _2mes;
        private string _3mes;
        private string _4mes;
        private string _5mes;
        private string _6mes;
        private string _7mes;
        private string _8mes;
        private string _9mes;
        private string _10mes;
        private string _11mes;
        private string _12mes;

        private string _mostratotal;

        private string _titcpf;
        private string _titnome;
        private string _titrua;
        private string _titnum;
        public PancakeView ESTE_PANCAKE { get; set; }

        private bool _cpfhaserror;
        private bool _nomehaserror;
        private bool _cephaserror;
        private bool _ruahaserror;
        private bool _numerohaserror;

        private string _titcep;
        private bool _habCep;

        private string _nomecliente;
        private string _mostrapedido;
        private string _mostradata;

        public PancakeView PANCAKE_DADOS_CARTAO { get; set; }

        #region COMMANDS
        public ICommand ConfirmarPagamentoCommand { get; set; }
        public ICommand CancelarPagamentoCommand { get; set; }
        public ICommand FecharAgradecimentoCommand { get; set; }
        public ICommand FechaFormularioTitularCartao { get; set; }
        public ICommand VerificarCommand { get; set; }
        public ICommand TitularLimparCommand { get; set; }
        public ICommand TitularConfirmarCommand { get; set; }
        public ICommand MesSelecionadoCommand { get; set; }
        #endregion

        #region 
        public bool IsBusy
        {
            get { return _isbusy; }
            set { this.SetProperty(ref _isbusy, value); }
        }

        public string LoadingMessage
        {
            get { return _loading; }
            set { this.SetProperty(ref _loading, value); }
        }
        #endregion

        public string TEXTO_BOTAO_PAGAMENTO
        {
            get { return _textobotao; }
            set { this.SetProperty(ref _textobotao, value); }
        }

        public int QTE_MESES
        {
            get { return _qtemeses; }
            set { this.SetProperty(ref _qtemeses, value); }
        }

        /// <summary>
        /// There is one label per month option, from UM_MES to DOZE_MESES. QTE_MESES holds a count
        /// as an int, and nothing here links it to these labels.
        /// </summary>
        public string UM_MES
        {
            get { return _1mes; }
            set { this.SetProperty(ref _1mes, value); }
        }

        public string DOIS_MESES
        {
            get { return _2mes; }
            set { this.SetProperty(ref _2mes, value); }
        }

        public string TRES_MESES
        {
            get { return _3mes; }
            set { this.SetProperty(ref _3mes, value); }
        }

        public string QUATRO_MESES
        {
            get { return _4mes; }
            set { this.SetProperty(ref _4mes, value); }
        }

        public string CINCO_MESES
        {
            get { return _5mes; }
            set { this.SetProperty(ref _5mes, value); }
        }

        public string SEIS_MESES
        {
            get { return _6mes; }
            set { this.SetProperty(ref _6mes, value); }
        }

        public string SETE_MESES
        {
            get { return _7mes; }
            set { this.SetProperty(ref _7mes, value); }
        }

        public string OITO_MESES
        {
            get { return _8mes; }
            set { this.SetProperty(ref _8mes, value); }
        }

        public string NOVE_MESES
        {
            get { return _9mes; }
            set { this.SetProperty(ref _9mes, value); }
        }

        public string DEZ_MESES
        {
            get { return _10mes; }
            set { this.SetProperty(ref _10mes, value); }
        }

        public string ONZE_MESES
        {
            get { return _11mes; }
            set { this.SetProperty(ref _11mes, value); }
        }

        public string DOZE_MESES
        {
            get { return _12mes; }
            set { this.SetProperty(ref _12mes, value); }
        }

        #region SETPROPERTY
        /// <summary>
        /// Equality is decided by EqualityComparer&lt;T&gt;.Default, so equal strings count as
        /// unchanged and raise nothing. Setting IsBusy to true twice notifies once. It returns true
        /// only when it stored a new value, after running onChanged and raising the notification.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, Action onChanged = null, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// This overload's callback receives the old and new values. A two-argument call binds to
        /// the overload above, since this one's onChanged has no default.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, Action<T, T> onChanged, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            var old = backingStore;
            backingStore = value;
            onChanged?.Invoke(old, value);
            NotifyPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the caller's name when a listener is attached; with none
        /// attached it does nothing.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public string MOSTRA_TOTAL
        {
            get { return _mostratotal; }
            set { this.SetProperty(ref _mostratotal, value); }
        }

        public string TITULAR_CPF
        {
            get { return _titcpf; }
            set { this.SetProperty(ref _titcpf, value); }
        }

        public string TITULAR_NOME
        {
            get { return _titnome; }
            set { this.SetProperty(ref _titnome, value); }
        }

        public string TITULAR_RUA
        {
            get { return _titrua; }
            set { this.SetProperty(ref _titrua, value); }
        }

        public string TITULAR_NUMERO
        {
            get { return _titnum; }
            set { this.SetProperty(ref _titnum, value); }
        }

        #region VALES
        /// <summary>
        /// These error flags are plain booleans set from outside, except TITULAR_NUMERO_HasError,
        /// which ProcuraCEP also raises; nothing here clears them.
        /// </summary>
        public bool TITULAR_CPF_HasError
        {
            get { return _cpfhaserror; }
            set { this.SetProperty(ref _cpfhaserror, value); }
        }
        public bool TITULAR_NOME_HasError
        {
            get { return _nomehaserror; }
            set { this.SetProperty(ref _nomehaserror, value); }
        }

        public bool TITULAR_CEP_HasError
        {
            get { return _cephaserror; }
            set { this.SetProperty(ref _cephaserror, value); }
        }
        public bool TITULAR_RUA_HasError
        {
            get { return _ruahaserror; }
            set { this.SetProperty(ref _ruahaserror, value); }
        }

        public bool TITULAR_NUMERO_HasError
        {
            get { return _numerohaserror; }
            set { this.SetProperty(ref _numerohaserror, value); }
        }
        #endregion

        /// <summary>
        /// Unlike the SetProperty properties, this setter notifies even for an unchanged value,
        /// then checks the length. "12345678" with TITULAR_NUMERO empty starts ProcuraCEP, while
        /// seven characters or an already filled number do not. A null value throws at Length after
        /// the notification.
        /// </summary>
        public string TITULAR_CEP
        {
            get { return _titcep; }
            set {
                _titcep = value;
                NotifyPropertyChanged("TITULAR_CEP");
                if (_titcep.Length == 8 && string.IsNullOrEmpty(TITULAR_NUMERO))
                {
                    ProcuraCEP(_titcep);
                }
            }
        }

        /// <summary>
        /// ProcuraCEP toggles this off and back on; it notifies on every assignment.
        /// </summary>
        public bool HABILITA_CEP
        {
            get
            {
                return _habCep;
            }
            set
            {
                _habCep = value;
                NotifyPropertyChanged("HABILITA_CEP");
            }
        }
        /// <summary>
        /// Because this is async void, the CEP setter cannot await it, so the lookup runs on while
        /// input continues and its exceptions are not returned to the caller. HABILITA_CEP goes
        /// false, then true after one DelayIsBusy, and only then does the busy indicator come up
        /// for the lookup itself.
        /// </summary>
        public async void ProcuraCEP(string BCEP)
        {
            HABILITA_CEP = false;
            await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
            HABILITA_CEP = true;
            IsBusy = true;
            LoadingMessage = "Busca CEP";
            await Task.Delay(App.DelayIsBusy);
            var cep = new TAB_CEP();
            var cepRepository = new CEPRepository();
            cep = await cepRepository.BuscaCEP(BCEP).ConfigureAwait(true);
            // An empty ENDERECO leaves the street as it was. A found street is copied in and, if
            // the number is still blank, its error flag is raised to prompt for it.
            if (!string.IsNullOrEmpty(cep.ENDERECO))
            {
                TITULAR_RUA = cep.ENDERECO;
                if (string.IsNullOrEmpty(TITULAR_NUMERO))
                {
                    TITULAR_NUMERO_HasError = true;
                }
            }
            // Only IsBusy is reset; LoadingMessage keeps "Busca CEP" until something else sets it.
            IsBusy = false;
        }

        /// <summary>
        /// NOME_CLIENTE, MOSTRA_DADOS_PEDIDO and MOSTRA_LICENCA notify on every set, even when the
        /// value is the same.
        /// </summary>
        public string NOME_CLIENTE
        {
            get
            {
                return _nomecliente;
            }
            set
            {
                _nomecliente = value;
                NotifyPropertyChanged("NOME_CLIENTE");
            }
        }

        public string MOSTRA_DADOS_PEDIDO
        {
            get
            {
                return _mostrapedido;
            }
            set
            {
                _mostrapedido = value;
                NotifyPropertyChanged("MOSTRA_DADOS_PEDIDO");
            }
        }

        public string MOSTRA_LICENCA
        {
            get
            {
                return _mostradata;
            }
            set
            {
                _mostradata = value;
                NotifyPropertyChanged("MOSTRA_LICENCA");
            }
        }

    }
}
