using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.Services.Convenios;
using quabeTro.Services.Mensalista;
using quabeTro.Services.Ocorrencia;
using quabeTro.Services.Salas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace quabeTro.ViewModels.Relatorios
{
    /// <summary>
    /// Carga dos dados de cada relatório: cada load enche a sua lista e mostra a sua lista na
    /// tela (VISIVEL_*) quando veio algo.
    /// </summary>
    internal partial class RelatoriosViewModel
    {
        string _labelemissao;
        public string LABEL_EMISSAO
        {
            get => _labelemissao;
            set
            {
                _labelemissao = value;
                NotifyPropertyChanged("LABEL_EMISSAO");
            }
        }

        /// <summary>
        /// Traz do servidor a linha de ocorrências de cada dia do intervalo e guarda no aparelho,
        /// de onde o relatório 8 lê. Devolve quantos dias vieram.
        /// </summary>
        private async Task<int> A_OcorrenciasBuscaServidor()
        {
            var _ocorrenciaRepository = new OcorrenciaRepository();
            var ACHADAS = new List<TAB_OCORRENCIAS>();

            for (DateTime DIA = DATA_INICIAL.Date; DIA <= DATA_FINAL.Date; DIA = DIA.AddDays(1))
            {
                var PEDIDO = new TAB_OCORRENCIAS
                {
                    IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                    NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA,
                    DATA_OCORRENCIA = DIA
                };
                var OCORRENCIA = await _ocorrenciaRepository.GetOcorrencia(PEDIDO).ConfigureAwait(true);
                if (OCORRENCIA != null && OCORRENCIA.IDENTIFICADOR != null)
                    ACHADAS.Add(OCORRENCIA);
            }

            await new SQLiteOcorrenciaRepository().SalvaOcorrenciasAsync(ACHADAS).ConfigureAwait(true);
            VISIVEL_LST_OCORRENCIAS_DIA = ACHADAS.Count > 0;
            return ACHADAS.Count;
        }

        /// <summary>
        /// Carros de evento (TIPO_OPERACAO 4) no intervalo.
        /// </summary>
        private async Task loadCarro_Evento()
        {
            var MOVIMENTOS = await _relatorioRepository.Lista_Movimentos(9, DATA_INICIAL, DATA_FINAL, "").ConfigureAwait(true);
            ListaCarro_Evento = MOVIMENTOS.Where(x => x.TIPO_OPERACAO == 4).ToList();
            VISIVEL_LST_CARROS_EVENTOS_DIA = ListaCarro_Evento.Count > 0;
        }

        /// <summary>
        /// Passagens de uma placa no intervalo ("XXX" = carros cuja placa não foi salva).
        /// </summary>
        private async Task loadHistoricoPlaca(string PLACA)
        {
            ListaHistoricoPlaca = await _relatorioRepository.Lista_Movimentos(40, DATA_INICIAL, DATA_FINAL, PLACA).ConfigureAwait(true);
            if (PLACA == "XXX")
                VISIVEL_LST_HISTORICO_NA_DATA = ListaHistoricoPlaca.Count > 0;
            else
                VISIVEL_LST_HISTORICO_UMA_PLACA = ListaHistoricoPlaca.Count > 0;
        }

        private async Task loadPlacaALPR()
        {
            ListaALPR = await _relatorioRepository.Lista_ALPR(DATA_INICIAL, DATA_FINAL).ConfigureAwait(true);
            VISIVEL_LST_PLACAS_IDENTIFICADAS_ALPR = ListaALPR.Count > 0;
        }

        private async Task loadPagamentosMensalidadeMensalistas()
        {
            IMensalistaRepository _mensalistaRepository = new MensalistaRepository();
            ListaMensalidadePaga = await _mensalistaRepository.Pega_Mensalidade_Paga(DATA_INICIAL.Year, DATA_INICIAL.Month, DATA_INICIAL.Day,
                DATA_FINAL.Year, DATA_FINAL.Month, DATA_FINAL.Day).ConfigureAwait(true);
            VISIVEL_LST_PAGAMENTOS_MENSALISTA = ListaMensalidadePaga.Count > 0;
        }

        private async Task loadPagamentosMensalidadeSalas()
        {
            ListaMensalidadeSalaPaga = await new DatabaseHelper().Pega_Mensalidade_Sala_Paga(DATA_INICIAL.Year, DATA_INICIAL.Month, DATA_INICIAL.Day,
                DATA_FINAL.Year, DATA_FINAL.Month, DATA_FINAL.Day).ConfigureAwait(true);
            VISIVEL_LST_PAGAMENTOS_SALA = ListaMensalidadeSalaPaga.Count > 0;
        }

        /// <summary>
        /// Pagamentos de convênio feitos entre as duas datas.
        /// </summary>
        private async Task loadPagamentosConvenios()
        {
            var PAGOS = await new DatabaseHelper().GetAllConvenioPago().ConfigureAwait(true);
            ListaConvenioPago = PAGOS.Where(x => x.DATA_PAGAMENTO.Date >= DATA_INICIAL.Date && x.DATA_PAGAMENTO.Date <= DATA_FINAL.Date)
                                     .OrderBy(x => x.DATA_PAGAMENTO).ToList();
            VISIVEL_LST_PAGAMENTOS_CONVENIO = ListaConvenioPago.Count > 0;
        }

        /// <summary>
        /// Mensalistas com a mensalidade vencida (válido até antes de hoje).
        /// </summary>
        private async Task loadMensalistaNaoPago()
        {
            IMensalistaRepository _mensalistaRepository = new MensalistaRepository();
            var MENSALISTAS = await _mensalistaRepository.GetAllMensalista().ConfigureAwait(true);
            ListaMensalistaNaoPago = MENSALISTAS.Where(x => x.DATA_VALIDO_ATE.Date < DateTime.Now.Date).OrderBy(x => x.DATA_VALIDO_ATE).ToList();
            VISIVEL_LST_NAO_PAGO_MENSALIDADE = ListaMensalistaNaoPago.Count > 0;
        }

        /// <summary>
        /// Salas com a mensalidade vencida (válido até antes de hoje).
        /// </summary>
        private async Task loadSalaNaoPago()
        {
            ISalaRepository _salaRepository = new SalaRepository();
            var SALAS = await _salaRepository.GetAllSala().ConfigureAwait(true);
            ListaSalaNaoPago = SALAS.Where(x => x.DATA_VALIDO_ATE.Date < DateTime.Now.Date).OrderBy(x => x.DATA_VALIDO_ATE).ToList();
            VISIVEL_LST_NAO_PAGO_SALA = ListaSalaNaoPago.Count > 0;
        }

        private async Task loadConvenioDebito()
        {
            IConvenioRepository _convenioRepository = new ConvenioRepository();
            ListaConvenioDebito = await _convenioRepository.GetAllConvenioDebito().ConfigureAwait(true);
            VISIVEL_LST_DEBITOS_DOS_CONVENIOS = ListaConvenioDebito.Count > 0;
        }
    }
}
