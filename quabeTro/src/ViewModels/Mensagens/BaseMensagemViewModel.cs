/*
 * Exposes one TAB_MSG record to data binding as a set of string properties, along with a busy flag
 * and a loading text for screen feedback. Every text property reads from and writes to the
 * matching field of the shared _mensagem record, and each setter raises PropertyChanged with the
 * property's own name. The class has no constructor, so a derived view model must assign
 * _mensagem, the validator, the repository and the navigation before any binding reads a property.
 * If a derived class swaps the _mensagem reference, nothing is announced on its own, so that class
 * must raise a notification for each property itself.
 */
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Mensagens;
using quabeTro.Validator.Mensagens;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Mensagens
{
	/// <summary>
	/// Base for the message screen view models, which share the record, its validator, its
	/// repository and the navigation through the public fields below.
	/// </summary>
	public class BaseMensagemViewModel : INotifyPropertyChanged
	{
        /// <summary>
        /// Backing record for every text property. It is null until a subclass assigns it, and any
        /// getter read before then throws NullReferenceException.
        /// </summary>
        public TAB_MSG _mensagem;
		public INavigation _navigation;
		public MensagemValidador _mensagemValidator;
		public IMensagemRepository _mensagemRepository;
		//VARIAVEIS PRA COLOCAR TEXTO LOADING PARA O USUARIO SABER O QUE ESTÁ ACONTECENDO
		string loadingMessage;
		/// <summary>
		/// Subclasses check this flag to refuse a command while another one is still running.
		/// </summary>
		bool isbusy;
		public string LoadingMessage
		{
			get
			{
				return loadingMessage;
			}
			set
			{
				loadingMessage = value;
				// The name is passed as a literal, so it must match the property name exactly or
				// bound controls will not refresh.
				NotifyPropertyChanged("LoadingMessage");
			}
		}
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
		/// Every text property below follows this pattern. The setter writes through to _mensagem
		/// and notifies even when the value is unchanged. The property stores no copy, so reading
		/// it always reflects the current record.
		/// </summary>
		public string MENSAGEM_1
		{
			get
			{
				return _mensagem.MENSAGEM_1;
			}
			set
			{
                _mensagem.MENSAGEM_1 = value;
				NotifyPropertyChanged("MENSAGEM_1");
			}
		}
		public string MENSAGEM_2
		{
			get
			{
				return _mensagem.MENSAGEM_2;
			}
			set
			{
                _mensagem.MENSAGEM_2 = value;
				NotifyPropertyChanged("MENSAGEM_2");
			}
		}
		public string MENSAGEM_3
		{
			get
			{
				return _mensagem.MENSAGEM_3;
			}
			set
			{
                _mensagem.MENSAGEM_3 = value;
				NotifyPropertyChanged("MENSAGEM_3");
			}
		}
		public string MENSAGEM_4
		{
			get
			{
				return _mensagem.MENSAGEM_4;
			}
			set
			{
                _mensagem.MENSAGEM_4 = value;
				NotifyPropertyChanged("MENSAGEM_4");
			}
		}
		public string MENSAGEM_5
		{
			get
			{
				return _mensagem.MENSAGEM_5;
			}
			set
			{
                _mensagem.MENSAGEM_5 = value;
				NotifyPropertyChanged("MENSAGEM_5");
			}
		}
		public string MENSAGEM_6
		{
			get
			{
				return _mensagem.MENSAGEM_6;
			}
			set
			{
                _mensagem.MENSAGEM_6 = value;
				NotifyPropertyChanged("MENSAGEM_6");
			}
		}
		public string MENSAGEM_7
		{
			get
			{
				return _mensagem.MENSAGEM_7;
			}
			set
			{
                _mensagem.MENSAGEM_7 = value;
				NotifyPropertyChanged("MENSAGEM_7");
			}
		}
		public string MENSAGEM_8
		{
			get
			{
				return _mensagem.MENSAGEM_8;
			}
			set
			{
                _mensagem.MENSAGEM_8 = value;
				NotifyPropertyChanged("MENSAGEM_8");
			}
		}
		/// <summary>
		/// The warning texts, numbered 1 to 10, use the same write-through pattern.
		/// </summary>
		public string MENSAGEM_AVISO_1
		{
			get
			{
				return _mensagem.MENSAGEM_AVISO_1;
			}
			set
			{
                _mensagem.MENSAGEM_AVISO_1 = value;
				NotifyPropertyChanged("MENSAGEM_AVISO_1");
			}
		}
		public string MENSAGEM_AVISO_2
		{
			get
			{
				return _mensagem.MENSAGEM_AVISO_2;
			}
			set
			{
                _mensagem.MENSAGEM_AVISO_2 = value;
				NotifyPropertyChanged("MENSAGEM_AVISO_2");
			}
		}
		public string MENSAGEM_AVISO_3
		{
			get
			{
				return _mensagem.MENSAGEM_AVISO_3;
			}
			set
			{
                _mensagem.MENSAGEM_AVISO_3 = value;
				NotifyPropertyChanged("MENSAGEM_AVISO_3");
			}
		}
		public string MENSAGEM_AVISO_4
		{
			get
			{
				return _mensagem.MENSAGEM_AVISO_4;
			}
			set
			{
                _mensagem.MENSAGEM_AVISO_4 = value;
				NotifyPropertyChanged("MENSAGEM_AVISO_4");
			}
		}
		public string MENSAGEM_AVISO_5
		{
			get
			{
				return _mensagem.MENSAGEM_AVISO_5;
			}
			set
			{
                _mensagem.MENSAGEM_AVISO_5 = value;
				NotifyPropertyChanged("MENSAGEM_AVISO_5");
			}
		}
		public string MENSAGEM_AVISO_6
		{
			get
			{
				return _mensagem.MENSAGEM_AVISO_6;
			}
			set
			{
                _mensagem.MENSAGEM_AVISO_6 = value;
				NotifyPropertyChanged("MENSAGEM_AVISO_6");
			}
		}
		public string MENSAGEM_AVISO_7
		{
			get
			{
				return _mensagem.MENSAGEM_AVISO_7;
			}
			set
			{
                _mensagem.MENSAGEM_AVISO_7 = value;
				NotifyPropertyChanged("MENSAGEM_AVISO_7");
			}
		}
		public string MENSAGEM_AVISO_8
		{
			get
			{
				return _mensagem.MENSAGEM_AVISO_8;
			}
			set
			{
                _mensagem.MENSAGEM_AVISO_8 = value;
				NotifyPropertyChanged("MENSAGEM_AVISO_8");
			}
		}
		public string MENSAGEM_AVISO_9
		{
			get
			{
				return _mensagem.MENSAGEM_AVISO_9;
			}
			set
			{
                _mensagem.MENSAGEM_AVISO_9 = value;
				NotifyPropertyChanged("MENSAGEM_AVISO_9");
			}
		}
		public string MENSAGEM_AVISO_10
		{
			get
			{
				return _mensagem.MENSAGEM_AVISO_10;
			}
			set
			{
                _mensagem.MENSAGEM_AVISO_10 = value;
				NotifyPropertyChanged("MENSAGEM_AVISO_10");
			}
		}
		/// <summary>
		/// The header and footer texts are bound the same way as the numbered messages.
		/// </summary>
		public string MENSAGEM_CABECALHO
		{
			get
			{
				return _mensagem.MENSAGEM_CABECALHO;
			}
			set
			{
                _mensagem.MENSAGEM_CABECALHO = value;
				NotifyPropertyChanged("MENSAGEM_CABECALHO");
			}
		}
		public string MENSAGEM_RODAPE
		{
			get
			{
				return _mensagem.MENSAGEM_RODAPE;
			}
			set
			{
                _mensagem.MENSAGEM_RODAPE = value;
				NotifyPropertyChanged("MENSAGEM_RODAPE");
			}
		}
		/// <summary>
		/// The five RPS texts complete the set of fields that the detail view model cleans and
		/// re-announces one by one.
		/// </summary>
		public string MSG_RPS1
		{
			get
			{
				return _mensagem.MSG_RPS1;
			}
			set
			{
                _mensagem.MSG_RPS1 = value;
				NotifyPropertyChanged("MSG_RPS1");
			}
		}
		public string MSG_RPS2
		{
			get
			{
				return _mensagem.MSG_RPS2;
			}
			set
			{
                _mensagem.MSG_RPS2 = value;
				NotifyPropertyChanged("MSG_RPS2");
			}
		}
		public string MSG_RPS3
		{
			get
			{
				return _mensagem.MSG_RPS3;
			}
			set
			{
                _mensagem.MSG_RPS3 = value;
				NotifyPropertyChanged("MSG_RPS3");
			}
		}
		public string MSG_RPS4
		{
			get
			{
				return _mensagem.MSG_RPS4;
			}
			set
			{
                _mensagem.MSG_RPS4 = value;
				NotifyPropertyChanged("MSG_RPS4");
			}
		}
		public string MSG_RPS5
		{
			get
			{
				return _mensagem.MSG_RPS5;
			}
			set
			{
                _mensagem.MSG_RPS5 = value;
				NotifyPropertyChanged("MSG_RPS5");
			}
		}
		/// <summary>
		/// Stays null while nothing is subscribed. The ?. in NotifyPropertyChanged skips raising
		/// the event in that case.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanged for the given name. When the argument is omitted,
		/// CallerMemberName fills in the calling member's name. Subclasses call it to re-announce
		/// properties after they replace _mensagem.
		/// </summary>
		protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
