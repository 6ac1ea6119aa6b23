/*
 * Backs a screen whose only action is going back to the start. The constructor stores the
 * navigation object and wires BACKTOHOME to VoltarInicio, which hands that navigation to
 * BackToHome.VoltarNome. IsBusy and LoadingMessage are bindable state, reset to false and empty
 * when the object is constructed.
 */
using quabeTro.Utils;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using System.Windows.Input;

namespace quabeTro.ViewModels.Programacao
{
   class ProgramacaoViewModel : INotifyPropertyChanged
    {
        public INavigation _navigation;
        private string loadingMessage;

        private bool isbusy;


        public ProgramacaoViewModel(INavigation navigation)
        {
            _navigation = navigation;

            // The lambda reads _navigation each time it runs, so it uses whatever navigation the
            // field holds at that moment.
            BACKTOHOME = new Command(() => { VoltarInicio(); });
            this.IsBusy = false;
            this.LoadingMessage = "";
            _navigation = navigation;

        }

        public ICommand BACKTOHOME { get; private set; }


        void VoltarInicio()
        {
            BackToHome.VoltarNome(_navigation);
        }

        public string LoadingMessage
        {
            get
            {
                return this.loadingMessage;
            }
            set
            {
                this.loadingMessage = value;
                this.NotifyPropertyChanged("LoadingMessage");
            }
        }

        public bool IsBusy
        {
            get
            {
                return this.isbusy;
            }
            set
            {
                this.isbusy = value;
                this.NotifyPropertyChanged("IsBusy");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        
    }
}
