/*
 * Lists, adds and deletes the cars tied to one monthly customer, identified by the CPF_CNPJ passed
 * in. The constructor stamps that CPF_CNPJ onto the shared _carromensalista instance.
 * LoadCarroMensalistaCommand then fills the car list and the manufacturer picker. Picking a
 * manufacturer copies its name into MARCA and loads that manufacturer's models. Picking a model
 * copies it into MODELO, and typing a plate fills PLACA. Adding validates that instance, rejects a
 * plate already stored, inserts after confirmation and reloads the list. Deleting reloads the list
 * the same way.
 */
using System;
using System.Collections.Generic;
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
    public class ListaAddCarroMensalistaViewModel : BaseAddCarroMensalistaViewModel
    {
        TAB_FABRICANTES _selectedFabricanteItem;
        TAB_MODELO _selectedModeloItem;

        public ICommand AddCarroMensalistaCommand { get; private set; }
        public ICommand LoadCarroMensalistaCommand { get; }
        public ICommand BACKTOHOME { get; private set; }

        TAB_CARROS_MENSALISTAS _selectedCarroMensalista;
        /// <summary>
        /// Each read of this property builds a new Command. Its parameter is expected to be the
        /// TAB_CARROS_MENSALISTAS tapped in the list, and there is no IsBusy guard.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // If the parameter is not a TAB_CARROS_MENSALISTAS, item is null and
                        // reading item.PLACA throws. The catch block then shows the
                        // "DeleteCarroMensalista" alert.
                        TAB_CARROS_MENSALISTAS item = e as TAB_CARROS_MENSALISTAS;
                        bool result = await Application.Current.MainPage.DisplayAlert("Apaga Carro", "Apaga esta Placa " + item.PLACA.ToString() + " ?", "OK", "Cancelar").ConfigureAwait(true);
                        if (result)
                        {

                            LoadingMessage = "Apagando...";
                            IsBusy = true;
                            await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);

                            await _carromensalistaRepository.DeleteCarroMensalista(item).ConfigureAwait(true);
                            // The list is reloaded for the customer CPF_CNPJ stored on
                            // _carromensalista, not for the deleted item's own value.
                            List<TAB_CARROS_MENSALISTAS> mystate = await _carromensalistaRepository.GetAllCarroMensalista(_carromensalista.CPF_CNPJ_MENSALISTA).ConfigureAwait(true);
                            CarroMensalistaList = mystate;
                            NotifyPropertyChanged("CarroMensalistaList");
                        }
                    }
                    catch
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !", "DeleteCarroMensalista", "OK").ConfigureAwait(true);
                    }
                    finally
                    {
                        LoadingMessage = String.Empty;
                        IsBusy = false;

                    }
                });
            }
        }


        /// <summary>
        /// CPF_CNPJ_MENS is stored on the shared car instance, so every car added from this screen
        /// belongs to that customer. The load command captures the same value.
        /// </summary>
        public ListaAddCarroMensalistaViewModel(INavigation navigation, String CPF_CNPJ_MENS)
        {
            _navigation = navigation;
            _carromensalistaRepository = new MensalistaRepository();
            _carromensalistaValidator = new CarroMensalistaValidador();
            _carromensalista = new TAB_CARROS_MENSALISTAS();
            _carromensalista.CPF_CNPJ_MENSALISTA = CPF_CNPJ_MENS;

            AddCarroMensalistaCommand = new Command(async () => await AddCarroMensalista().ConfigureAwait(true));
            LoadCarroMensalistaCommand = new Command(async () => await ExecuteLoadCarroMensalistaCommandAsync(CPF_CNPJ_MENS).ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
        }

        void VoltarInicio()
        {
            if (IsBusy)
                return;

            BackToHome.VoltarNome(_navigation);

        }

        /// <summary>
        /// The IsBusy check sits outside the try, so an early return skips the finally block and
        /// does not clear another operation's busy state.
        /// </summary>
        async Task ExecuteLoadCarroMensalistaCommandAsync(string CPF_CNPJ)
        {
            if (IsBusy)
                return;

            try
            {
                LoadingMessage = "Carregando Fabricantes...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);

                // Cars are loaded before manufacturers. If the car query throws, the manufacturer
                // picker stays unfilled and the "LoadCarroMensalista" alert is shown.
                List<TAB_CARROS_MENSALISTAS> myState = await _carromensalistaRepository.GetAllCarroMensalista(CPF_CNPJ).ConfigureAwait(true);
                CarroMensalistaList = myState;

                List<TAB_FABRICANTES> myState2 = await _carromensalistaRepository.GetAllFabricante().ConfigureAwait(true);
                NomesFabricantesList = myState2;


            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "LoadCarroMensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = String.Empty;
                IsBusy = false;

            }
        }

        /// <summary>
        /// The busy state is set before validation and is not checked first, so repeated taps can
        /// overlap. Validation covers the fields collected from the plate entry and the two
        /// pickers.
        /// </summary>
        async Task AddCarroMensalista()
        {
            try
            {
                LoadingMessage = "Consultando...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                var resultValidation = _carromensalistaValidator.Validate(_carromensalista);

                if (resultValidation.IsValid)
                {
                    // A plate counts as taken only when the lookup returns an IDENTIFICADOR and
                    // the same PLACA. In that case the user is told and nothing is inserted.
                    TAB_CARROS_MENSALISTAS PlacaConsultada = await _carromensalistaRepository.GetCarroMensalistaPlacaExiste(_carromensalista.PLACA).ConfigureAwait(true);

                    if (PlacaConsultada.IDENTIFICADOR != null)
                    {
                        if (PlacaConsultada.PLACA == _carromensalista.PLACA)
                        {
                            LoadingMessage = String.Empty;
                            IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert("Atenção !", "Esta PLACA já existe", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // The busy state is cleared so the confirmation dialog is not hidden behind
                    // the loading indicator. It is set again only if the user confirms.
                    LoadingMessage = String.Empty;
                    IsBusy = false;

                    if (await Application.Current.MainPage.DisplayAlert("Adiciona Carro no Mensalista", "Deseja salvar este Carro no Mensalista ?", "OK", "Cancelar").ConfigureAwait(true))
                    {
                        LoadingMessage = "Incluindo...";
                        IsBusy = true;
                        await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);


                        // The same _carromensalista instance is inserted for every car added from
                        // this screen, so its Id is set to null before each insert.
                        _carromensalista.Id = null;
                        await _carromensalistaRepository.InsertCarroMensalista(_carromensalista).ConfigureAwait(true);

                        List<TAB_CARROS_MENSALISTAS> myState = await _carromensalistaRepository.GetAllCarroMensalista(_carromensalista.CPF_CNPJ_MENSALISTA).ConfigureAwait(true);
                        CarroMensalistaList = myState;
                        NotifyPropertyChanged("CarroMensalistaList");


                        // Only the plate is cleared after a successful insert. MARCA, MODELO and
                        // the customer CPF_CNPJ stay on the instance, so the next car starts with
                        // the same manufacturer and model. The PLACA setter already raises the
                        // notification.
                        PLACA = string.Empty;
                        NotifyPropertyChanged("PLACA");


                    }


                }
                else
                {
                    // Only the first validation message is shown. A failed FluentValidation result
                    // carries at least one error, so index 0 exists.
                    await Application.Current.MainPage.DisplayAlert("Adiciona Carro Mensalista", resultValidation.Errors[0].ErrorMessage, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "AddCarroMensalista", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = String.Empty;
                IsBusy = false;

            }
        }






        /// <summary>
        /// A null value, for example when the picker is reset, is ignored and keeps the previous
        /// manufacturer. MODELO on the car is not cleared when the manufacturer changes.
        /// </summary>
        public TAB_FABRICANTES SelectedNomeFabricante
        {
            get
            {
                return _selectedFabricanteItem;
            }
            set
            {
                if (value != null)
                {
                    _selectedFabricanteItem = value;
                    _carromensalista.MARCA = _selectedFabricanteItem.NOME_FABRICANTE;
                    NotifyPropertyChanged("SelectedNomeFabricante");
                    // The model load starts without being awaited, so this setter returns right
                    // away. Any error is reported inside Pega_Modelos through its own catch.
                    Pega_Modelos();
                }


            }
        }

        /// <summary>
        /// Loads the models of the manufacturer selected in the picker. It has no IsBusy guard, and
        /// its finally block clears the busy state even if another operation set it.
        /// </summary>
        public async Task Pega_Modelos()
        {

            try
            {
                LoadingMessage = "Carregando Modelos...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);

                List<TAB_MODELO> myState = await _carromensalistaRepository.GetAllModelosDoFabricante(_selectedFabricanteItem.NOME_FABRICANTE).ConfigureAwait(true);
                NomesModelosList = myState;


            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "CarregandoModelos", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = String.Empty;
                IsBusy = false;
            }

        }



        /// <summary>
        /// Null is ignored. A selected model copies its MODELO text onto the car being added.
        /// </summary>
        public TAB_MODELO SelectedNomeModelo
        {
            get
            {
                return _selectedModeloItem;
            }
            set
            {
                if (value != null)
                {
                    _selectedModeloItem = value;
                    _carromensalista.MODELO = _selectedModeloItem.MODELO;
                    NotifyPropertyChanged("SelectedNomeModelo");
                }


            }
        }


        /// <summary>
        /// Stores the tapped car and ignores null. No other member in this class reads it.
        /// </summary>
        public TAB_CARROS_MENSALISTAS SelectedCarroMensalistaItem
        {
            get
            {
                return _selectedCarroMensalista;
            }
            set
            {
                if (value != null)
                {
                    _selectedCarroMensalista = value;

                }


            }
        }


    }
}
