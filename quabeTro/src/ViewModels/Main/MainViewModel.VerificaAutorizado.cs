/*
 * Decides whether the user may open the RPS emission screen, running a chain of checks in a fixed
 * order before pushing EmiteRPSView. It first requires RPS or NFSe generation to be enabled, then
 * refreshes App.AUTORIZADO from the repository by device serial and compares its expiry date with
 * the repository's local time. Next it checks the password record, client registration, the active
 * flag, payment status and printer settings. Last, it may ask for a supervisor or master password.
 * App.AUTORIZADO, App.SENHAS and AVISAR_VENCENDO are shared state that this method reads and
 * writes.
 */
using Acr.UserDialogs;
using quabeTro.Models;
using quabeTro.PedeSenha;
using quabeTro.Services.Autorizado;
using quabeTro.Views.PagamentoOnLineTransparente;
using quabeTro.Views.PagamentoOnLineView;
using quabeTro.Views.RPS;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Color = System.Drawing.Color;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Main
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        #region[Métodos]
        public async Task VerificaAutorizado()
        {
            // When both flags are 0, only an alert is shown and the method ends before the busy
            // indicator or any repository call.
            if (App.PARAMETROS.GERA_RPS == 0 && App.PARAMETROS.GERA_NFSE == 0)
            {
                await Application.Current.MainPage.DisplayAlert("Aviso !", "Não está programado para emitir NFSe/RPS", "OK").ConfigureAwait(true);
                return;
            }

            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);
            IAutorizadoRepository _repositoryAutorizado = new AutorizadoRepository();

            // Replaces the shared App.AUTORIZADO with a freshly fetched record for the same device
            // serial, so every later check uses current data.
            App.AUTORIZADO = await _repositoryAutorizado.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);

            var dataHora = await _repositoryAutorizado.PegaHoraLocal();
            IsBusy = false;

            // The cast truncates toward zero, so 5.9 days gives 5 and a warning, and -0.5 days
            // gives 0, also a warning rather than a block; only a full day or more past expiry (-1
            // or less) blocks.
            TimeSpan diferenca = App.AUTORIZADO.DATA_VALIDADE - dataHora;
            var dias = (int)diferenca.TotalDays;
            // Reset on every call so a warning from an earlier run does not carry over.
            AVISAR_VENCENDO = false;

           
            // The block is written onto the shared App.AUTORIZADO, so it is visible to later
            // checks here and to any other code reading that record.
            if (dias < 0)
                App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
            else if (dias <= 5)
                AVISAR_VENCENDO = true;

            // With no password record, only this alert is shown and none of the checks below run.
            if (App.SENHAS == null)
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Cadastrar Senhas !!!", "OK").ConfigureAwait(true);
            }
            else
            {
                // Each failing check below shows a red three-second toast and stops without
                // opening the emission screen.
                if (!Check_Cadastro_cliente())
                {
                    ToastConfig TOASN = new ToastConfig(MSG_FAZER_CADASTRO);
                    TOASN.SetDuration(3000);
                    TOASN.Position = ToastPosition.Bottom;
                    TOASN.SetBackgroundColor(Color.Red);
                    UserDialogs.Instance.Toast(TOASN);
                    return;
                }

                if (!App.AUTORIZADO.ATIVO)
                {
                    ToastConfig TOAST = new ToastConfig(MSG_ERRO);
                    TOAST.SetDuration(3000);
                    TOAST.Position = ToastPosition.Bottom;
                    TOAST.SetBackgroundColor(Color.Red);
                    UserDialogs.Instance.Toast(TOAST);
                    return;
                }

                // Resellers (SOU_REVENDA) skip both the payment block and the expiry warning.
                if (App.AUTORIZADO.BLOQUEADO_PAGAMENTO && !App.AUTORIZADO.SOU_REVENDA)
                {
                    ToastConfig TOAST = new ToastConfig(FALTA_PAGTO);
                    TOAST.SetDuration(3000);
                    TOAST.Position = ToastPosition.Bottom;
                    TOAST.SetBackgroundColor(Color.Red);
                    UserDialogs.Instance.Toast(TOAST);

                    // The payment screen opens only when DESBLOQUEADO_PELO_CNPJ matches this fixed
                    // value; GRATUITO 0 selects PagamentoOnLineView, and any other value selects
                    // the transparent variant.
                    if(App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "11222333000181")
                    {
                        if(App.AUTORIZADO.GRATUITO == 0)
                        await _navigation.PushModalAsync(new PagamentoOnLineView());
                        else
                        await _navigation.PushModalAsync(new PagamentoOnLineViewTransparente());
                    }
                    
                    // A blocked record always ends here, whether or not the payment screen was
                    // shown.
                    return;
                }
                else if (AVISAR_VENCENDO && !App.AUTORIZADO.SOU_REVENDA)
                {
                    ToastConfig TOAST = new ToastConfig(VENCENDO_MENSALIDADE);
                    TOAST.SetDuration(3000);
                    TOAST.Position = ToastPosition.Bottom;
                    TOAST.SetBackgroundColor(Color.Blue);
                    UserDialogs.Instance.Toast(TOAST);

                    if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "11222333000181")
                    {
                        if (App.AUTORIZADO.GRATUITO == 0)
                            await _navigation.PushModalAsync(new PagamentoOnLineView());
                        else
                            await _navigation.PushModalAsync(new PagamentoOnLineViewTransparente());
                    }
                }

                // Printer setup is incomplete if there is no Bluetooth printer name, the footer
                // lines are empty, or Wi-Fi is enabled without an IP.
                if (NOME_IMPRESSORA_BLUETOOTH == null || String.IsNullOrEmpty(LINHAS_RODAPE) || (USA_WIFI && String.IsNullOrEmpty(IP_WIFI)))
                {
                    ToastConfig TOAST = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora");
                    TOAST.SetDuration(3000);
                    TOAST.Position = ToastPosition.Bottom;
                    TOAST.SetBackgroundColor(Color.Red);
                    UserDialogs.Instance.Toast(TOAST);

                    return;
                }

                // SENHA_RPS 0 means no password is needed and the screen opens directly.
                if (App.SENHAS.SENHA_RPS == 0)
                {
                    await _navigation.PushAsync(new EmiteRPSView()).ConfigureAwait(true);
                }
                else
                {
                    string mensagemSenha = string.Empty;

                    // Only levels 1 and 2 set a prompt text; any other level still shows the
                    // dialog with an empty message and then exits through the default case.
                    switch (App.SENHAS.SENHA_RPS)
                    {
                        case 1:
                            mensagemSenha = "Digite a Senha de Supervisor";
                            break;
                        case 2:
                            mensagemSenha = "Digite a Senha Mestre";
                            break;
                    }

                    var input = await new InputAlertDialogService().OpenCancellableTextInputAlertDialog(mensagemSenha, "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário uma SENHA !").ConfigureAwait(true);                    

                    // A null input means the dialog was cancelled, and the method ends silently.
                    if (input != null)
                    {
                        var senhaValida = false;

                        switch (App.SENHAS.SENHA_RPS)
                        {
                            case 1:
                                // Level 1 accepts any of the six supervisor passwords or the
                                // master password.
                                if (input == App.SENHAS.SENHA_SUPERVISOR_1 || input == App.SENHAS.SENHA_SUPERVISOR_2 || input == App.SENHAS.SENHA_SUPERVISOR_3 || input == App.SENHAS.SENHA_SUPERVISOR_4 || input == App.SENHAS.SENHA_SUPERVISOR_5 || input == App.SENHAS.SENHA_SUPERVISOR_6 || input == App.SENHAS.SENHA_MESTRE)
                                {
                                    senhaValida = true;
                                }
                                break;

                            case 2:
                                // Level 2 accepts only the master password.
                                if (input == App.SENHAS.SENHA_MESTRE)
                                {
                                    senhaValida = true;
                                }
                                break;

                            default:
                                return;
                        }

                        if (senhaValida)
                        {
                            await _navigation.PushAsync(new EmiteRPSView()).ConfigureAwait(true);
                        }
                        else
                        {
                            // A wrong password shows this alert and ends the method without asking
                            // again.
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
