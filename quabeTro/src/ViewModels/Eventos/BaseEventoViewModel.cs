/*
 * Holds the state shared by the event screens: the record being edited, navigation, validator and
 * repository. Derived view models set these in their constructors. Wrapper properties read and
 * write the fields of _evento directly and raise PropertyChanged, so the bindings and the commands
 * see the same object.
 */
namespace quabeTro.ViewModels.Eventos
{
    using quabeTro.Models;
    using quabeTro.Services.Eventos;
    using quabeTro.Validator.Eventos;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;

    public class BaseEventoViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// These fields are public and filled by each derived constructor. COD_EVENTO, NOME_EVENTO
        /// and VALOR_EVENTO throw NullReferenceException if read or written while _evento is null.
        /// </summary>
        public TAB_EVENTOS _evento;
        public INavigation _navigation;
        public EventoValidador _eventoValidator;
        public IEventoRepository _eventoRepository;
        private string loadingMessage;

        public string LoadingMessage
        {
            get
            {
                return loadingMessage;
            }
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged(nameof(LoadingMessage));
            }
        }

        private bool isbusy;
        public bool IsBusy
        {
            get
            {
                return isbusy;
            }

            set
            {
                isbusy = value;
                NotifyPropertyChanged(nameof(IsBusy));
            }
        }

        public int COD_EVENTO
        {
            get
            {
                return _evento.COD_EVENTO;
            }

            set
            {
                // Writes straight into _evento, so the change is held by the same instance that is
                // later validated and saved.
                _evento.COD_EVENTO = value;

                NotifyPropertyChanged(nameof(COD_EVENTO));
            }
        }

        public string NOME_EVENTO
        {
            get
            {
                return _evento.NOME_EVENTO;
            }

            set
            {
                // The value is upper-cased on every set, so typing "festa" stores "FESTA". A null
                // value throws inside ToUpper.
                _evento.NOME_EVENTO = value.ToUpper();

                NotifyPropertyChanged(nameof(NOME_EVENTO));
            }
        }

        public decimal VALOR_EVENTO
        {
            get
            {
                return _evento.VALOR_EVENTO;
            }

            set
            {
                _evento.VALOR_EVENTO = value;

                NotifyPropertyChanged(nameof(VALOR_EVENTO));
            }
        }

        private List<TAB_EVENTOS> _eventoList;

        /// <summary>
        /// The setter stores the list reference as given, without copying it, then notifies.
        /// </summary>
        public List<TAB_EVENTOS> EventoList
        {
            get
            {
                return _eventoList;
            }
            set
            {
                _eventoList = value;
                NotifyPropertyChanged(nameof(EventoList));
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name when none is passed. With no
        /// subscribers, the null-conditional makes the call do nothing.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
