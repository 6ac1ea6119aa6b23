/*
 * Runs the entry checks when the main screen appears. It stops with an alert if no Bluetooth
 * printer name is saved, no parameters are programmed or no operator exists. It then reloads the
 * device's authorization record and compares its validity date with the local time from the same
 * repository: a past date flags the record as blocked for payment, and five days or fewer sets
 * AVISAR_VENCENDO. An incomplete registration, an inactive record or a payment block shows a red
 * toast and stops, and blocked or expiring non-reseller devices may be sent to a payment page.
 * When nothing stops it and the printer settings are complete, it pushes ConsultaPatioView.
 */
using Acr.UserDialogs;
using System;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using Xamarin.Forms;
using quabeTro.Services.Operadores;
using System.Threading.Tasks;
using quabeTro.Views.ConsultaPatio;
using quabeTro.Models;
using Plugin.Connectivity;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Windows;
using quabeTro.Services.Autorizado;

namespace quabeTro.ViewModels.Main
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        public async Task OnAppearingAsync()
        {
            // IsBusy is raised before the delay so the busy indicator can show, and each early
            // return in the setup checks clears it again.
            IsBusy = true;
            await Task.Delay(App.DelayIsBusy);

            if (Preferences.Get("NOME_IMPRESSORA_BLUETOOTH", "") == "")
            {
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não existe Impressora programada. Acesse o menu 'PROGRAMAÇÃO' e 'Configura Impressora'", "Entendi");
                IsBusy = false;
                return;
            }

            // An INX of 1 marks parameters that were never saved. The stored printer name is also
            // cleared, so the next appearance stops at the printer check first.
            if (App.PARAMETROS.INX == 1) // 1==Novo Registro
            {
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não existe PARÂMETROS programados. Acesse o menu 'PROGRAMAÇÃO' e 'Altera Parâmetros'", "Entendi");
                IsBusy = false;
                Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "");
                return;
            }

            // 17-03-2020 - Exigir ao menos UM OPERADOR
            IOperadorRepository oOperadorRepository = new OperadorRepository();
            List<TAB_OPERADORES> RetOperadores = await oOperadorRepository.GetAllOperador();
            if (RetOperadores.Count == 0)
            {
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não tem OPERADOR cadastrado. IMPORTANTE fazer TODOS OS CADASTRAMENTOS, acesse o menu 'PROGRAMAÇÃO'.", "Entendi");
                IsBusy = false;
                return;
            }

            IAutorizadoRepository oAutorizadoRepository = new AutorizadoRepository();
            // Replaces App.AUTORIZADO with the record fetched by the current device serial, and
            // every later check reads this refreshed copy.
            App.AUTORIZADO = await oAutorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false);
            DateTime dt = await oAutorizadoRepository.PegaHoraLocal();
            IsBusy = false;

            TimeSpan t = App.AUTORIZADO.DATA_VALIDADE - dt;
            // The cast truncates toward zero. With 3.7 days left it gives 3 and a warning. With
            // -0.5 it gives 0, which is still only a warning. With -1.2 it gives -1 and blocks.
            int dias = (int)t.TotalDays;

            AVISAR_VENCENDO = false;
            if (dias < 0)
            {
                App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
            }
            else if (dias <= 5)
            {
                AVISAR_VENCENDO = true;
            }
            // This runs before the ATIVO check, so a missing customer registration hides every
            // later message.
            if (!Check_Cadastro_cliente())
            {
                var toast = new ToastConfig(MSG_FAZER_CADASTRO);
                toast.SetDuration(3000);
                toast.Position = ToastPosition.Bottom;
                toast.SetBackgroundColor(System.Drawing.Color.Red);
                UserDialogs.Instance.Toast(toast);
                return;
            }
            if (!App.AUTORIZADO.ATIVO)
            {
                var toast = new ToastConfig(MSG_ERRO);
                toast.SetDuration(3000);
                toast.Position = ToastPosition.Bottom;
                toast.SetBackgroundColor(System.Drawing.Color.Red);
                UserDialogs.Instance.Toast(toast);
                return;
            }
            else if (App.AUTORIZADO.BLOQUEADO_PAGAMENTO && !App.AUTORIZADO.SOU_REVENDA)
            {
                var toast = new ToastConfig(FALTA_PAGTO);
                toast.SetDuration(3000);
                toast.Position = ToastPosition.Bottom;
                toast.SetBackgroundColor(System.Drawing.Color.Red);
                UserDialogs.Instance.Toast(toast);

                // Only records whose DESBLOQUEADO_PELO_CNPJ equals this fixed value are sent to a
                // payment page. A GRATUITO of 0 picks the standard view, and any other value picks
                // the transparent one.
                if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "12345678000100")
                {
                    if (App.AUTORIZADO.GRATUITO == 0)
                        await _navigation.PushModalAsync(new Views.PagamentoOnLineView.PagamentoOnLineView());
                    else
                        await _navigation.PushModalAsync(new Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                }
                return;
            }
            else if (AVISAR_VENCENDO && !App.AUTORIZADO.SOU_REVENDA)
            {
                // Unlike the blocked branch, this warning does not return, so the printer check
                // and navigation still follow it.
                var toast = new ToastConfig(VENCENDO_MENSALIDADE);
                toast.SetDuration(3000);
                toast.Position = ToastPosition.Bottom;
                toast.SetBackgroundColor(System.Drawing.Color.Blue);
                UserDialogs.Instance.Toast(toast);
                if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "12345678000100")
                {
                    if (App.AUTORIZADO.GRATUITO == 0)
                        await _navigation.PushModalAsync(new Views.PagamentoOnLineView.PagamentoOnLineView());
                    else
                        await _navigation.PushModalAsync(new Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                }
            }


            // A null printer name, empty footer lines, or Wi-Fi use without an IP all mean
            // printing is not set up, so a toast is shown instead of navigating.
            if (NOME_IMPRESSORA_BLUETOOTH == null || String.IsNullOrEmpty(LINHAS_RODAPE) 
                || (USA_WIFI && String.IsNullOrEmpty(IP_WIFI)))
            {
                var toast = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora");
                toast.SetDuration(3000);
                toast.Position = ToastPosition.Bottom;
                toast.SetBackgroundColor(System.Drawing.Color.Red);
                UserDialogs.Instance.Toast(toast);
            }
            else
                await _navigation.PushAsync(new ConsultaPatioView());
        }

    }
}
