/*
 * Runs a chain of start-up checks before opening the sale-detail screen: saved printer name,
 * parameters, registered operators, the device's authorization record and its expiry date,
 * customer registration, and printer settings. Each failed check shows an alert or toast and
 * returns, so navigation happens only when every check passes. The method reads and writes the
 * shared App.PARAMETROS and App.AUTORIZADO and sets the view model's IsBusy and AVISAR_VENCENDO.
 */
using GalaSoft.MvvmLight.Command;
using quabeTro.Models;
using quabeTro.Services.Autorizado;
using quabeTro.Services.Operadores;
using quabeTro.Views.PagamentoOnLineView;
using quabeTro.Views.PagamentoOnLineTransparente;
using quabeTro.Views.Saida;
using System;
using System.ComponentModel;
using Color = System.Drawing.Color;

using System.Threading.Tasks;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Main
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
      

        public async Task InicializaTudo()
        {
            IsBusy = true;

            // Waits App.DelayIsBusy so the busy state is in effect before the checks start.
            await Task.Delay(App.DelayIsBusy);
            #region  verificar se está mencionado Impressora
            if (Xamarin.Essentials.Preferences.Get("NOME_IMPRESSORA_BLUETOOTH", "") == "")
            {
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não existe Impressora programada. Acesse o menu 'PROGRAMAÇÃO' e 'Configura Impressora'", "Entendi");
                IsBusy = false;
                return;
            }
            #endregion


            #region Verificar informações do PARÂMETROS foram declaradas
            // An INX of 1 is treated as "parameters not yet programmed".
            if (App.PARAMETROS.INX == 1)
            {
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não existe PARÂMETROS programados. Acesse o menu 'PROGRAMAÇÃO' e 'Altera Parâmetros'", "Entendi");
                IsBusy = false;
                Xamarin.Essentials.Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "");
                return;
            }
            #endregion

            #region verifica se existe algum operador cadastrado
            IOperadorRepository _operadorRepository = new OperadorRepository();
            if ((await _operadorRepository.GetAllOperador().ConfigureAwait(true)).Count == 0)
            {
                await Application.Current.MainPage.DisplayAlert("* IMPORTANTE *", "Ainda não tem OPERADOR cadastrado. IMPORTANTE fazer TODOS OS CADASTRAMENTOS, acesse o menu 'PROGRAMAÇÃO'.", "Entendi");
                IsBusy = false;
                return;
            }
            #endregion

            #region verificar informações de AUTORIZADO
            IAutorizadoRepository _AutorizadoRepository = new AutorizadoRepository();
            // Replaces App.AUTORIZADO with the stored record for the same device serial. All later
            // checks use this refreshed record.
            App.AUTORIZADO = await _AutorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
            DateTime DataLocalConvertida = await _AutorizadoRepository.PegaHoraLocal();
            IsBusy = false;
            TimeSpan DiasRestantes = App.AUTORIZADO.DATA_VALIDADE - DataLocalConvertida;
            // The cast truncates toward zero. For example, 5.9 days gives 5, which triggers the
            // warning, and -0.5 days gives 0, which does not block.
            int DiasRestantesINT = (int)DiasRestantes.TotalDays;
            AVISAR_VENCENDO = false;
            if (DiasRestantesINT < 0)
            {
                App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
            }
            else
            {
                if (DiasRestantesINT <= 5)
                {
                    AVISAR_VENCENDO = true;
                }
            }
            // The branches below are checked in order, and only the first true one applies:
            // missing customer registration, inactive record, payment block, then near expiry.
            if (!Check_Cadastro_cliente())
            {
                var ToastX = new Acr.UserDialogs.ToastConfig(MSG_FAZER_CADASTRO);
                ToastX.SetDuration(3000);
                ToastX.Position = Acr.UserDialogs.ToastPosition.Bottom;
                ToastX.SetBackgroundColor(Color.Red);
                Acr.UserDialogs.UserDialogs.Instance.Toast(ToastX);
                return;
            }
            else if (!App.AUTORIZADO.ATIVO)
            {
                var ToastX = new Acr.UserDialogs.ToastConfig(MSG_ERRO);
                ToastX.SetDuration(3000);
                ToastX.Position = Acr.UserDialogs.ToastPosition.Bottom;
                ToastX.SetBackgroundColor(Color.Red);
                Acr.UserDialogs.UserDialogs.Instance.Toast(ToastX);
                return;
            }
            else if (App.AUTORIZADO.BLOQUEADO_PAGAMENTO && App.AUTORIZADO.SOU_REVENDA != true)
            {
                var ToastX = new Acr.UserDialogs.ToastConfig(FALTA_PAGTO);
                ToastX.SetDuration(3000);
                ToastX.Position = Acr.UserDialogs.ToastPosition.Bottom;
                ToastX.SetBackgroundColor(Color.Red);
                Acr.UserDialogs.UserDialogs.Instance.Toast(ToastX);

                // The payment screen opens only when the unblocking CNPJ equals this fixed value.
                // GRATUITO selects which payment view is pushed.
                if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "03630997000151")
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
                // Returns whether or not a payment screen was pushed, so a blocked record never
                // reaches the sale screen.
                return;
            }
            else if (AVISAR_VENCENDO && App.AUTORIZADO.SOU_REVENDA != true)
            {
                var ToastX = new Acr.UserDialogs.ToastConfig(VENCENDO_MENSALIDADE);
                ToastX.SetDuration(3000);
                ToastX.Position = Acr.UserDialogs.ToastPosition.Bottom;
                ToastX.SetBackgroundColor(Color.Blue);
                Acr.UserDialogs.UserDialogs.Instance.Toast(ToastX);
                if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "03630997000151")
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
            #endregion

            #region verifica se informações do IP estão em ordem
            // A null printer property, an empty footer, or Wi-Fi enabled without an IP stops the
            // flow. The IP is required only when USA_WIFI is true.
            if (NOME_IMPRESSORA_BLUETOOTH == null ||
                String.IsNullOrEmpty(LINHAS_RODAPE) ||
                (USA_WIFI && String.IsNullOrEmpty(IP_WIFI)))
            {
                var ToastX = new Acr.UserDialogs.ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configurar Impressora");
                ToastX.SetDuration(3000);
                ToastX.Position = Acr.UserDialogs.ToastPosition.Bottom;
                ToastX.SetBackgroundColor(Color.Red);
                Acr.UserDialogs.UserDialogs.Instance.Toast(ToastX);
                return;
            }
            // Reached only after all checks pass. Pushes the sale-detail view onto the navigation
            // stack.
            await _navigation.PushAsync(new DetalheSaidaView(null)).ConfigureAwait(true);
            #endregion

        }

    }

   
}
