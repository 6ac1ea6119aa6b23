/*
 * Drives the screen that edits the single stored set of message texts. The constructor sets up a
 * placeholder record and wires three commands. The load command replaces that record with the
 * stored one, or with a newly created default when none exists, and then re-announces every text
 * property. The update command validates the record, strips accents from every text, saves it,
 * publishes it to App.MSG and closes the page. Both commands are guarded by IsBusy, and their
 * finally blocks always reset the busy state and clear the loading text.
 */
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Mensagens;
using quabeTro.Utils;
using quabeTro.Validator.Mensagens;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Mensagens
{
    public class DetalheMensagemViewModel : BaseMensagemViewModel
    {
        public ICommand UpdateMensagemCommand { get; private set; }
        public ICommand LoadMensagemCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        //CONSTRUTOR
        public DetalheMensagemViewModel(INavigation navigation, int INX)
        {
            _navigation = navigation;
            _mensagemValidator = new MensagemValidador();
            _mensagem = new TAB_MSG();
            _mensagem.INX = INX;            
            _mensagemRepository = new MensagemRepository();

            // Command does not await the lambda. For that reason each async method catches its own
            // exceptions instead of letting them escape.
            UpdateMensagemCommand = new Command(async () => await UpdateMensagem());

            BACKTOHOME = new Command(() => VoltarInicio());

            LoadMensagemCommand = new Command(async () => await ExecuteLoadMensagemCommandAsync());
        }

        void VoltarInicio()
        {
            // Taps on the back command are ignored while a load or save is in progress.
            if (!IsBusy) BackToHome.VoltarNome(_navigation);
        }

        async Task ExecuteLoadMensagemCommandAsync()
        {
            try
            {
                if (IsBusy) return;

                IsBusy = true;
                LoadingMessage = "Carregando...";
                // Waits App.DelayIsBusy after the flag is raised, before the repository is
                // queried.
                await Task.Delay(App.DelayIsBusy);
                var msg = await _mensagemRepository.GetAllMensagem();
                // A null IDENTIFICADOR means no stored record exists, so a default one is created
                // and used instead. If GetAllMensagem returns null, reading msg.IDENTIFICADOR
                // throws and control goes to the catch alert.
                if (msg.IDENTIFICADOR == null)
                {
                    var cria = await _mensagemRepository.CriaPadraoMSG();
                    this._mensagem = cria;
                }
                else
                {
                    this._mensagem = msg;
                }
                // Replacing _mensagem raises nothing on its own, so each bound property is
                // announced here by name. A text property added to the base class also needs a
                // line in this list, or its control keeps showing the placeholder value.
                NotifyPropertyChanged("MENSAGEM_1");
                NotifyPropertyChanged("MENSAGEM_2");
                NotifyPropertyChanged("MENSAGEM_3");
                NotifyPropertyChanged("MENSAGEM_4");
                NotifyPropertyChanged("MENSAGEM_5");
                NotifyPropertyChanged("MENSAGEM_6");
                NotifyPropertyChanged("MENSAGEM_7");
                NotifyPropertyChanged("MENSAGEM_8");
                NotifyPropertyChanged("MENSAGEM_AVISO_1");
                NotifyPropertyChanged("MENSAGEM_AVISO_2");
                NotifyPropertyChanged("MENSAGEM_AVISO_3");
                NotifyPropertyChanged("MENSAGEM_AVISO_4");
                NotifyPropertyChanged("MENSAGEM_AVISO_5");
                NotifyPropertyChanged("MENSAGEM_AVISO_6");
                NotifyPropertyChanged("MENSAGEM_AVISO_7");
                NotifyPropertyChanged("MENSAGEM_AVISO_8");
                NotifyPropertyChanged("MENSAGEM_AVISO_9");
                NotifyPropertyChanged("MENSAGEM_AVISO_10");
                NotifyPropertyChanged("MENSAGEM_CABECALHO");
                NotifyPropertyChanged("MENSAGEM_RODAPE");
                NotifyPropertyChanged("MSG_RPS1");
                NotifyPropertyChanged("MSG_RPS2");
                NotifyPropertyChanged("MSG_RPS3");
                NotifyPropertyChanged("MSG_RPS4");
                NotifyPropertyChanged("MSG_RPS5");
            }
            catch
            {
                // Any failure while loading, including a failure in the repository, ends here with
                // a fixed alert text.
                await App.Current.MainPage.DisplayAlert("Erro !", "LoadMsg", "OK");
            }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }
        async Task UpdateMensagem()
        {
            try
            {
                if (IsBusy) return;
                // Validation checks the texts as the user typed them, before accents are removed
                // and before the busy flag is set. An invalid record therefore never shows the
                // loading state.
                var validationResult = _mensagemValidator.Validate(_mensagem);

                if (validationResult.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);
                    // Each field is rewritten directly on _mensagem, which bypasses the base
                    // setters, so no change notification is raised for the cleaned values.
                    _mensagem.MENSAGEM_1 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_1);
                    _mensagem.MENSAGEM_2 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_2);
                    _mensagem.MENSAGEM_3 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_3);
                    _mensagem.MENSAGEM_4 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_4);
                    _mensagem.MENSAGEM_5 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_5);
                    _mensagem.MENSAGEM_6 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_6);
                    _mensagem.MENSAGEM_7 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_7);
                    _mensagem.MENSAGEM_8 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_8);
                    _mensagem.MENSAGEM_AVISO_1 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_AVISO_1);
                    _mensagem.MENSAGEM_AVISO_2 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_AVISO_2);
                    _mensagem.MENSAGEM_AVISO_3 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_AVISO_3);
                    _mensagem.MENSAGEM_AVISO_4 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_AVISO_4);
                    _mensagem.MENSAGEM_AVISO_5 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_AVISO_5);
                    _mensagem.MENSAGEM_AVISO_6 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_AVISO_6);
                    _mensagem.MENSAGEM_AVISO_7 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_AVISO_7);
                    _mensagem.MENSAGEM_AVISO_8 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_AVISO_8);
                    _mensagem.MENSAGEM_AVISO_9 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_AVISO_9);
                    _mensagem.MENSAGEM_AVISO_10 = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_AVISO_10);
                    _mensagem.MENSAGEM_CABECALHO = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_CABECALHO);
                    _mensagem.MENSAGEM_RODAPE = formatar_string.RemoverAcentuacao(_mensagem.MENSAGEM_RODAPE);
                    _mensagem.MSG_RPS1 = formatar_string.RemoverAcentuacao(_mensagem.MSG_RPS1);
                    _mensagem.MSG_RPS2 = formatar_string.RemoverAcentuacao(_mensagem.MSG_RPS2);
                    _mensagem.MSG_RPS3 = formatar_string.RemoverAcentuacao(_mensagem.MSG_RPS3);
                    _mensagem.MSG_RPS4 = formatar_string.RemoverAcentuacao(_mensagem.MSG_RPS4);
                    _mensagem.MSG_RPS5 = formatar_string.RemoverAcentuacao(_mensagem.MSG_RPS5);
                    // The save runs only after every field has been cleaned, so the repository
                    // receives the accent-free texts.
                    await _mensagemRepository.UpdateMensagem(_mensagem);
                    // Publishes the saved record so other screens can read the current messages
                    // through App.MSG.
                    App.MSG = _mensagem;
                    this.NotifyPropertyChanged("MensagemList");
                    // The page closes only after a successful save. A validation failure or an
                    // exception leaves the user on the page.
                    await _navigation.PopAsync();
                }
                else
                   await App.Current.MainPage.DisplayAlert("Adiciona Mensagens", validationResult.Errors[0].ErrorMessage, "Ok");
            }
            catch
            {
                await App.Current.MainPage.DisplayAlert("Erro !", "UpdateMsg", "OK");
            }
            finally
            {
                // Runs on every path, including the early return.
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }
    }
}
