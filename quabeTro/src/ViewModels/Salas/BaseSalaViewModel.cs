/*
 * Base for the room screens. It holds the record being shown or edited, along with the navigation,
 * validator and repository. Each record field is exposed as a bindable property that writes
 * straight through to that record and raises PropertyChanged. LoadingMessage and IsBusy carry the
 * busy state that derived commands set and clear, and SalaList carries the rows a list screen
 * binds to.
 */
using quabeTro.Models;
using quabeTro.Services.Salas;
using quabeTro.Validator.Salas;


using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Salas
{
    public class BaseSalaViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Public and assigned by derived constructors; every record property below reads or writes
        /// it, so it must be set before those properties are bound.
        /// </summary>
        public TAB_SALAS _sala;
        public INavigation _navigation;
        public SalaValidador _salaValidator;
        public ISalaRepository _salaRepository;

        #region Property Changed
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name when none is passed, but the setters here all pass it
        /// explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region publics
        private string loadingMessage;
        public string LoadingMessage
        {
            get { return loadingMessage; }
            set
            {
                loadingMessage = value;
                // Names are passed as literals, so renaming a property means changing the string
                // too, or its binding stops updating.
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
        #endregion

        #region Getter and Settters
        public int NUMERO_SALA
        {
            get { return _sala.NUMERO_SALA; }
            set
            {
                _sala.NUMERO_SALA = value;
                NotifyPropertyChanged("NUMERO_SALA");
            }
        }

        public string NOME_SALA
        {
            get { return _sala.NOME_SALA; }
            set
            {
                // Room names are stored upper-case as typed; a null value would throw at ToUpper.
                _sala.NOME_SALA = value.ToUpper();
                NotifyPropertyChanged("NOME_SALA");
            }
        }

        public string CPF_CNPJ
        {
            get { return _sala.CPF_CNPJ; }
            set
            {
                _sala.CPF_CNPJ = value;
                NotifyPropertyChanged("CPF_CNPJ");
            }
        }

        public int VAGAS
        {
            get { return _sala.VAGAS; }
            set
            {
                _sala.VAGAS = value;
                NotifyPropertyChanged("VAGAS");
            }
        }

        public int ENTRA_SO_CADASTRADO
        {
            get { return _sala.ENTRA_SO_CADASTRADO; }
            set
            {
                _sala.ENTRA_SO_CADASTRADO = value;
                NotifyPropertyChanged("ENTRA_SO_CADASTRADO");
            }
        }

        public decimal MENSALIDADE_SALA
        {
            get { return _sala.MENSALIDADE_SALA; }
            set
            {
                _sala.MENSALIDADE_SALA = value;
                NotifyPropertyChanged("MENSALIDADE_SALA");
            }
        }
        public int DIA_VENCIMENTO
        {
            get { return _sala.DIA_VENCIMENTO; }
            set
            {
                _sala.DIA_VENCIMENTO = value;
                NotifyPropertyChanged("DIA_VENCIMENTO");
            }
        }
        /// <summary>
        /// AddSalaViewModel sets this to today for a new record that still holds DateTime.MinValue.
        /// </summary>
        public DateTime DATA_VALIDO_ATE
        {
            get { return _sala.DATA_VALIDO_ATE; }
            set
            {
                _sala.DATA_VALIDO_ATE = value;
                NotifyPropertyChanged("DATA_VALIDO_ATE");
            }
        }
        private List<TAB_SALAS> _salaList;
        /// <summary>
        /// Replacing the list raises SalaList; changes made inside the same list instance raise
        /// nothing.
        /// </summary>
        public List<TAB_SALAS> SalaList
        {
            get
            {
                return _salaList;
            }
            set
            {
                _salaList = value;
                NotifyPropertyChanged("SalaList");
            }
        }


        #endregion
    }
}
