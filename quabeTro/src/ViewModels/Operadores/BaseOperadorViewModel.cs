/*
 * Holds the bindable state shared by the operator screens. The public fields are filled by the
 * derived constructors. CODIGO_OPERADOR, NOME_OPERADOR and SENHA_OPERADOR forward to _operador and
 * raise PropertyChanged, so _operador must be set before any binding reads them. IsBusy and
 * LoadingMessage are the flags subclasses use to block a second run and show progress.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using quabeTro.Models;
using quabeTro.Services.Operadores;
using quabeTro.Validator.Operadores;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Operadores
{
    public class BaseOperadorViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the caller's name when no argument is given; the setters here
        /// pass explicit names.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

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

        private bool isbusy;
        public bool IsBusy
        {
 	        get { return isbusy; }
 	        set 
            {
                isbusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }

        private List<TAB_OPERADORES> _operadorList;

        /// <summary>
        /// Subclasses assign these in their constructors. The forwarding properties below read
        /// _operador without a null check.
        /// </summary>
        public TAB_OPERADORES _operador;
        public INavigation _navigation;
        public OperadorValidator _operadorValidator;
        public IOperadorRepository _operadorRepository;

        public int CODIGO_OPERADOR
        {
            get => _operador.CODIGO_OPERADOR;
            set
            {
                _operador.CODIGO_OPERADOR = value;
                NotifyPropertyChanged("CODIGO_OPERADOR");
            }
        }
        public string NOME_OPERADOR
        {
            get => _operador.NOME_OPERADOR;
            set
            {
                // The name is upper-cased on every set, for example "ana" becomes "ANA". A null
                // value throws here.
                _operador.NOME_OPERADOR = value.ToUpper();
                NotifyPropertyChanged("NOME_OPERADOR");
            }
        }
        public string SENHA_OPERADOR
        {
            get => _operador.SENHA_OPERADOR;
            set
            {
                // The senha is stored exactly as typed, with no case change, unlike the name.
                _operador.SENHA_OPERADOR = value;
                NotifyPropertyChanged("SENHA_OPERADOR");
            }
        }

        public List<TAB_OPERADORES> OperadorList
        {
            get { return _operadorList; }
            set
            {
                _operadorList = value;
                NotifyPropertyChanged("OperadorList");
            }
        }
    }
}
