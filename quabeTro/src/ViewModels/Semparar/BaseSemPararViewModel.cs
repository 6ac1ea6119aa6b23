/*
 * Holds one TAB_SEMPARAR record and exposes its fields as bindable properties that read and write
 * the record directly, raising PropertyChanged after each write so a bound view refreshes. Every
 * record-backed property dereferences _semparar, so a derived view model must assign it (along
 * with _navigation, _semPararValidador and _sempararRepository) before the view binds.
 */
using FluentValidation.Results;
using static quabeTro.ModelSemParar.SemParar;
using quabeTro.Services.SemParar;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Semparar
{
    public class BaseSemPararViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing record for every property below; assigning a new record here raises no change
        /// notification by itself, so the view keeps old values until each property name is raised.
        /// </summary>
        public TAB_SEMPARAR _semparar;
        public INavigation _navigation;
        public Validator.SemParar.SemPararValidador _semPararValidador;
        public ISemPararRepository _sempararRepository;

        string loadingMessage;
        public string LoadingMessage
        {
            get => loadingMessage;
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged("LoadingMessage");
            }
        }

        /// <summary>
        /// Plain flag with notification; nothing in this class blocks concurrent work, so callers
        /// must check it themselves.
        /// </summary>
        bool isbusy;
        public bool IsBusy
        {
            get => isbusy;
            set
            {
                isbusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }

        public string CodigoEstabelecimento
        {
            get => _semparar.CodigoEstabelecimento;
            set
            {
                _semparar.CodigoEstabelecimento = value;
                NotifyPropertyChanged("CodigoEstabelecimento");
            }
        }

        public string x_api_key
        {
            get => _semparar.x_api_key;
            set
            {
                _semparar.x_api_key = value;
                NotifyPropertyChanged("x_api_key");
            }
        }

        public string Hash
        {
            get => _semparar.Hash;
            set
            {
                _semparar.Hash = value;
                NotifyPropertyChanged("Hash");
            }
        }

        public int USA_SEMPARAR
        {
            get => _semparar.USA_SEMPARAR;
            set
            {
                _semparar.USA_SEMPARAR = value;
                NotifyPropertyChanged("USA_SEMPARAR");
            }
        }

        public int PRODUCAO_TESTE
        {
            get => _semparar.PRODUCAO_TESTE;
            set
            {
                _semparar.PRODUCAO_TESTE = value;
                NotifyPropertyChanged("PRODUCAO_TESTE");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers pass the property name as a literal, so the string must match the property name
        /// exactly or the binding misses the update; when the argument is omitted, CallerMemberName
        /// supplies the calling member's name.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
