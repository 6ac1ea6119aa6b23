/*
 * Drives the form for registering a new monthly customer (TAB_MENSALISTAS) and also declares a
 * bindable base class for the car-per-customer screens. Saving follows a fixed path: validate with
 * MensalistaValidador, look the CPF_CNPJ up in MensalistaRepository, ask the user to confirm,
 * strip accents from the free-text fields, insert, then pop the page. IsBusy and LoadingMessage
 * drive a progress indicator, and the finally block resets both. BaseAddCarroMensalistaViewModel
 * holds the car entity, navigation, validator and repository in public fields that derived view
 * models fill in their constructors, and raises PropertyChanged for its bindable properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Mensalista;
using quabeTro.Utils;
using quabeTro.Validator.Mensalista;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Mensalista
{
    public class AddMensalistaViewModel : BaseMensalistaViewModel
    {
           public ICommand AddMensalistaCommand { get; private set; }
           public ICommand BACKTOHOME { get; private set; }

        /// <summary>
        /// Builds an empty TAB_MENSALISTAS for the form to bind to, replaces its unset dates, and
        /// wires the commands. It also sets starting form values: 3 for DIAS_TOL_PARA_PAGAR, 20 for
        /// TOL_ENTRADA_SAIDA and CEP enabled.
        /// </summary>
        public AddMensalistaViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _mensalista = new TAB_MENSALISTAS();
            // A freshly constructed DateTime is DateTime.MinValue, which prints as 01/01/0001 in a
            // day/month/year short format. In that case the registration date and valid-until date
            // both start at the current moment instead of year one.
            if (_mensalista.DATA_CADASTRAMENTO.ToShortDateString() == "01/01/0001")
            {
                _mensalista.DATA_CADASTRAMENTO = DateTime.Now;
            }
            if (_mensalista.DATA_VALIDO_ATE.ToShortDateString() == "01/01/0001")
            {
                _mensalista.DATA_VALIDO_ATE = DateTime.Now;
            }
            _mensalistaRepository = new MensalistaRepository();
            // ConfigureAwait(true) keeps each continuation on the UI context, because the handlers
            // set bound properties and show dialogs.
            AddMensalistaCommand = new Command(async () => await ExecuteAddMensalistaCommandAsync().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
            DIAS_TOL_PARA_PAGAR = 3;
            TOL_ENTRADA_SAIDA = 20;
            HABILITA_CEP = true;
        }

        /// <summary>
        /// Returns to the home screen through BackToHome, but ignores the tap while a save is in
        /// progress.
        /// </summary>
        void VoltarInicio()
        {
            if (IsBusy)
                return;

            BackToHome.VoltarNome(_navigation);

        }

        /// <summary>
        /// An invalid record never reaches the repository; the user sees the validation messages
        /// and stays on the form. A valid record whose CPF_CNPJ already exists closes the page
        /// without saving. Any exception, from the lookup, the insert or navigation, is swallowed
        /// and reported as a generic alert naming this method.
        /// </summary>
        async Task ExecuteAddMensalistaCommandAsync()
        {
            try
            {
                // The return happens inside the try, so the finally block still runs and clears
                // IsBusy and LoadingMessage.
                if (IsBusy)
                    return;


                _mensalistaValidator = new MensalistaValidador();
                var resultValidation = _mensalistaValidator.Validate(_mensalista);

                if (resultValidation.IsValid)
                {
                   
                    LoadingMessage = "Consultando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);

                    // The existing record is treated as a duplicate only when the lookup result
                    // has an IDENTIFICADOR and its CPF_CNPJ equals the one typed. On a match, the
                    // busy state is cleared before the alert so the indicator does not cover it.
                    var MensalistaConsultado = await _mensalistaRepository.GetMensalista(_mensalista.CPF_CNPJ).ConfigureAwait(true);

                    if (MensalistaConsultado.IDENTIFICADOR != null)
                    {
                        if (MensalistaConsultado.CPF_CNPJ == _mensalista.CPF_CNPJ)
                        {
                            LoadingMessage = string.Empty;
                            IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert("Atenção !", "Este Mensalista com este CPF/CNPJ já existe", "OK").ConfigureAwait(true);
                            await _navigation.PopAsync().ConfigureAwait(true);
                            return;
                        }
                    }
                    // The confirmation dialog appears while IsBusy is still true from the lookup.
                    // Choosing Cancelar skips the insert and leaves the page open, and the finally
                    // block then clears the busy state.
                    if (await Application.Current.MainPage.DisplayAlert("Adiciona Mensalista", "Deseja salvar este Mensalista ?", "OK", "Cancelar").ConfigureAwait(true))
                    {
                        LoadingMessage = "Incluindo...";
                        IsBusy = true;
                        await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);

                        // COMPLEMENTO, EMAIL, NOME, OBS and RUA are stored without accents. The
                        // same five fields are normalised on update in DetalheMensalistaViewModel.
                        _mensalista.COMPLEMENTO = formatar_string.RemoverAcentuacao(_mensalista.COMPLEMENTO);
                        _mensalista.EMAIL = formatar_string.RemoverAcentuacao(_mensalista.EMAIL);
                        _mensalista.NOME = formatar_string.RemoverAcentuacao(_mensalista.NOME);
                        _mensalista.OBS = formatar_string.RemoverAcentuacao(_mensalista.OBS);
                        _mensalista.RUA = formatar_string.RemoverAcentuacao(_mensalista.RUA);

                        // _mensalista is replaced by whatever InsertMensalista returns before the
                        // page is popped.
                        _mensalista = await _mensalistaRepository.InsertMensalista(_mensalista).ConfigureAwait(true);

                        await _navigation.PopAsync().ConfigureAwait(true);


                    }


                }
                else
                {

                    // This branch runs only when validation failed, so the message joins each
                    // validation error on its own line.
                    String resultPass = resultValidation.IsValid ? "Success!" : String.Join(Environment.NewLine, resultValidation.Errors);

                    await Application.Current.MainPage.DisplayAlert("Adiciona Mensalista", resultPass, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteAddmensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = String.Empty;
                IsBusy = false;

            }
        }

        

    }


    /// <summary>
    /// Bindable base for the car list screen. It shares one TAB_CARROS_MENSALISTAS instance
    /// (_carromensalista) that pickers and the plate entry write into, plus the lists bound to the
    /// car list, manufacturer picker and model picker.
    /// </summary>
    public class BaseAddCarroMensalistaViewModel : INotifyPropertyChanged
    {
        #region declarando as propriedades

        public TAB_CARROS_MENSALISTAS _carromensalista;
        public INavigation _navigation;


        public CarroMensalistaValidador _carromensalistaValidator;
        public IMensalistaRepository _carromensalistaRepository;

        
        string loadingMessage;
        bool isbusy;

        List<TAB_CARROS_MENSALISTAS> _carromensalistaList;
        List<TAB_FABRICANTES> _nomesfabricantesList;
        List<TAB_MODELO> _nomesmodelosList;
        
        public string LoadingMessage
        {
            get
            {
                return loadingMessage;
            }
            set
            {
                loadingMessage = value;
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


        public string PLACA
        {
            get
            {
                return _carromensalista.PLACA;
            }
            set
            {
                // Plates are stored upper-case, so "abc1d23" is kept as "ABC1D23". A null value
                // would throw here, which is why clearing the field uses string.Empty.
                _carromensalista.PLACA = value.ToUpper();
                NotifyPropertyChanged("PLACA");
            }
        }

        public List<TAB_CARROS_MENSALISTAS> CarroMensalistaList
        {
            get

            {
                return _carromensalistaList;
            }
            set
            {
                _carromensalistaList = value;
                NotifyPropertyChanged("CarroMensalistaList");
            }
        }



        public List<TAB_FABRICANTES> NomesFabricantesList
        {
            get

            {
                return _nomesfabricantesList;
            }
            set
            {
                _nomesfabricantesList = value;
                NotifyPropertyChanged("NomesFabricantesList");
            }
        }

        public List<TAB_MODELO> NomesModelosList
        {
            get

            {
                return _nomesmodelosList;
            }
            set
            {
                _nomesmodelosList = value;
                NotifyPropertyChanged("NomesModelosList");
            }
        }


        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is given, but every
        /// property here passes its name explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
