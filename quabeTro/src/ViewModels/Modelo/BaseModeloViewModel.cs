/*
 * Holds the bindable state shared by the model screens. LoadingMessage, IsBusy, MODELO, ModeloList
 * and NomesFabricantesList each raise PropertyChanged when set, which is what makes Xamarin.Forms
 * bindings refresh. The public fields (navigation, validator, repositories, current record,
 * selected fabricante) are filled by the derived constructors. MODELO reads and writes straight
 * through to _modelo, so _modelo must be assigned before any binding touches it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using quabeTro.Models;
using quabeTro.Services.Fabricante;
using quabeTro.Services.Modelo;
using quabeTro.Validator.FabricanteModelo;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Modelo
{
    public class BaseModeloViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is given; the
        /// setters here pass explicit names instead.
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

        private List<TAB_MODELO> _modeloList;
        private List<TAB_FABRICANTES> _nomesfabricantesList;
        /// <summary>
        /// Subclasses assign these public fields in their constructors. MODELO and the save logic
        /// read _modelo without a null check.
        /// </summary>
        public TAB_MODELO _modelo;
        public INavigation _navigation;
        public ModeloValidador _modeloValidator;
        public IModeloRepository _modeloRepository;
        public IFabricanteRepository _fabricanteRepository;
        public TAB_FABRICANTES _selectedFabricanteItem;
        public string MODELO
        {
            get => _modelo.MODELO;
            set
            {
                // The name is upper-cased on every set, for example "camião" becomes "CAMIÃO". A
                // null value throws here.
                _modelo.MODELO = value.ToUpper();
                NotifyPropertyChanged("MODELO");
            }
        }
        public List<TAB_MODELO> ModeloList
        {
            get { return _modeloList; }
            set
            {
                _modeloList = value;
                NotifyPropertyChanged("ModeloList");
            }
        }
        public List<TAB_FABRICANTES> NomesFabricantesList
        {
            get { return _nomesfabricantesList; }
            set
            {
                _nomesfabricantesList = value;
                NotifyPropertyChanged("NomesFabricantesList");
            }
        }
        /// <summary>
        /// A null assignment is ignored, so clearing the picker keeps the previous selection. This
        /// setter raises no change notification.
        /// </summary>
        public TAB_FABRICANTES SelectedNomeFabricante
        {
            get => _selectedFabricanteItem;
            set
            {
                if (value != null)
                {
                    _selectedFabricanteItem = value;
                }
            }
        }
    }
}
