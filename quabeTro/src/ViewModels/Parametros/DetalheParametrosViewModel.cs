/*
 * Edits the app's parameters record and checks that the settings it turns on have the data they
 * depend on. The load command reads the stored record, or creates the default one when the read
 * returns no IDENTIFICADOR. It makes that record the current _parametro, publishes it to
 * App.PARAMETROS and raises a change for every bound property. Saving first refuses
 * sequential-only entry while any mensalista car is registered, then validates. It writes the
 * record under INX 2 and keeps a clone in App.PARAMETROS, then runs a chain of checks against
 * other repositories, and the page closes only if all of them pass. Delete removes the current
 * record after a confirmation.
 */
using FluentValidation.Results;
using quabeTro.Models;
using quabeTro.Services.Parametros;
using quabeTro.Utils;
using quabeTro.Validator.Parametros;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Parametros
{
    public class DetalheParametrosViewModel : BaseParametroViewModel
    {
        public ICommand UpdateParametroCommand { get; private set; }
        public ICommand DeleteAllParametroCommand { get; private set; }
        public ICommand LoadParametroCommand { get; private set; }
        public ICommand BACKTOHOME { get; private set; }

        /// <summary>
        /// INX is stored on a fresh record, but UpdateParametro always overwrites it with 2 before
        /// saving. The loaded record also replaces this instance entirely.
        /// </summary>
        public DetalheParametrosViewModel(INavigation navigation, int INX)
        {
            _navigation = navigation;
            _parametroValidator = new ParametroValidador();
            _parametro = new TAB_PARAMETROS();
            _parametro.INX = INX;
            _parametroRepository = new ParametroRepository();
            // Each command wraps an async method; ConfigureAwait(true) keeps its continuations on
            // the UI context so bound properties and alerts are touched from the UI thread.
            UpdateParametroCommand = new Command(async () => await UpdateParametro().ConfigureAwait(true));
            DeleteAllParametroCommand = new Command(async () => await DeleteAllParametro().ConfigureAwait(true));
            BACKTOHOME = new Command(() => VoltarInicio());
            LoadParametroCommand = new Command(async () => await ExecuteLoadParametroCommandAsync().ConfigureAwait(true));
            // Runs before any load. ExecuteLoadParametroCommandAsync later replaces _parametro and
            // raises a change for GERA_NFSE, so the screen then shows the loaded value.
            GERA_NFSE = 0;
        }

        private void VoltarInicio()
        {
            // Leaving is blocked while a load or save marks the view model busy.
            if (IsBusy) { return; }
            BackToHome.VoltarNome(_navigation);
        }

        /// <summary>
        /// Has no IsBusy guard of its own; it sets IsBusy itself, and the finally block clears it
        /// even when loading fails.
        /// </summary>
        private async Task ExecuteLoadParametroCommandAsync()
        {
            try
            {
                IsBusy = true;

                LoadingMessage = "Carregando...";

                await Task.Delay(App.DelayIsBusy);

                var parametros = await _parametroRepository.GetAllParametro().ConfigureAwait(true);

                // A record without an IDENTIFICADOR is treated as nothing stored yet, so the
                // repository's default record is created and used instead.
                if (parametros.IDENTIFICADOR == null)
                {
                    var parametrosDefault = await _parametroRepository.CriaPadrao().ConfigureAwait(true);
                    _parametro = parametrosDefault;
                }
                else { _parametro = parametros; }

                // App.PARAMETROS receives the loaded record itself here, while UpdateParametro
                // later stores a Clone of it.
                App.PARAMETROS = _parametro;

                // _parametro was replaced as a whole, so a change is raised by name for each bound
                // property to make the screen re-read them. A property added to the screen needs
                // its name added to this list too.
                NotifyPropertyChanged("EMITE_2_ENTRADAS");
                NotifyPropertyChanged("EMITE_RECIBO");
                NotifyPropertyChanged("EMITE_2_RECIBOS");
                NotifyPropertyChanged("EMITE_RECIBO_DIRETO");
                NotifyPropertyChanged("EMITE_RECIBO_CONTA_ZERADA");
                NotifyPropertyChanged("IMPRIME_MSG");
                NotifyPropertyChanged("USA_PROMOCAO");
                NotifyPropertyChanged("TEMPO_PROMOCAO");
                NotifyPropertyChanged("VALOR_DESCONTO_PROMOCAO");
                NotifyPropertyChanged("PERMITE_DAR_DESCONTO_ACRESCIMO");
                NotifyPropertyChanged("PERMITE_DAR_CORTESIA");
                NotifyPropertyChanged("TOLERANCIA_MINUTOS_SAIDA");
                NotifyPropertyChanged("USA_TABELA_SEGUNDA");
                NotifyPropertyChanged("USA_TABELA_TERCA");
                NotifyPropertyChanged("USA_TABELA_QUARTA");
                NotifyPropertyChanged("USA_TABELA_QUINTA");
                NotifyPropertyChanged("USA_TABELA_SEXTA");
                NotifyPropertyChanged("USA_TABELA_SABADO");
                NotifyPropertyChanged("USA_TABELA_DOMINGO");
                NotifyPropertyChanged("TOLERANCIA_ENTRADA");
                NotifyPropertyChanged("GERA_RPS");
                NotifyPropertyChanged("GERA_NFSE");
                NotifyPropertyChanged("SERVICO_RPS");
                NotifyPropertyChanged("CONTROLA_MARCA_MODELO");
                NotifyPropertyChanged("CONTROLA_COR");
                NotifyPropertyChanged("CONTROLA_VAGA_SALA");
                NotifyPropertyChanged("CONTROLA_SERVICO");
                NotifyPropertyChanged("CONTROLA_BOX");
                NotifyPropertyChanged("CONTROLA_EVENTO");
                NotifyPropertyChanged("PEDE_TAB_ENTRADA");
                NotifyPropertyChanged("PEGA_DADOS_CLIENTE");
                NotifyPropertyChanged("AVULSOS_SO_SERVICO");
                NotifyPropertyChanged("IMPRIME_CODIGO_BARRAS");
                NotifyPropertyChanged("IMPRIME_CODIGO_QRCODE");
                NotifyPropertyChanged("NUMERO_LOJA");
                NotifyPropertyChanged("PERGUNTA_IMPRIME");
                NotifyPropertyChanged("IMPRIME_CUPOM_ABERTURA");
                NotifyPropertyChanged("ENTRADA_POR_SEQUENCIAL");
                NotifyPropertyChanged("ENTRADA_POR_PLACA");
                NotifyPropertyChanged("IMPOSTO_TOTAL");
                NotifyPropertyChanged("PEDE_SO_FABRICANTE");
                NotifyPropertyChanged("PEDE_AVARIA");
                NotifyPropertyChanged("TROCA_TABELA_APOS");
                NotifyPropertyChanged("TABELA_APOS_HORA");
                NotifyPropertyChanged("QUE_HORA_APOS");
                NotifyPropertyChanged("ZERA_SEQ_ENTRADA");
                NotifyPropertyChanged("TIRA_FOTO");
                NotifyPropertyChanged("USA_RECALCULO");
                NotifyPropertyChanged("EVENTO_COM_AVULSO");
                NotifyPropertyChanged("PEDE_DECLARACAO_OBJETOS");
                NotifyPropertyChanged("USA_VOZ_PEDE_PLACA");
                NotifyPropertyChanged("IMPRIME_FOTO_CUPOM");
                NotifyPropertyChanged("VOLTA_INICIO_ENTRADA");
                NotifyPropertyChanged("TABELA_LIMITA_VALOR_MAXIMO_CONTA");
                NotifyPropertyChanged("USA_SEMPARAR");
            }
            catch { await Application.Current.MainPage.DisplayAlert("Erro !", "Loadparametros", "OK").ConfigureAwait(true); }
            finally
            {
                IsBusy = false;
                LoadingMessage = string.Empty;
            }
        }

        private async Task UpdateParametro()
        {
            try
            {
                // This check sits inside the try, so the finally block still runs after this
                // return.
                if (IsBusy) { return; }

                // CHECA VALORES ENTRADA SO SEQUENCIAL
                if (_parametro.ENTRADA_POR_SEQUENCIAL == 1)
                {
                    // Runs before validation and before anything is written. With
                    // ENTRADA_POR_SEQUENCIAL set to 1 and a mensalista car count above zero, the
                    // save is refused and the record stays unsaved.
                    var existemens = await new Services.Mensalista.MensalistaRepository().VeExisteCarroMensalistaCadastrado().ConfigureAwait(true);
                    if (existemens > 0)
                    {
                        await Application.Current.MainPage.DisplayAlert("Aviso", "Parâmetro ENTRADA SÓ POR SEQUENCIAL, só pode ser usado se NÃO HOUVER MENSALISTA CADASTRADO, DESLIGAR esta programação.", "OK").ConfigureAwait(true);
                        return;
                    }
                }

                // Validation gates the whole save. On failure, only the first error message is
                // shown, in the else branch at the end.
                ValidationResult results = _parametroValidator.Validate(_parametro);

                if (results.IsValid)
                {
                    LoadingMessage = "Alterando...";
                    // Loading text is set before IsBusy so the busy display already has its
                    // message when it appears.
                    IsBusy = true;
                    await Task.Delay(App.DelayIsBusy);

                    // Runs before the update and the copy to App.PARAMETROS, so voice plate entry
                    // turned off here is off in the saved record and the app copy too.
                    if (DeviceInfo.Version.Major < 8 && USA_VOZ_PEDE_PLACA == 1)
                    {
                        await Application.Current.MainPage.DisplayAlert("Aviso", "Esta versão do Android não possui recurso de tradução.", "OK").ConfigureAwait(true);
                        USA_VOZ_PEDE_PLACA = 0;
                    }

                    // Grava no inx nro 2 de um parametro colocado como 1
                    _parametro.INX = 2;

                    // prepara servico RPS trirando acentos
                    _parametro.SERVICO_RPS = formatar_string.RemoverAcentuacao(_parametro.SERVICO_RPS);

                    // Atualiza
                    await _parametroRepository.UpdateParametro(_parametro).ConfigureAwait(true);
                    NotifyPropertyChanged("ParametroList");
                    // Guarda copia do record
                    App.PARAMETROS = (TAB_PARAMETROS)_parametro.Clone();


                    // testa se mensagem não programada quando solicitado imprimir
                    if (App.PARAMETROS.IMPRIME_MSG == 1)
                    {
                        LoadingMessage = "Check mensagem...";
                        // With message printing switched on, a message read without an
                        // IDENTIFICADOR counts as no message registered.
                        var aa = await new Services.Mensagens.MensagemRepository().GetAllMensagem().ConfigureAwait(true);
                        if (aa.IDENTIFICADOR == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Mensagens", "OK").ConfigureAwait(true);
                            return;
                        }
                    }

                    // testa se tabela de servicos não programada quando pede imprimir recibo servico
                    if (App.PARAMETROS.AVULSOS_SO_SERVICO == 1 || App.PARAMETROS.CONTROLA_SERVICO == 1)
                    {
                        LoadingMessage = "Check serviços...";
                        // The services list is checked when services are required by either flag.
                        // Only an empty list stops the save; a null result passes.
                        var ss = await new Services.Servicos.ServicoRepository().GetAllServico().ConfigureAwait(true);

                        if (ss != null && ss.Count == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Serviços", "OK").ConfigureAwait(true);
                            return;
                        }

                    }
                    // testa se tempo promocao está zerado
                    if (App.PARAMETROS.USA_PROMOCAO == 1)
                    {
                        // Promotion needs both a time and a discount value. Either one at zero
                        // stops here, for example TEMPO_PROMOCAO 30 with VALOR_DESCONTO_PROMOCAO
                        // 0.
                        if (App.PARAMETROS.TEMPO_PROMOCAO == 0 || App.PARAMETROS.VALOR_DESCONTO_PROMOCAO == 0)
                        {
                            LoadingMessage = "Check promoção...";
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Tempo Promoção e Valor do Desconto Promoção", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // testa se tabela domingo  não programada quando solicitado
                    if (App.PARAMETROS.USA_TABELA_DOMINGO > 0)
                    {
                        LoadingMessage = "Check tab Domingo...";
                        var tt = await Pega_Tabela(App.PARAMETROS.USA_TABELA_DOMINGO).ConfigureAwait(true);
                        if (tt == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Tabela de DOMINGO", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // testa se tabela segunda não programada quando solicitado
                    if (App.PARAMETROS.USA_TABELA_SEGUNDA > 0)
                    {
                        LoadingMessage = "Check tab Segunda...";
                        var tt = await Pega_Tabela(App.PARAMETROS.USA_TABELA_SEGUNDA).ConfigureAwait(true);
                        if (tt == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Tabela de SEGUNDA", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // testa se tabela terca não programada quando solicitado
                    if (App.PARAMETROS.USA_TABELA_TERCA > 0)
                    {
                        LoadingMessage = "Check tab Terça...";
                        var tt = await Pega_Tabela(App.PARAMETROS.USA_TABELA_TERCA).ConfigureAwait(true);
                        if (tt == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Tabela de TERÇA", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // testa se tabela quarta não programada quando solicitado
                    if (App.PARAMETROS.USA_TABELA_QUARTA > 0)
                    {
                        LoadingMessage = "Check tab Quarta...";
                        var tt = await Pega_Tabela(App.PARAMETROS.USA_TABELA_QUARTA).ConfigureAwait(true);
                        if (tt == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Tabela de QUARTA", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // testa se tabela quinta não programada quando solicitado
                    if (App.PARAMETROS.USA_TABELA_QUINTA > 0)
                    {
                        LoadingMessage = "Check tab Quinta...";
                        var tt = await Pega_Tabela(App.PARAMETROS.USA_TABELA_QUINTA).ConfigureAwait(true);
                        if (tt == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Tabela de QUINTA", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // testa se tabela sexta não programada quando solicitado
                    if (App.PARAMETROS.USA_TABELA_SEXTA > 0)
                    {
                        LoadingMessage = "Check tab Sexta...";
                        var tt = await Pega_Tabela(App.PARAMETROS.USA_TABELA_SEXTA).ConfigureAwait(true);
                        if (tt == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Tabela de SEXTA", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // testa se tabela sabado não programada quando solicitado
                    if (App.PARAMETROS.USA_TABELA_SABADO > 0)
                    {
                        LoadingMessage = "Check tab Sabado...";
                        var tt = await Pega_Tabela(App.PARAMETROS.USA_TABELA_SABADO).ConfigureAwait(true);
                        if (tt == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Tabela de SABADO", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // testa se tabela fabricantes não programada quando pede imprimir recibo fabricante
                    if (App.PARAMETROS.CONTROLA_MARCA_MODELO == 1 || App.PARAMETROS.PEDE_SO_FABRICANTE == 1)
                    {
                        LoadingMessage = "Check Fabricante...";
                        var ff = await new Services.Fabricante.FabricanteRepository().GetAllFabricante().ConfigureAwait(true);

                        if (ff != null && ff.Count == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Fabricantes e Modelos", "OK").ConfigureAwait(true);
                            return;
                        }



                    }
                    // testa se tabela salas não programada e quando pede imprimir recibo fabricante cujo modelo está relacionado com sala
                    if (App.PARAMETROS.CONTROLA_VAGA_SALA == 1)
                    {
                        LoadingMessage = "Check Sala...";
                        var ff = await new Services.Salas.SalaRepository().GetAllSala().ConfigureAwait(true);

                        if (ff != null && ff.Count == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Salas", "OK").ConfigureAwait(true);
                            return;
                        }

                    }
                    // testa se tabela serviço não programada e quando pede imprimir recibo servico 
                    if (App.PARAMETROS.CONTROLA_SERVICO == 1)
                    {
                        LoadingMessage = "Check Serviço...";
                        var ff = await new Services.Servicos.ServicoRepository().GetAllServico().ConfigureAwait(true);

                        if (ff != null && ff.Count == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Serviços", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // testa se tabela evento não programada relacionado com as tabelas normais quando pede imprimir recibo eventos  
                    if (App.PARAMETROS.CONTROLA_EVENTO == 1 || App.PARAMETROS.EVENTO_COM_AVULSO == 1)
                    {
                        LoadingMessage = "Check Evento...";
                        var tt = await new Services.Eventos.EventoRepository().GetAllEvento().ConfigureAwait(true);

                        if (tt != null && tt.Count == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Eventos", "OK").ConfigureAwait(true);
                            return;
                        }
                    }
                    // testa se tabela preco não programada quando solicitado 
                    if (App.PARAMETROS.PEDE_TAB_ENTRADA == 1 || App.PARAMETROS.TROCA_TABELA_APOS == 1 || App.PARAMETROS.USA_RECALCULO == 1)
                    {
                        LoadingMessage = "Check tabela...";
                        var ss = await new Services.Tabelas.TabelaRepository().GetAllTabela().ConfigureAwait(true);

                        if (ss != null && ss.Count == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Tabela de preços", "OK").ConfigureAwait(true);
                            return;
                        }

                    }
                    // testa se tabela cartao não programada quando solicitado
                    if (App.PARAMETROS.PERGUNTA_IMPRIME == 1)
                    {
                        LoadingMessage = "Check Cartao...";
                        var ccc = await new Services.CartaoRepository().GetAllCartao().ConfigureAwait(true);
                        if (ccc != null && ccc.Count == 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "Programar Tabela de preços", "OK").ConfigureAwait(true);
                            return;
                        }

                    }

                    // With NFSe generation on, the client record's EMAIL must be neither null nor
                    // empty. Both cases show the same message.
                    if (App.PARAMETROS.GERA_NFSE == 1)
                    {
                        if (App.CLIENTERPS.EMAIL == null)
                        {
                            await Application.Current.MainPage.DisplayAlert("Falta cadastro", "É preciso programar no Cadastro do Cliente o EMAIL para onde enviar XML", "OK").ConfigureAwait(true);
                            return;

                        }
                        else
                        {
                            if (string.IsNullOrEmpty(App.CLIENTERPS.EMAIL))
                            {
                                await Application.Current.MainPage.DisplayAlert("Falta cadastro", "É preciso programar no Cadastro do Cliente o EMAIL para onde enviar XML", "OK").ConfigureAwait(true);
                                return;
                            }
                        }
                    }

                    // Reached only when every enabled check passed, so the page closes only after
                    // a complete, consistent save.
                    await _navigation.PopAsync().ConfigureAwait(true);
                }
                else await Application.Current.MainPage.DisplayAlert("Adiciona Parâmetros", results.Errors[0].ErrorMessage, "Ok").ConfigureAwait(true);
            }
            catch
            {
                await Application.Current.MainPage.DisplayAlert("Erro !", "UpdateParametro", "OK").ConfigureAwait(true);
            }
            finally
            {
                LoadingMessage = string.Empty;
                IsBusy = false;
            }
        }


        /// <summary>
        /// Creates a new TabelaRepository for each lookup and returns whatever GetTabela yields for
        /// the number, including null, which the callers treat as missing.
        /// </summary>
        private async Task<TAB_PRECOS_ESTADIA> Pega_Tabela(int TABELA)
        {
            var p = await new Services.Tabelas.TabelaRepository().GetTabela(TABELA).ConfigureAwait(true);
            return p;
        }

        /// <summary>
        /// Deletes the record currently held in _parametro only when the user answers OK. It then
        /// raises ParametroList and closes the page; cancelling changes nothing.
        /// </summary>
        private async Task DeleteAllParametro()
        {
            if (await Application.Current.MainPage.DisplayAlert("Parametros", "Apaga Parametros ?", "OK", "Cancelar").ConfigureAwait(true))
            {
                await _parametroRepository.DeleteParametro(_parametro).ConfigureAwait(true);
                NotifyPropertyChanged("ParametroList");
                await _navigation.PopAsync().ConfigureAwait(true);
            }
        }

    }
}
