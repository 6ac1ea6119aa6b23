/*
 * Holds the state shared by the add and detail view models for TAB_FABRICANTES: the record being
 * edited, navigation, the validator and the repository, plus busy and loading flags for the page.
 * NOME_FABRICANTE and ORDEM_MOSTRAR read and write straight through to _fabricante. Every setter
 * raises PropertyChanged, so bound controls refresh.
 */
using quabeTro.Models;
using quabeTro.Services.Fabricante;
using quabeTro.Validator.FabricanteModelo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Fabricante
{
    public class BaseFabricanteViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// These fields are public so that subclasses assign them in their constructors.
        /// _fabricante must be non-null before any binding reads the pass-through properties below.
        /// </summary>
        public TAB_FABRICANTES _fabricante;
        public INavigation _navigation;
        public FabricanteValidador _fabricanteValidator;
        public IFabricanteRepository _fabricanteRepository;

        private string loadingMessage;
        private bool isbusy;
        private List<TAB_FABRICANTES> _fabricanteList;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public string LoadingMessage
        {
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged(nameof(LoadingMessage));
            }
            get => loadingMessage;
        }

        public bool IsBusy
        {
            set
            {
                isbusy = value;
                NotifyPropertyChanged(nameof(IsBusy));
            }
            get => isbusy;
        }

        public string NOME_FABRICANTE
        {
            get => _fabricante.NOME_FABRICANTE;
            set
            {
                // Input is stored upper-cased, so typing "abc" stores "ABC", and a null value
                // throws here. RemoverAcentuacao is applied only when a subclass saves.
                _fabricante.NOME_FABRICANTE = value.ToUpper();
                NotifyPropertyChanged(nameof(NOME_FABRICANTE));
            }
        }

        public int ORDEM_MOSTRAR
        {
            get => _fabricante.ORDEM_MOSTRAR;
            set
            {
                _fabricante.ORDEM_MOSTRAR = value;
                NotifyPropertyChanged(nameof(ORDEM_MOSTRAR));
            }
        }

        public List<TAB_FABRICANTES> FabricanteList
        {
            get => _fabricanteList;
            set
            {
                _fabricanteList = value;
                NotifyPropertyChanged(nameof(FabricanteList));
            }
        }
    }
}
