/*
 * Checks whether the app may open vehicle entry or the till, and for the till it also prints the
 * opening receipt. Check_Servidor and Check_Servidor_Caixa run the same gates in the same order:
 * saved printer name, parameters, registered operators, an authorization record re-read from the
 * server, expiry days, client registration, active flag, payment block, near-expiry warning and
 * app version. Each failed gate shows an alert or toast and returns without navigating. Entry ends
 * by pushing DetalheEntradaView. The till path instead shows a closing reminder, resets the daily
 * sequence, loads bitmaps and prints an opening document, sharing TAB_SEQUENCIAL with
 * Imprime_Cupom. Both paths read and change App.AUTORIZADO, App.PARAMETROS and the
 * NOME_IMPRESSORA_BLUETOOTH preference.
 */
using quabeTro.Services.Autorizado;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using quabeTro.Services.Operadores;
using Xamarin.Essentials;
using Acr.UserDialogs;
using quabeTro.Services.AtualizandoServidor;
using quabeTro.Utils;
using quabeTro.Services.Sequencial;
using quabeTro.Models;
using quabeTro.Navigation;
using quabeTro.Views.CtrlSenha;
using System.Windows;

namespace quabeTro.ViewModels.Main
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Reads the TAB_SEQUENCIAL record and prints either the RPS series or the opening coupon.
        /// Only the coupon branch advances the opening number: with SEQUENCIAL_ABERTURA 7 it prints
        /// coupon 7 and saves 8, while the RPS branch leaves the counter as it was.
        /// </summary>
        async Task Imprime_Cupom()
        {
            ImprimeRecibo imp = new ImprimeRecibo();
            ISequencialRepository sequencialRepository = new Services.Sequencial.SequencialRepository();
            TAB_SEQUENCIAL pst = await sequencialRepository.GetAllSequencial().ConfigureAwait(true);
            ToastConfig msg = new ToastConfig("Imprimindo Cupom de Abertura");
            msg.SetDuration(3000);
            msg.Position = ToastPosition.Bottom;
            msg.SetBackgroundColor(System.Drawing.Color.Green);
            UserDialogs.Instance.Toast(msg);

            // GERACAO DE NFS-E
            if (App.PARAMETROS.GERA_RPS == 1)
            {
                // A false result from the printer call replaces the saved printer name with
                // "NENHUMA" and shows a red toast. The RPS series is not retried.
                if (!await imp.Imprime_Serie_RPS(pst).ConfigureAwait(true))
                {
                    Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "NENHUMA");
                    ToastConfig _msg = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora");
                    _msg.SetDuration(3000);
                    _msg.SetBackgroundColor(System.Drawing.Color.Red);
                    UserDialogs.Instance.Toast(_msg);
                }
                // FIM GERACAO DE NFS-E
            }

            else
            {

                bool result = await imp.Cupom_Abertura(pst.SEQUENCIAL_ABERTURA).ConfigureAwait(true);

                // GERACAO DE NFC-E
                if (!result)
                {
                    Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "NENHUMA");

                    ToastConfig _msg = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora");
                    _msg.SetDuration(3000);
                    _msg.SetBackgroundColor(System.Drawing.Color.Red);
                    UserDialogs.Instance.Toast(_msg);
                }

                // FIM GERACAO DE NFC-E

                pst.SEQUENCIAL_ABERTURA += 1;
                // This runs whether or not the coupon printed, so a failed print still uses up its
                // number.
                await sequencialRepository.UpdateSequencial(pst).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Stops at the first check that fails. Entry opens only when every check passes. IsBusy is
        /// cleared on each early return before the server calls, and again once those calls finish.
        /// </summary>
        async Task Check_Servidor()
        {
            IsBusy = true;
            // Gives the busy indicator time to render before the repository calls block the flow.
            await Task.Delay(App.DelayIsBusy);

            // An empty preference means no printer was ever chosen. "NENHUMA", which is stored
            // after a failed print, is not empty and passes this check.
            if (Preferences.Get("NOME_IMPRESSORA_BLUETOOTH", "") == "")
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("* IMPORTANTE *",
                                                 "Ainda não existe Impressora programada. Acesse o menu 'PROGRAMAÇÃO' e 'Configura Impressora'",
                                                 "Entendi").ConfigureAwait(true); ;
                IsBusy = false;
                return;
            }

            // INX equal to 1 is taken to mean no parameters are programmed yet. Clearing the
            // printer preference as well makes the next attempt stop first at the printer check.
            if (App.PARAMETROS.INX == 1)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("* IMPORTANTE *",
                                                 "Ainda não existe PARÂMETROS programados. Acesse o menu 'PROGRAMAÇÃO' e 'Altera Parâmetros'",
                                                 "Entendi").ConfigureAwait(true); ;
                IsBusy = false;
                Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "");
                return;
            }

            // With no operators registered, entry is refused.
            List<TAB_OPERADORES> opers = await new OperadorRepository().GetAllOperador().ConfigureAwait(true);
            if (opers.Count == 0)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("* IMPORTANTE *",
                                                 "Ainda não tem OPERADOR cadastrado. IMPORTANTE fazer TODOS OS CADASTRAMENTOS, acesse o menu 'PROGRAMAÇÃO'.",
                                                 "Entendi").ConfigureAwait(true); ;

                IsBusy = false;
                return;
            }

            IAutorizadoRepository autorirep = new AutorizadoRepository();
            // Replaces the whole authorization record with the server's copy, looked up by the
            // serial already held. Every check below therefore sees current server values, and the
            // expiry clock comes from PegaHoraLocal rather than the device.
            App.AUTORIZADO = await autorirep.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
            DateTime atualdatahora = await autorirep.PegaHoraLocal();
            IsBusy = false;

            TimeSpan difhoras = App.AUTORIZADO.DATA_VALIDADE - atualdatahora;
            // The cast truncates toward zero. Half a day past validity gives TotalDays -0.5, which
            // becomes 0 and only warns. A day and a half past gives -1 and blocks. Four days left
            // also warns, because 4 is at most 5.
            var diasRestantes = (int)difhoras.TotalDays;
            // Reset on every call, so a warning from an earlier check does not carry over.
            AVISAR_VENCENDO = false;

            if (diasRestantes < 0)
            {
                // Set only on the in-memory record, and it is read by the payment-block check
                // further down.
                App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
            }
            else if (diasRestantes <= 5)
            {
                AVISAR_VENCENDO = true;
            }

            // Registration is checked before the active flag and the payment block, so an
            // unregistered client only sees MSG_FAZER_CADASTRO.
            if (!Check_Cadastro_cliente())
            {
                ToastConfig msgfazassinatura = new ToastConfig(MSG_FAZER_CADASTRO);
                msgfazassinatura.SetDuration(3000);
                msgfazassinatura.Position = ToastPosition.Bottom;
                msgfazassinatura.SetBackgroundColor(System.Drawing.Color.Red);
                UserDialogs.Instance.Toast(msgfazassinatura);
                return;
            }

            if (!App.AUTORIZADO.ATIVO)
            {
                ToastConfig msgfazassinatura = new ToastConfig(MSG_ERRO);
                msgfazassinatura.SetDuration(3000);
                msgfazassinatura.Position = ToastPosition.Bottom;
                msgfazassinatura.SetBackgroundColor(System.Drawing.Color.Red);
                UserDialogs.Instance.Toast(msgfazassinatura);
                return;
            }

            // A blocked record always ends the method. A reseller gets no toast and no screen.
            // Other clients get the FALTA_PAGTO toast, and when DESBLOQUEADO_PELO_CNPJ equals the
            // fixed CNPJ a payment page opens: GRATUITO 0 opens the QR code page and any other
            // value opens the transparent one.
            if (App.AUTORIZADO.BLOQUEADO_PAGAMENTO)
            {
                if (!App.AUTORIZADO.SOU_REVENDA)
                {
                    ToastConfig msgfazassinatura = new ToastConfig(FALTA_PAGTO);
                    msgfazassinatura.SetDuration(3000);
                    msgfazassinatura.Position = ToastPosition.Bottom;
                    msgfazassinatura.SetBackgroundColor(System.Drawing.Color.Red);
                    UserDialogs.Instance.Toast(msgfazassinatura);
                    if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "11222333000181")
                    {

                        if (App.AUTORIZADO.GRATUITO == 0)
                        {
                            // pagamento on-line (leia qrcode)
                            await _navigation.PushModalAsync(new quabeTro.Views.PagamentoOnLineView.PagamentoOnLineView());

                        }
                        else
                        {
                            await _navigation.PushModalAsync(new quabeTro.Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                        }
                    }
                }
                return;
            }

            // Near expiry opens the same payment pages as a block, but the method does not return
            // here, so the version and printer checks still run.
            if (AVISAR_VENCENDO && !App.AUTORIZADO.SOU_REVENDA)
            {
                ToastConfig msgfazassinatura = new ToastConfig(VENCENDO_MENSALIDADE);
                msgfazassinatura.SetDuration(3000);
                msgfazassinatura.Position = ToastPosition.Bottom;
                msgfazassinatura.SetBackgroundColor(System.Drawing.Color.Blue);
                UserDialogs.Instance.Toast(msgfazassinatura);
                if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "11222333000181")
                {
                    if (App.AUTORIZADO.GRATUITO == 0)
                    {
                        // pagamento on-line (leia qrcode)
                        await _navigation.PushModalAsync(new quabeTro.Views.PagamentoOnLineView.PagamentoOnLineView());

                    }
                    else
                    {
                        await _navigation.PushModalAsync(new quabeTro.Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                    }
                }
            }
            AtualizandoRepository atualizandorep = new AtualizandoRepository();
            TAB_VERSOES novaverrepository = new TAB_VERSOES();
            novaverrepository = await atualizandorep.GetVersoes();
            // Versions are compared as decimal numbers, so a device on 5.3 with 5.4 on the server
            // gets the alert. The alert only informs, and the flow goes on.
            decimal nversao = Convert.ToDecimal(AppInfo.VersionString);
            // With no version record, the device version is compared with itself and no alert
            // appears.
            decimal vserv = novaverrepository != null ? Convert.ToDecimal(novaverrepository.VERSAO_IPARK) : nversao;
            if (nversao < vserv)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Nova Versão",
                                             "Existe uma nova versão disponível.\r\nFeche este App.\r\nVá na sua loja de aplicativos e atualize por favor.",
                                             "Ok").ConfigureAwait(true); ;
            }

            // Stops when the view model has no Bluetooth printer name, no footer lines, or Wi-Fi
            // chosen without an IP. The same toast is used as for a failed print.
            if (NOME_IMPRESSORA_BLUETOOTH == null
                || string.IsNullOrEmpty(LINHAS_RODAPE)
                || (USA_WIFI && string.IsNullOrEmpty(IP_WIFI)))
            {
                ToastConfig msgerropara = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora");
                msgerropara.SetDuration(3000);
                msgerropara.Position = ToastPosition.Bottom;
                msgerropara.SetBackgroundColor(System.Drawing.Color.Red);
                UserDialogs.Instance.Toast(msgerropara);
                return;
            }
            await _navigation.PushAsync(new Views.Entrada.DetalheEntradaView()).ConfigureAwait(true);
        }
        /// <summary>
        /// Runs the same gates as Check_Servidor, then prepares and prints the till opening instead
        /// of navigating. The whole body sits in a try block, so an exception ends the method with
        /// no message.
        /// </summary>
        async Task Check_Servidor_Caixa()
        {
            try
            {
                IsBusy = true;
                await Task.Delay(App.DelayIsBusy);

                if (Preferences.Get("NOME_IMPRESSORA_BLUETOOTH", "") == "")
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("* IMPORTANTE *",
                                                     "Ainda não existe Impressora programada. Acesse o menu 'PROGRAMAÇÃO' e 'Configura Impressora'",
                                                     "Entendi").ConfigureAwait(true); ;
                    IsBusy = false;
                    return;
                }

                if (App.PARAMETROS.INX == 1)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("* IMPORTANTE *",
                                                     "Ainda não existe PARÂMETROS programados. Acesse o menu 'PROGRAMAÇÃO' e 'Altera Parâmetros'",
                                                     "Entendi").ConfigureAwait(true); ;
                    IsBusy = false;
                    Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "");
                    return;
                }

                List<TAB_OPERADORES> opers = await new OperadorRepository().GetAllOperador().ConfigureAwait(true);
                if (opers.Count == 0)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("* IMPORTANTE *",
                                                     "Ainda não tem OPERADOR cadastrado. IMPORTANTE fazer TODOS OS CADASTRAMENTOS, acesse o menu 'PROGRAMAÇÃO'.",
                                                     "Entendi").ConfigureAwait(true); ;

                    IsBusy = false;
                    return;
                }

                IAutorizadoRepository autorirep = new AutorizadoRepository();
                App.AUTORIZADO = await autorirep.GetAutorizado(App.AUTORIZADO.SERIAL_APARELHO, false).ConfigureAwait(true);
                DateTime atualdatahora = await autorirep.PegaHoraLocal();
                IsBusy = false;

                TimeSpan difhoras = App.AUTORIZADO.DATA_VALIDADE - atualdatahora;
                var diasRestantes = (int)difhoras.TotalDays;
                AVISAR_VENCENDO = false;
                if (diasRestantes < 0)
                {
                    App.AUTORIZADO.BLOQUEADO_PAGAMENTO = true;
                }
                else if (diasRestantes <= 5)
                {
                    AVISAR_VENCENDO = true;
                }

                if (!Check_Cadastro_cliente())
                {
                    ToastConfig msgfazassinatura = new ToastConfig(MSG_FAZER_CADASTRO);
                    msgfazassinatura.SetDuration(3000);
                    msgfazassinatura.Position = ToastPosition.Bottom;
                    msgfazassinatura.SetBackgroundColor(System.Drawing.Color.Red);
                    UserDialogs.Instance.Toast(msgfazassinatura);
                    return;
                }

                if (!App.AUTORIZADO.ATIVO)
                {
                    ToastConfig msgfazassinatura = new ToastConfig(MSG_ERRO);
                    msgfazassinatura.SetDuration(3000);
                    msgfazassinatura.Position = ToastPosition.Bottom;
                    msgfazassinatura.SetBackgroundColor(System.Drawing.Color.Red);
                    UserDialogs.Instance.Toast(msgfazassinatura);
                    return;
                }

                if (App.AUTORIZADO.BLOQUEADO_PAGAMENTO)
                {
                    if (!App.AUTORIZADO.SOU_REVENDA)
                    {
                        ToastConfig msgfazassinatura = new ToastConfig(FALTA_PAGTO);
                        msgfazassinatura.SetDuration(3000);
                        msgfazassinatura.Position = ToastPosition.Bottom;
                        msgfazassinatura.SetBackgroundColor(System.Drawing.Color.Red);
                        UserDialogs.Instance.Toast(msgfazassinatura);
                        if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "11222333000181")
                        {
                            if (App.AUTORIZADO.GRATUITO == 0)
                            {
                                // pagamento on-line (leia qrcode)
                                await _navigation.PushModalAsync(new quabeTro.Views.PagamentoOnLineView.PagamentoOnLineView());

                            }
                            else
                            {
                                await _navigation.PushModalAsync(new quabeTro.Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                            }
                        }
                    }
                    return;
                }

                if (AVISAR_VENCENDO && !App.AUTORIZADO.SOU_REVENDA)
                {
                    ToastConfig msgfazassinatura = new ToastConfig(VENCENDO_MENSALIDADE);
                    msgfazassinatura.SetDuration(3000);
                    msgfazassinatura.Position = ToastPosition.Bottom;
                    msgfazassinatura.SetBackgroundColor(System.Drawing.Color.Blue);
                    UserDialogs.Instance.Toast(msgfazassinatura);
                    if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "11222333000181")
                    {
                        if (App.AUTORIZADO.GRATUITO == 0)
                        {
                            // pagamento on-line (leia qrcode)
                            await _navigation.PushModalAsync(new quabeTro.Views.PagamentoOnLineView.PagamentoOnLineView());

                        }
                        else
                        {
                            await _navigation.PushModalAsync(new quabeTro.Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                        }
                    }
                }
                // Starts as true and is switched to false below when GetVersoes returns nothing,
                // which makes this App-wide flag follow whether the version query answered.
                App.SERVIDOR_ON = true;
                AtualizandoRepository atualizandorep = new AtualizandoRepository();
                TAB_VERSOES novaverrepository = new TAB_VERSOES();
                novaverrepository = await atualizandorep.GetVersoes();
                if (novaverrepository != null)
                {
                    decimal nversao = Convert.ToDecimal(AppInfo.VersionString);          
                    // Used only when VERSAO_IPARK cannot be converted, and the comparison then
                    // runs against this value.
                    decimal vserv = 5.4M;
                    try
                    {
                        vserv = Convert.ToDecimal(novaverrepository.VERSAO_IPARK);
                    }
                    catch (Exception ex)
                    {
                    }
                                        
                    if (nversao < vserv)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Nova Versão",
                                                     "Existe uma nova versão disponível.\r\nFeche este App.\r\nVá na sua loja de aplicativos e atualize por favor.",
                                                     "Ok").ConfigureAwait(true); ;
                    }
                }
                else
                    App.SERVIDOR_ON = false;

                // Printer settings are checked only when the version query answered. Without it
                // the method goes straight on to the reminder and printing.
                if (App.SERVIDOR_ON)
                {
                    if (NOME_IMPRESSORA_BLUETOOTH == null
                       || string.IsNullOrEmpty(LINHAS_RODAPE)
                       || (USA_WIFI && string.IsNullOrEmpty(IP_WIFI)))
                    {
                        ToastConfig msgerropara = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora");
                        msgerropara.SetDuration(3000);
                        msgerropara.Position = ToastPosition.Bottom;
                        msgerropara.SetBackgroundColor(System.Drawing.Color.Red);
                        UserDialogs.Instance.Toast(msgerropara);
                        return;
                    }

                }

                // Se foi após 8h (config somente MANHA e TARDE) então coloca lembrete de fechamento
                TimeSpan atualhora = TimeSpan.Parse(atualdatahora.ToString("HH:mm:ss"));
                bool reunirfechamento = false;
                string txt_lembrar = "";
                // Uses the server time from PegaHoraLocal. Examples: 10:00 gives the morning
                // reminder, 18:00 the afternoon one, and 14:30 none. Exactly 08:00:00 gives none
                // as well, because the lower bound is strict.
                if (atualhora > App.MyStringToTimeSpan("08:00:00") && atualhora < App.MyStringToTimeSpan("13:59:59")) // MANHA
                {
                    reunirfechamento = true;
                    txt_lembrar = "Caixa da " + App.AUTORIZADO.NOME + " aberto e não fechado da MANHÃ";
                }
                else
                {
                    if (atualhora >= App.MyStringToTimeSpan("17:00:00") && atualhora < App.MyStringToTimeSpan("23:59:59")) // TARDE
                    {
                        reunirfechamento = true;
                        txt_lembrar = "Caixa da " + App.AUTORIZADO.NOME + " aberto e não fechado da TARDE";
                    }
                }

                if (reunirfechamento)
                {
                    // The popup text joins the literal "quabetro", the client CNPJ and the
                    // reminder. It is awaited before the sequence reset and the printing start.
                    string txtaviso = "quabetro" + " " + App.AUTORIZADO.CNPJ + " " + txt_lembrar;
                    var res = await _navigation.ShowPopupAsync(new MONITORFECHACX(txtaviso));
                }

                ImprimeRecibo imp = new ImprimeRecibo();
                ISequencialRepository sequencialRepository = new Services.Sequencial.SequencialRepository();
                TAB_SEQUENCIAL pset = new TAB_SEQUENCIAL();
                pset = await sequencialRepository.GetAllSequencial().ConfigureAwait(true);
                // DATA_1 holds a date at midnight, so dates are compared without the time of day.
                // The reset runs only on the first till opening of a new day, and this part uses
                // the device clock rather than PegaHoraLocal.
                if (DateTime.Now.Date > Convert.ToDateTime(pset.DATA_1).Date)
                {
                    pset.DATA_1 = DateTime.Now.Date;  // Atualiza data
                    pset.SEQUENCIAL_0 = 0;            // Atualiza para começar do inicio
                    pset.SEQUENCIAL = 0;

                    // Saved before printing, so the new-day reset holds even when the opening
                    // document fails to print.
                    bool resulta = await sequencialRepository.UpdateSequencial(pset);

                    // Written only on the first opening of a new day, together with the counter
                    // reset.
                    Preferences.Set("PETICAO_NOVOS", (int)1);
                }

                // The three bitmaps are read from files on each till opening and placed in their
                // Files_Array before anything prints.
                AGUA_SERVICOS.Files_Array = imp.Le_Imagem("AGUA_SERVICOS.BMP");
                LOGOTIPO_CARRO.Files_Array = imp.Le_Imagem("LOGO_CARRO.BMP");
                LOGO_PIX_NFC.Files_Array = imp.Le_Imagem("LOGO_PIX.BMP");

                ToastConfig msg = new ToastConfig("Imprimindo Cupom de Abertura");
                msg.SetDuration(3000);
                msg.Position = ToastPosition.Bottom;
                msg.SetBackgroundColor(System.Drawing.Color.Green);
                UserDialogs.Instance.Toast(msg);

                // GERACAO DE NFS-E
                if (App.PARAMETROS.GERA_RPS == 1)
                {
                    // Receives the record after any new-day reset, so the RPS series sees the
                    // zeroed counters.
                    if (!await imp.Imprime_Serie_RPS(pset))
                    {
                        Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "NENHUMA");
                        ToastConfig _msg = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora");
                        _msg.SetDuration(3000);
                        _msg.SetBackgroundColor(System.Drawing.Color.Red);
                        UserDialogs.Instance.Toast(_msg);
                    }
                    // FIM GERACAO DE NFS-E
                }
                else
                {
                    // Prints the opening coupon with the current SEQUENCIAL_ABERTURA before it is
                    // advanced.
                    bool result = await imp.Cupom_Abertura(pset.SEQUENCIAL_ABERTURA);

                    // GERACAO DE NFC-E
                    if (!result)
                    {
                        // On a failed print the saved printer name becomes "NENHUMA" and a red
                        // toast asks for printer setup. The steps below still run.
                        Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "NENHUMA");
                        ToastConfig _msg = new ToastConfig("Configurar IMPRESSORA, vá em PROGRAMAÇÃO -> Configura Impressora");
                        _msg.SetDuration(3000);
                        _msg.SetBackgroundColor(System.Drawing.Color.Red);
                        UserDialogs.Instance.Toast(_msg);
                    }
                    // FIM GERACAO DE NFC-E
                }

                // Unlike Imprime_Cupom, the opening number advances here in both branches, and
                // even after a failed print, before being saved.
                pset.SEQUENCIAL_ABERTURA += 1;
                await sequencialRepository.UpdateSequencial(pset);

            }
            catch (Exception ex)
            {
            }
        }
    }
}
