using quabeTro.Models;
using quabeTro.Services.EntradaServicos;
using quabeTro.Services.Mensalista;
using quabeTro.Services.Tabelas;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Utils
{
    /// <summary>
    /// Conta de um veículo no pátio, da DATA_ENTRADA até agora. Preenche na própria entrada
    /// TOTAL_ESTADIA, TOTAL_SERVICO, TOTAL_DESC_PROMOCAO, TOTAL_TEMPO_UTILIZADO (minutos),
    /// TOTAL_PERIODO_UTILIZADO (períodos cobrados), TOTAL_CONTA e NOME_TABELA, e devolve a mesma
    /// entrada. O valor a pagar é TOTAL_ESTADIA + TOTAL_SERVICO - TOTAL_DESC_PROMOCAO.
    ///
    /// Tabela de preços (TAB_PRECOS_ESTADIA, a COBRA_QUE_TABELA da entrada): o tempo é cobrado em
    /// períodos de TEMPO_EM_MINUTOS. Cada linha Pnn é a nn-ésima hora; o primeiro período que
    /// começa nessa hora custa Pnn_HORA_A e cada período seguinte da mesma hora Pnn_HORA_B (numa
    /// tabela de 60 minutos só o A é usado; na de 30 minutos A é a primeira meia hora e B a
    /// segunda). Períodos a partir da 24a hora custam HORA_ADICIONAL ("Demais"). Com COBRA_24HRS a
    /// tabela recomeça a cada 24 horas. LIMITA_VALOR_MAXIMO da tabela (ou, sem ele,
    /// TABELA_LIMITA_VALOR_MAXIMO_CONTA dos parâmetros) limita o valor da estadia; com COBRA_24HRS
    /// o limite vale para cada 24 horas.
    ///
    /// Parâmetros: saída até TOLERANCIA_ENTRADA minutos depois da entrada é saída na tolerância
    /// (ENTROU_COMO 7, estadia zero); TOLERANCIA_MINUTOS_SAIDA são os minutos de um período já
    /// iniciado que ainda não o cobram (o primeiro período é sempre cobrado); com USA_PROMOCAO,
    /// permanência de até TEMPO_PROMOCAO minutos ganha VALOR_DESCONTO_PROMOCAO de desconto (até o valor da estadia).
    ///
    /// MINUTOS_DESCONTO (tempo de convênio ou selos) é descontado do tempo cobrado.
    /// </summary>
    public class Calculos
    {
        public async Task<TAB_ENTRADA> Calcula_Conta(TAB_ENTRADA ENTRADA, int MINUTOS_DESCONTO)
        {
            DateTime AGORA = DateTime.Now;
            int MINUTOS = (int)Math.Floor((AGORA - ENTRADA.DATA_ENTRADA).TotalMinutes);
            if (MINUTOS < 0) { MINUTOS = 0; }

            decimal ESTADIA = 0M;
            decimal DESC_PROMOCAO = 0M;
            int PERIODOS = 0;
            int TEMPO = MINUTOS;

            //SERVIÇOS LANÇADOS NA ENTRADA=====================
            decimal SERVICOS = 0M;
            if (!string.IsNullOrEmpty(ENTRADA.Id))
            {
                IEntradaServicoRepository _entradaServicoRepository = new EntradaServicoRepository();
                List<TAB_ENTRADA_SERVICOS> SERVICOS_LANCADOS = await _entradaServicoRepository.GetEntradaServico(ENTRADA.Id).ConfigureAwait(true);
                if (SERVICOS_LANCADOS != null)
                {
                    foreach (TAB_ENTRADA_SERVICOS item in SERVICOS_LANCADOS)
                    {
                        SERVICOS += item.VALOR_SERVICO * (item.QTE_SERVICO > 0 ? item.QTE_SERVICO : 1);
                    }
                }
            }

            if (ENTRADA.COD_EVENTO > 0)
            {
                // EVENTO: cobrado no recebimento pelo VALOR_EVENTO, não pela tabela
                TEMPO = MINUTOS;
            }
            else if (ENTRADA.ENTROU_COMO == 3 || ENTRADA.ENTROU_COMO == 5)
            {
                // SÓ SERVIÇO e SALA (a sala paga mensalidade): sem estadia
                TEMPO = MINUTOS;
            }
            else if (ENTRADA.ENTROU_COMO == 2 && !string.IsNullOrEmpty(ENTRADA.CPF_CNPJ_MENSALISTA))
            {
                // MENSALISTA: só o tempo fora do horário contratado (além da tolerância) é
                // excedente; serviços e excedente vão para o débito do mensalista quando
                // SERVICO_E_EXCED_PAGA_MENS = 1, senão não são cobrados.
                IMensalistaRepository _mensalistaRepository = new MensalistaRepository();
                TAB_MENSALISTAS MENSALISTA = await _mensalistaRepository.GetMensalista(ENTRADA.CPF_CNPJ_MENSALISTA).ConfigureAwait(true);

                if (MENSALISTA != null && MENSALISTA.IDENTIFICADOR != null)
                {
                    int EXCEDENTE = Minutos_Fora_Do_Horario(ENTRADA.DATA_ENTRADA, AGORA, MENSALISTA.HORA_ENTRADA, MENSALISTA.HORA_SAIDA);
                    if (EXCEDENTE <= MENSALISTA.TOL_ENTRADA_SAIDA) { EXCEDENTE = 0; }
                    TEMPO = EXCEDENTE;

                    if (MENSALISTA.SERVICO_E_EXCED_PAGA_MENS == 1)
                    {
                        TAB_PRECOS_ESTADIA TABELA = await Pega_Tabela(ENTRADA).ConfigureAwait(true);
                        ESTADIA = Valor_Estadia(TABELA, Math.Max(0, EXCEDENTE - MINUTOS_DESCONTO), out PERIODOS);
                    }
                    else
                    {
                        SERVICOS = 0M;
                    }
                }
                else
                {
                    // Mensalista não encontrado: cobra como avulso
                    TAB_PRECOS_ESTADIA TABELA = await Pega_Tabela(ENTRADA).ConfigureAwait(true);
                    ESTADIA = Valor_Estadia(TABELA, Math.Max(0, MINUTOS - MINUTOS_DESCONTO), out PERIODOS);
                }
            }
            else
            {
                // AVULSO
                if (App.PARAMETROS.TOLERANCIA_ENTRADA > 0 && MINUTOS <= App.PARAMETROS.TOLERANCIA_ENTRADA && (ENTRADA.ENTROU_COMO == 1 || ENTRADA.ENTROU_COMO == 7))
                {
                    ENTRADA.ENTROU_COMO = 7; // SAIDA NA TOLERANCIA / ISENTO
                }
                else
                {
                    if (ENTRADA.ENTROU_COMO == 7) { ENTRADA.ENTROU_COMO = 1; }

                    TAB_PRECOS_ESTADIA TABELA = await Pega_Tabela(ENTRADA).ConfigureAwait(true);
                    ESTADIA = Valor_Estadia(TABELA, Math.Max(0, MINUTOS - MINUTOS_DESCONTO), out PERIODOS);

                    if (App.PARAMETROS.USA_PROMOCAO == 1 && App.PARAMETROS.TEMPO_PROMOCAO > 0 && MINUTOS <= App.PARAMETROS.TEMPO_PROMOCAO)
                    {
                        DESC_PROMOCAO = Math.Min(App.PARAMETROS.VALOR_DESCONTO_PROMOCAO, ESTADIA);
                    }
                }
            }

            ENTRADA.TOTAL_ESTADIA = ESTADIA;
            ENTRADA.TOTAL_SERVICO = SERVICOS;
            ENTRADA.TOTAL_DESC_PROMOCAO = DESC_PROMOCAO;
            ENTRADA.TOTAL_TEMPO_UTILIZADO = TEMPO;
            ENTRADA.TOTAL_PERIODO_UTILIZADO = PERIODOS;
            ENTRADA.TOTAL_CONTA = ESTADIA + SERVICOS - DESC_PROMOCAO;

            return ENTRADA;
        }

        /// <summary>
        /// A tabela que a entrada cobra; também acerta NOME_TABELA. Tabela inexistente (ou sem
        /// período) lança exceção, para a conta não sair zerada.
        /// </summary>
        private async Task<TAB_PRECOS_ESTADIA> Pega_Tabela(TAB_ENTRADA ENTRADA)
        {
            ITabelaRepository _tabelaRepository = new TabelaRepository();
            TAB_PRECOS_ESTADIA TABELA = await _tabelaRepository.GetTabela(ENTRADA.COBRA_QUE_TABELA).ConfigureAwait(true);
            if (TABELA == null || TABELA.IDENTIFICADOR == null || TABELA.TEMPO_EM_MINUTOS <= 0)
            {
                throw new InvalidOperationException("Tabela de preços " + ENTRADA.COBRA_QUE_TABELA.ToString() + " não encontrada");
            }
            ENTRADA.NOME_TABELA = TABELA.NOME_TABELA;
            return TABELA;
        }

        /// <summary>
        /// Valor de MINUTOS na tabela; PERIODOS recebe os períodos cobrados.
        /// </summary>
        private static decimal Valor_Estadia(TAB_PRECOS_ESTADIA T, int MINUTOS, out int PERIODOS)
        {
            PERIODOS = 0;
            if (MINUTOS <= 0) { return 0M; }

            int PERIODO = T.TEMPO_EM_MINUTOS;
            PERIODOS = MINUTOS / PERIODO;
            if (MINUTOS % PERIODO > App.PARAMETROS.TOLERANCIA_MINUTOS_SAIDA) { PERIODOS++; }
            if (PERIODOS == 0) { PERIODOS = 1; }

            decimal[] HORA_A = { T.P01_HORA_A, T.P02_HORA_A, T.P03_HORA_A, T.P04_HORA_A, T.P05_HORA_A, T.P06_HORA_A, T.P07_HORA_A, T.P08_HORA_A, T.P09_HORA_A, T.P10_HORA_A, T.P11_HORA_A, T.P12_HORA_A, T.P13_HORA_A, T.P14_HORA_A, T.P15_HORA_A, T.P16_HORA_A, T.P17_HORA_A, T.P18_HORA_A, T.P19_HORA_A, T.P20_HORA_A, T.P21_HORA_A, T.P22_HORA_A, T.P23_HORA_A };
            decimal[] HORA_B = { T.P01_HORA_B, T.P02_HORA_B, T.P03_HORA_B, T.P04_HORA_B, T.P05_HORA_B, T.P06_HORA_B, T.P07_HORA_B, T.P08_HORA_B, T.P09_HORA_B, T.P10_HORA_B, T.P11_HORA_B, T.P12_HORA_B, T.P13_HORA_B, T.P14_HORA_B, T.P15_HORA_B, T.P16_HORA_B, T.P17_HORA_B, T.P18_HORA_B, T.P19_HORA_B, T.P20_HORA_B, T.P21_HORA_B, T.P22_HORA_B, T.P23_HORA_B };

            decimal LIMITE = T.LIMITA_VALOR_MAXIMO > 0M ? T.LIMITA_VALOR_MAXIMO : App.PARAMETROS.TABELA_LIMITA_VALOR_MAXIMO_CONTA;

            // Sem COBRA_24HRS tudo cai num só "dia", e o limite vale para a estadia inteira
            decimal TOTAL = 0M;
            decimal DIA = 0M;
            int DIA_ATUAL = 0;
            for (int p = 0; p < PERIODOS; p++)
            {
                int INICIO = p * PERIODO;
                if (T.COBRA_24HRS == 1)
                {
                    // Recomeça a tabela a cada 24 horas
                    if (INICIO / 1440 != DIA_ATUAL)
                    {
                        TOTAL += Limita(DIA, LIMITE);
                        DIA = 0M;
                        DIA_ATUAL = INICIO / 1440;
                    }
                    INICIO = INICIO % 1440;
                }

                int HORA = INICIO / 60; // 0 = 1a hora
                decimal VALOR;
                if (HORA >= 23) { VALOR = T.HORA_ADICIONAL; }
                else if (INICIO % 60 < PERIODO) { VALOR = HORA_A[HORA]; }   // primeiro período da hora
                else { VALOR = HORA_B[HORA]; }                              // demais períodos da hora

                DIA += VALOR;
            }
            TOTAL += Limita(DIA, LIMITE);

            return TOTAL;
        }

        private static decimal Limita(decimal VALOR, decimal LIMITE)
        {
            if (LIMITE > 0M && VALOR > LIMITE) { return LIMITE; }
            return VALOR;
        }

        /// <summary>
        /// Minutos entre INICIO e FIM fora da janela diária do mensalista, das HORA_ENTRADA:00 até o
        /// fim da hora HORA_SAIDA (como a entrada confere: hora &gt; HORA_SAIDA é fora); zero em
        /// qualquer das duas quer dizer sem limite daquele lado.
        /// </summary>
        private static int Minutos_Fora_Do_Horario(DateTime INICIO, DateTime FIM, int HORA_ENTRADA, int HORA_SAIDA)
        {
            if (FIM <= INICIO) { return 0; }
            if (HORA_ENTRADA <= 0 && HORA_SAIDA <= 0) { return 0; }

            double DENTRO = 0;
            for (DateTime DIA = INICIO.Date; DIA <= FIM.Date; DIA = DIA.AddDays(1))
            {
                DateTime ABRE = DIA.AddHours(HORA_ENTRADA > 0 ? HORA_ENTRADA : 0);
                DateTime FECHA = HORA_SAIDA > 0 ? DIA.AddHours(HORA_SAIDA + 1) : DIA.AddDays(1);
                DateTime DE = ABRE > INICIO ? ABRE : INICIO;
                DateTime ATE = FECHA < FIM ? FECHA : FIM;
                if (ATE > DE) { DENTRO += (ATE - DE).TotalMinutes; }
            }
            return (int)Math.Floor((FIM - INICIO).TotalMinutes - DENTRO);
        }
    }
}
