/*
 * Runs the screen that creates a model record. CarregaFabricanteCommand fills the fabricante
 * picker from the repository. The picker choice and the typed name collect in the inherited
 * _modelo. AddModeloCommand then validates the record, looks for a stored model with the same
 * name, asks for confirmation and inserts. IsBusy and LoadingMessage from the base class are the
 * shared state: they block a second run and drive the loading indicator. The picker has to be
 * loaded and an item chosen before saving can go ahead, because save stops at once when no
 * fabricante is selected.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Fabricante;
using quabeTro.Services.Modelo;
using quabeTro.Utils;
using quabeTro.Validator.FabricanteModelo;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Modelo
{
    public class AddModeloViewModel : BaseModeloViewModel
    {
        public ICommand AddModeloCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }
        public ICommand CarregaFabricanteCommand { get; private set; }
        /// <summary>
        /// Every collaborator is created here, so the commands can run as soon as the page binds.
        /// _modelo starts as an empty TAB_MODELO, and the MODELO binding writes into it.
        /// </summary>
        public AddModeloViewModel(INavigation navigation)
        {
            _navigation                 = navigation;
            _modeloValidator            = new ModeloValidador();
            _modelo                     = new TAB_MODELO();
            _modeloRepository           = new ModeloRepository();
            _fabricanteRepository       = new FabricanteRepository();
            _modeloRepository           = new ModeloRepository();
            AddModeloCommand            = new Command(async () => await ExecuteAddModeloCommandAsync());
            CarregaFabricanteCommand    = new Command(async () => await Carrega_Fabricantes_No_Picker());
            BACKTOHOME                  = new Command(() => VoltarInicio());
        }
        /// <summary>
        /// Going home is ignored while IsBusy is true, so the page is not left while a lookup or
        /// insert is running.
        /// </summary>
        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }
        //@Carrega Fabricantes do Banco para o PICKER
        async Task Carrega_Fabricantes_No_Picker()
        {
                //@ Carrega Nomes dos Fabricantes
                var nomes = await _fabricanteRepository.GetAllFabricante().ConfigureAwait(true);
                // The list is assigned through the property because its setter raises the change
                // event that refreshes the bound picker; writing the backing field would leave the
                // picker unchanged.
                NomesFabricantesList = nomes;
        }
        async Task ExecuteAddModeloCommandAsync()
        {
            try
            {
                // The fabricante check runs before the IsBusy guard and before validation, so a
                // missing selection is always reported with its own message.
                if (_selectedFabricanteItem == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Adiciona Modelo", "Favor selecionar o Fabricante.", "Ok").ConfigureAwait(true);
                    return;
                }
                if (IsBusy)
                    return;
                // The chosen fabricante's name is copied into the record before validating, so the
                // validator sees the FABRICANTE value.
                _modelo.FABRICANTE = _selectedFabricanteItem.NOME_FABRICANTE;
                ValidationResult results = _modeloValidator.Validate(_modelo);
                if (results.IsValid)
                {
                    LoadingMessage = "Consultando...";
                    IsBusy = true;
                    // Awaiting the delay after IsBusy is raised hands control back to the UI loop
                    // before the repository lookup starts.
                    await Task.Delay(App.DelayIsBusy);
                    #region Verifica se o Modelo já existe não deixa incluir
                    // Names are stored without accents, so "CAMIÃO" is looked up as "CAMIAO".
                    _modelo.MODELO = formatar_string.RemoverAcentuacao(_modelo.MODELO);
                    // The whole record is passed to the lookup. The result counts as a duplicate
                    // only when IDENTIFICADOR is non-null and its MODELO equals the normalized
                    // name. For example, typing "camião" becomes "CAMIÃO" in the setter and then
                    // "CAMIAO" here, which matches a stored "CAMIAO".
                    TAB_MODELO modelo = await _modeloRepository.GetModeloPorNome(_modelo).ConfigureAwait(true);
                    if(modelo.IDENTIFICADOR!=null && modelo.MODELO == _modelo.MODELO)
                    {
                        // Busy state is cleared before the alert, and the page is then popped, so
                        // the duplicate entry is discarded rather than left for editing.
                        LoadingMessage = string.Empty;
                        IsBusy = false;
                        await Application.Current.MainPage.DisplayAlert("Atenção !", "Este Modelo já existe", "OK").ConfigureAwait(true);
                        await _navigation.PopAsync().ConfigureAwait(true);
                    }
                    else
                    {
                        // The insert runs only when the user presses OK. On Cancelar the page
                        // stays open with the entry intact, and finally clears the busy state.
                        if (await Application.Current.MainPage.DisplayAlert("Adiciona Modelo", "Deseja salvar este Modelo ?", "OK", "Cancelar").ConfigureAwait(true))
                        {
                            LoadingMessage = "Incluindo...";
                            IsBusy = true;
                            await Task.Delay(App.DelayIsBusy);
                            await _modeloRepository.InsertModelo(_modelo).ConfigureAwait(true);
                            await _navigation.PopAsync().ConfigureAwait(true);
                        }
                    }
                    #endregion
                }
                else
                {
                    // Validation errors are joined one per line into a single alert.
                    string msg = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
                    await Application.Current.MainPage.DisplayAlert("Adiciona Modelo", msg, "Ok").ConfigureAwait(true);
                }
            }
            catch
            {
                // Any exception in the flow, including repository failures, ends in a generic
                // alert carrying the method's name.
                await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteAddModelo", "OK").ConfigureAwait(true);
            }
            finally
            {
                // Runs on every exit, including the early returns and the catch, so the loading
                // state is reset after each attempt.
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
