/*
 * Decides whether the damage-photo screen may open, and on another path shows a pending server
 * message and checks for open cash movements. The shared static records App.AUTORIZADO,
 * App.SENHAS, App.EXTRAS and App.PARAMETROS drive both methods, and IsBusy with LoadingMessage
 * drives the loading indicator. NavigateToAvariaView refreshes the authorization record, then runs
 * a fixed chain of checks and stops at the first that fails. ConferirMensagem shows and clears a
 * one-time message, then asks the server for today's cash records, either warning about an open
 * movement or storing today's day in the extras record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.PedeSenha;
using quabeTro.Services.Autorizado;
using quabeTro.Services.Extras;
using quabeTro.Views.Avaria;
using quabeTro.Views.PagamentoOnLineTransparente;
using quabeTro.Views.PagamentoOnLineView;
using Newtonsoft.Json;
using Xamarin.Forms;
using Color = System.Drawing.Color;

namespace quabeTro.ViewModels.Main
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        #region

        /// <summary>
        /// The authorization record is refreshed before any of its flags are read, so the checks
        /// further down use the server's current values rather than the cached ones.
        /// </summary>
        public async Task NavigateToAvariaView()
        {
            // A TIRA_FOTO value of zero turns the feature off before any server call is made.
            if (App.PARAMETROS.TIRA_FOTO == 0)
            {
                await Application.Current.MainPage.DisplayAlert("Aviso !", "Não está programado para tirar fotos", "OK").ConfigureAwait(true);
                return;
            }

            // The short delay after setting IsBusy gives the busy indicator a chance to draw
            // before the repository calls.
            IsBusy = true;
            await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);

            IAutorizadoRepository autorizadoRepository = new AutorizadoRepository();
            // App.AUTORIZADO is replaced by the record fetched with the current device serial.
            App.AUTORIZADO = await autorizadoRepository.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);

            var agora = await autorizadoRepository.PegaHoraLocal().ConfigureAwait(true);
            IsBusy = false;
            // The validity gap is measured from the repository's local time, not DateTime.Now.
            TimeSpan diferença = App.AUTORIZADO.DATA_VALIDADE - agora;
            // The cast truncates toward zero. For example, 3.9 days left gives 3, which raises the
            // warning, and 0.5 days overdue gives 0, which also only warns. Blocking starts once a
            // full day has passed.
            var dias = (int)diferença.TotalDays;
            // The warning flag is reset on each call so that an earlier result does not carry
            // over.
            AVISAR_VENCENDO = false;
            if (dias < 0)
                App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
            else if (dias <= 5)
                AVISAR_VENCENDO = true;

            // Checked here because SENHA_RELATORIOS is read further down.
            if (App.SENHAS == null)
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "Cadastrar Senhas !!!", "OK").ConfigureAwait(true);
                return;
            }

            // A failed registration check shows a red toast and stops before the authorization
            // checks.
            if (!Check_Cadastro_cliente())
            {
                ToastConfig toastConfigErro = new ToastConfig(MSG_FAZER_CADASTRO);
                toastConfigErro.SetDuration(3000);
                toastConfigErro.Position = ToastPosition.Top;
                toastConfigErro.SetBackgroundColor(Color.Red);
                UserDialogs.Instance.Toast(toastConfigErro);
                return;

            }

            if (!App.AUTORIZADO.ATIVO)
            {
                ToastConfig toastConfigErro = new ToastConfig(MSG_ERRO);
                toastConfigErro.SetDuration(3000);
                toastConfigErro.Position = ToastPosition.Top;
                toastConfigErro.SetBackgroundColor(Color.Red);
                UserDialogs.Instance.Toast(toastConfigErro);
                return;
            }

            // Resellers skip both the payment block and the due-date warning.
            if (App.AUTORIZADO.BLOQUEADO_PAGAMENTO && !App.AUTORIZADO.SOU_REVENDA)
            {
                ToastConfig toastConfigErro = new ToastConfig(FALTA_PAGTO);
                toastConfigErro.SetDuration(3000);
                toastConfigErro.Position = ToastPosition.Top;
                toastConfigErro.SetBackgroundColor(Color.Red);
                UserDialogs.Instance.Toast(toastConfigErro);
                // The payment page is offered only when DESBLOQUEADO_PELO_CNPJ matches this fixed
                // value. GRATUITO 0 selects PagamentoOnLineView and any other value selects the
                // transparent variant. The method then returns whether or not a page was pushed.
                if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "11222333000181")
                {
                    if (App.AUTORIZADO.GRATUITO == 0)
                    {
                        await _navigation.PushModalAsync(new PagamentoOnLineView());
                    }
                    else
                    {
                        await _navigation.PushModalAsync(new PagamentoOnLineViewTransparente()).ConfigureAwait(true);
                    }
                }
                return;
            }
            else if (AVISAR_VENCENDO && !App.AUTORIZADO.SOU_REVENDA)
            {
                ToastConfig toastConfigErro = new ToastConfig(VENCENDO_MENSALIDADE);
                toastConfigErro.SetDuration(3000);
                toastConfigErro.Position = ToastPosition.Top;
                toastConfigErro.SetBackgroundColor(Color.Blue);
                UserDialogs.Instance.Toast(toastConfigErro);

                // Unlike the blocked path, this branch does not return. After the optional payment
                // modal, the code goes on to the password check and the damage screen.
                if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "11222333000181")
                {
                    if (App.AUTORIZADO.GRATUITO == 0)
                    {
                        await _navigation.PushModalAsync(new PagamentoOnLineView());
                    }
                    else
                    {
                        await _navigation.PushModalAsync(new PagamentoOnLineViewTransparente()).ConfigureAwait(true);
                    }
                }
            }

            // SENHA_RELATORIOS 0 means no password is asked for.
            if (App.SENHAS.SENHA_RELATORIOS == 0)
            {
                await _navigation.PushAsync(new AvariaView(null)).ConfigureAwait(true);
                return;
            }

            // Level 1 asks for the supervisor password and level 2 for the master password. Any
            // other level leaves the title empty, but the dialog is still shown.
            string titulomsg = string.Empty;
            switch (App.SENHAS.SENHA_RELATORIOS)
            {
                case 1:
                    titulomsg = "Digite a Senha de Supervisor";
                    break;
                case 2:
                    titulomsg = "Digite a Senha Mestre";
                    break;
                default:
                    break;
            }

            var TextoRetorno = await ((IInputAlertDialogService)new InputAlertDialogService()).OpenCancellableTextInputAlertDialog(titulomsg,
                                   "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário uma SENHA !").ConfigureAwait(true);

            // A null result ends the method without a message.
            if (TextoRetorno != null)
            {
                bool senhaOk = false;
                switch (App.SENHAS.SENHA_RELATORIOS)
                {
                    case 1:
                        // Level 1 accepts any of the six supervisor passwords or the master
                        // password. Each comparison is an exact, case-sensitive string match.
                        if (TextoRetorno == App.SENHAS.SENHA_SUPERVISOR_1 ||
                            TextoRetorno == App.SENHAS.SENHA_SUPERVISOR_2 ||
                            TextoRetorno == App.SENHAS.SENHA_SUPERVISOR_3 ||
                            TextoRetorno == App.SENHAS.SENHA_SUPERVISOR_4 ||
                            TextoRetorno == App.SENHAS.SENHA_SUPERVISOR_5 ||
                            TextoRetorno == App.SENHAS.SENHA_SUPERVISOR_6 ||
                            TextoRetorno == App.SENHAS.SENHA_MESTRE)
                            senhaOk = true;

                        break;
                    case 2:
                        if (TextoRetorno == App.SENHAS.SENHA_MESTRE)
                            senhaOk = true;

                        break;
                    // For an unknown level the method returns without navigating or showing an
                    // error.
                    default:
                        return;
                }

                if (senhaOk)
                    await _navigation.PushAsync(new AvariaView(null)).ConfigureAwait(true);
                else
                    await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
            }
        }
        #endregion

        #region Imagens Carro

        /// <summary>
        /// The server message is shown first. The cash-movement check runs afterwards,
        /// independently of whether a message existed.
        /// </summary>
        public async Task ConferirMensagem()
        {
            if (!string.IsNullOrEmpty(App.AUTORIZADO.MENSAGEM_LORDAFEN))
            {
                await Application.Current.MainPage.DisplayAlert("* Aviso *", "Olá, esta é uma mensagem para você.", "Ok").ConfigureAwait(true);
                await Application.Current.MainPage.DisplayAlert("* Mensagem *", App.AUTORIZADO.MENSAGEM_LORDAFEN, "Ok").ConfigureAwait(true);

                IAutorizadoRepository apiAutorizado = new AutorizadoRepository();

                // The message is cleared before the update so that the server stores it empty and
                // it is shown only once.
                App.AUTORIZADO.MENSAGEM_LORDAFEN = string.Empty;
                await apiAutorizado.UpdateMensagemLordafenAutorizado(App.AUTORIZADO).ConfigureAwait(true);
            }

            // Only the day of the month is stored and compared. A stored 14 therefore matches the
            // 14th of any month and skips the check.
            if (App.EXTRAS.DIA_MOVIMENTO != DateTime.Now.Day)
            {
                    IsBusy = true;
                    LoadingMessage = "Aguarde...";
                    // The finally block clears IsBusy and LoadingMessage even if the request or
                    // the parsing throws. The exception itself still reaches the caller.
                    try
                    {

                    await Task.Delay(App.DelayIsBusy).ConfigureAwait(true);
                    // The server-update check is awaited before the cash query is sent.
                    await new DatabaseHelper().Verifica_Atualizando_Servidor().ConfigureAwait(true);

                    string baseUrl = "https://api-servidor.example/ListaCaixa";

                    HttpClient httpClient = new HttpClient();

                    // The request identifies the store by CPF_CNPJ and NUMERO_LOJA and limits the
                    // period to today, with both DATA_INICIO and DATA_FINAL set to today's date.
                    PEDE_REL_CAIXA _REL_CAIXA_T = new PEDE_REL_CAIXA();
                    List<TAB_CAIXA> teste = new List<TAB_CAIXA>();

                    _REL_CAIXA_T.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                    _REL_CAIXA_T.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
                    _REL_CAIXA_T.COD_PROG = 1;
                    _REL_CAIXA_T.DIA_PER = 0;
                    _REL_CAIXA_T.EXECUTAR_FECHAMENTO = 0;
                    _REL_CAIXA_T.DATA_INICIO = DateTime.Now.Date;
                    _REL_CAIXA_T.DATA_FINAL = DateTime.Now.Date;

                    // Dates are serialized with Unspecified handling, so no time-zone offset is
                    // added.
                    var httpContent = new StringContent(JsonConvert.SerializeObject(_REL_CAIXA_T, Formatting.Indented,
                                    new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");
                    // Awaits the response without blocking the calling thread.
                    var httpResponse = await httpClient.PostAsync(baseUrl, httpContent).ConfigureAwait(true);

                    // On a non-success status nothing is stored, so the check runs again on the
                    // next call.
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        teste = JsonConvert.DeserializeObject<List<TAB_CAIXA>>(await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(true));
                        
                        if (teste.Count > 0)
                        {
                            bool existe = false;

                            // A single record whose movement day differs from the stored day is
                            // enough to flag an open movement. For example, with a stored 10 and a
                            // record dated the 9th, the warning is shown.
                            foreach (var rel in teste)
                            {
                                if (rel.DATA_MOVIMENTO.Day != App.EXTRAS.DIA_MOVIMENTO)
                                {
                                    existe = true;
                                    break;
                                }
                            }

                            // The stored day is not updated after this warning, so the warning
                            // repeats until the server returns no records.
                            if (existe)
                            {
                                ToastConfig toastConfigErro = new ToastConfig("Existe Movimento em aberto. Favor fazer FECHAMENTO. Vá em 'Relatórios e Zeramentos'");
                                toastConfigErro.SetDuration(3000);
                                toastConfigErro.Position = ToastPosition.Top;
                                toastConfigErro.SetBackgroundColor(Color.Blue);
                                UserDialogs.Instance.Toast(toastConfigErro);
                            }
                        }
                        else
                        {
                            // With no records returned, today's day is written both to the stored
                            // extras row and to App.EXTRAS. Later calls on the same day then skip
                            // the server query.
                            IExtrasRepository apiExtras = new ExtrasRepository();
                            TAB_EXTRAS _extra = await apiExtras.GetAllExtra().ConfigureAwait(true);
                            _extra.DIA_MOVIMENTO = DateTime.Now.Day;
                            App.EXTRAS.DIA_MOVIMENTO = DateTime.Now.Day;
                            await apiExtras.UpdateExtra(_extra).ConfigureAwait(true);
                            apiExtras = null;
                        }
                    }

                    }
                    finally
                    {
                    IsBusy = false;
                LoadingMessage = "";
                    }
            }
        }
        #endregion
    }
}
