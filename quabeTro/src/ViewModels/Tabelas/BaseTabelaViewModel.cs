/*
 * Provides the bindable state shared by the price-table add and detail screens. Every table
 * property is a pass-through to one TAB_PRECOS_ESTADIA instance held in _tabela. What the form
 * edits is therefore the same object the validator checks and the repository saves, with no copy
 * step in between. Each setter stores the value and then raises PropertyChanged with the
 * property's name, which is how the bound form and loading overlay refresh. Derived view models
 * must assign _tabela, and the other public fields they use, before any property is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using quabeTro.Validator.Tabelas;
using quabeTro.Models;
using quabeTro.Services.Tabelas;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Tabelas
{
    public class BaseTabelaViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Must be non-null whenever a binding reads or writes a table property; every accessor
        /// below dereferences it without a check.
        /// </summary>
        public TAB_PRECOS_ESTADIA _tabela;        
        /// <summary>
        /// Assigned by the derived view model and used to pop the page after a save or delete.
        /// </summary>
        public INavigation _navigation;       
        /// <summary>
        /// Created by each derived constructor and run against _tabela before saving.
        /// </summary>
        public TabelaValidador _tabelaValidator;       
        /// <summary>
        /// Typed as the interface, so a derived view model may assign any ITabelaRepository
        /// implementation.
        /// </summary>
        public ITabelaRepository _tabelaRepository;

        private string loadingMessage;

        /// <summary>
        /// Text shown while IsBusy is true; derived commands set it before work and reset it to
        /// empty when done.
        /// </summary>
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

        /// <summary>
        /// Doubles as a re-entry guard: the derived save, delete and home commands return at once
        /// while it is true, and the save and delete commands set it back to false in their finally
        /// blocks.
        /// </summary>
        public bool IsBusy
        {
            get { return isbusy; }
            set
            {
                isbusy = value;
                // Raised on every assignment, with no check for an unchanged value, so setting the
                // same value still notifies listeners.
                NotifyPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Table number; the add flow looks it up to detect an existing table with the same number.
        /// </summary>
        public Int32 TABELA
        {
            // Reads straight from _tabela, so after a derived view model replaces _tabela the
            // getters report the new record, though no notification is raised for that swap.
            get { return _tabela.TABELA; }
            set
            {
                // The number is written straight into the record; duplicates are not checked here,
                // only when the add command runs.
                _tabela.TABELA = value;
                NotifyPropertyChanged("TABELA");
            }
        }

        public String NOME_TABELA
        {
            get { return _tabela.NOME_TABELA; }
            set
            {
                // The name is upper-cased on entry, so "abc" is stored as "ABC"; assigning null
                // throws NullReferenceException from ToUpper.
                _tabela.NOME_TABELA = value.ToUpper();
                NotifyPropertyChanged("NOME_TABELA");
            }
        }

        /// <summary>
        /// Period length in minutes; the repeat commands branch on it, treating 60 specially for
        /// the copy and 30 specially for the additional hour.
        /// </summary>
        public Int32 TEMPO_EM_MINUTOS
        {
            get { return _tabela.TEMPO_EM_MINUTOS; }
            set
            {
                _tabela.TEMPO_EM_MINUTOS = value;
                NotifyPropertyChanged("TEMPO_EM_MINUTOS");
            }
        }

        /// <summary>
        /// No range check or rounding here; the value reaches _tabela exactly as the binding
        /// converts it.
        /// </summary>
        public Decimal LIMITA_VALOR_MAXIMO
        {
            get { return _tabela.LIMITA_VALOR_MAXIMO; }
            set
            {
                _tabela.LIMITA_VALOR_MAXIMO = value;
                NotifyPropertyChanged("LIMITA_VALOR_MAXIMO");
            }
        }

        /// <summary>
        /// An Int32 passed through to the record untouched; neither the repeat command nor the save
        /// flows change it.
        /// </summary>
        public Int32 COBRA_24HRS
        {
            get { return _tabela.COBRA_24HRS; }
            set
            {
                _tabela.COBRA_24HRS = value;
                NotifyPropertyChanged("COBRA_24HRS");
            }
        }

        /// <summary>
        /// Period prices come in A and B pairs numbered 01 to 23, each a plain pass-through to the
        /// matching field of _tabela. Period 1 is never rewritten by the repeat command, so it
        /// always keeps what the user typed.
        /// </summary>
        public Decimal P01_HORA_A
        {
            get { return _tabela.P01_HORA_A; }
            set
            {
                _tabela.P01_HORA_A = value;
                NotifyPropertyChanged("P01_HORA_A");
            }
        }

        public Decimal P01_HORA_B
        {
            get { return _tabela.P01_HORA_B; }
            set
            {
                _tabela.P01_HORA_B = value;
                NotifyPropertyChanged("P01_HORA_B");
            }
        }

        /// <summary>
        /// Period 2 is the source the repeat command copies from: P02_HORA_A feeds every A column
        /// from 3 to 23, and P02_HORA_B every B column unless periods are 60 minutes long.
        /// </summary>
        public Decimal P02_HORA_A
        {
            get { return _tabela.P02_HORA_A; }
            set
            {
                _tabela.P02_HORA_A = value;
                NotifyPropertyChanged("P02_HORA_A");
            }
        }

        /// <summary>
        /// With 60-minute periods P02_HORA_B is copied nowhere; for any length other than 60 or 30
        /// it also becomes HORA_ADICIONAL.
        /// </summary>
        public Decimal P02_HORA_B
        {
            get { return _tabela.P02_HORA_B; }
            set
            {
                _tabela.P02_HORA_B = value;
                NotifyPropertyChanged("P02_HORA_B");
            }
        }

        /// <summary>
        /// Periods 3 to 23 are overwritten by the repeat command, so anything typed here is lost
        /// when it runs.
        /// </summary>
        public Decimal P03_HORA_A
        {
            get { return _tabela.P03_HORA_A; }
            set
            {
                _tabela.P03_HORA_A = value;
                NotifyPropertyChanged("P03_HORA_A");
            }
        }

        /// <summary>
        /// B columns from here on are overwritten by the repeat command only when TEMPO_EM_MINUTOS
        /// is not 60; at 60 they keep their values.
        /// </summary>
        public Decimal P03_HORA_B
        {
            get { return _tabela.P03_HORA_B; }
            set
            {
                _tabela.P03_HORA_B = value;
                NotifyPropertyChanged("P03_HORA_B");
            }
        }

        /// <summary>
        /// From P04 to P22 the pairs follow the same pattern: each setter writes one record field
        /// and raises PropertyChanged with its own name.
        /// </summary>
        public Decimal P04_HORA_A
        {
            get { return _tabela.P04_HORA_A; }
            set
            {
                _tabela.P04_HORA_A = value;
                NotifyPropertyChanged("P04_HORA_A");
            }
        }

        public Decimal P04_HORA_B
        {
            get { return _tabela.P04_HORA_B; }
            set
            {
                _tabela.P04_HORA_B = value;
                NotifyPropertyChanged("P04_HORA_B");
            }
        }

        public Decimal P05_HORA_A
        {
            get { return _tabela.P05_HORA_A; }
            set
            {
                _tabela.P05_HORA_A = value;
                NotifyPropertyChanged("P05_HORA_A");
            }
        }

        public Decimal P05_HORA_B
        {
            get { return _tabela.P05_HORA_B; }
            set
            {
                _tabela.P05_HORA_B = value;
                NotifyPropertyChanged("P05_HORA_B");
            }
        }

        public Decimal P06_HORA_A
        {
            get { return _tabela.P06_HORA_A; }
            set
            {
                _tabela.P06_HORA_A = value;
                NotifyPropertyChanged("P06_HORA_A");
            }
        }

        public Decimal P06_HORA_B
        {
            get { return _tabela.P06_HORA_B; }
            set
            {
                _tabela.P06_HORA_B = value;
                NotifyPropertyChanged("P06_HORA_B");
            }
        }

        public Decimal P07_HORA_A
        {
            get { return _tabela.P07_HORA_A; }
            set
            {
                _tabela.P07_HORA_A = value;
                NotifyPropertyChanged("P07_HORA_A");
            }
        }

        public Decimal P07_HORA_B
        {
            get { return _tabela.P07_HORA_B; }
            set
            {
                _tabela.P07_HORA_B = value;
                NotifyPropertyChanged("P07_HORA_B");
            }
        }

        public Decimal P08_HORA_A
        {
            get { return _tabela.P08_HORA_A; }
            set
            {
                _tabela.P08_HORA_A = value;
                NotifyPropertyChanged("P08_HORA_A");
            }
        }

        public Decimal P08_HORA_B
        {
            get { return _tabela.P08_HORA_B; }
            set
            {
                _tabela.P08_HORA_B = value;
                NotifyPropertyChanged("P08_HORA_B");
            }
        }

        public Decimal P09_HORA_A
        {
            get { return _tabela.P09_HORA_A; }
            set
            {
                _tabela.P09_HORA_A = value;
                NotifyPropertyChanged("P09_HORA_A");
            }
        }

        public Decimal P09_HORA_B
        {
            get { return _tabela.P09_HORA_B; }
            set
            {
                _tabela.P09_HORA_B = value;
                NotifyPropertyChanged("P09_HORA_B");
            }
        }

        public Decimal P10_HORA_A
        {
            get { return _tabela.P10_HORA_A; }
            set
            {
                _tabela.P10_HORA_A = value;
                NotifyPropertyChanged("P10_HORA_A");
            }
        }

        public Decimal P10_HORA_B
        {
            get { return _tabela.P10_HORA_B; }
            set
            {
                _tabela.P10_HORA_B = value;
                NotifyPropertyChanged("P10_HORA_B");
            }
        }

        public Decimal P11_HORA_A
        {
            get { return _tabela.P11_HORA_A; }
            set
            {
                _tabela.P11_HORA_A = value;
                NotifyPropertyChanged("P11_HORA_A");
            }
        }

        public Decimal P11_HORA_B
        {
            get { return _tabela.P11_HORA_B; }
            set
            {
                _tabela.P11_HORA_B = value;
                NotifyPropertyChanged("P11_HORA_B");
            }
        }

        public Decimal P12_HORA_A
        {
            get { return _tabela.P12_HORA_A; }
            set
            {
                _tabela.P12_HORA_A = value;
                NotifyPropertyChanged("P12_HORA_A");
            }
        }

        public Decimal P12_HORA_B
        {
            get { return _tabela.P12_HORA_B; }
            set
            {
                _tabela.P12_HORA_B = value;
                NotifyPropertyChanged("P12_HORA_B");
            }
        }

        public Decimal P13_HORA_A
        {
            get { return _tabela.P13_HORA_A; }
            set
            {
                _tabela.P13_HORA_A = value;
                NotifyPropertyChanged("P13_HORA_A");
            }
        }

        public Decimal P13_HORA_B
        {
            get { return _tabela.P13_HORA_B; }
            set
            {
                _tabela.P13_HORA_B = value;
                NotifyPropertyChanged("P13_HORA_B");
            }
        }

        public Decimal P14_HORA_A
        {
            get { return _tabela.P14_HORA_A; }
            set
            {
                _tabela.P14_HORA_A = value;
                NotifyPropertyChanged("P14_HORA_A");
            }
        }

        public Decimal P14_HORA_B
        {
            get { return _tabela.P14_HORA_B; }
            set
            {
                _tabela.P14_HORA_B = value;
                NotifyPropertyChanged("P14_HORA_B");
            }
        }

        public Decimal P15_HORA_A
        {
            get { return _tabela.P15_HORA_A; }
            set
            {
                _tabela.P15_HORA_A = value;
                NotifyPropertyChanged("P15_HORA_A");
            }
        }

        public Decimal P15_HORA_B
        {
            get { return _tabela.P15_HORA_B; }
            set
            {
                _tabela.P15_HORA_B = value;
                NotifyPropertyChanged("P15_HORA_B");
            }
        }

        public Decimal P16_HORA_A
        {
            get { return _tabela.P16_HORA_A; }
            set
            {
                _tabela.P16_HORA_A = value;
                NotifyPropertyChanged("P16_HORA_A");
            }
        }

        public Decimal P16_HORA_B
        {
            get { return _tabela.P16_HORA_B; }
            set
            {
                _tabela.P16_HORA_B = value;
                NotifyPropertyChanged("P16_HORA_B");
            }
        }

        public Decimal P17_HORA_A
        {
            get { return _tabela.P17_HORA_A; }
            set
            {
                _tabela.P17_HORA_A = value;
                NotifyPropertyChanged("P17_HORA_A");
            }
        }

        public Decimal P17_HORA_B
        {
            get { return _tabela.P17_HORA_B; }
            set
            {
                _tabela.P17_HORA_B = value;
                NotifyPropertyChanged("P17_HORA_B");
            }
        }

        public Decimal P18_HORA_A
        {
            get { return _tabela.P18_HORA_A; }
            set
            {
                _tabela.P18_HORA_A = value;
                NotifyPropertyChanged("P18_HORA_A");
            }
        }

        public Decimal P18_HORA_B
        {
            get { return _tabela.P18_HORA_B; }
            set
            {
                _tabela.P18_HORA_B = value;
                NotifyPropertyChanged("P18_HORA_B");
            }
        }

        public Decimal P19_HORA_A
        {
            get { return _tabela.P19_HORA_A; }
            set
            {
                _tabela.P19_HORA_A = value;
                NotifyPropertyChanged("P19_HORA_A");
            }
        }

        public Decimal P19_HORA_B
        {
            get { return _tabela.P19_HORA_B; }
            set
            {
                _tabela.P19_HORA_B = value;
                NotifyPropertyChanged("P19_HORA_B");
            }
        }

        public Decimal P20_HORA_A
        {
            get { return _tabela.P20_HORA_A; }
            set
            {
                _tabela.P20_HORA_A = value;
                NotifyPropertyChanged("P20_HORA_A");
            }
        }

        public Decimal P20_HORA_B
        {
            get { return _tabela.P20_HORA_B; }
            set
            {
                _tabela.P20_HORA_B = value;
                NotifyPropertyChanged("P20_HORA_B");
            }
        }

        public Decimal P21_HORA_A
        {
            get { return _tabela.P21_HORA_A; }
            set
            {
                _tabela.P21_HORA_A = value;
                NotifyPropertyChanged("P21_HORA_A");
            }
        }

        public Decimal P21_HORA_B
        {
            get { return _tabela.P21_HORA_B; }
            set
            {
                _tabela.P21_HORA_B = value;
                NotifyPropertyChanged("P21_HORA_B");
            }
        }

        public Decimal P22_HORA_A
        {
            get { return _tabela.P22_HORA_A; }
            set
            {
                _tabela.P22_HORA_A = value;
                NotifyPropertyChanged("P22_HORA_A");
            }
        }

        public Decimal P22_HORA_B
        {
            get { return _tabela.P22_HORA_B; }
            set
            {
                _tabela.P22_HORA_B = value;
                NotifyPropertyChanged("P22_HORA_B");
            }
        }

        /// <summary>
        /// Period 23 is the last one the repeat command fills.
        /// </summary>
        public Decimal P23_HORA_A
        {
            get { return _tabela.P23_HORA_A; }
            set
            {
                _tabela.P23_HORA_A = value;
                NotifyPropertyChanged("P23_HORA_A");
            }
        }

        /// <summary>
        /// The last B column; it gets P02_HORA_B from the repeat command unless periods are 60
        /// minutes.
        /// </summary>
        public Decimal P23_HORA_B
        {
            get { return _tabela.P23_HORA_B; }
            set
            {
                _tabela.P23_HORA_B = value;
                NotifyPropertyChanged("P23_HORA_B");
            }
        }

        /// <summary>
        /// Set by the repeat command from P02_HORA_A when periods are 60 or 30 minutes and from
        /// P02_HORA_B otherwise; e.g. at 45 minutes with P02_HORA_B 4.50 it becomes 4.50.
        /// </summary>
        public Decimal HORA_ADICIONAL
        {
            get { return _tabela.HORA_ADICIONAL; }
            set
            {
                _tabela.HORA_ADICIONAL = value;
                NotifyPropertyChanged("HORA_ADICIONAL");
            }
        }

        /// <summary>
        /// Backing field for the list of tables; it stays null until a caller assigns one.
        /// </summary>
        private List<TAB_PRECOS_ESTADIA> _tabelaList;
        public List<TAB_PRECOS_ESTADIA> TabelaList
        {
            get { return _tabelaList; }
            // Only replacing the whole list raises a notification; adding or removing items of the
            // current List changes nothing on screen, since List<T> raises no collection events.
            set
            {
                _tabelaList = value;
                NotifyPropertyChanged("TabelaList");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the caller's name when none is passed, but every setter here
        /// passes its name as a literal. That literal must match the property name exactly or the
        /// binding never refreshes; derived classes also call this with names of their own.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional invoke makes a notification with no subscribers a no-op.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
