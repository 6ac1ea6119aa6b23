/*
 * Backs a payment screen that offers credit card, debit and PIX. It holds every bindable value the
 * view shows: the cardholder form, per-field error flags, the installment choice, recurring-month
 * labels, the PIX QR text and the button and busy states. Almost every setter goes through
 * SetProperty, which raises PropertyChanged only on a real change. Many setters then run a
 * validator and write the matching *_HasError flag, so the view updates error marks as the user
 * types. The card-number setter picks a brand image and input mask from OPERADORA_CARTAO. The CEP
 * setter starts an asynchronous address lookup that fills street, city and state.
 * SALVAR_DADOS_CARTAO writes the encrypted card number and expiry to device preferences.
 */
using quabeTro.Models;
using quabeTro.Services.CEP;
using quabeTro.Services.OrendaPay;
using quabeTro.Utils;
using quabeTro.Views;
using MvvmHelpers;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace quabeTro.ViewModels.PagamentoOnLineTransparenteViewModel
{
    /// <summary>
    /// Implements INotifyPropertyChanged itself rather than deriving from an MvvmHelpers base type,
    /// so every notification comes from NotifyPropertyChanged below.
    /// </summary>
    public class BasePagamentoOnLineTransparenteViewModel : INotifyPropertyChanged
    {
        public PancakeView ESTE_PANCAKE { get; set; }
        public PancakeView PANCAKE_DADOS_PAGADOR { get; set; }
        public ICommand ConfirmarPagamentoCommand { get; set; }
        public ICommand CancelarPagamentoCommand { get; set; }
        public ICommand FecharAgradecimentoCommand { get; set; }
        public ICommand FechaFormularioTitularCartao { get; set; }
        public ICommand InfoTappedCommand { get; set; }
        public ICommand VerificarCommand { get; set; }
        public ICommand TitularLimparCommand { get; set; }
        public ICommand TitularConfirmarCommand { get; set; }
        public ICommand MesSelecionadoCommand { get; set; }
        public ICommand PagadorLimparCommand { get; set; }
        public ICommand PagadorConfirmarCommand { get; set; }
        public ICommand FechaFormularioPagador { get; set; }
        public ICommand LimpaCartaoCommand { get; set; }
        public INavigation _navigation;
        public IOrendaPayRepository _orendaPayRepository;
        bool _isbusy; bool _mostraimg; bool _mostraviso;
        string _loading; string _textobotao; string _nomefoto;
        string _teaguardamos; string _qrcode;
        string _nomeCliente; string _emaiCliente; string _celCliente;
        string _mostratxcrt;
        bool _card_haserror; bool _venccard_haserror; bool _cvvcard_haserror;
        bool _cartao_selecionado; bool _debito_selecionado;bool _pix_selecionado;
        bool _pix_aguardando;
        bool _cadastro_habilitado;
        string _boasvindas;
        /// <summary>
        /// ProcuraCEP sets IsBusy and LoadingMessage together at the start of a lookup and clears
        /// both at the end; bindings that show a spinner depend on that pairing.
        /// </summary>
        public bool IsBusy { get { return _isbusy; } set { SetProperty(ref _isbusy, value); } }
        public string LoadingMessage { get { return _loading; } set { SetProperty(ref _loading, value); } }
        public bool MOSTRA_IMAGEM { get { return _mostraimg; } set { SetProperty(ref _mostraimg, value); } }
        public bool MOSTRA_AVISO { get { return _mostraviso; } set { SetProperty(ref _mostraviso, value); } }
        public string TEXTO_BOTAO_PAGAMENTO { get { return _textobotao; } set { SetProperty(ref _textobotao, value); } }
        public string NomeFoto { get { return _nomefoto; } set { SetProperty(ref _nomefoto, value); } }
        public string TE_AGUARDAMOS { get { return _teaguardamos; } set { SetProperty(ref _teaguardamos, value); } }
        public string QR_CODE { get { return _qrcode; } set { SetProperty(ref _qrcode, value); } }
        public string NOME_CLIENTE { get { return _nomeCliente; } set { SetProperty(ref _nomeCliente, value); } }
        public string EMAIL_CLIENTE { get { return _emaiCliente; } set { SetProperty(ref _emaiCliente, value); } }
        public string CEL_CLIENTE { get { return _celCliente; } set { SetProperty(ref _celCliente, value); } }
        public string MOSTRA_TAXA_CARTAO
        {
            get { return _mostratxcrt; }
            set { SetProperty(ref _mostratxcrt, value); }
        }
        /// <summary>
        /// These three flags are separate from the TITULAR_*_HasError flags further down; the card
        /// setters in this class write only the TITULAR_* ones.
        /// </summary>
        public bool NUMERO_CARTAO_HasError { get { return _card_haserror; } set { SetProperty(ref _card_haserror, value); } }
        public bool VENCIMENTO_CARTAO_HasError { get { return _venccard_haserror; } set { SetProperty(ref _venccard_haserror, value); } }
        public bool CVV_CARTAO_HasError { get { return _cvvcard_haserror; } set { SetProperty(ref _cvvcard_haserror, value); } }
        public bool CARTAO_SELECIONADO
        {
            get { return _cartao_selecionado; }
            set { SetProperty(ref _cartao_selecionado, value); }
        }
        public bool DEBITO_SELECIONADO
        {
            get { return _debito_selecionado; }
            set { SetProperty(ref _debito_selecionado, value); }
        }
        public bool PIX_SELECIONADO
        {
            get { return _pix_selecionado; }
            set { SetProperty(ref _pix_selecionado, value); }
        }
        public bool AGUARDANDO_PIX
        {
            get { return _pix_aguardando; }
            set { SetProperty(ref _pix_aguardando, value); }
        }
        public bool CADASTRO_HABILITADO
        { get { return _cadastro_habilitado; } set { SetProperty(ref _cadastro_habilitado, value); } }
        public string BOASVINDAS { get { return _boasvindas; } set { SetProperty(ref _boasvindas, value); } }
        /// <summary>
        /// Compares with EqualityComparer&lt;T&gt;.Default and returns false without notifying when
        /// the value is unchanged. Otherwise it stores the value, runs onChanged, then raises
        /// PropertyChanged, so a handler already sees the new value. Setters here ignore the return
        /// value, so any validation after the call runs even when the value did not change.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
                               Action onChanged = null,
                               [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            NotifyPropertyChanged(propertyName);
            return true;
        }
        /// <summary>
        /// Overload whose callback receives the old and new values; onChanged has no default, so a
        /// two-argument call always binds to the overload above.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, Action<T, T> onChanged, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            var oldValue = backingStore;
            backingStore = value;
            onChanged?.Invoke(oldValue, value);
            NotifyPropertyChanged(propertyName);
            return true;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name; setters that bypass SetProperty
        /// pass the name as a literal and so notify on every assignment, even an unchanged one.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        bool _temAcomp;
        bool _temAcompAdulto;
        bool _temAcompCrianca;
        string _mostratotal;
        string _datapagto;
        string _mostraacomp;
        string _mostracombos;
        bool _temCombos;

        /// <summary>
        /// Summary values for the order being paid (companions, combos, total, payment date); this
        /// class only stores and notifies them.
        /// </summary>
        public bool TEM_ACOMPANHANTE { get { return _temAcomp; } set { SetProperty(ref _temAcomp, value); } }
        public bool TEM_ACOMPANHANTE_ADULTO { get { return _temAcompAdulto; } set { SetProperty(ref _temAcompAdulto, value); } }
        public bool TEM_ACOMPANHANTE_CRIANCA { get { return _temAcompCrianca; } set { SetProperty(ref _temAcompCrianca, value); } }
        public string MOSTRA_TOTAL { get { return _mostratotal; } set { SetProperty(ref _mostratotal, value); } }
        public string MOSTRA_DATA_PAGAMENTO { get { return _datapagto; } set { SetProperty(ref _datapagto, value); } }
        public string MOSTRA_COMBO_ACOMPANHANTE { get { return _mostraacomp; } set { SetProperty(ref _mostraacomp, value); } }
        public string MOSTRA_COMBOS { get { return _mostracombos; } set { SetProperty(ref _mostracombos, value); } }
        public bool TEM_COMBOS { get { return _temCombos; } set { SetProperty(ref _temCombos, value); } }

        string _titcpf;
        string _titnome;
        string _titrua;
        string _titnum;
        string _titcidade;
        string _titestado;
        string _titnumcartao;
        string _maskCreditCard;
        string _titvalidadecartao;
        string _titcvvcartao;

        bool _cpfhaserror;
        bool _nomehaserror;
        bool _cephaserror;
        bool _ruahaserror;
        bool _numerohaserror;
        bool _cidadehaserror;
        bool _estadohaserror;
        bool _titnumerocartaohasserror;
        bool _titvalidadocartaohasserror;
        bool _titcvvcartaohasserror;
        string _imagemBandeira;

        /// <summary>
        /// Brand table scanned top to bottom by the card-number setter, and the first pattern that
        /// matches wins, so order matters. For example, Elo's 401178 prefix comes before Visa's ^4
        /// rule and so resolves to Elo. The Aura row's lookaheads exclude 504175 and 5067, letting
        /// those prefixes reach the Elo row. Mascara is the digit-group mask handed to the view,
        /// and Imagem is the brand icon file.
        /// </summary>
        public List<Credit_Card_Regex> OPERADORA_CARTAO=new List<Credit_Card_Regex>
         {
            new Credit_Card_Regex { Bandeira = "Amex", RegexDef = "^3[47][0-9]",Mascara="0000 000000 00000", Imagem = "card_amex.png" },
            new Credit_Card_Regex { Bandeira = "Aura", RegexDef = "^((?!504175))^((?!5067))(^50[0-9])",Mascara="0000 0000 0000 0000", Imagem = "card_aura.png" },
            new Credit_Card_Regex { Bandeira = "Banese Card", RegexDef = "^636117",Mascara="0000 0000 0000 0000", Imagem = "card_banese.png" },
            new Credit_Card_Regex { Bandeira = "Cabal", RegexDef = "(60420[1-9]|6042[1-9][0-9]|6043[0-9]{2}|604400)",Mascara="0000 0000 0000 0000", Imagem = "card_cabal.png" },
            new Credit_Card_Regex { Bandeira = "Diners", RegexDef = "^3(?:0[0-5]|[68][0-9])[0-9]",Mascara="0000 000000 0000 00000", Imagem = "card_diners.png" },
            new Credit_Card_Regex { Bandeira = "Discover", RegexDef = "^6(?:011|5[0-9]{2})[0-9]",Mascara="0000 0000 0000 0000 000", Imagem = "card_discover.png"},
            new Credit_Card_Regex { Bandeira = "Elo", RegexDef = "^4011(78|79)|^43(1274|8935)|^45(1416|7393|763(1|2))|^50(4175|6699|67[0-6][0-9]|677[0-8]|9[0-8][0-9]{2}|99[0-8][0-9]|999[0-9])|^627780|^63(6297|6368|6369)|^65(0(0(3([1-3]|[5-9])|4([0-9])|5[0-1])|4(0[5-9]|[1-3][0-9]|8[5-9]|9[0-9])|5([0-2][0-9]|3[0-8]|4[1-9]|[5-8][0-9]|9[0-8])|7(0[0-9]|1[0-8]|2[0-7])|9(0[1-9]|[1-6][0-9]|7[0-8]))|16(5[2-9]|[6-7][0-9])|50(0[0-9]|1[0-9]|2[1-9]|[3-4][0-9]|5[0-8]))",Mascara="0000 0000 0000 0000", Imagem = "card_elo.png" },
            new Credit_Card_Regex { Bandeira = "Fort Brasil", RegexDef = "^628167",Mascara="0000 0000 0000 0000", Imagem = "card_fort.png" },
            new Credit_Card_Regex { Bandeira = "GrandCard", RegexDef = "^605032",Mascara="0000 0000 0000 0000", Imagem = "card_grandcard.png" },
            new Credit_Card_Regex { Bandeira = "Hipercard", RegexDef = "^606282|^3841(?:[0|4|6]{1})0",Mascara="0000 0000 0000 0000",Imagem = "card_hipercard.png" },
            new Credit_Card_Regex { Bandeira = "JCB", RegexDef = "^(?:2131|1800|35\\d{3})",Mascara="0000 0000 0000 0000 000", Imagem = "card_jcb.png" },
            new Credit_Card_Regex { Bandeira = "Maestro", RegexDef = "^(5018|5020|5038|6304|6759|6761|6763)",Mascara="0000 0000 0000 0000 000", Imagem = "card_maestro.png" },
            new Credit_Card_Regex { Bandeira = "Personal Card", RegexDef = "'^636085'",Mascara="0000 0000 0000 0000", Imagem = "card_personalcard.png" },
            new Credit_Card_Regex { Bandeira = "Sorocred", RegexDef = "'^627892|^636414'",Mascara="0000 0000 0000 0000", Imagem = "card_sorocred.png" },
            new Credit_Card_Regex { Bandeira = "Valecard", RegexDef = "'^606444|^606458|^606482'",Mascara="0000 0000 0000 0000", Imagem = "card_valecard.png" },
            new Credit_Card_Regex { Bandeira = "Visa", RegexDef = "^4[0-9]{2}",Mascara="0000 0000 0000 0000", Imagem = "card_visa.png" },
            new Credit_Card_Regex { Bandeira = "Mastercard", RegexDef = "^(5[1-5][0-9])",Mascara="0000 0000 0000 0000", Imagem = "card_master.png" },
            new Credit_Card_Regex { Bandeira = "Mastercard", RegexDef = "2(22[1-9][0-9])",Mascara="0000 0000 0000 0000", Imagem = "card_master.png" },
            new Credit_Card_Regex { Bandeira = "Mastercard", RegexDef = "2[3-9][0-9]",Mascara="0000 0000000 0000", Imagem = "card_master.png" },
            new Credit_Card_Regex { Bandeira = "Mastercard", RegexDef = "[3-6][0-9]{14}",Mascara="0000 0000000 0000", Imagem = "card_master.png" },
            new Credit_Card_Regex { Bandeira = "Mastercard", RegexDef = "7[0-1][0-9]",Mascara="0000 0000000 0000", Imagem = "card_master.png" },
            new Credit_Card_Regex { Bandeira = "Mastercard", RegexDef = "720[0-9]",Mascara="0000 0000000 0000", Imagem = "card_master.png" }
        };
        /// <summary>
        /// The raw text is stored as typed, and only its digits are validated. With 11 or 14 digits
        /// the number is checked. Any other length counts as an error, since no CPF or CNPJ has
        /// it.
        /// </summary>
        public string TITULAR_CPF
        {
            get { return _titcpf; }
            set
            {
                SetProperty(ref _titcpf, value);
                // Example: "123.456.789-09" reduces to 11 digits and goes to the CPF check, while
                // "1234" reduces to 4 digits and is flagged at once.
                var numero = formatar_string.retira_so_numericos(value);
                if (numero.Length == 11 || numero.Length == 14)
                {
                    Formata_cpfcnpj(numero);
                }
                else
                {
                    TITULAR_CPF_HasError = true;
                }
            }
        }
        /// <summary>
        /// Despite its name, this does not reformat anything; it only sets TITULAR_CPF_HasError
        /// from Valida.ValidaCPF for 11 characters or Valida.ValidaCNPJ for 14. Any other length
        /// leaves the flag untouched, and so does an exception thrown by either validator, because
        /// it is caught here.
        /// </summary>
        public void Formata_cpfcnpj(string CPFCNPJ)
        {
            try
            {
                if (CPFCNPJ.Length == 11)
                {
                    if (Valida.ValidaCPF(CPFCNPJ))
                    {
                        TITULAR_CPF_HasError = false;
                    }
                    else
                    {
                        TITULAR_CPF_HasError = true;
                    }
                }
                else if (CPFCNPJ.Length == 14)
                {
                    if (Valida.ValidaCNPJ(CPFCNPJ))
                    {                    
                        TITULAR_CPF_HasError = false;
                    }
                    else
                    {
                        TITULAR_CPF_HasError = true;
                    }
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }
        public string TITULAR_NOME
        {
            get { return _titnome; }
            set
            {
                SetProperty(ref _titnome, value);
                // Null or empty input leaves TITULAR_NOME_HasError at its previous value; only
                // non-empty text re-evaluates it.
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        // Splits on single spaces and requires at least two pieces. "Ana Souza"
                        // gives 2 pieces and clears the error; "Ana" gives 1 and sets it.
                        var arrNomeFuturo = value.Split(' ');
                        if (arrNomeFuturo.Length >= 2)
                        {
                            TITULAR_NOME_HasError = false;
                        }
                        else
                        {
                            TITULAR_NOME_HasError = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// These four setters only clear their error flag when given text; setting an error on
        /// empty input is left to other code, such as the CEP setter and ProcuraCEP for the number
        /// field.
        /// </summary>
        public string TITULAR_RUA { get { return _titrua; } set { SetProperty(ref _titrua, value); if (!string.IsNullOrEmpty(value)) { TITULAR_RUA_HasError = false; } } }
        public string TITULAR_NUMERO { get { return _titnum; } set { SetProperty(ref _titnum, value); if (!string.IsNullOrEmpty(value)) { TITULAR_NUMERO_HasError = false; } } }
        public string TITULAR_CIDADE { get { return _titcidade; } set { SetProperty(ref _titcidade, value); if (!string.IsNullOrEmpty(value)) { TITULAR_CIDADE_HasError = false; } } }
        public string TITULAR_ESTADO { get { return _titestado; } set { SetProperty(ref _titestado, value); if (!string.IsNullOrEmpty(value)) { TITULAR_ESTADO_HasError = false; } } }
        public string TITULAR_NUMERO_CARTAO
        {
            get { return _titnumcartao; }
            set
            {
                // The value is stored before validation, so the checks below read the new text
                // through the getter.
                SetProperty(ref _titnumcartao, value);
                try
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Fewer than 6 characters is too short to identify a brand, so the else
                        // branch flags an error and restores the default image and mask.
                        if (TITULAR_NUMERO_CARTAO.Length >= 6)
                        {
                            // Each non-matching row resets the image and the 16-digit mask before
                            // the next row is tried. After the loop the values are either those of
                            // the first matching row or the defaults when nothing matched.
                            foreach (var cardcreate in OPERADORA_CARTAO)
                            {
                                if (System.Text.RegularExpressions.Regex.Match(TITULAR_NUMERO_CARTAO, cardcreate.RegexDef, System.Text.RegularExpressions.RegexOptions.IgnoreCase).Success)
                                {
                                    IMAGEM_BANDEIRA=cardcreate.Imagem;
                                    MASK_CREDIT_CARD=cardcreate.Mascara;                                   
                                    break;
                                }
                                else
                                {
                                    IMAGEM_BANDEIRA = "";
                                    MASK_CREDIT_CARD = "0000 0000 0000 0000";
                                }
                            }

                            // Example: "4111111111" (10 characters) matches the Visa row and gets
                            // card_visa.png, but it is under 14 characters, so it is still
                            // flagged. At 14 or more characters, ValidaCartaoCredito decides.
                            if (TITULAR_NUMERO_CARTAO.Length >= 14)
                            {
                                TITULAR_NUMERO_CARTAO_HasError = ValidaCartaoCredito(TITULAR_NUMERO_CARTAO);
                               
                            }
                            else
                            {
                                TITULAR_NUMERO_CARTAO_HasError = true;
                            }
                        }
                        else
                        {
                            TITULAR_NUMERO_CARTAO_HasError = true;
                            IMAGEM_BANDEIRA = "";
                            MASK_CREDIT_CARD = "0000 0000 0000 0000";
                        }
                    }
                    else
                    {
                        TITULAR_NUMERO_CARTAO_HasError = true;
                        IMAGEM_BANDEIRA = "";
                        MASK_CREDIT_CARD = "0000 0000 0000 0000";
                    }
                }
                catch
                {

                }
            }
        }       
        /// <summary>
        /// Returns the negation of Valida.ValidaNUmeroCartaoCredito so the result can be assigned
        /// straight to a HasError flag: true means invalid. A valid number also toggles
        /// HABILITA_CEP off and back on, leaving it true.
        /// </summary>
        public bool ValidaCartaoCredito(string NUMERO)
        {
            var valida= Valida.ValidaNUmeroCartaoCredito(NUMERO);
            if (valida)
            {
                HABILITA_CEP = false;
                Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                HABILITA_CEP = true;
            }
            return !valida;
        }
        public string MASK_CREDIT_CARD { get => _maskCreditCard; set { SetProperty(ref _maskCreditCard, value); } }
        public string TITULAR_VALIDADE_CARTAO
        {
            get { return _titvalidadecartao; }
            set
            {
                SetProperty(ref _titvalidadecartao, value);
                // Empty input leaves the expiry error flag unchanged; any non-empty text is
                // re-evaluated on every keystroke.
                if (!string.IsNullOrEmpty(value))
                {
                    TITULAR_VALIDADE_CARTAO_HasError= Valida_Validade_Cartao(value);
                }
            }
        }

        /// <summary>
        /// Expects exactly four characters, MMYY, and reads them from TITULAR_VALIDADE_CARTAO,
        /// which the setter has already stored. Like the other validators, it returns true for
        /// invalid so the setter can use the value as the error flag.
        /// </summary>
        public bool Valida_Validade_Cartao(string value)
        {
            bool valida = false;
            try
            {
                // Any length other than 4 skips the check, so valida stays false and the method
                // reports an error; non-numeric text makes Convert throw, the catch swallows it,
                // and the result is also an error.
                if (value.Length == 4)
                {
                    int MesValidade = Convert.ToInt16(TITULAR_VALIDADE_CARTAO.Substring(0, 2));
                    // The two-digit year is placed in the 2000s. Example: "0827" gives month 8 and
                    // year 2027, which passes when 2027 is not before the current year, so the
                    // method returns false. "1399" fails on month 13.
                    int AnoValidade = 2000 + Convert.ToInt16(TITULAR_VALIDADE_CARTAO.Substring(2, 2));
                    if (MesValidade >= 1 && MesValidade <= 12)
                    {
                        if (AnoValidade >= DateTime.Now.Year)
                        {
                            valida = true;
                        }
                        else
                        {
                            valida = false;
                        }
                    }
                    else
                    {
                        valida = false;
                    }

                    // On a valid expiry, HABILITA_CEP is toggled in the same way as for a valid
                    // card number.
                    if (valida)
                    {
                        HABILITA_CEP = false;
                        Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                        HABILITA_CEP = true;
                    }
                }
            }
            catch
            {
            }
            return !valida;
        }
        public string TITULAR_CVV_CARTAO
        {
            get { return _titcvvcartao; }
            set
            {
                SetProperty(ref _titcvvcartao, value);
                if (!string.IsNullOrEmpty(value))
                {
                    TITULAR_CVV_CARTAO_HasError = Valida_CVV(value);
                }
            }
        }

        /// <summary>
        /// Valid means digits only and at least three of them, with no upper limit. "12" returns
        /// true (error), "123" returns false, and "12a" returns true. Like the other validators, it
        /// returns the inverted result for the HasError flag.
        /// </summary>
        public bool Valida_CVV(string value)
        {
            bool valida = false;
            if (formatar_string.IsDigitsOnly(value))
            {
                if (value.Length >= 3)
                {
                    HABILITA_CEP = false; Task.Delay(App.DelayIsBusy).ConfigureAwait(true); HABILITA_CEP = true;
                    valida= true;
                    
                }
            }
            else
            {
                valida= false;
            }                      

            return !valida;
        }

        /// <summary>
        /// Error flags bound by the cardholder form; true means the field is shown as wrong. They
        /// start false, so untouched fields show no error until their setters or the CEP logic run.
        /// </summary>
        public bool TITULAR_CPF_HasError { get { return _cpfhaserror; } set { SetProperty(ref _cpfhaserror, value); } }
        public bool TITULAR_NOME_HasError { get { return _nomehaserror; } set { SetProperty(ref _nomehaserror, value); } }
        public bool TITULAR_CEP_HasError { get { return _cephaserror; } set { SetProperty(ref _cephaserror, value); } }
        public bool TITULAR_RUA_HasError { get { return _ruahaserror; } set { SetProperty(ref _ruahaserror, value); } }
        public bool TITULAR_NUMERO_HasError { get { return _numerohaserror; } set { SetProperty(ref _numerohaserror, value); } }
        public bool TITULAR_CIDADE_HasError { get { return _cidadehaserror; } set { SetProperty(ref _cidadehaserror, value); } }
        public bool TITULAR_ESTADO_HasError { get { return _estadohaserror; } set { SetProperty(ref _estadohaserror, value); } }
        public bool TITULAR_NUMERO_CARTAO_HasError { get { return _titnumerocartaohasserror; } set { SetProperty(ref _titnumerocartaohasserror, value); } }
        public bool TITULAR_VALIDADE_CARTAO_HasError { get { return _titvalidadocartaohasserror; } set { SetProperty(ref _titvalidadocartaohasserror, value); } }
        public bool TITULAR_CVV_CARTAO_HasError { get { return _titcvvcartaohasserror; } set { SetProperty(ref _titcvvcartaohasserror, value); } }
        public string IMAGEM_BANDEIRA { get => _imagemBandeira; set { SetProperty(ref _imagemBandeira, value); } }

        /// <summary>
        /// Starts true, but the field initializer does not run the setter, so nothing is written to
        /// preferences until this property is assigned.
        /// </summary>
        bool _salvarcartao = true;
        public bool SALVAR_DADOS_CARTAO {
            get => _salvarcartao;
            set
            {
                SetProperty(ref _salvarcartao, value);
                // Preferences are written only at the moment this flag is set. A card number typed
                // after that is not stored unless the flag is assigned again. The CVV key is
                // always set to an empty string, whichever branch runs.
                if (value == true)
                {
                    if (!string.IsNullOrEmpty(TITULAR_NUMERO_CARTAO))
                    {
                        // Encrypts through Class_Crypt before storing, so the preferences hold
                        // only the encrypted text under these keys.
                        string CRIPT_NUMERO_CARTAO = Class_Crypt.Encrypt(TITULAR_NUMERO_CARTAO);
                        Xamarin.Essentials.Preferences.Set("TITULAR_NUMERO_CARTAO", CRIPT_NUMERO_CARTAO);
                    }
                    if (!string.IsNullOrEmpty(TITULAR_VALIDADE_CARTAO))
                    {
                        string CRIPT_VALIDADE_CARTAO = Class_Crypt.Encrypt(TITULAR_VALIDADE_CARTAO);
                        Xamarin.Essentials.Preferences.Set("TITULAR_VALIDADE_CARTAO", CRIPT_VALIDADE_CARTAO);
                    }                    
                    Xamarin.Essentials.Preferences.Set("TITULAR_CVV_CARTAO", "");
                }
                else
                {
                    // Turning saving off overwrites both keys with the encryption of an empty
                    // string rather than removing them.
                    var CRIPT_NUMERO_CARTAO = Class_Crypt.Encrypt("");
                    Xamarin.Essentials.Preferences.Set("TITULAR_NUMERO_CARTAO", CRIPT_NUMERO_CARTAO);
                    var CRIPT_VALIDADE_CARTAO = Class_Crypt.Encrypt("");
                    Xamarin.Essentials.Preferences.Set("TITULAR_VALIDADE_CARTAO", CRIPT_VALIDADE_CARTAO);
                    Xamarin.Essentials.Preferences.Set("TITULAR_CVV_CARTAO", "");
                }
                // The flag's own value is persisted last, so the key reflects the choice just
                // made.
                Xamarin.Essentials.Preferences.Set("SALVAR_DADOS_CARTAO", SALVAR_DADOS_CARTAO);
            }
        }




        //PARCELAMENTO DO CARTÃO
        string _corparcela = "Red";
        /// <summary>
        /// Colors bound to the installment picker: both start "Red" until one option is checked.
        /// Then the first turns "Green" and the second "Black", and both go back to "Red" when
        /// every option is cleared.
        /// </summary>
        string _corparcela1x2x3x4x = "Red";
        /// <summary>
        /// Defaults to one installment even before any option is checked.
        /// </summary>
        int _qteparcela = 1;
        string _parcela1x = "1 X";
        string _parcela2x = "2 X";
        string _parcela3x = "3 X";
        string _parcela4x = "4 X";

        public string COR_SELECIONE_PARCELAS
        {
            get => _corparcela;
            set
            {
                SetProperty(ref _corparcela, value);
            }
        }
        public string COR_SELECIONE_PARCELAS1x2x3x4x
        {
            get => _corparcela1x2x3x4x;
            set
            {
                SetProperty(ref _corparcela1x2x3x4x, value);
            }
        }
        public int TITULAR_QTE_PARCELAS
        {
            get => _qteparcela;
            set
            {
                SetProperty(ref _qteparcela, value);
            }
        }

        /// <summary>
        /// Display captions for the four installment options; derived code can replace them, for
        /// example with amounts per installment.
        /// </summary>
        public string PARCELA_1X
        {
            get => _parcela1x; set
            {
                SetProperty(ref _parcela1x, value);
            }
        }
        public string PARCELA_2X
        {
            get => _parcela2x; set
            {
                SetProperty(ref _parcela2x, value);
            }
        }
        public string PARCELA_3X
        {
            get => _parcela3x; set
            {
                SetProperty(ref _parcela3x, value);
            }
        }
        public string PARCELA_4X
        {
            get => _parcela4x; set
            {
                SetProperty(ref _parcela4x, value);
            }
        }

        bool _ckparcela1x;
        bool _ckparcela2x;
        bool _ckparcela3x;
        bool _ckparcela4x;

        /// <summary>
        /// Works with the other three CK_PARCELA_* properties as a radio group. The value is stored
        /// first, so when this setter clears its siblings, their own false branches see this one
        /// still true and skip the reset to Red. After that it sets the installment count to 1 and
        /// the colors to selected. Clearing the only checked option is the one path that turns both
        /// colors back to Red.
        /// </summary>
        public bool CK_PARCELA_1X
        {
            get { return _ckparcela1x; }
            set
            {
                SetProperty(ref _ckparcela1x, value);
                if (value == true)
                {
                    CK_PARCELA_2X = false;
                    CK_PARCELA_3X= false;
                    CK_PARCELA_4X = false;
                    TITULAR_QTE_PARCELAS = 1;
                    COR_SELECIONE_PARCELAS = "Green";
                    COR_SELECIONE_PARCELAS1x2x3x4x= "Black";
                }
                else
                {
                    if (CK_PARCELA_1X == false && CK_PARCELA_2X == false && CK_PARCELA_3X == false && CK_PARCELA_4X == false)
                    {
                        COR_SELECIONE_PARCELAS = "Red";
                        COR_SELECIONE_PARCELAS1x2x3x4x = "Red";
                    }
                }
            }
        }
        /// <summary>
        /// Same radio-group logic as CK_PARCELA_1X, selecting 2 installments.
        /// </summary>
        public bool CK_PARCELA_2X
        {
            get { return _ckparcela2x; }
            set
            {
                SetProperty(ref _ckparcela2x, value);
                if (value == true)
                {
                    CK_PARCELA_1X = false;
                    CK_PARCELA_3X = false;
                    CK_PARCELA_4X = false;
                    TITULAR_QTE_PARCELAS = 2;
                    COR_SELECIONE_PARCELAS = "Green";
                    COR_SELECIONE_PARCELAS1x2x3x4x = "Black";
                }
                else
                {
                    if (CK_PARCELA_1X == false && CK_PARCELA_2X == false && CK_PARCELA_3X == false && CK_PARCELA_4X == false)
                    {
                        COR_SELECIONE_PARCELAS = "Red";
                        COR_SELECIONE_PARCELAS1x2x3x4x = "Red";
                    }
                }
            }
        }
        /// <summary>
        /// Same radio-group logic, selecting 3 installments.
        /// </summary>
        public bool CK_PARCELA_3X
        {
            get { return _ckparcela3x; }
            set
            {
                SetProperty(ref _ckparcela3x, value);
                if (value == true)
                {
                    CK_PARCELA_1X = false; CK_PARCELA_2X = false; CK_PARCELA_4X = false;
                    TITULAR_QTE_PARCELAS = 3;
                    COR_SELECIONE_PARCELAS = "Green";
                    COR_SELECIONE_PARCELAS1x2x3x4x = "Black";
                }
                else
                {
                    if (CK_PARCELA_1X == false && CK_PARCELA_2X == false && CK_PARCELA_3X == false && CK_PARCELA_4X == false)
                    {
                        COR_SELECIONE_PARCELAS = "Red";
                        COR_SELECIONE_PARCELAS1x2x3x4x = "Red";
                    }
                }
            }
        }
        /// <summary>
        /// Same radio-group logic, selecting 4 installments.
        /// </summary>
        public bool CK_PARCELA_4X
        {
            get { return _ckparcela4x; }
            set
            {
                SetProperty(ref _ckparcela4x, value);
                if (value == true)
                {
                    CK_PARCELA_1X = false; CK_PARCELA_2X = false; CK_PARCELA_3X = false;
                    TITULAR_QTE_PARCELAS = 4;
                    COR_SELECIONE_PARCELAS = "Green";
                    COR_SELECIONE_PARCELAS1x2x3x4x = "Black";
                }
                else
                {
                    if (CK_PARCELA_1X == false && CK_PARCELA_2X == false && CK_PARCELA_3X == false && CK_PARCELA_4X == false)
                    {
                        COR_SELECIONE_PARCELAS = "Red";
                        COR_SELECIONE_PARCELAS1x2x3x4x = "Red";
                    }
                }
            }
        }

        string _codqrcode="";
        /// <summary>
        /// PIX payment text; it starts as an empty string rather than null, so bindings have a
        /// value before any charge is created.
        /// </summary>
        public string CODIGO_QRCODE_PIX { get => _codqrcode; set => SetProperty(ref _codqrcode, value); }

        bool _mostraQr;
        /// <summary>
        /// This setter and the next three assign the field directly and always notify, even when
        /// the value is unchanged.
        /// </summary>
        public bool MOSTRA_QR_CODE { get => _mostraQr; set { _mostraQr = value; NotifyPropertyChanged("MOSTRA_QR_CODE"); } }
        bool _habCep;
        /// <summary>
        /// Toggled off and on by each validator that succeeds and by ProcuraCEP, so the CEP input
        /// is briefly disabled around those steps and ends enabled.
        /// </summary>
        public bool HABILITA_CEP { get => _habCep; set { _habCep = value; NotifyPropertyChanged("HABILITA_CEP"); } }

        bool _habCancelar=true;
        /// <summary>
        /// The cancel button starts enabled and the pay button disabled; this class never changes
        /// either, so whatever enables payment must set HABILITA_BOTAO_PAGAR.
        /// </summary>
        public bool HABILITA_BOTAO_CANCELAR { get => _habCancelar; set { _habCancelar = value; NotifyPropertyChanged("HABILITA_BOTAO_CANCELAR"); } }

        bool _habpagar;
        public bool HABILITA_BOTAO_PAGAR { get => _habpagar; set { _habpagar = value; NotifyPropertyChanged("HABILITA_BOTAO_PAGAR"); } }
        string _titcep;
        public string TITULAR_CEP
        {
            get => _titcep;
            set
            {
                _titcep = value;
                NotifyPropertyChanged("TITULAR_CEP");
                // The length counts every character, so only an 8-character string starts a
                // lookup, and only while the number field is still empty. Once a number is filled
                // in, retyping the CEP does not search again until it is shortened.
                if (_titcep.Length == 8 && string.IsNullOrEmpty(TITULAR_NUMERO))
                {
                    TITULAR_CEP_HasError = false;
                    // ProcuraCEP is async void and is not awaited, so the setter returns at once
                    // and the address fields fill in later.
                    ProcuraCEP(_titcep);
                }
                else
                {
                    // Shortening the CEP below 8 characters after a number was entered clears the
                    // number and flags both fields. This pushes the user to re-enter the CEP,
                    // which then triggers a fresh lookup because the number is empty again.
                    if (_titcep.Length < 8 && !string.IsNullOrEmpty(TITULAR_NUMERO))
                    {
                        TITULAR_NUMERO = "";
                        TITULAR_CEP_HasError = true;
                        TITULAR_NUMERO_HasError = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs fire-and-forget from the TITULAR_CEP setter. It disables the CEP input for one
        /// App.DelayIsBusy, shows the busy state for another delay, then queries a new
        /// CEPRepository. Results are marshalled back via ConfigureAwait(true) so property changes
        /// happen on the captured context.
        /// </summary>
        public async void ProcuraCEP(string BCEP)
        {
            HABILITA_CEP = false; await Task.Delay(App.DelayIsBusy).ConfigureAwait(true); HABILITA_CEP = true;
            IsBusy = true;
            LoadingMessage = "Busca CEP";
            await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
            TAB_CEP CEPSCLIENTE = new TAB_CEP();
            CEPRepository CEPRepo = new CEPRepository();
            CEPSCLIENTE = await CEPRepo.BuscaCEP(BCEP).ConfigureAwait(true);
            // An empty ENDERECO counts as not found: street, city and state stay as they were and
            // only the busy state is cleared.
            if (!string.IsNullOrEmpty(CEPSCLIENTE.ENDERECO))
            {
                // These assignments run the setters above, so they also clear the street, city and
                // state error flags.
                TITULAR_RUA = CEPSCLIENTE.ENDERECO;
                TITULAR_CIDADE= CEPSCLIENTE.CIDADE;
                TITULAR_ESTADO= CEPSCLIENTE.UF;

                // After a successful lookup the number is the remaining field, so it is flagged
                // until the user types one.
                if (string.IsNullOrEmpty(TITULAR_NUMERO))
                {
                    TITULAR_NUMERO_HasError = true;
                }
                else
                {
                    TITULAR_NUMERO_HasError = false;
                }
            }
            LoadingMessage = "";
            IsBusy = false;
        }

        //TEXTOS PADRÕES
        string _label1 = "Muito Importante para aceitação do Cartão";
        /// <summary>
        /// Default captions for the cardholder form; each has a setter so a derived screen can
        /// replace the wording.
        /// </summary>
        string _label2 = "Preencher com os dados do Cartão que será usado para Pagar";
        string _basecpf = "CPF do titular do Cartão";
        string _basenome = "Nome impresso no Cartão";
        string _basecep = "Digite o CEP do endereço do cartão";
        string _basenumero = "Número end do cartão";
        string _basebotaoconfirmar = "Confirmar Dados do Cartão";
        public string LABEL1 { get => _label1; set { SetProperty(ref _label1, value); } }
        public string LABEL2 { get => _label2; set { SetProperty(ref _label2, value); } }
        public string BASE_CPF { get => _basecpf; set { SetProperty(ref _basecpf, value); } }
        public string BASE_NOME { get => _basenome; set { SetProperty(ref _basenome, value); } }
        public string BASE_CEP { get => _basecep; set { SetProperty(ref _basecep, value); } }
        public string BASE_NUMERO { get => _basenumero; set { SetProperty(ref _basenumero, value); } }
        public string BASE_BOTAO_CONFIRMAR { get => _basebotaoconfirmar; set { SetProperty(ref _basebotaoconfirmar, value); } }

        bool _habilitaQrCode = true;
        /// <summary>
        /// Both visibility flags start true, so the QR code option and the payment-method choices
        /// are shown until something turns them off.
        /// </summary>
        public bool HABILITA_MOSTRAR_QRCODE { get => _habilitaQrCode; set { SetProperty(ref _habilitaQrCode, value); } }
        string _mostradata="";
        /// <summary>
        /// Assigns and notifies directly, like the other non-SetProperty setters; it starts as an
        /// empty string.
        /// </summary>
        public string MOSTRA_LICENCA { get { return _mostradata; } set { _mostradata = value; NotifyPropertyChanged("MOSTRA_LICENCA"); } }


        bool _habilitamostraropcaopagto = true;
        public bool HABILITA_MOSTRAR_OPCOES_PAGTO { get => _habilitamostraropcaopagto; set { SetProperty(ref _habilitamostraropcaopagto, value); } }

        /// <summary>
        /// Month count and one caption per option from one to twelve months for recurring credit;
        /// this class only stores and notifies them.
        /// </summary>
        int _qtemeses;
        string _1mes;
        string _2mes;
        string _3mes;
        string _4mes;
        string _5mes;
        string _6mes;
        string _7mes;
        string _8mes;
        string _9mes;
        string _10mes;
        string _11mes;
        string _12mes;

        //CREDITO RECORRENTE
        public int QTE_MESES { get => _qtemeses; set { SetProperty(ref _qtemeses, value); } }
        public string UM_MES { get => _1mes; set { SetProperty(ref _1mes, value); } }
        public string DOIS_MESES { get => _2mes; set { SetProperty(ref _2mes, value); } }
        public string TRES_MESES { get => _3mes; set { SetProperty(ref _3mes, value); } }
        public string QUATRO_MESES { get => _4mes; set { SetProperty(ref _4mes, value); } }
        public string CINCO_MESES { get => _5mes; set { SetProperty(ref _5mes, value); } }
        public string SEIS_MESES { get => _6mes; set { SetProperty(ref _6mes, value); } }
        public string SETE_MESES { get => _7mes; set { SetProperty(ref _7mes, value); } }
        public string OITO_MESES { get => _8mes; set { SetProperty(ref _8mes, value); } }
        public string NOVE_MESES { get => _9mes; set { SetProperty(ref _9mes, value); } }
        public string DEZ_MESES { get => _10mes; set { SetProperty(ref _10mes, value); } }
        public string ONZE_MESES { get => _11mes; set { SetProperty(ref _11mes, value); } }
        public string DOZE_MESES { get => _12mes; set { SetProperty(ref _12mes, value); } }
        /// <summary>
        /// One row of the brand table: display name, pattern tested with Regex.Match (ignoring
        /// case), input mask, and icon file name.
        /// </summary>
        public class Credit_Card_Regex
        {
            public string Bandeira { get; set; }
            public string RegexDef { get; set; }
            public string Mascara { get; set; }
            public string Imagem { get; set; }
        }
    }
}
