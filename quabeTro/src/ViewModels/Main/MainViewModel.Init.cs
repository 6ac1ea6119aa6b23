/*
 * Runs the main screen's startup checks in a fixed order and, if every one passes, opens
 * Page_Recebimentos. It first looks for programmed parameters and at least one operator, then
 * reloads the authorization record and compares its expiry date with the local time to either
 * block the device or flag an upcoming expiry. Registration, active status and payment state are
 * tested in sequence; the first failure shows a red toast and stops there. Only the final branch
 * checks the printer settings and, if needed, asks for a supervisor or master password before
 * navigating.
 */
using Acr.UserDialogs;
using quabeTro.PedeSenha;
using quabeTro.Services.Autorizado;
using quabeTro.Services.Operadores;
using quabeTro.Views;
using quabeTro.Views.PagamentoOnLineTransparente;
using quabeTro.Views.PagamentoOnLineView;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Main
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        public async Task InitAsync()
        {


            // IsBusy is cleared on each alert path and after the authorization fetch, so the early
            // returns below leave it false.
            IsBusy = true;

            await Task.Delay(App.DelayIsBusy);

            // When INX is 1, the user is only told to program parameters; no further checks run.
            if (App.PARAMETROS.INX == 1)
            {
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não existe PARÂMETROS programados. Acesse o menu 'PROGRAMAÇÃO' e 'Altera Parâmetros'", "Entendi").ConfigureAwait(true); IsBusy = false;
            }
            else if ((await new OperadorRepository().GetAllOperador().ConfigureAwait(true)).Count == 0)
            {
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não tem OPERADOR cadastrado. IMPORTANTE fazer TODOS OS CADASTRAMENTOS, acesse o menu 'PROGRAMAÇÃO'.", "Entendi").ConfigureAwait(true); IsBusy = false;
            }
            else
            {
                IAutorizadoRepository autorizado = new AutorizadoRepository();
                // Replaces the global authorization object with one fetched by its own
                // SERIAL_APARELHO, so App.AUTORIZADO must already be set before InitAsync runs.
                App.AUTORIZADO = await autorizado.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);

                DateTime data = await autorizado.PegaHoraLocal();
                IsBusy = false;


                // Truncating TotalDays toward zero means 5.9 days gives 5 (warn), 6.2 gives 6 (no
                // warn), -0.4 gives 0 (warn, not blocked) and -1.2 gives -1 (blocked).
                TimeSpan diferenca = App.AUTORIZADO.DATA_VALIDADE - data;
                var x = (int)diferenca.TotalDays;
                // Reset on every call so a warning from an earlier run does not carry over.
                AVISAR_VENCENDO = false;
                if (x < 0)
                {
                    // The flag is only ever set here, never cleared; when x is 0 or more, the
                    // value loaded from the repository stands.
                    App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
                }
                else if (x <= 5)
                {
                    AVISAR_VENCENDO = true;
                }


                // The password prompt further down reads App.SENHAS, so a missing record stops the
                // flow here.
                if (App.SENHAS == null)
                {
                   await Application.Current.MainPage.DisplayAlert("Erro !", "Cadastrar Senhas !!!", "OK").ConfigureAwait(true);
                    return;
                }


                // The branches are tested in order: client registration, then ATIVO, then payment.
                // Only the last else goes on to the printer and receipts steps.
                if (!Check_Cadastro_cliente())
                {
                    ToastConfig TOASTCONFIG = new ToastConfig(MSG_FAZER_CADASTRO)
                    {
                        Duration = TimeSpan.FromMilliseconds(3000),
                        Position = ToastPosition.Top,
                        BackgroundColor = System.Drawing.Color.Red,
                    };

                    UserDialogs.Instance.Toast(TOASTCONFIG);


                }
                else if (!App.AUTORIZADO.ATIVO)
                {
                    ToastConfig TOASTCONFIG = new ToastConfig(MSG_ERRO)
                    {
                        Duration = TimeSpan.FromMilliseconds(3000),
                        Position = ToastPosition.Top,
                        BackgroundColor = System.Drawing.Color.Red,
                    };

                    UserDialogs.Instance.Toast(TOASTCONFIG);
                }
                else if (App.AUTORIZADO.BLOQUEADO_PAGAMENTO && App.AUTORIZADO.SOU_REVENDA == false)
                {

                    ToastConfig TOASTCONFIG = new ToastConfig(FALTA_PAGTO)
                    {
                        Duration = TimeSpan.FromMilliseconds(3000),
                        Position = ToastPosition.Top,
                        BackgroundColor = System.Drawing.Color.Red,
                    };

                    UserDialogs.Instance.Toast(TOASTCONFIG);



                    // A payment page opens only when DESBLOQUEADO_PELO_CNPJ equals this fixed
                    // value; GRATUITO 0 chooses PagamentoOnLineView, and any other value chooses
                    // the transparent variant.
                    if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "12345678000199")
                    {

                        if (App.AUTORIZADO.GRATUITO == 0)
                        {
                            await _navigation.PushModalAsync(new PagamentoOnLineView());
                        }
                        else
                        {
                            await _navigation.PushModalAsync(new PagamentoOnLineViewTransparente());
                        }
                    }

                }
                else
                {
                // The expiry warning does not stop the flow: after the toast and an optional modal
                // payment page, the printer check and the receipts navigation below still run.
                if (AVISAR_VENCENDO && App.AUTORIZADO.SOU_REVENDA ==false)
                {
                    ToastConfig TOASTCONFIG = new ToastConfig(VENCENDO_MENSALIDADE)
                    {
                        Duration = TimeSpan.FromMilliseconds(3000),
                        Position = ToastPosition.Top,
                        BackgroundColor = System.Drawing.Color.Blue,

                    };

                    UserDialogs.Instance.Toast(TOASTCONFIG);


                    if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "12345678000199")
                    {

                        if (App.AUTORIZADO.GRATUITO == 0)
                        {
                            await _navigation.PushModalAsync(new PagamentoOnLineView());
                        }
                        else
                        {
                            await _navigation.PushModalAsync(new PagamentoOnLineViewTransparente());
                        }
                    }
                }

                // Receipts are blocked when the Bluetooth printer name is null, the footer lines
                // are empty, or Wi-Fi is in use without an IP address.
                if ((NOME_IMPRESSORA_BLUETOOTH == null) || (string.IsNullOrEmpty(LINHAS_RODAPE)) || (USA_WIFI && string.IsNullOrEmpty(IP_WIFI)))
                {



                    ToastConfig TOASTCONFIG = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora")
                    {
                        Duration = TimeSpan.FromMilliseconds(3000),
                        Position = ToastPosition.Top,
                        BackgroundColor = System.Drawing.Color.Red,
                    };

                    UserDialogs.Instance.Toast(TOASTCONFIG);




                }
                else

                {


                    // A SENHA_TECLA_RECEBE of 0 means no password is required, and the else branch
                    // navigates straight to Page_Recebimentos.
                    if (App.SENHAS.SENHA_TECLA_RECEBE != 0)
                    {

                        String mens = String.Empty;
                        switch (App.SENHAS.SENHA_TECLA_RECEBE)
                        {
                            case 1:
                                mens = "Digite a Senha de Supervisor";
                                break;
                            case 2:
                                mens = "Digite a Senha Mestre";
                                break;
                            default:
                                break;
                        }

                        // A null result means the dialog was cancelled; in that case nothing else
                        // happens.
                        string confirm = await new InputAlertDialogService().OpenCancellableTextInputAlertDialog(mens, "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário uma SENHA !").ConfigureAwait(true);

                        if (confirm != null)
                        {
                            Boolean senha_confere = false;
                            switch (App.SENHAS.SENHA_TECLA_RECEBE)
                            {
                                // Level 1 accepts any of the six supervisor passwords or the
                                // master password.
                                case 1: // SUPERVISOR OU MESTRE
                                    if ((confirm == App.SENHAS.SENHA_SUPERVISOR_1) ||
                                        (confirm == App.SENHAS.SENHA_SUPERVISOR_2) ||
                                        (confirm == App.SENHAS.SENHA_SUPERVISOR_3) ||
                                        (confirm == App.SENHAS.SENHA_SUPERVISOR_4) ||
                                        (confirm == App.SENHAS.SENHA_SUPERVISOR_5) ||
                                        (confirm == App.SENHAS.SENHA_SUPERVISOR_6) ||
                                        (confirm == App.SENHAS.SENHA_MESTRE))
                                    {
                                        senha_confere = true;
                                    }

                                    break;
                                // Level 2 accepts only the master password.
                                case 2: // MESTRE
                                    if (confirm == App.SENHAS.SENHA_MESTRE)
                                    {
                                        senha_confere = true;
                                    }

                                    break;
                                default:
                                    // Any other non-zero level leaves the method without
                                    // navigating or showing an error.
                                    return;

                            }
                            if (senha_confere)
                            {
                                // PushAsync puts the page on the normal stack, while the payment
                                // pages above are shown modally.
                                await _navigation.PushAsync(new Page_Recebimentos()).ConfigureAwait(true);
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                            }
                        }
                    }
                    else
                    {
                        await _navigation.PushAsync(new Page_Recebimentos()).ConfigureAwait(true);
                    }
                }
                }
            }
        }
    }
}
