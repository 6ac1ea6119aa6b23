/*
 * Lists the cars currently parked and offers per-car actions: damage photos, lost-ticket printing,
 * deletion, and a departure details page. Loading needs internet access. It fetches the count
 * first, which sets the title and decides whether the list is requested with photos. PATIO_TEMP
 * keeps the last full list, while PatioList holds what the view shows, possibly filtered by plate.
 * IsBusy and LoadingMessage drive the overlay: each command sets them while working and clears
 * them in a finally block.
 */
using FluentValidation;
using quabeTro.Models;
using quabeTro.PedeSenha;
using quabeTro.Services.Entrada;
using quabeTro.Utils;
using quabeTro.Validator;
using quabeTro.Views.Avaria;
using quabeTro.Views.ConsultaPatio;
using quabeTro.Views.Saida;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using System.Windows.Input;

namespace quabeTro.ViewModels.ConsultaPatio
{
    public class ConsultaPatioViewModel : INotifyPropertyChanged
    {
        private const int PageSize = 10;

        public INavigation _navigation;
        public IEntradaRepository _entradaRepository;
        /// <summary>
        /// Holds the last full result of a load. It is null until the first load finishes, so
        /// searching before then leaves the list unset.
        /// </summary>
        private List<TAB_ENTRADA> PATIO_TEMP;

        public ICommand LoadCarrosCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        /// <summary>
        /// Backing list for what the view displays. It is either the whole of PATIO_TEMP or a
        /// plate-filtered subset of it.
        /// </summary>
        private List<TAB_ENTRADA> _patioList;
        private TAB_ENTRADA _selectedCarroItem;

        private bool _mostrarPlaca;
        public bool MOSTRAR_PLACA
        {
            get { return _mostrarPlaca; }
            set
            {
                _mostrarPlaca = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Written only through SearchText, which refilters the list on every change.
        /// </summary>
        private string _searchText;

        public ICommand CarregaMaisDadosCommand
        {
            get;
            set;
        }

        /// <summary>
        /// The constructor sets the default title and the photo and plate visibility from
        /// App.PARAMETROS. It loads no data; the list is filled only when LoadCarrosCommand runs.
        /// </summary>
        public ConsultaPatioViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _entradaRepository = new EntradaRepository();

            BACKTOHOME = new Command(() => VoltarInicio());

            LoadCarrosCommand = new Command(async () =>
            await ExecuteLoadCarrosCommandAsync().ConfigureAwait(true));

            TITULO = "Carros Estacionados";

            // A TIRA_FOTO parameter of 1 shows the photo button; any other value hides it.
            if (App.PARAMETROS.TIRA_FOTO == 1)
            {
                TIRA_FOTO = true;
            }
            else
            {
                TIRA_FOTO = false;
            }

            // With sequential entry numbering (parameter value 1) the plate is hidden; every other
            // value shows it.
            if ((App.PARAMETROS.ENTRADA_POR_SEQUENCIAL == 1))
            {
                MOSTRAR_PLACA = false;
            }
            else
            {
                MOSTRAR_PLACA = true;
            }
        }

        private void VoltarInicio()
        {
            if (!IsBusy)
            {
                BackToHome.VoltarNome(_navigation);
            }
        }

        private async Task ExecuteLoadCarrosCommandAsync()
        {
            //https://docs.microsoft.com/pt-br/xamarin/essentials/connectivity?tabs=macios
            var current = Connectivity.NetworkAccess;
            // This check runs before the IsBusy guard. Without internet the user is alerted and
            // the page is popped, so the list is never loaded.
            if (current != NetworkAccess.Internet)
            {
                await Application.Current.MainPage.DisplayAlert("Ops !", "Precisa ter Internet, tente mais tarde...", "OK").ConfigureAwait(true);
                await _navigation.PopAsync().ConfigureAwait(true);
                return;
            }
            try
            {
                if (IsBusy)
                {
                    return;
                }
                LoadingMessage = "Carregando...";
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);
                // The count is fetched before the list because it sets both the title and the
                // photo mode.
                int retorno = await _entradaRepository.GetCountAllEntrada().ConfigureAwait(true);
                if (retorno > 0)
                {
                    // For example, a count of 37 gives "37 Carros Estacionados", while zero keeps
                    // the plain title.
                    TITULO = retorno.ToString() + " Carros Estacionados";
                }
                else
                {
                    TITULO = "Carros Estacionados";
                }

                // Above 100 cars, the photo button is hidden and false is passed to GetAllEntrada
                // whatever the parameter says. For example, 101 cars takes this path, while 100
                // uses the parameter and passes true.
                if (retorno > 100)
                {
                    TIRA_FOTO = false;
                    PatioList = await _entradaRepository.GetAllEntrada(false).ConfigureAwait(true);
                }
                else
                {
                    if (App.PARAMETROS.TIRA_FOTO == 1)
                    {
                        TIRA_FOTO = true;
                    }
                    else
                    {
                        TIRA_FOTO = false;
                    }
                    PatioList = await _entradaRepository.GetAllEntrada(true).ConfigureAwait(true);
                }

                // Keeping the full result lets SearchUserText filter and restore without
                // refetching. A search text already typed is not reapplied to the new list.
                PATIO_TEMP = PatioList;
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro!!! ", "ExecuteLoadCarros", "OK").ConfigureAwait(true);
            }
            finally
            {
                // The finally block clears the overlay even when the repository call throws.
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        /// <summary>
        /// Opens the damage view for one entry.
        /// </summary>
        private async Task ShowFotoDetails(TAB_ENTRADA selectedCarro)
        {
            await _navigation.PushAsync(new AvariaView(selectedCarro)).ConfigureAwait(true);
        }
        public ICommand AvariaCommand
        {
            get
            {
                // A new Command is built on every read of the property. Its parameter is expected
                // to be the TAB_ENTRADA the user acted on.
                return new Command(async (e) =>
                {
                    try
                    {
                        var tab_entrada = e as TAB_ENTRADA;
                        ShowFotoDetails(tab_entrada);
                    }
                    catch
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !", "ConsultaAvaria", "OK").ConfigureAwait(true);
                    }
                });
            }
        }
        public ICommand PerdeuCupomCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // With printing disabled, the flow stops after the alert; the finally
                        // block still resets the busy state.
                        if (!App.USA_IMPRESSORA)
                        {
                            await Application.Current.MainPage.DisplayAlert("Perda de Cupom", "Impressora não programada", "Ok").ConfigureAwait(true);
                            return;
                        }

                        var selectedItem = e as TAB_ENTRADA;
                        var result = false;
                        // A car with no plate gets a generic prompt; otherwise the plate is shown
                        // in the question.
                        if (selectedItem.PLACA == null)
                        {
                            result = await Application.Current.MainPage.DisplayAlert("Perda de Cupom", "Imprime termo de Responsabilidade ?", "Sim", "Não").ConfigureAwait(true);
                        }
                        else
                        {
                            result = await Application.Current.MainPage.DisplayAlert("Perda de Cupom", "Imprime termo de Responsabilidade Placa: " + selectedItem.PLACA.ToString() + " ?", "Sim", "Não").ConfigureAwait(true);
                        }
                        // Choosing Yes prints the liability term and records occurrence 29 with a
                        // zero value. Choosing No instead offers a copy of the entry ticket.
                        if (result)
                        {
                            LoadingMessage = "Imprimindo...";
                            IsBusy = true;

                            await Task.Delay(App.DelayIsBusy);

                            Calculos calcula = new Calculos();

                            TAB_ENTRADA carToReceive = await calcula.Calcula_Conta(selectedItem, 0).ConfigureAwait(true);

                            decimal VLPAGO = carToReceive.TOTAL_ESTADIA + carToReceive.TOTAL_SERVICO;
                            var _outNodo = new ImprimeRecibo();

                            await _outNodo.Imprime_Termo_Perda_Cupom(selectedItem).ConfigureAwait(true);

                            await GravaOcorrencia.Grava_Ocorrencia(29, 0).ConfigureAwait(true);

                            LoadingMessage = string.Empty;
                            IsBusy = false;

                        }
                        else
                        {
                            result = await Application.Current.MainPage.DisplayAlert("Perda de Cupom", "Imprime Cópia do Cupom de Entrada ?", "Sim", "Não").ConfigureAwait(true);
                            if (result)
                            {
                                IsBusy = true;
                                LoadingMessage = "Imprimindo...";
                                await Task.Delay(App.DelayIsBusy);
                                var _outNodo = new ImprimeRecibo();
                                // The copy is printed from the selected entry alone, with the
                                // other arguments passed as null or empty.
                                await _outNodo.Imprime_Entrada(null, selectedItem, "", null).ConfigureAwait(true);
                            }
                        }
                    }
                    catch
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !", "PerdaCupom", "OK").ConfigureAwait(true);
                    }
                    finally
                    {
                        // Reached on every path, including the printer-disabled return and
                        // answering No to both prompts.
                        LoadingMessage = string.Empty;
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Deletion flow: confirm, check a password if SENHA_TECLA_EXCLUI asks for one, delete the
        /// entry, and compute its bill. On success it records occurrence 9 with the billed amount
        /// and optionally prints a receipt. It always ends by reloading the list.
        /// </summary>
        public ICommand DeleteCarroCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        TAB_ENTRADA selectedItem = e as TAB_ENTRADA;

                        var result = false;
                        if (selectedItem.PLACA == null)
                        {
                            result = await Application.Current.MainPage.DisplayAlert("Excluir Carro", "Excluir este Carro ?", "Sim", "Cancelar").ConfigureAwait(true);
                        }
                        else
                        {
                            result = await Application.Current.MainPage.DisplayAlert("Excluir Carro", "Excluir esta Placa " + selectedItem.PLACA.ToString() + " ?", "Sim", "Cancelar").ConfigureAwait(true);
                        }
                        if (result)
                        {
                            // A SENHA_TECLA_EXCLUI of zero skips the password step entirely.
                            if (App.SENHAS.SENHA_TECLA_EXCLUI != 0)
                            {
                                string senhaDig = string.Empty;

                                // Only values 1 and 2 set a prompt. Any other non-zero value
                                // leaves it empty, and the checking switch below then returns
                                // without deleting.
                                switch (App.SENHAS.SENHA_TECLA_EXCLUI)
                                {
                                    case 1:
                                        {
                                            senhaDig = "Digite a Senha de Supervisor";
                                            break;
                                        }
                                    case 2:
                                        {
                                            senhaDig = "Digite a Senha Mestre";
                                            break;
                                        }
                                }

                                IInputAlertDialogService inputAlertDialogService = new InputAlertDialogService();

                                string senha = await inputAlertDialogService.OpenCancellableTextInputAlertDialog
                                (senhaDig,
                                "Digite a Senha..",
                                "OK",
                                "Cancelar",
                                "Ops! É necessário uma SENHA !").ConfigureAwait(true);

                                // A null result means the dialog was cancelled, and the car is not
                                // deleted.
                                if (senha != null)
                                {
                                    bool APROVADO = false;
                                    switch (App.SENHAS.SENHA_TECLA_EXCLUI)
                                    {
                                        case 1:
                                            {
                                                // Level 1 accepts any of the six supervisor
                                                // passwords or the master password.
                                                if (senha == App.SENHAS.SENHA_SUPERVISOR_1
                                                || senha == App.SENHAS.SENHA_SUPERVISOR_2
                                                || senha == App.SENHAS.SENHA_SUPERVISOR_3
                                                || senha == App.SENHAS.SENHA_SUPERVISOR_4
                                                || senha == App.SENHAS.SENHA_SUPERVISOR_5
                                                || senha == App.SENHAS.SENHA_SUPERVISOR_6
                                                || senha == App.SENHAS.SENHA_MESTRE)
                                                {
                                                    APROVADO = true;
                                                }
                                                break;
                                            }
                                        case 2:
                                            {
                                                // Level 2 accepts only the master password.
                                                if (senha == App.SENHAS.SENHA_MESTRE)
                                                {
                                                    APROVADO = true;
                                                }
                                                break;
                                            }
                                        default:
                                            {
                                                // An unrecognized level aborts the deletion without
                                                // any message.
                                                return;
                                            }
                                    }

                                    if (!APROVADO)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                                        return;
                                    }
                                }
                                else
                                {
                                    return;
                                }
                            }

                            LoadingMessage = "Apagando...";
                            IsBusy = true;
                            await Task.Delay(App.DelayIsBusy);

                            var retorno = await _entradaRepository.DeleteEntrada(selectedItem).ConfigureAwait(true);

                            Calculos calcula = new Calculos();

                            // The bill is computed whether or not the delete succeeded.
                            // Calcula_Conta's stay and service totals are summed into VLPAGO; for
                            // example, 12.50 plus 5.00 records 17.50 with occurrence 9.
                            TAB_ENTRADA RESULTADO = await calcula.Calcula_Conta(selectedItem, 0).ConfigureAwait(true);

                            decimal VLPAGO = RESULTADO.TOTAL_ESTADIA + RESULTADO.TOTAL_SERVICO;

                            // The occurrence and receipt happen only when the repository reports
                            // success; the reload below runs either way.
                            if (retorno == true)
                            {
                                await GravaOcorrencia.Grava_Ocorrencia(9, VLPAGO).ConfigureAwait(true);

                                if (App.USA_IMPRESSORA == true)
                                {
                                    result = await Application.Current.MainPage.DisplayAlert("Recibo", "Deseja imprimir o Recibo ?", "Sim", "Não").ConfigureAwait(true);
                                    if (result)
                                    {
                                        IsBusy = true;
                                        LoadingMessage = "Imprimindo...";
                                        await Task.Delay(App.DelayIsBusy);
                                        var _outNodo = new ImprimeRecibo();
                                        await _outNodo.Imprime_Recibo_Carro_Excluido(RESULTADO).ConfigureAwait(true);
                                    }
                                }
                            }
                            // Busy must be cleared before reloading, because
                            // ExecuteLoadCarrosCommandAsync returns immediately while IsBusy is
                            // true.
                            LoadingMessage = string.Empty;
                            IsBusy = false;
                            await ExecuteLoadCarrosCommandAsync().ConfigureAwait(true);
                        }
                    }
                    catch
                    {
                        await Application.Current.MainPage.DisplayAlert("Erro !", "DeleteCarro", "OK").ConfigureAwait(true);
                    }
                    finally
                    {
                        LoadingMessage = string.Empty;
                        IsBusy = false;
                    }
                });
            }
        }

        /// <summary>
        /// Both loading and searching assign this property, and the notification makes the bound
        /// list redraw.
        /// </summary>
        public List<TAB_ENTRADA> PatioList
        {
            get => _patioList;
            set
            {
                _patioList = value;
                NotifyPropertyChanged();
            }
        }

        private async Task ShowPatioDetails(TAB_ENTRADA carro)
        {
            await _navigation.PushAsync(new DetalheSaidaView(carro)).ConfigureAwait(true);
        }

        /// <summary>
        /// Null assignments are ignored, so a list clearing its selection neither navigates nor
        /// forgets the last car. Each non-null value pushes the departure details page.
        /// </summary>
        public TAB_ENTRADA SelectedCarroItem
        {
            get => _selectedCarroItem;
            set
            {
                if (value != null)
                {
                    _selectedCarroItem = value;
                    NotifyPropertyChanged();
                    ShowPatioDetails(_selectedCarroItem);
                }
            }
        }

        /// <summary>
        /// Filtering runs before the change notification, so PatioList is already updated when the
        /// view hears about SearchText.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                SearchUserText(_searchText);
                NotifyPropertyChanged();
            }
        }

        public void SearchUserText(string text)
        {
            // For example, " ABC " becomes "abc" and matches the plate "XABC12". Empty or
            // whitespace-only text restores the full list.
            string searchPhrase = text.ToLower().Trim();
            if (searchPhrase.Length > 0)
            {
                // Cars with a null PLACA never match a search term.
                PatioList = PATIO_TEMP?.Where(x => x.PLACA != null && x.PLACA.ToLower().Contains(searchPhrase)).ToList();
            }
            else
            {
                PatioList = PATIO_TEMP;
            }
        }

        #region esconde botão foto
        /// <summary>
        /// This is a public auto-property, so assigning it directly skips the change notification
        /// that TIRA_FOTO raises.
        /// </summary>
        public bool _tira_foto { get; set; }

        /// <summary>
        /// Controls the photo button. It is set from the parameter in the constructor and on load,
        /// and forced off when more than 100 cars are parked.
        /// </summary>
        public bool TIRA_FOTO
        {
            get => _tira_foto;
            set
            {
                _tira_foto = value;
                NotifyPropertyChanged();
            }
        }
        #endregion


        #region MENSAGEM BARRA INFERIOR
        private string _titulo;
        /// <summary>
        /// Bottom bar text, rewritten with the car count on each load.
        /// </summary>
        public string TITULO
        {
            get => _titulo;
            set
            {
                _titulo = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region ISBUSY
        private string loadingMessage;
        public string LoadingMessage
        {
            get => loadingMessage;
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged();
            }
        }
        private bool isbusy;
        /// <summary>
        /// Guards the loads and the navigation home. Each command sets it while working and clears
        /// it when done.
        /// </summary>
        public bool IsBusy
        {
            get => isbusy;
            set
            {
                isbusy = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name when no argument is given.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
