/*
 * Shares the state and bindable properties used by the service screens. These are one TAB_SERVICOS
 * record whose fields are exposed as properties that write through to it, a list of services for
 * list views, and busy and message values for the loading overlay. Each setter stores the value
 * and raises PropertyChanged with the property's own name.
 */
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Senhas;
using quabeTro.Services.Servicos;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Servicos
{
    public class BaseServicoViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Record-backed properties dereference _servico, so a subclass must assign it before these
        /// properties are read; ListaServicoViewModel never assigns it, so reading these properties
        /// there would throw.
        /// </summary>
        public TAB_SERVICOS _servico;
        public INavigation _navigation;
        public Validator.Servicos.ServicoValidador _servicoValidator;
        public IServicoRepository _servicoRepository;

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

        public int CODIGO_SERVICO
        {
            get => _servico.CODIGO_SERVICO;
            set
            {
                _servico.CODIGO_SERVICO = value;
                NotifyPropertyChanged("CODIGO_SERVICO");
            }
        }

        public string DESCRICAO
        {
            get => _servico.DESCRICAO;
            set
            {
                // Descriptions are upper-cased on entry; for example, "lavagem" becomes "LAVAGEM".
                // A null value throws here.
                _servico.DESCRICAO = value.ToUpper();
                NotifyPropertyChanged("DESCRICAO");
            }
        }

        public decimal VALOR_SERVICO
        {
            get => _servico.VALOR_SERVICO;
            set
            {
                _servico.VALOR_SERVICO = value;
                NotifyPropertyChanged("VALOR_SERVICO");
            }
        }

        public int PRECO_FIXO
        {
            get => _servico.PRECO_FIXO;
            set
            {
                _servico.PRECO_FIXO = value;
                NotifyPropertyChanged("PRECO_FIXO");
            }
        }

        List<TAB_SERVICOS> _servicoList;
        /// <summary>
        /// Replacing the list raises a change so the view rebinds; adding items to the same List
        /// instance raises nothing.
        /// </summary>
        public List<TAB_SERVICOS> ServicoList
        {
            get => _servicoList;
            set
            {
                _servicoList = value;
                NotifyPropertyChanged("ServicoList");
            }
        }

        
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
