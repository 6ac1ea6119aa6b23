/*
 * Refreshes the device's authorization record, checks its expiry date against local time, and then
 * passes a chain of gates before opening the report page. The gates are: passwords configured,
 * client registration, active flag, payment block, nearing expiry, printer settings and an
 * optional report password. The freshly fetched record replaces App.AUTORIZADO and may be marked
 * payment-blocked here. AVISAR_VENCENDO carries the near-expiry result from the date check into
 * the later gates. Any failing gate shows a toast or alert, and most failing gates end the call.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using quabeTro.Services.Autorizado;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Main
{
    public partial class MainViewModel : INotifyPropertyChanged
    {

        private async Task Repo_Carrega_Autorizado()
        {

            // The App.DelayIsBusy wait runs with IsBusy already true, before either repository
            // call starts.
            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository repo_autorizado = new AutorizadoRepository();
            // App.AUTORIZADO must already be non-null, because its own serial is used to fetch its
            // replacement. ConfigureAwait(true) keeps the continuation on the UI context, which
            // the dialogs and navigation below rely on.
            App.AUTORIZADO = await repo_autorizado.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);

            DateTime hoje = await repo_autorizado.PegaHoraLocal();
            IsBusy = false;

            // Casting TotalDays to int truncates toward zero. For example, 5.9 days left gives 5
            // and a warning, while -0.5 days gives 0, which still only warns. Only -1.2 or lower
            // (giving -1) blocks.
            TimeSpan faltam = App.AUTORIZADO.DATA_VALIDADE - hoje;
            int dias_faltam = (int)faltam.TotalDays;
            // Reset on every call so a warning from an earlier run does not carry over.
            AVISAR_VENCENDO = false;
            if (dias_faltam < 0)
            {
                // The block is set only on the in-memory record; nothing in this method writes it
                // back through the repository.
                App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
            }
            else if (dias_faltam <= 5)
            {
                AVISAR_VENCENDO = true;
            }

            if (App.SENHAS == null)
            {

                await Application.Current.MainPage.DisplayAlert("Erro !", "Cadastrar Senhas !!!", "OK").ConfigureAwait(true);

            }
            else
            {

                // Registration is only checked once passwords exist, and a failed check ends the
                // flow after the toast.
                if (!Check_Cadastro_cliente() == true)
                {
                    var toastConfig = new ToastConfig(MSG_FAZER_CADASTRO);
                    toastConfig.SetDuration(3000);
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                    UserDialogs.Instance.Toast(toastConfig);
                }
                else
                {

                    // The first matching branch wins. Inactive and blocked records return early,
                    // while a near-expiry warning falls through to the printer check. Resellers
                    // (SOU_REVENDA true) skip both the payment branch and the warning branch.
                    if (App.AUTORIZADO.ATIVO == false)
                    {
                        var toastConfig = new ToastConfig(MSG_ERRO);
                        toastConfig.SetDuration(3000);
                        toastConfig.Position = ToastPosition.Bottom;
                        toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                        UserDialogs.Instance.Toast(toastConfig);
                        return;
                    }
                    else if (App.AUTORIZADO.BLOQUEADO_PAGAMENTO == true && App.AUTORIZADO.SOU_REVENDA == false)
                    {
                        var toastConfig = new ToastConfig(FALTA_PAGTO);
                        toastConfig.SetDuration(3000);
                        toastConfig.Position = ToastPosition.Bottom;
                        toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                        UserDialogs.Instance.Toast(toastConfig);

                        // A payment screen is offered only when DESBLOQUEADO_PELO_CNPJ equals this
                        // fixed value. GRATUITO equal to 0 selects the standard view, and any
                        // other value selects the transparent one.
                        if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "11222333000181")
                        {
                            if (App.AUTORIZADO.GRATUITO == 0)
                                await _navigation.PushModalAsync(new Views.PagamentoOnLineView.PagamentoOnLineView());
                            else
                                await _navigation.PushModalAsync(new Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                        }

                        return;
                    }
                    else if (AVISAR_VENCENDO == true && App.AUTORIZADO.SOU_REVENDA == false)
                    {
                        var toastConfig = new ToastConfig(VENCENDO_MENSALIDADE);
                        toastConfig.SetDuration(3000);
                        toastConfig.Position = ToastPosition.Bottom;
                        toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
                        UserDialogs.Instance.Toast(toastConfig);

                        if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "11222333000181")
                        {
                            if (App.AUTORIZADO.GRATUITO == 0)
                                await _navigation.PushModalAsync(new Views.PagamentoOnLineView.PagamentoOnLineView());
                            else
                                await _navigation.PushModalAsync(new Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                        }
                    }


                    // The printer counts as configured only if it has a name, footer lines are
                    // set, and, when Wi-Fi is used, an IP is filled in.
                    if (NOME_IMPRESSORA_BLUETOOTH == null || string.IsNullOrEmpty(LINHAS_RODAPE) || (USA_WIFI == true && string.IsNullOrEmpty(IP_WIFI)) == true)
                    {
                        var toastConfig = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora");
                        toastConfig.SetDuration(3000);
                        toastConfig.Position = ToastPosition.Bottom;
                        toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                        UserDialogs.Instance.Toast(toastConfig);
                    }
                    else
                    {

                        // SENHA_RELATORIOS of 0 means no prompt, and the report page opens
                        // directly.
                        if (App.SENHAS.SENHA_RELATORIOS != 0)
                        {

                            var titulo = String.Empty;

                            // Values other than 1 or 2 leave the title empty. The prompt still
                            // appears, but the default case below then returns without checking
                            // the password.
                            switch (App.SENHAS.SENHA_RELATORIOS)
                            {
                                case 1: titulo = "Digite a Senha de Supervisor"; break;
                                case 2: titulo = "Digite a Senha Mestre"; break;
                            }


                            string text = await ((quabeTro.PedeSenha.IInputAlertDialogService)new quabeTro.PedeSenha.InputAlertDialogService()).OpenCancellableTextInputAlertDialog(titulo,
                                    "Digite a Senha..",
                                    "OK",
                                    "Cancelar",
                                    "Ops! É necessário uma SENHA !").ConfigureAwait(true);

                            // A null result, such as from cancelling the prompt, ends the method
                            // without any alert.
                            if (text != null)
                            {

                                bool ver_senha = false;

                                switch (App.SENHAS.SENHA_RELATORIOS)
                                {
                                    case 1:
                                        // At supervisor level, any of the six supervisor passwords
                                        // or the master password is accepted.
                                        if (text == App.SENHAS.SENHA_SUPERVISOR_1 ||
                                            text == App.SENHAS.SENHA_SUPERVISOR_2 ||
                                            text == App.SENHAS.SENHA_SUPERVISOR_3 ||
                                            text == App.SENHAS.SENHA_SUPERVISOR_4 ||
                                            text == App.SENHAS.SENHA_SUPERVISOR_5 ||
                                            text == App.SENHAS.SENHA_SUPERVISOR_6 ||
                                            text == App.SENHAS.SENHA_MESTRE)
                                        {
                                            ver_senha = true;
                                        } break;

                                    // At master level, only the master password is accepted.
                                    case 2: if (text == App.SENHAS.SENHA_MESTRE)
                                        {
                                            ver_senha = true;
                                        } break;

                                    default:
                                        return;
                                }

                                if (ver_senha == true)
                                {
                                    await _navigation.PushAsync(new Page_Relatorio()).ConfigureAwait(true);
                                }
                                else
                                {
                                    // A wrong password shows an alert and leaves the user on the
                                    // current page, with no retry loop.
                                    await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                                }

                            }
                        }
                        else
                        {

                            await _navigation.PushAsync(new Page_Relatorio()).ConfigureAwait(true);

                        }
                    }
                }
            }
        } // Fim  Repo_Carrega_Autorizado

    } // fim class
}
