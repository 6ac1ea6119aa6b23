/*
 * Wraps one subscriber record in bindable properties for Xamarin.Forms screens: each record
 * property reads and writes the wrapped record and raises PropertyChanged with its own name.
 * Setting CEP to a complete postal code while the street is empty starts ProcuraCEP, which queries
 * CEPRepository, fills street and complement, drives IsBusy and LoadingMessage, and shows alerts
 * on the current main page. A static command opens the phone dialer. Plain text setters upper-case
 * or lower-case input as it arrives, while the numeric and date properties pass values through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using quabeTro.Models;
using quabeTro.Services.CEP;
using quabeTro.Services.Mensalista;
using quabeTro.Utils;
using quabeTro.Validator.Mensalista;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Mensalista
{
    /// <summary>
    /// Shared bindable state for subscriber screens; every property reads and writes straight
    /// through to _mensalista, so it must be set before the view binds.
    /// </summary>
    public class BaseMensalistaViewModel : INotifyPropertyChanged
    {
        #region declarando as propriedades

        /// <summary>
        /// Every record property forwards to this object. Assigning a new record here raises no
        /// notifications, so bound controls keep showing the old values until each property is
        /// notified again.
        /// </summary>
        public TAB_MENSALISTAS _mensalista;
        public INavigation _navigation;


        public MensalistaValidador _mensalistaValidator;
        public IMensalistaRepository _mensalistaRepository;


        /// <summary>
        /// Backing fields for the busy overlay; ProcuraCEP sets them on entry and clears them in
        /// its finally block.
        /// </summary>
        string loadingMessage;
        bool isbusy;
       
        /// <summary>
        /// Defaults to false until HABILITA_CEP is set; ProcuraCEP always leaves it true after its
        /// short pause.
        /// </summary>
        bool _habCep;


        /// <summary>
        /// Null until MensalistaList is assigned.
        /// </summary>
        List<TAB_MENSALISTAS> _mensalistaList;
        public string LoadingMessage
        {
            get
            {
                return loadingMessage;
            }
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged("LoadingMessage");
            }
        }

        /// <summary>
        /// True only while a postal-code lookup, including any alert it shows, is in progress.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return isbusy;
            }
            set
            {
                isbusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// The phone icon beside CELULAR: opens the dialer with the number on the form.
        /// </summary>
        public System.Windows.Input.ICommand TapCelularCommand { get; } = new Command<string>(async celular => await LigarCelular(celular));

        /// <summary>
        /// Static because a property initializer cannot reference instance members. A null or empty
        /// number returns without opening the dialer or showing anything.
        /// </summary>
        static async Task LigarCelular(string celular)
        {
            if (string.IsNullOrEmpty(celular))
                return;
            try
            {
                // Any exception from opening the dialer, whatever its cause, ends in the same
                // no-SIM alert.
                Xamarin.Essentials.PhoneDialer.Open(celular);
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Este aparelho não tem CHIP para fazer ligações", "OK").ConfigureAwait(true);
            }
        }


        public string NOME
        {
            get
            {
                // Returns the value as stored; case is normalised only when the setter runs, so a
                // record loaded in mixed case is shown as is.
                return _mensalista.NOME;
            }
            set
            {
                // Text setters normalise case as the user types; assigning null throws on
                // ToUpper/ToLower.
                _mensalista.NOME = value.ToUpper();
                NotifyPropertyChanged("NOME");
            }
        }


        public string EMAIL
        {
            get
            {
                return _mensalista.EMAIL;
            }
            set
            {
                // Email addresses are stored lower-cased, unlike the other text fields, which are
                // upper-cased.
                _mensalista.EMAIL = value.ToLower();
                NotifyPropertyChanged("EMAIL");
            }
        }


        public string RUA
        {
            get
            {
                return _mensalista.RUA;
            }
            set
            {
                _mensalista.RUA = value.ToUpper();
                NotifyPropertyChanged("RUA");
            }
        }

        public string NUMERO
        {
            get
            {
                return _mensalista.NUMERO;
            }
            set
            {
                // Stored as typed with no case change; ProcuraCEP checks it for blank to decide
                // whether to prompt for the house number.
                _mensalista.NUMERO = value;
                NotifyPropertyChanged("NUMERO");
            }
        }


        public string COMPLEMENTO
        {
            get
            {
                return _mensalista.COMPLEMENTO;
            }
            set
            {
                _mensalista.COMPLEMENTO = value.ToUpper();
                NotifyPropertyChanged("COMPLEMENTO");
            }
        }


        /// <summary>
        /// Not part of the record; it only controls whether the postal-code entry is enabled and is
        /// toggled by ProcuraCEP.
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

        public string CEP
        {
            get
            {
                return _mensalista.CEP;
            }
            set
            {
                // Stored and notified before the length check, so a null value is saved and then
                // throws when CEP.Length is read.
                _mensalista.CEP = value;
                NotifyPropertyChanged("CEP");
                // Nine characters is a full formatted postal code such as 01310-100; the lookup
                // runs only then and only while the street is still empty, so an edited address is
                // not overwritten.
                if (CEP.Length == 9)
                {
                    {
                        if (string.IsNullOrEmpty(_mensalista.RUA))
                        {
                            // Not awaited because ProcuraCEP is async void, so the setter returns
                            // at once and the lookup continues on its own. Typing "01310-10" (8
                            // characters) does nothing; the ninth character starts the lookup.
                            ProcuraCEP(_mensalista.CEP);
                        }

                    }
                }

            }
        }

        /// <summary>
        /// async void so it can be started from the CEP setter; a lookup that fails (e.g. offline)
        /// is caught here and reported as a postal code not found.
        /// </summary>
        public async void ProcuraCEP(String BCEP)
        {      
            // Briefly disabling and re-enabling the field takes focus off the entry before the
            // lookup starts.
            HABILITA_CEP = false;
            // ConfigureAwait(true) resumes on the UI context, which the property changes and
            // alerts below rely on.
            await Task.Delay(100).ConfigureAwait(true);
            HABILITA_CEP = true;
           
            IsBusy = true;
            LoadingMessage = "Pesquisando";
            try
            {
            // Pauses for App.DelayIsBusy so the busy indicator can appear before the lookup
            // starts.
            await Task.Delay(App.DelayIsBusy);

            // The new TAB_CEP is replaced by the BuscaCEP result. A null result makes the ENDERECO
            // check throw, and the catch reports it as not found.
            TAB_CEP baseCep = new TAB_CEP();
            CEPRepository _ceprepository = new CEPRepository();

            baseCep = await _ceprepository.BuscaCEP(BCEP);

            // A null or empty ENDERECO is treated as an unknown postal code.
            if (!string.IsNullOrEmpty(baseCep.ENDERECO))
            {
                // Setting RUA through its property re-applies upper case and raises the change
                // notification.
                RUA = formatar_string.RemoverAcentuacao(baseCep.ENDERECO).ToUpper();
                // Set through the property, so the upper-case step and the change notification
                // also apply to the complement.
                COMPLEMENTO = formatar_string.RemoverAcentuacao(baseCep.COMPLEMENTO).ToUpper();
                NotifyPropertyChanged("RUA");
                // The lookup supplies the street but never the number, so the user is prompted
                // when it is still blank.
                if (string.IsNullOrEmpty(NUMERO))
                {
                    // Awaited inside the try, so IsBusy stays true until the user dismisses this
                    // alert and the finally block runs.
                    await Application.Current.MainPage.DisplayAlert("Aviso!", "Informar NÚMERO", "OK").ConfigureAwait(true);
                }
            }
            else
            {
                // Clearing the street lets a later postal-code entry trigger the lookup again,
                // since the setter only looks up while RUA is empty.
                RUA = string.Empty;
                NotifyPropertyChanged("RUA");
                await Application.Current.MainPage.DisplayAlert("Aviso!", "CEP não localizado.", "OK").ConfigureAwait(true);
            }

            }
            catch (Exception)
            {
                // Any exception, such as a network failure or a null lookup result, shows the same
                // text as an unknown postal code.
                await Application.Current.MainPage.DisplayAlert("Aviso!", "CEP não localizado.", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Runs on success, on not-found and after an exception, so the busy overlay is
                // always cleared.
                IsBusy = false;
                LoadingMessage = String.Empty;
            }



        }


        /// <summary>
        /// Stored exactly as typed, with no case change or formatting.
        /// </summary>
        public string CELULAR
        {
            get
            {
                return _mensalista.CELULAR;
            }
            set
            {
                _mensalista.CELULAR = value;
                NotifyPropertyChanged("CELULAR");
            }
        }

        /// <summary>
        /// From here on, numeric and date fields pass straight to the record with no range checks
        /// or conversion in this class.
        /// </summary>
        public int HORA_ENTRADA
        {
            get
            {
                return _mensalista.HORA_ENTRADA;
            }
            set
            {
                _mensalista.HORA_ENTRADA = value;
                NotifyPropertyChanged("HORA_ENTRADA");
            }
        }

        public int HORA_SAIDA
        {
            get
            {
                return _mensalista.HORA_SAIDA;
            }
            set
            {
                _mensalista.HORA_SAIDA = value;
                NotifyPropertyChanged("HORA_SAIDA");
            }
        }

        public decimal VALOR_MENSALIDADE
        {
            get
            {
                return _mensalista.VALOR_MENSALIDADE;
            }
            set
            {
                _mensalista.VALOR_MENSALIDADE = value;
                NotifyPropertyChanged("VALOR_MENSALIDADE");
            }
        }

        public int VIP
        {
            get
            {
                return _mensalista.VIP;
            }
            set
            {
                _mensalista.VIP = value;
                NotifyPropertyChanged("VIP");
            }
        }

        public int VAGAS
        {
            get
            {
                return _mensalista.VAGAS;
            }
            set
            {
                _mensalista.VAGAS = value;
                NotifyPropertyChanged("VAGAS");
            }
        }

        public decimal MULTA_MENSAL
        {
            get
            {
                return _mensalista.MULTA_MENSAL;
            }
            set
            {
                _mensalista.MULTA_MENSAL = value;
                NotifyPropertyChanged("MULTA_MENSAL");
            }
        }

        public decimal MULTA_DIARIA
        {
            get
            {
                return _mensalista.MULTA_DIARIA;
            }
            set
            {
                _mensalista.MULTA_DIARIA = value;
                NotifyPropertyChanged("MULTA_DIARIA");
            }
        }

        public int DIAS_TOL_PARA_PAGAR
        {
            get
            {
                return _mensalista.DIAS_TOL_PARA_PAGAR;
            }
            set
            {
                _mensalista.DIAS_TOL_PARA_PAGAR = value;
                NotifyPropertyChanged("DIAS_TOL_PARA_PAGAR");
            }
        }

        /// <summary>
        /// Stored as given. The DateTime default applies if the record never set it.
        /// </summary>
        public DateTime DATA_CADASTRAMENTO
        {
            get
            {
                return _mensalista.DATA_CADASTRAMENTO;
            }
            set
            {
                _mensalista.DATA_CADASTRAMENTO = value;
                NotifyPropertyChanged("DATA_CADASTRAMENTO");
            }
        }

        public DateTime DATA_VALIDO_ATE
        {
            get
            {
                return _mensalista.DATA_VALIDO_ATE;
            }
            set
            {
                _mensalista.DATA_VALIDO_ATE = value;
                NotifyPropertyChanged("DATA_VALIDO_ATE");
            }
        }

        /// <summary>
        /// Kept as typed, so any punctuation the user enters is stored with the number.
        /// </summary>
        public string CPF_CNPJ
        {
            get
            {
                return _mensalista.CPF_CNPJ;
            }
            set
            {
                _mensalista.CPF_CNPJ = value;
                NotifyPropertyChanged("CPF_CNPJ");
            }
        }


        public int TOL_ENTRADA_SAIDA
        {
            get
            {
                return _mensalista.TOL_ENTRADA_SAIDA;
            }
            set
            {
                _mensalista.TOL_ENTRADA_SAIDA = value;
                NotifyPropertyChanged("TOL_ENTRADA_SAIDA");
            }
        }

        public int SERVICO_E_EXCED_PAGA_MENS
        {
            get
            {
                return _mensalista.SERVICO_E_EXCED_PAGA_MENS;
            }
            set
            {
                _mensalista.SERVICO_E_EXCED_PAGA_MENS = value;
                NotifyPropertyChanged("SERVICO_E_EXCED_PAGA_MENS");
            }
        }

        public int DIA_VENCIMENTO
        {
            get
            {
                return _mensalista.DIA_VENCIMENTO;
            }
            set
            {
                _mensalista.DIA_VENCIMENTO = value;
                NotifyPropertyChanged("DIA_VENCIMENTO");
            }
        }


        /// <summary>
        /// Unlike the other free-text fields, it is not upper-cased, so null is accepted here
        /// without throwing.
        /// </summary>
        public string OBS
        {
            get
            {
                return _mensalista.OBS;
            }
            set
            {
                _mensalista.OBS = value;
                NotifyPropertyChanged("OBS");
            }
        }


        /// <summary>
        /// A plain List raises no per-item notifications, so the view only refreshes when a whole
        /// new list is assigned. Adding or removing items in place leaves bound views unchanged.
        /// </summary>
        public List<TAB_MENSALISTAS> MensalistaList
        {
            get

            {
                return _mensalistaList;
            }
            set
            {
                _mensalistaList = value;
                NotifyPropertyChanged("MensalistaList");
            }
        }

        #endregion
    

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName would supply the calling setter's name, but every caller in this class
        /// passes the name explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = "")
        {
            // The null-conditional call makes raising the event a no-op when no view is
            // subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
