/*
 * Shared base for the convenio view models. Each derived constructor must fill the public fields:
 * the record being edited (_convenio), navigation, validator and repository. The record's columns
 * are exposed as bindable properties that write straight through to _convenio and raise
 * PropertyChanged. Some setters also normalise input or apply rules: a name containing SELO gets a
 * default time discount, and a complete postal code with an empty street starts an address lookup
 * through CEPRepository. IsBusy and LoadingMessage carry the progress state shown while commands
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using quabeTro.Models;
using FluentValidation;
using quabeTro.Services.Convenios;
using quabeTro.Validator.Convenios;
using quabeTro.Utils;
using quabeTro.Services.CEP;

namespace quabeTro.ViewModels.Convenios
{
    public class BaseConvenioViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Every record property reads and writes this object, so it must be assigned before the
        /// view binds. While it is null, the getters throw.
        /// </summary>
        public TAB_CONVENIO _convenio;
        public INavigation _navigation;
        public ConvenioValidador _convenioValidator;
        public IConvenioRepository _convenioRepository;

        private string loadingMessage;
        public string LoadingMessage
        {
            get => loadingMessage; set
            {
                loadingMessage = value;
                NotifyPropertyChanged();
            }
        }

        private bool isbusy;
        public bool IsBusy
        {
            get => isbusy; set
            {
                isbusy = value;
                NotifyPropertyChanged();
            }
        }

        public string NOME
        {
            get => _convenio.NOME; set
            {
                // The name is stored upper-cased, so the SELO test below matches whatever case the
                // user typed. A null value throws here.
                _convenio.NOME = value.ToUpper();
                // Example: typing "selo azul" stores "SELO AZUL". If DESCONTO_TEMPO is 0 it
                // becomes 30, and the percentage, value and exempt-hour fields become 0. A nonzero
                // DESCONTO_TEMPO leaves all of them as they are.
                if (_convenio.NOME.Contains("SELO"))
                {
                    if (DESCONTO_TEMPO == 0)
                    {
                        // These go through the properties rather than _convenio, so each change is
                        // announced to the view.
                        DESCONTO_TEMPO = 30;
                        DESCONTO_PERC = 0;
                        DESCONTO_VALOR = 0;
                        HORA_FINAL_ISENTA = 0;
                        HORA_INICIAL_ISENTA = 0;
                    }
                }
                NotifyPropertyChanged();
            }
        }

        public string CPF_CNPJ
        {
            get => _convenio.CPF_CNPJ; set
            {
                _convenio.CPF_CNPJ = value;
                NotifyPropertyChanged();
            }
        }

        public string RUA
        {
            get => _convenio.RUA; set
            {
                _convenio.RUA = value.ToUpper();
                NotifyPropertyChanged();
            }
        }

        public string NUMERO
        {
            get => _convenio.NUMERO; set
            {
                _convenio.NUMERO = value;
                NotifyPropertyChanged();
            }
        }

        public string COMPLEMENTO
        {
            get => _convenio.COMPLEMENTO; set
            {
                _convenio.COMPLEMENTO = value.ToUpper();
                NotifyPropertyChanged();
            }
        }

        private bool _habCep;
        public bool HABILITA_CEP
        {
            get => _habCep; set
            {
                _habCep = value;
                NotifyPropertyChanged();
            }
        }

        public string CEP
        {
            get => _convenio.CEP; set
            {
                _convenio.CEP = value;
                NotifyPropertyChanged();
                // Length 9 fits a masked code such as "12345-678". The lookup runs only while RUA
                // is empty, so a street already typed or filled in is not overwritten. ProcuraCEP
                // is not awaited, so this setter returns before the lookup finishes.
                if (CEP.Length == 9)
                {
                    if (string.IsNullOrEmpty(_convenio.RUA))
                    {
                        ProcuraCEP(_convenio.CEP);
                    }
                }
            }
        }

        /// <summary>
        /// async void: callers cannot await it, so a lookup that fails (e.g. offline) is caught
        /// here and reported as a postal code not found.
        /// </summary>
        public async void ProcuraCEP(string BCEP)
        {
            // Turns the CEP field off for 100 ms, then back on, before the search starts.
            HABILITA_CEP = false;
            await System.Threading.Tasks.Task.Delay(100).ConfigureAwait(true);
            HABILITA_CEP = true;

            IsBusy = true;
            LoadingMessage = "Pesquisando";
            try
            {
            // Waits App.DelayIsBusy after the busy state is raised, before calling the postal
            // service.
            await System.Threading.Tasks.Task.Delay(App.DelayIsBusy);

            TAB_CEP cEP = new TAB_CEP();
            CEPRepository cepRepository = new CEPRepository();

            cEP = await cepRepository.BuscaCEP(BCEP);
            // An empty ENDERECO is treated as "not found".
            if (!string.IsNullOrEmpty(cEP.ENDERECO))
            {
                // Street and complement go through their properties, which upper-case them and
                // announce the change. Accents are removed first.
                RUA = formatar_string.RemoverAcentuacao(cEP.ENDERECO).ToUpper();
                COMPLEMENTO = formatar_string.RemoverAcentuacao(cEP.COMPLEMENTO).ToUpper();
                NotifyPropertyChanged("RUA");
                // The lookup gives no house number, so the user is prompted while NUMERO is still
                // empty.
                if (string.IsNullOrEmpty(NUMERO))
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Aviso!", "Informar NÚMERO", "OK").ConfigureAwait(true);
                }
            }
            else
            {
                // Clearing the street keeps RUA empty, which the CEP setter requires before it
                // will look up a later code.
                RUA = string.Empty;
                NotifyPropertyChanged("RUA");
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Aviso!", "CEP não localizado.", "OK").ConfigureAwait(true);
            }

            }
            catch (Exception)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Aviso!", "CEP não localizado.", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Resets the progress state whether the code was found, not found or the lookup
                // threw.
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        public string TELEFONE
        {
            get => _convenio.TELEFONE; set
            {
                _convenio.TELEFONE = value;
                NotifyPropertyChanged();
            }
        }

        public int DESCONTO_TEMPO
        {
            get => _convenio.DESCONTO_TEMPO; set
            {
                _convenio.DESCONTO_TEMPO = value;
                NotifyPropertyChanged();
            }
        }

        public decimal DESCONTO_PERC
        {
            get => _convenio.DESCONTO_PERC; set
            {
                _convenio.DESCONTO_PERC = value;
                NotifyPropertyChanged();
            }
        }

        public decimal DESCONTO_VALOR
        {
            get => _convenio.DESCONTO_VALOR; set
            {
                _convenio.DESCONTO_VALOR = value;
                NotifyPropertyChanged();
            }
        }

        public int CONVENIO_PAGA_TUDO
        {
            get => _convenio.CONVENIO_PAGA_TUDO; set
            {
                _convenio.CONVENIO_PAGA_TUDO = value;
                NotifyPropertyChanged();
            }
        }

        public int CONVENIO_FAZ_REEMBOLSO
        {
            get => _convenio.CONVENIO_FAZ_REEMBOLSO; set
            {
                _convenio.CONVENIO_FAZ_REEMBOLSO = value;
                NotifyPropertyChanged();
            }
        }

        public int HORA_INICIAL_ISENTA
        {
            get => _convenio.HORA_INICIAL_ISENTA; set
            {
                _convenio.HORA_INICIAL_ISENTA = value;
                NotifyPropertyChanged();
            }
        }

        public int HORA_FINAL_ISENTA
        {
            get => _convenio.HORA_FINAL_ISENTA; set
            {
                _convenio.HORA_FINAL_ISENTA = value;
                NotifyPropertyChanged();
            }
        }

        public int IMPRIME_CAMPO_ASSINATURA
        {
            get => _convenio.IMPRIME_CAMPO_ASSINATURA; set
            {
                _convenio.IMPRIME_CAMPO_ASSINATURA = value;
                NotifyPropertyChanged();
            }
        }

        public decimal VALOR_COMPRA
        {
            get => _convenio.VALOR_COMPRA; set
            {
                _convenio.VALOR_COMPRA = value;
                NotifyPropertyChanged();
            }
        }

        public decimal CONVENIO_REEMBOLSO
        {
            get => _convenio.CONVENIO_REEMBOLSO; set
            {
                _convenio.CONVENIO_REEMBOLSO = value;
                NotifyPropertyChanged();
            }
        }

        public decimal QUITA_PER_INICIO_FIM
        {
            get => _convenio.QUITA_PER_INICIO_FIM;
            set
            {
                _convenio.QUITA_PER_INICIO_FIM = value;
                NotifyPropertyChanged();
            }
        }

        private List<TAB_CONVENIO> _convenioList;
        public List<TAB_CONVENIO> ConvenioList
        {
            // This one passes its name explicitly. The other properties get theirs from
            // CallerMemberName.
            get => _convenioList; set { _convenioList = value; NotifyPropertyChanged("ConvenioList"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When no argument is given, CallerMemberName fills propertyName with the calling member's
        /// name, e.g. "CEP" from the CEP setter. An explicit string overrides it.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
