/*
 * Keeps the ConectCar settings record that the edit screen binds to, and exposes its busy flag and
 * loading message. The five record properties read and write straight through to the shared
 * TAB_CONECTCAR in _conectcar and raise PropertyChanged, so bound views refresh. A derived class
 * must assign _conectcar before any binding reads these properties, because every getter
 * dereferences it. It must also set the navigation, validator and repository fields.
 */
using quabeTro.ModelConectCar;
using quabeTro.PedeSenha;
using quabeTro.Services.ConectCar;
using quabeTro.Validator;
using quabeTro.Validator.ConectCar;
using quabeTro.Views.ConectCar;
using Rg.Plugins.Popup.Services;
using System.ComponentModel;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace quabeTro.ViewModels.ConectCar
{
    class BaseConectCarViewModel:INotifyPropertyChanged
    {
        /// <summary>
        /// Every wrapped property below reads and writes this instance. Assigning a new record here
        /// raises no notification, so whoever replaces it must raise PropertyChanged for each
        /// wrapped name.
        /// </summary>
        public TAB_CONECTCAR _conectcar;

        public INavigation _navigation;

        public ConectCarValidador _conectCarValidator;

        public ISempararRepository _conectCarRepository;

        private string loadingMessage;
        public string LoadingMessage
        {
            get => loadingMessage;
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged();
            }
        }
        private bool isbusy;
        public bool IsBusy
        {
            get => isbusy;
            set
            {
                isbusy = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Setters pass the name as a string rather than relying on CallerMemberName. The same
        /// strings are what derived classes use to re-notify after swapping the record.
        /// </summary>
        public string USUARIO
        {
            get => _conectcar.USUARIO;
            set
            {
                _conectcar.USUARIO = value;
                NotifyPropertyChanged("USUARIO");
            }
        }

        public string SENHA
        {
            get => _conectcar.SENHA;
            set
            {
                _conectcar.SENHA = value;
                NotifyPropertyChanged("SENHA");
            }
        }

        public int CODIGOCONVENIADO
        {
            get => _conectcar.CODIGOCONVENIADO;
            set
            {
                _conectcar.CODIGOCONVENIADO = value;
                NotifyPropertyChanged("CODIGOCONVENIADO");
            }
        }

        public bool USA_CONECTCAR
        {
            get => _conectcar.USA_CONECTCAR;
            set
            {
                _conectcar.USA_CONECTCAR = value;
                NotifyPropertyChanged("USA_CONECTCAR");
            }
        }

        public bool PRODUCAO_TESTE
        {
            get => _conectcar.PRODUCAO_TESTE;
            set
            {
                _conectcar.PRODUCAO_TESTE = value;
                NotifyPropertyChanged("PRODUCAO_TESTE");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When called with no argument, CallerMemberName fills in the calling property's name.
        /// This is why LoadingMessage and IsBusy can call it bare.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
