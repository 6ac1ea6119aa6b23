/*
 * Wraps one TAB_SENHAS record for data binding: each password property reads from and writes to
 * the record, then raises PropertyChanged with its own name so the bound control refreshes. The
 * string properties hold the master and six supervisor passwords, and the int properties are
 * copied to and from the record unchanged, with no range or format check here.
 * DetalheSenhaViewModel fills _senha, _navigation, _senhaValidator and _senhaRepository. All
 * record-backed properties dereference _senha, so it must be assigned before any binding reads
 * them, and replacing the whole record requires raising every property name by hand.
 */
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Senhas;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Senhas
{
    public class BaseSenhaViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Single source of truth for all password values; the properties keep no copies, so a
        /// swapped record shows in the view as soon as the change events fire.
        /// </summary>
        public TAB_SENHAS _senha;
        public INavigation _navigation;
        /// <summary>
        /// Left null here until a subclass constructor creates them; the DetalheSenhaViewModel
        /// constructor does so before any command can run.
        /// </summary>
        public Validator.Senhas.SenhaValidador _senhaValidator;
        public ISenhaRepository _senhaRepository;

        /// <summary>
        /// Text for the busy overlay; set alongside IsBusy and cleared to empty when the work ends.
        /// </summary>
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
        /// Guard flag: DetalheSenhaViewModel's load and update commands return early while it is
        /// true and clear it in their finally blocks.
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

        /// <summary>
        /// Writes go straight into _senha, so an edit is already in the record that the validator
        /// and repository receive, with no extra copy step.
        /// </summary>
        public string SENHA_MESTRE
        {
            get => _senha.SENHA_MESTRE;
            set
            {
                _senha.SENHA_MESTRE = value;
                NotifyPropertyChanged("SENHA_MESTRE");
            }
        }

        /// <summary>
        /// The six supervisor slots follow the same pattern; each raises only its own name, so one
        /// edit refreshes one field.
        /// </summary>
        public string SENHA_SUPERVISOR_1
        {
            get => _senha.SENHA_SUPERVISOR_1;
            set
            {
                _senha.SENHA_SUPERVISOR_1 = value;
                NotifyPropertyChanged("SENHA_SUPERVISOR_1");
            }
        }

        public string SENHA_SUPERVISOR_2
        {
            get => _senha.SENHA_SUPERVISOR_2;
            set
            {
                _senha.SENHA_SUPERVISOR_2 = value;
                NotifyPropertyChanged("SENHA_SUPERVISOR_2");
            }
        }


        public string SENHA_SUPERVISOR_3
        {
            get => _senha.SENHA_SUPERVISOR_3;
            set
            {
                _senha.SENHA_SUPERVISOR_3 = value;
                NotifyPropertyChanged("SENHA_SUPERVISOR_3");
            }
        }

        public string SENHA_SUPERVISOR_4
        {
            get => _senha.SENHA_SUPERVISOR_4;
            set
            {
                _senha.SENHA_SUPERVISOR_4 = value;
                NotifyPropertyChanged("SENHA_SUPERVISOR_4");
            }
        }

        public string SENHA_SUPERVISOR_5
        {
            get => _senha.SENHA_SUPERVISOR_5;
            set
            {
                _senha.SENHA_SUPERVISOR_5 = value;
                NotifyPropertyChanged("SENHA_SUPERVISOR_5");
            }
        }

        public string SENHA_SUPERVISOR_6
        {
            get => _senha.SENHA_SUPERVISOR_6;
            set
            {
                _senha.SENHA_SUPERVISOR_6 = value;
                NotifyPropertyChanged("SENHA_SUPERVISOR_6");
            }
        }

        /// <summary>
        /// No range check happens in the setter; UpdateSenha runs the validator over the whole
        /// record before it is saved.
        /// </summary>
        public int SENHA_RELATORIOS
        {
            get => _senha.SENHA_RELATORIOS;
            set
            {
                _senha.SENHA_RELATORIOS = value;
                NotifyPropertyChanged("SENHA_RELATORIOS");
            }
        }

        public int SENHA_TECLA_PROG
        {
            get => _senha.SENHA_TECLA_PROG;
            set
            {
                _senha.SENHA_TECLA_PROG = value;
                NotifyPropertyChanged("SENHA_TECLA_PROG");
            }
        }

        public int SENHA_TECLA_CAN
        {
            get => _senha.SENHA_TECLA_CAN;
            set
            {
                _senha.SENHA_TECLA_CAN = value;
                NotifyPropertyChanged("SENHA_TECLA_CAN");
            }
        }

        public int SENHA_TECLA_RECEBE
        {
            get => _senha.SENHA_TECLA_RECEBE;
            set
            {
                _senha.SENHA_TECLA_RECEBE = value;
                NotifyPropertyChanged("SENHA_TECLA_RECEBE");
            }
        }

        public int SENHA_TECLA_PAG
        {
            get => _senha.SENHA_TECLA_PAG;
            set
            {
                _senha.SENHA_TECLA_PAG = value;
                NotifyPropertyChanged("SENHA_TECLA_PAG");
            }
        }

        public int SENHA_TECLA_EXCLUI
        {
            get => _senha.SENHA_TECLA_EXCLUI;
            set
            {
                _senha.SENHA_TECLA_EXCLUI = value;
                NotifyPropertyChanged("SENHA_TECLA_EXCLUI");
            }
        }

        public int SENHA_TECLA_PENDURA
        {
            get => _senha.SENHA_TECLA_PENDURA;
            set
            {
                _senha.SENHA_TECLA_PENDURA = value;
                NotifyPropertyChanged("SENHA_TECLA_PENDURA");
            }
        }

        public int SENHA_TECLA_CORTESIA
        {
            get => _senha.SENHA_TECLA_CORTESIA;
            set
            {
                _senha.SENHA_TECLA_CORTESIA = value;
                NotifyPropertyChanged("SENHA_TECLA_CORTESIA");
            }
        }

        public int SENHA_TECLA_CADMENS
        {
            get => _senha.SENHA_TECLA_CADMENS;
            set
            {
                _senha.SENHA_TECLA_CADMENS = value;
                NotifyPropertyChanged("SENHA_TECLA_CADMENS");
            }
        }

        public int SENHA_RPS
        {
            get => _senha.SENHA_RPS;
            set
            {
                _senha.SENHA_RPS = value;
                NotifyPropertyChanged("SENHA_RPS");
            }
        }

        public int SENHA_FECHAMENTO
        {
            get => _senha.SENHA_FECHAMENTO;
            set
            {
                _senha.SENHA_FECHAMENTO = value;
                NotifyPropertyChanged("SENHA_FECHAMENTO");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Property names are passed as literals, so renaming a property means updating its string
        /// and also the list that DetalheSenhaViewModel raises after a load.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
