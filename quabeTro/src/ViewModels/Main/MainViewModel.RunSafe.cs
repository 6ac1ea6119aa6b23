/*
 * Decides whether the payments screen (PagamentosView) may open. It rereads the device's
 * authorization record and works out how many days the license has left. It then checks, in a
 * fixed order, the password table, the customer registration, the active status, payment and the
 * printer setup, and finally asks for a password when SENHA_TECLA_PAG requires one. Every failed
 * check shows a toast or an alert and stops; the near-expiry check only warns and lets the flow go
 * on. App.AUTORIZADO is replaced here and may have BLOQUEADO_PAGAMENTO set, so anything that reads
 * that shared object afterwards sees the result.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using quabeTro.Models;
using quabeTro.PedeSenha;
using quabeTro.Services.Autorizado;
using Rg.Plugins.Popup.Extensions;
using System;
using System.ComponentModel;
using Color = System.Drawing.Color;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Main
{
    public partial class MainViewModel : INotifyPropertyChanged
    {

        public async Task RunSafe()
        {
            // IsBusy is raised before the delay and both fetches, and is lowered as soon as the
            // local time has been read.
            IsBusy = true;

            await Task.Delay(App.DelayIsBusy);

            IAutorizadoRepository autorizadoDb = new AutorizadoRepository();
            // Replaces the shared App.AUTORIZADO with the record read for the same device serial;
            // every check below reads this refreshed object.
            App.AUTORIZADO = await autorizadoDb.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false);

            var s_data = await autorizadoDb.PegaHoraLocal();
            IsBusy = false;

            // Days left are the expiry minus PegaHoraLocal's time, and the int cast truncates
            // toward zero. Example: 4.9 days gives 4, which only warns; -0.5 gives 0, which still
            // warns; -1.2 gives -1, which blocks.
            var s_quant_dias = App.AUTORIZADO.DATA_VALIDADE - s_data;
            int s_dias = (int)s_quant_dias.TotalDays;

            // Reset on every run, so a warning from an earlier call does not carry over.
            AVISAR_VENCENDO = false;
            if (s_dias < 0)
            {
                // Only sets the flag on the in-memory record; the blocking check further down acts
                // on it.
                App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
            }
            else if (s_dias <= 5)
            {
                AVISAR_VENCENDO = true;
            }

            // The password step at the end reads App.SENHAS, so without it the flow stops before
            // any other check.
            if (App.SENHAS == null)
            {
                IsBusy = false;
                await Application.Current.MainPage.DisplayAlert("Erro !", "Cadastrar Senhas !!!", "OK");
                return;
            }
            if (!Check_Cadastro_cliente())
            {
                var toast3 = new ToastConfig(MSG_FAZER_CADASTRO);
                toast3.SetDuration(3000);
                toast3.Position = ToastPosition.Top;
                toast3.SetBackgroundColor(Color.Red);
                UserDialogs.Instance.Toast(toast3);
                return;
            }
            if (!App.AUTORIZADO.ATIVO)
            {
                var toast3 = new ToastConfig(MSG_ERRO);
                toast3.SetDuration(3000);
                toast3.Position = ToastPosition.Top;
                toast3.SetBackgroundColor(Color.Red);
                UserDialogs.Instance.Toast(toast3);
                return;
            }
            // Resellers (SOU_REVENDA) skip both the payment block and the near-expiry warning.
            if (App.AUTORIZADO.BLOQUEADO_PAGAMENTO && !App.AUTORIZADO.SOU_REVENDA)
            {
                var toast3 = new ToastConfig(FALTA_PAGTO);
                toast3.SetDuration(3000);
                toast3.Position = ToastPosition.Top;
                toast3.SetBackgroundColor(Color.Red);
                UserDialogs.Instance.Toast(toast3);

                // A payment page opens only when the unlock came from this fixed CNPJ value.
                // GRATUITO 0 picks PagamentoOnLineView and any other value picks the transparent
                // variant. The method returns either way.
                if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "03630997000151")
                {
                    if (App.AUTORIZADO.GRATUITO == 0)
                        await _navigation.PushModalAsync(new Views.PagamentoOnLineView.PagamentoOnLineView());
                    else
                        await _navigation.PushModalAsync(new Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                }
                return;
            }
            // Unlike the block above, this branch does not return: after the blue toast and any
            // payment page, the flow goes on to the printer and password checks.
            if (AVISAR_VENCENDO && !App.AUTORIZADO.SOU_REVENDA)
            {
                var toast3 = new ToastConfig(VENCENDO_MENSALIDADE);
                toast3.SetDuration(3000);
                toast3.Position = ToastPosition.Top;
                toast3.SetBackgroundColor(Color.Blue);
                UserDialogs.Instance.Toast(toast3);
                if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "03630997000151")
                {
                    if (App.AUTORIZADO.GRATUITO == 0)
                        await _navigation.PushModalAsync(new Views.PagamentoOnLineView.PagamentoOnLineView());
                    else
                        await _navigation.PushModalAsync(new Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                }
            }

            // Payments open only when there is a printer name and footer lines, plus an IP when
            // Wi-Fi printing is on.
            if (NOME_IMPRESSORA_BLUETOOTH == null || string.IsNullOrEmpty(LINHAS_RODAPE) || (USA_WIFI && string.IsNullOrEmpty(IP_WIFI)))
            {
                var toast3 = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora");
                toast3.SetDuration(3000);
                toast3.Position = ToastPosition.Top;
                toast3.SetBackgroundColor(Color.Red);
                UserDialogs.Instance.Toast(toast3);
                return;
            }

            // SENHA_TECLA_PAG 0 asks for no password. 1 accepts any of the six supervisor
            // passwords or the master password. 2 accepts only the master password.
            if (App.SENHAS.SENHA_TECLA_PAG != 0)
            {
                // Any other value leaves the prompt title empty, and the second switch below then
                // returns without opening anything.
                string key = string.Empty;

                switch (App.SENHAS.SENHA_TECLA_PAG)
                {
                    case 1:
                        key = "Digite a Senha de Supervisor";
                        break;

                    case 2:
                        key = "Digite a Senha Mestre";
                        break;
                }

                IInputAlertDialogService service = new InputAlertDialogService();

                var s = await service.OpenCancellableTextInputAlertDialog(
                           key,
                            "Digite a Senha" + @"..",
                            "OK", "Cancelar",
                            "Ops! É necessário uma SENHA !");
                // A null result ends the method with no message.
                if (s!=null)
                {
                    var senha_ok = false;
                    switch (App.SENHAS.SENHA_TECLA_PAG)
                    {
                        case 1:
                            if (s == App.SENHAS.SENHA_SUPERVISOR_1 ||
                                s == App.SENHAS.SENHA_SUPERVISOR_2 ||
                                s == App.SENHAS.SENHA_SUPERVISOR_3 ||
                                s == App.SENHAS.SENHA_SUPERVISOR_4 ||
                                s == App.SENHAS.SENHA_SUPERVISOR_5 ||
                                s == App.SENHAS.SENHA_SUPERVISOR_6 ||
                                s == App.SENHAS.SENHA_MESTRE)
                                senha_ok = true;
                            break;

                        case 2:
                            if (s == App.SENHAS.SENHA_MESTRE)
                                senha_ok = true;
                            break;

                        default:
                            return;
                    }
                    // Only a matching password pushes PagamentosView onto the navigation stack; a
                    // wrong one shows an alert and the user stays on the current screen.
                    if (senha_ok)
                        await _navigation.PushAsync(new Views.PagRecDiversos.PagamentosView()).ConfigureAwait(true);
                    else
                        await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK");
                }
            }
            else
            {
                await _navigation.PushAsync(new Views.PagRecDiversos.PagamentosView()).ConfigureAwait(true);
            }
        }
    }
}
