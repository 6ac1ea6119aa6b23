/*
 * Builds ESC/POS byte streams for tickets, receipts and reports and sends them to the configured
 * printer. Every print follows one order. Inicia clears the buffer, reads the paper width and
 * writes the header. The body helpers (Linha, Campo, Valor, Centro, Expandido, Separador, Imagem)
 * append to the buffer. Finaliza adds the footer and cut, reloads the settings and calls Envia.
 * The buffer and width are shared instance fields, so an instance must run one print at a time,
 * and no body helper may run before Inicia.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;
using quabeTro.ModelConectCar;
using quabeTro.Models;
using quabeTro.ModelsRelatorios;
using quabeTro.PrinterBT;
using quabeTro.Services.Relatorios;
using Vip.PrinterESCPOS.EscPosCommands;
using Vip.PrinterESCPOS.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.Utils
{
    /// <summary>
    /// Prints tickets and receipts on the printer chosen in Programação -> Configura Impressora.
    /// The settings live in Preferences and are loaded by Carrega_Impressora.
    /// Every print returns false when no printer is set up or the printer could not be reached.
    /// </summary>
    public class ImprimeRecibo
    {
        /// <summary>
        /// Static, so settings loaded by any instance are seen by all; Carrega_Impressora
        /// overwrites them from Preferences.
        /// </summary>
        public static string NOME_IMPRESSORA_BLUETOOTH = "";
        /// <summary>
        /// Kept as text; Finaliza parses it, and a value that cannot be parsed gives no blank
        /// lines.
        /// </summary>
        public static string LINHAS_RODAPE = "3";
        public static bool USA_WIFI;
        public static string IP_WIFI = "";

        /// <summary>
        /// Reads the printer settings; with no printer named, or "NENHUMA", nothing is printed.
        /// </summary>
        public void Carrega_Impressora()
        {
            NOME_IMPRESSORA_BLUETOOTH = Preferences.Get("NOME_IMPRESSORA_BLUETOOTH", "");
            LINHAS_RODAPE = Preferences.Get("LINHAS_RODAPE", "3");
            USA_WIFI = Preferences.Get("USA_WIFI", false);
            IP_WIFI = Preferences.Get("IP_WIFI", "");
            // App.USA_IMPRESSORA follows the same test that Envia uses to refuse sending.
            App.USA_IMPRESSORA = NOME_IMPRESSORA_BLUETOOTH.Length > 0 && NOME_IMPRESSORA_BLUETOOTH != "NENHUMA";
        }

        /// <summary>
        /// Reads an image file of the store (BMP) from the app's data folder; null when absent.
        /// </summary>
        public byte[] Le_Imagem(string arquivo)
        {
            try
            {
                // The file is looked for in the same folder as the mobile service's local
                // database; any IO error gives null, just like a missing file.
                string caminho = Path.Combine(MobileServiceClient.DefaultDatabasePath, arquivo);
                return File.Exists(caminho) ? File.ReadAllBytes(caminho) : null;
            }
            catch
            {
                return null;
            }
        }

        #region Cupons
        public async Task<bool> Imprime_Entrada(byte[] FOTO_IMPRIMIR, TAB_ENTRADA entrada, string MSG_MENSALISTA, List<TAB_SERVICOS> servicos)
        {
            Inicia("CUPOM DE ENTRADA");
            // An empty plate is skipped; the ticket number below is printed in any case.
            if (!string.IsNullOrEmpty(entrada.PLACA))
                Expandido(entrada.PLACA);
            Expandido("No " + entrada.SEQUENCIAL_ENTRADA);
            Linha();
            Campo("Entrada: ", entrada.DATA_ENTRADA.ToString("dd/MM/yyyy HH:mm"));
            // Motivo maps the entry type code to a word; an unknown code gives empty text, and
            // Campo then drops the line.
            Campo("Tipo: ", Motivo(entrada.ENTROU_COMO));
            // With no maker and no model, the trim leaves empty text and Campo drops the line.
            Campo("Veiculo: ", (entrada.FABRICANTE_CARRO + " " + entrada.MODELO_CARRO).Trim());
            Campo("Cor: ", entrada.COR_CARRO);
            if (entrada.BOX > 0) Campo("Box: ", entrada.BOX.ToString());
            Campo("Sala: ", entrada.NOME_SALA);
            Campo("Evento: ", entrada.NOME_EVENTO);
            Campo("Tabela: ", entrada.NOME_TABELA);
            // Each line of the member message is printed as its own line; Campo drops blank ones,
            // and a null message prints nothing.
            foreach (var l in (MSG_MENSALISTA ?? "").Split('\n'))
                Campo("", l);
            if (servicos != null && servicos.Count > 0)
            {
                Separador();
                // The image prints only if its bytes exist, because Imagem ignores null.
                Imagem(AGUA_SERVICOS.Files_Array);
                Linha("Servicos:");
                foreach (var s in servicos)
                    Valor(s.CODIGO_SERVICO + " " + s.DESCRICAO, s.VALOR_SERVICO);
            }
            if (!string.IsNullOrEmpty(entrada.DECLARACAO_OBJETOS))
            {
                Separador();
                Linha("Objetos declarados:");
                Linha(entrada.DECLARACAO_OBJETOS);
            }
            // The photo needs both bytes and the option set to 1; when App.PARAMETROS is null the
            // comparison is false and nothing prints. The bytes are appended as they are, without
            // Imagem's conversion, so they must already be printer commands.
            if (FOTO_IMPRIMIR != null && App.PARAMETROS?.IMPRIME_FOTO_CUPOM == 1)
            {
                Add(_cmd.Alignment.Center());
                Add(FOTO_IMPRIMIR);
                Add(_cmd.Alignment.Left());
            }
            // A saída lê 9 dígitos (sequencial) no código de barras ou o Id (36) no QR Code.
            if (App.PARAMETROS?.IMPRIME_CODIGO_BARRAS == 1)
            {
                Add(_cmd.Alignment.Center());
                // D9 pads the number to nine digits, so 1234 prints as 000001234; when both
                // options are on, the barcode is used and the QR code is not.
                Add(_cmd.BarCode.Code128(entrada.SEQUENCIAL_ENTRADA.ToString("D9")));
                Add(_cmd.Alignment.Left());
            }
            else if (App.PARAMETROS?.IMPRIME_CODIGO_QRCODE == 1 && !string.IsNullOrEmpty(entrada.Id))
            {
                Add(_cmd.Alignment.Center());
                Add(_cmd.QrCodePrint.Print(entrada.Id, QrCodeSize.Size1));
                Add(_cmd.Alignment.Left());
            }
            // The ten notice messages print centred; Centro skips the empty ones.
            if (App.PARAMETROS?.IMPRIME_MSG == 1 && App.MSG != null)
            {
                Separador();
                foreach (var m in new[] { App.MSG.MENSAGEM_AVISO_1, App.MSG.MENSAGEM_AVISO_2, App.MSG.MENSAGEM_AVISO_3, App.MSG.MENSAGEM_AVISO_4, App.MSG.MENSAGEM_AVISO_5,
                                          App.MSG.MENSAGEM_AVISO_6, App.MSG.MENSAGEM_AVISO_7, App.MSG.MENSAGEM_AVISO_8, App.MSG.MENSAGEM_AVISO_9, App.MSG.MENSAGEM_AVISO_10 })
                    Centro(m);
            }
            // Finaliza returns whether the bytes reached the printer.
            return await Finaliza().ConfigureAwait(true);
        }

        public async Task<bool> Imprime_Termo_Perda_Cupom(TAB_ENTRADA entrada)
        {
            Inicia("TERMO DE RESPONSABILIDADE");
            Centro("PERDA DE CUPOM", true);
            Linha();
            Linha("Declaro que perdi o cupom de entrada do veiculo abaixo e assumo total responsabilidade pela sua retirada.");
            Linha();
            Campo("Placa: ", entrada.PLACA);
            Campo("Ticket: ", entrada.SEQUENCIAL_ENTRADA.ToString());
            Campo("Veiculo: ", (entrada.FABRICANTE_CARRO + " " + entrada.MODELO_CARRO).Trim());
            Campo("Cor: ", entrada.COR_CARRO);
            Campo("Entrada: ", entrada.DATA_ENTRADA.ToString("dd/MM/yyyy HH:mm"));
            Linha();
            Linha("Nome:");
            Linha("RG/CPF:");
            Linha("Telefone:");
            Linha();
            Linha();
            // A line of underscores across the full paper width for the signature.
            Linha(new string('_', COLUNAS));
            Centro("Assinatura");
            return await Finaliza().ConfigureAwait(true);
        }

        public async Task<bool> Imprime_Recibo_Carro_Excluido(TAB_ENTRADA entrada)
        {
            Inicia("CARRO EXCLUIDO");
            Campo("Placa: ", entrada.PLACA);
            Campo("Ticket: ", entrada.SEQUENCIAL_ENTRADA.ToString());
            Campo("Entrada: ", entrada.DATA_ENTRADA.ToString("dd/MM/yyyy HH:mm"));
            Campo("Exclusao: ", DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
            // Tempo prints minutes as hours and minutes, e.g. 135 as 02:15.
            Campo("Permanencia: ", Tempo(entrada.TOTAL_TEMPO_UTILIZADO));
            Campo("Tabela: ", entrada.NOME_TABELA);
            Valor("Estadia", entrada.TOTAL_ESTADIA);
            Valor("Servicos", entrada.TOTAL_SERVICO);
            // The unpaid total is the stay plus services, printed in bold.
            Valor("Total nao recebido", entrada.TOTAL_ESTADIA + entrada.TOTAL_SERVICO, true);
            Campo("Operador: ", App.NOME_OPERADOR);
            return await Finaliza().ConfigureAwait(true);
        }

        public async Task<bool> Imprime_Teste(string placa, string marca, string modelo)
        {
            Inicia("TESTE DE IMPRESSAO");
            Expandido(placa);
            Campo("Marca: ", marca);
            Campo("Modelo: ", modelo);
            return await Finaliza().ConfigureAwait(true);
        }

        public async Task<bool> Cupom_Abertura(int SEQUENCIAL_ABERTURA)
        {
            Inicia("ABERTURA DE CAIXA");
            Expandido("No " + SEQUENCIAL_ABERTURA);
            Campo("Data: ", DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
            Campo("Operador: ", App.NOME_OPERADOR);
            return await Finaliza().ConfigureAwait(true);
        }

        public async Task<bool> Imprime_Serie_RPS(TAB_SEQUENCIAL sequencial)
        {
            Inicia("SERIE RPS");
            Campo("Serie RPS: ", sequencial.SERIE_RPS);
            Campo("Proximo RPS: ", sequencial.SEQUENCIAL_RPS.ToString());
            Campo("Data: ", DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
            Campo("Operador: ", App.NOME_OPERADOR);
            return await Finaliza().ConfigureAwait(true);
        }

        /// <summary>
        /// The RPS handed to the customer: series, number, taker, plate and value, then the store's
        /// RPS messages (Programação -> Mensagens).
        /// </summary>
        public async Task<bool> Imprime_RPS(TAB_RPS rps, string PLACA)
        {
            Inicia("RPS - RECIBO PROVISORIO DE SERVICOS");
            Campo("Serie: ", rps.SERIE);
            Campo("Numero: ", rps.NUMERO.ToString());
            Campo("Emissao: ", rps.DATA_RPS.ToString("dd/MM/yyyy HH:mm"));
            // The null-conditional reads leave the line out when App.CLIENTERPS or App.PARAMETROS
            // is not loaded.
            Campo("Inscricao Municipal: ", App.CLIENTERPS?.IM);
            Campo("Tomador CPF/CNPJ: ", rps.CPF_CNPJ);
            Campo("Placa: ", PLACA);
            Campo("Servico: ", App.PARAMETROS?.SERVICO_RPS);
            Valor("Valor", rps.VALOR, true);
            if (App.MSG != null)
                foreach (var m in new[] { App.MSG.MSG_RPS1, App.MSG.MSG_RPS2, App.MSG.MSG_RPS3, App.MSG.MSG_RPS4, App.MSG.MSG_RPS5 })
                    Centro(m);
            Campo("Operador: ", App.NOME_OPERADOR);
            return await Finaliza().ConfigureAwait(true);
        }

        /// <summary>
        /// tipo "" is a car's receipt; "Fundo Caixa", "Sangria", "Mensalista", "Sala" and "Convenio"
        /// the till's other receipts. The amounts are printed as stored (a withdrawal is negative).
        /// </summary>
        public async Task<bool> Imprime_Recibo_Caixa(string tipo, TAB_CAIXA caixa, TAB_MENSALISTAS mensalista = null, List<TAB_MENSALISTAS_DEBITOS> debitosMensalista = null,
                                                     TAB_SALAS sala = null, TAB_CONVENIO convenio = null, List<TAB_CONVENIO_DEBITOS> debitosConvenio = null,
                                                     List<TAB_ENTRADA_SERVICOS> servicos = null)
        {
            // Any tipo not in this list, including the empty one, gets the plain RECIBO title.
            Inicia(tipo == "Fundo Caixa" ? "FUNDO DE CAIXA"
                 : tipo == "Sangria" ? "SANGRIA DE CAIXA"
                 : tipo == "Mensalista" ? "RECIBO DE MENSALIDADE"
                 : tipo == "Sala" ? "RECIBO MENSALIDADE SALA"
                 : tipo == "Convenio" ? "RECIBO DE CONVENIO"
                 : "RECIBO");
            Campo("Numero: ", caixa.SEQUENCIAL.ToString());
            Campo("Data: ", caixa.DATA_MOVIMENTO.ToString("dd/MM/yyyy HH:mm"));
            Campo("Operador: ", caixa.NOME_OPERADOR);

            // The vehicle block prints only for a car's receipt, that is, an empty tipo.
            if (string.IsNullOrEmpty(tipo))
            {
                Separador();
                if (!string.IsNullOrEmpty(caixa.PLACA))
                    Expandido(caixa.PLACA);
                Campo("Tipo: ", Motivo(caixa.TIPO_OPERACAO));
                Campo("Veiculo: ", (caixa.FABRICANTE_CARRO + " " + caixa.MODELO_CARRO).Trim());
                Campo("Entrada: ", caixa.DATA_ENTRADA.ToString("dd/MM/yyyy HH:mm"));
                Campo("Saida: ", caixa.DATA_MOVIMENTO.ToString("dd/MM/yyyy HH:mm"));
                Campo("Permanencia: ", Tempo(caixa.TOTAL_TEMPO_UTILIZADO));
                Campo("Tabela: ", caixa.NOME_TABELA);
                Campo("Sala: ", caixa.NOME_SALA);
                Campo("Evento: ", caixa.NOME_EVENTO);
                Valor("Estadia", caixa.ESTADIA);
                if (caixa.EVENTO != 0) Valor("Evento", caixa.EVENTO);
                // Each service line shows the quantity and description, and its value times the
                // quantity with a minimum of one, so a quantity of 0 still shows the unit value.
                if (servicos != null && servicos.Count > 0)
                {
                    Imagem(AGUA_SERVICOS.Files_Array);
                    foreach (var s in servicos)
                        Valor(s.QTE_SERVICO + " " + s.DESCRICAO_SERVICO, s.VALOR_SERVICO * Math.Max(1, s.QTE_SERVICO));
                }
                Valor("Servicos", caixa.SERVICOS);
                // Discounts are printed negated so they read as deductions.
                if (caixa.DESCONTO_PROMO != 0) Valor("Desconto promocao", -caixa.DESCONTO_PROMO);
                if (caixa.DESCONTO != 0) Valor("Desconto", -caixa.DESCONTO);
                if (caixa.ACRESCIMO != 0) Valor("Acrescimo", caixa.ACRESCIMO);
                if (caixa.CONVENIO != 0) Valor("Convenio " + caixa.NOME_CONVENIO, caixa.CONVENIO);
                if (caixa.QTE_SELO > 0) Campo("Selos: ", caixa.QTE_SELO.ToString());
                if (caixa.CORTESIA != 0) Valor("Cortesia", caixa.CORTESIA);
                // The total is A_RECEBER minus DESCONTO plus ACRESCIMO, e.g. 20.00 − 2.00 + 1.00
                // prints 19.00; the promotion, agreement and courtesy lines above are not part of
                // this sum.
                Valor("TOTAL", caixa.A_RECEBER - caixa.DESCONTO + caixa.ACRESCIMO, true);
            }

            // The member block needs a name. Its monthly fee line appears only on a Mensalista
            // receipt, and its debts are printed with their own total.
            if (mensalista != null && !string.IsNullOrEmpty(mensalista.NOME))
            {
                Separador();
                Campo("Mensalista: ", mensalista.NOME);
                Campo("CPF/CNPJ: ", mensalista.CPF_CNPJ);
                if (tipo == "Mensalista") Valor("Mensalidade", mensalista.VALOR_MENSALIDADE);
                Campo("Valido ate: ", mensalista.DATA_VALIDO_ATE.ToString("dd/MM/yyyy"));
                Debitos_Mensalista(debitosMensalista);
            }
            if (sala != null)
            {
                Separador();
                Campo("Sala: ", sala.NUMERO_SALA + " " + sala.NOME_SALA);
                Campo("CPF/CNPJ: ", sala.CPF_CNPJ);
                Valor("Mensalidade", sala.MENSALIDADE_SALA);
                Campo("Valido ate: ", sala.DATA_VALIDO_ATE.ToString("dd/MM/yyyy"));
            }
            if (convenio != null)
            {
                Separador();
                Campo("Convenio: ", convenio.NOME);
                Campo("CPF/CNPJ: ", convenio.CPF_CNPJ);
                Debitos_Convenio(debitosConvenio);
            }

            // Only non-zero payment amounts are printed.
            Separador();
            if (caixa.DINHEIRO != 0) Valor("Dinheiro", caixa.DINHEIRO);
            // The CHEQUE amount is printed as Pix, after the Pix logo.
            if (caixa.CHEQUE != 0)
            {
                Imagem(LOGO_PIX_NFC.Files_Array);
                Valor("Pix", caixa.CHEQUE);
            }
            if (caixa.CARTAO != 0) Valor("Cartao " + caixa.NOME_CARTAO, caixa.CARTAO);
            if (caixa.CONECT_CAR != 0) Valor("ConectCar", caixa.CONECT_CAR);
            if (caixa.SEM_PARAR != 0) Valor("SemParar", caixa.SEM_PARAR);
            // Campo drops the authorisation line when there is no code.
            Campo("Autorizacao: ", caixa.COD_AUTORIZACAO_CONECTCAR_SEMPARAR);
            // Only the till's other receipts get this total, the sum of cash, CHEQUE and card;
            // CONECT_CAR and SEM_PARAR are not part of it.
            if (!string.IsNullOrEmpty(tipo))
                Valor("TOTAL", caixa.DINHEIRO + caixa.CHEQUE + caixa.CARTAO, true);
            if (caixa.TROCO != 0) Valor("Troco", caixa.TROCO);

            // Signature lines are printed only for an agreement that asks for them.
            if (convenio != null && convenio.IMPRIME_CAMPO_ASSINATURA == 1)
            {
                Linha();
                Linha();
                Linha(new string('_', COLUNAS));
                Centro("Assinatura");
            }
            return await Finaliza().ConfigureAwait(true);
        }

        public async Task<bool> Imprime_Debitos_Mensalista(List<TAB_MENSALISTAS_DEBITOS> debitos, TAB_MENSALISTAS mensalista)
        {
            Inicia("DEBITOS DO MENSALISTA");
            Campo("Mensalista: ", mensalista.NOME);
            Campo("CPF/CNPJ: ", mensalista.CPF_CNPJ);
            Campo("Valido ate: ", mensalista.DATA_VALIDO_ATE.ToString("dd/MM/yyyy"));
            Valor("Mensalidade", mensalista.VALOR_MENSALIDADE);
            // The total is the monthly fee plus the debts summed while they are printed, e.g. a
            // 150.00 fee and 20.00 of debts print 170.00.
            decimal total = mensalista.VALOR_MENSALIDADE + Debitos_Mensalista(debitos);
            Separador();
            Valor("TOTAL", total, true);
            return await Finaliza().ConfigureAwait(true);
        }

        public async Task<bool> Imprime_Debitos_Convenio(List<TAB_CONVENIO_DEBITOS> debitos, TAB_CONVENIO convenio)
        {
            Inicia("DEBITOS DO CONVENIO");
            Campo("Convenio: ", convenio.NOME);
            Campo("CPF/CNPJ: ", convenio.CPF_CNPJ);
            // Only the debts are summed, since no fee is printed for an agreement.
            decimal total = Debitos_Convenio(debitos);
            Separador();
            Valor("TOTAL", total, true);
            return await Finaliza().ConfigureAwait(true);
        }

        /// <summary>Prints the member's debts and returns their sum.</summary>
        decimal Debitos_Mensalista(List<TAB_MENSALISTAS_DEBITOS> debitos)
        {
            decimal total = 0;
            // With no debts nothing is printed, not even the heading, and 0 is returned.
            if (debitos == null || debitos.Count == 0)
                return total;
            Linha("Debitos:");
            foreach (var d in debitos)
            {
                Linha(d.DATA_QDO_FOI.ToString("dd/MM/yy HH:mm") + " " + d.PLACA);
                // Zero stay or service values are not printed, and they add nothing to the sum.
                if (d.VALOR_ESTADIA != 0) Valor("  Estadia " + Tempo(d.TEMPO_EXCEDIDO), d.VALOR_ESTADIA);
                if (d.VALOR_SERVICO != 0) Valor("  " + d.DESCRICAO_SERVICO, d.VALOR_SERVICO);
                total += d.VALOR_ESTADIA + d.VALOR_SERVICO;
            }
            Valor("Total debitos", total);
            return total;
        }

        /// <summary>Prints the agreement's debts and returns their sum.</summary>
        decimal Debitos_Convenio(List<TAB_CONVENIO_DEBITOS> debitos)
        {
            decimal total = 0;
            if (debitos == null || debitos.Count == 0)
                return total;
            // The heading includes the number of debts.
            Linha("Debitos: " + debitos.Count);
            foreach (var d in debitos)
            {
                Valor(d.DATA_HORA.ToString("dd/MM/yy HH:mm") + " " + d.PLACA, d.VALOR_DEBITO);
                total += d.VALOR_DEBITO;
            }
            Valor("Total debitos", total);
            return total;
        }

        /// <summary>
        /// Codes 1 to 8 name the entry type; anything else returns empty text, so Campo leaves the
        /// line out.
        /// </summary>
        static string Motivo(int tipo)
        {
            switch (tipo)
            {
                case 1: return "Avulso";
                case 2: return "Mensalista";
                case 3: return "So servicos";
                case 4: return "Evento";
                case 5: return "Sala";
                case 6: return "Cortesia";
                case 7: return "Tolerancia";
                case 8: return "Convenio";
                default: return "";
            }
        }

        /// <summary>
        /// Hours do not wrap at 24: 1500 minutes print as 25:00.
        /// </summary>
        static string Tempo(int minutos) => (minutos / 60).ToString("00") + ":" + (minutos % 60).ToString("00");
        #endregion

        #region Relatorios
        // Os relatórios imprimem as linhas montadas pelo RelatorioRepository para a tela.
        readonly IRelatorioRepository _relatorio = new RelatorioRepository();

        /// <summary>
        /// Each report method wraps the repository call in a lambda, so Relatorio can catch a
        /// failure and return false without printing; EXECUTAR_FECHAMENTO equal to 1 is passed on
        /// as a boolean.
        /// </summary>
        public async Task<bool> Imprime_Relatorio_Caixa(PEDE_REL_CAIXA REL, List<TAB_CAIXA> ListaCaixa, List<TAB_RPS> ListaRPS)
            => await Relatorio(() => _relatorio.Monta_Movimento_do_Caixa(REL.DIA_PER, REL.EXECUTAR_FECHAMENTO == 1, REL.DATA_INICIO, REL.DATA_FINAL, ListaCaixa, ListaRPS)).ConfigureAwait(true);

        public async Task<bool> Imprime_Relatorio_Operador(PEDE_REL_CAIXA REL, List<REL_OPERADOR> ListaOperador)
            => await Relatorio(() => _relatorio.Monta_Movimento_do_Operador(REL.DIA_PER, REL.EXECUTAR_FECHAMENTO == 1, REL.DATA_INICIO, REL.DATA_FINAL, ListaOperador)).ConfigureAwait(true);

        public async Task<bool> Imprime_Servico_Vendido(PEDE_REL_CAIXA REL, List<TAB_SERVICOS_VENDIDOS> ListaServicoVendido)
            => await Relatorio(() => _relatorio.Monta_Servicos_Vendidos(REL.DIA_PER, REL.EXECUTAR_FECHAMENTO == 1, REL.DATA_INICIO, REL.DATA_FINAL, ListaServicoVendido)).ConfigureAwait(true);

        public async Task<bool> Imprime_Fat_Tabelas(PEDE_REL_CAIXA REL, List<TAB_CAIXA> ListaFatTabelas)
            => await Relatorio(() => _relatorio.Monta_Fat_Tabelas(REL.DIA_PER, REL.EXECUTAR_FECHAMENTO == 1, REL.DATA_INICIO, REL.DATA_FINAL, ListaFatTabelas)).ConfigureAwait(true);

        public async Task<bool> Imprime_Relacao_RPS(PEDE_REL_CAIXA REL, List<TAB_RPS> ListaRPS)
            => await Relatorio(() => _relatorio.Monta_Lista_RPS(REL.DIA_PER, REL.EXECUTAR_FECHAMENTO == 1, REL.DATA_INICIO, REL.DATA_FINAL, ListaRPS)).ConfigureAwait(true);

        public async Task<bool> Imprime_Faturamento_Cartao(PEDE_REL_CAIXA REL, List<TAB_CAIXA> ListaFatCrtConv)
            => await Relatorio(() => _relatorio.Monta_Faturamento_Cartao(REL.DIA_PER, REL.EXECUTAR_FECHAMENTO == 1, REL.DATA_INICIO, REL.DATA_FINAL, ListaFatCrtConv)).ConfigureAwait(true);

        /// <summary>
        /// Agreement billing is the one report builder that takes no closing flag.
        /// </summary>
        public async Task<bool> Imprime_Faturamento_Convenio(PEDE_REL_CAIXA REL, List<TAB_CAIXA> ListaFatCrtConv)
            => await Relatorio(() => _relatorio.Monta_Faturamento_Convenio(REL.DIA_PER, REL.DATA_INICIO, REL.DATA_FINAL, ListaFatCrtConv)).ConfigureAwait(true);

        public async Task<bool> Imprime_Carros_Evento(PEDE_REL_CAIXA REL, List<TAB_CAIXA> ListaCarro_Evento)
            => await Relatorio(() => _relatorio.Monta_carros_nos_eventos(REL.DIA_PER, REL.EXECUTAR_FECHAMENTO == 1, REL.DATA_INICIO, REL.DATA_FINAL, ListaCarro_Evento)).ConfigureAwait(true);

        public async Task<bool> Imprime_Ocorrencias(PEDE_REL_CAIXA REL, TAB_SEQUENCIAL sequenciais, List<TAB_OCORRENCIAS> ListaOcorrencias)
            => await Relatorio(() => _relatorio.Monta_Ocorrencias(REL.DIA_PER, REL.EXECUTAR_FECHAMENTO == 1, REL.DATA_INICIO, REL.DATA_FINAL, sequenciais, ListaOcorrencias)).ConfigureAwait(true);

        /// <summary>"PLACA": one plate's history; "SEM_PLACA": every car in the period.</summary>
        public async Task<bool> Imprime_HistoricoPlaca(string tipo, PEDE_REL_CAIXA REL, List<TAB_CAIXA> ListaHistoricoPlaca)
            => await Relatorio(() => tipo == "PLACA" ? _relatorio.Monta_HistoricoPlaca(ListaHistoricoPlaca)
                                                     : _relatorio.Monta_HistoricoNaData(REL.DATA_INICIO, REL.DATA_FINAL, ListaHistoricoPlaca)).ConfigureAwait(true);

        /// <summary>
        /// The plate-read, payment and unpaid lists use only the dates from REL, or nothing from
        /// it.
        /// </summary>
        public async Task<bool> Imprime_HistoricoPlacaALPR(PEDE_REL_CAIXA REL, List<TAB_ALPR> ListaALPR)
            => await Relatorio(() => _relatorio.Monta_ListaALPR(REL.DATA_INICIO, REL.DATA_FINAL, ListaALPR)).ConfigureAwait(true);

        /// <summary>
        /// Here the rows come from the repository's MontaAutorizacoesConectCar and are printed like
        /// any other report.
        /// </summary>
        public async Task<bool> ImprimeAutorizacoesConectCar(ConectCar_Transacoes RetAutorizacoes)
            => await Relatorio(() => _relatorio.MontaAutorizacoesConectCar(RetAutorizacoes)).ConfigureAwait(true);

        public async Task<bool> Imprime_PagamentosMensalidadeMensalistas(PEDE_REL_CAIXA REL, List<TAB_MENSALIDADE_PAGA> ListaMensalidadePaga)
            => await Relatorio(() => _relatorio.Monta_ListaMensalidadePaga(REL.DATA_INICIO, REL.DATA_FINAL, ListaMensalidadePaga)).ConfigureAwait(true);

        public async Task<bool> Imprime_PagamentosMensalidadeSalas(PEDE_REL_CAIXA REL, List<TAB_MENSAL_SALA_PAGA> ListaMensalidadeSalaPaga)
            => await Relatorio(() => _relatorio.Monta_ListaMensalidadeSalaPaga(REL.DATA_INICIO, REL.DATA_FINAL, ListaMensalidadeSalaPaga)).ConfigureAwait(true);

        public async Task<bool> Imprime_PagamentosConvenios(PEDE_REL_CAIXA REL, List<TAB_CONVENIO_PAGO> ListaConvenioPago)
            => await Relatorio(() => _relatorio.Monta_ListaConvenioPago(REL.DATA_INICIO, REL.DATA_FINAL, ListaConvenioPago)).ConfigureAwait(true);

        public async Task<bool> Imprime_ListaMensalistaNaoPago(List<TAB_MENSALISTAS> ListaMensalistaNaoPago)
            => await Relatorio(() => _relatorio.Monta_ListaMensalistaNaoPago(ListaMensalistaNaoPago)).ConfigureAwait(true);

        public async Task<bool> Imprime_ListaSalaNaoPago(List<TAB_SALAS> ListaSalaNaoPago)
            => await Relatorio(() => _relatorio.Monta_ListaSalaNaoPago(ListaSalaNaoPago)).ConfigureAwait(true);

        public async Task<bool> Imprime_ListaConvenioDebito(List<TAB_CONVENIO_DEBITOS> ListaConvenioDebito)
            => await Relatorio(() => _relatorio.Monta_ListaConvenioDebito(ListaConvenioDebito)).ConfigureAwait(true);

        /// <summary>
        /// Prints the report rows in condensed type: five columns of equal width, a cell spanning
        /// ColumnSpan of them and aligned as on the screen; a long text runs into the empty cells
        /// to its right, a single long text wraps.
        /// </summary>
        async Task<bool> Relatorio(Func<Task<List<TAB_RELATORIO>>> monta)
        {
            List<TAB_RELATORIO> linhas;
            try
            {
                // If the row builder fails, false is returned before anything is buffered.
                linhas = await monta().ConfigureAwait(true);
            }
            catch
            {
                return false;
            }
            // No title is passed, because the rows carry their own.
            Inicia(null);
            // Condensed text uses the printer's condensed width on 58 mm paper and 64 columns on
            // 80 mm. Cell i starts at i × colunas / 5, so with 64 columns the five cells start at
            // 0, 12, 25, 38 and 51.
            int colunas = _bobina58 ? _cmd.ColsCondensed : 64;
            Add(_cmd.FontMode.Condensed(PrinterModeState.On));
            // A null row list prints only the header and footer.
            foreach (var r in linhas ?? new List<TAB_RELATORIO>())
            {
                var textos = new[] { r.COL0, r.COL1, r.COL2, r.COL3, r.COL4 };
                var spans = new[] { r.ColumnSpan_col0, r.ColumnSpan_col1, r.ColumnSpan_col2, r.ColumnSpan_col3, r.ColumnSpan_col4 };
                var alinhamentos = new[] { r.HorizontalTextAlignment_col0, r.HorizontalTextAlignment_col1, r.HorizontalTextAlignment_col2, r.HorizontalTextAlignment_col3, r.HorizontalTextAlignment_col4 };
                // Bold in any cell makes the whole line bold, because bold is switched on and off
                // around the whole line.
                bool negrito = r.FontAttributes_col0 == FontAttributes.Bold || r.FontAttributes_col1 == FontAttributes.Bold || r.FontAttributes_col2 == FontAttributes.Bold
                               || r.FontAttributes_col3 == FontAttributes.Bold || r.FontAttributes_col4 == FontAttributes.Bold;

                var usadas = new List<int>();
                for (int i = 0; i < 5; i++)
                    if (!string.IsNullOrEmpty(textos[i])) usadas.Add(i);
                // A row with no text prints as a blank line.
                if (usadas.Count == 0)
                {
                    Linha();
                    continue;
                }
                if (negrito) Add(_cmd.FontMode.Bold(PrinterModeState.On));
                // A single text longer than the room from its cell to the edge is wrapped by Linha
                // instead of placed, e.g. a 70-character note in COL0 with 64 columns.
                if (usadas.Count == 1 && textos[usadas[0]].Length > colunas - usadas[0] * colunas / 5)
                {
                    Linha(textos[usadas[0]], colunas);
                }
                else
                {
                    var linha = new char[colunas];
                    for (int k = 0; k < colunas; k++) linha[k] = ' ';
                    for (int u = 0; u < usadas.Count; u++)
                    {
                        int i = usadas[u];
                        // A missing, unparsable or non-positive span counts as 1.
                        int span = int.TryParse(spans[i], out int s) && s > 0 ? s : 1;
                        int inicio = i * colunas / 5;
                        // The cell ends after span columns and never past the fifth: COL2 with
                        // span 2 on 64 columns covers 25 to 51.
                        int fim = Math.Min(5, i + span) * colunas / 5;
                        // limite is where the next filled cell starts, or the paper edge; a text
                        // can run into empty cells to its right but is cut at the next filled one.
                        int limite = u + 1 < usadas.Count ? usadas[u + 1] * colunas / 5 : colunas;
                        string t = textos[i];
                        int pos = inicio;
                        // A text that fits its cell is aligned inside it: "Placa" centred in COL0
                        // of 64 columns starts at (12 − 5) / 2 = 3.
                        if (t.Length <= fim - inicio)
                        {
                            if (alinhamentos[i] == TextAlignment.End) pos = fim - t.Length;
                            else if (alinhamentos[i] == TextAlignment.Center) pos = inicio + (fim - inicio - t.Length) / 2;
                        }
                        else if (t.Length > limite - inicio)
                        {
                            // Sem espaço à direita: um valor alinhado à direita invade a célula anterior.
                            pos = alinhamentos[i] == TextAlignment.End ? Math.Max(0, limite - t.Length) : inicio;
                        }
                        // Characters at or beyond limite are dropped, so an overlong text is cut
                        // off.
                        for (int k = 0; k < t.Length && pos + k < limite; k++)
                            linha[pos + k] = t[k];
                    }
                    // Trailing spaces are trimmed, and the line is sent at the condensed width so
                    // Linha does not wrap it again at the normal width.
                    Linha(new string(linha).TrimEnd(), colunas);
                }
                if (negrito) Add(_cmd.FontMode.Bold(PrinterModeState.Off));
            }
            // Condensed mode is turned off before the footer, which prints at normal width.
            Add(_cmd.FontMode.Condensed(PrinterModeState.Off));
            Campo("Emitido por: ", App.NOME_OPERADOR);
            return await Finaliza().ConfigureAwait(true);
        }
        #endregion

        #region Montagem e envio
        readonly EscPos _cmd = new EscPos();
        /// <summary>
        /// The buffer for the print being built; Inicia replaces it and Finaliza sends it.
        /// </summary>
        List<byte> _cupom = new List<byte>();
        /// <summary>
        /// Read from Preferences in Inicia; it stays on 58 mm paper when nothing is stored.
        /// </summary>
        bool _bobina58 = true;

        /// <summary>Columns of normal text: 32 on 58 mm paper, 48 on 80 mm.</summary>
        int COLUNAS => _bobina58 ? _cmd.ColsNomal : 48;

        /// <summary>
        /// Starts a ticket: reset, code page 850, the store's logo and identification, the header
        /// messages and the title (none when null).
        /// </summary>
        void Inicia(string titulo)
        {
            // Starting a new buffer discards anything left from an earlier print on this instance.
            _cupom = new List<byte>();
            // The width is read first, so every helper after this uses the right column count.
            _bobina58 = Preferences.Get("BOBINA58", true);
            Add(_cmd.InitializePrint.Initialize());
            Add(new byte[] { EscPos.ESC, (byte)'t', 2 });    // ESC t 2: tabela de caracteres 850
            Imagem(LOGOTIPO_CARRO.Files_Array);
            // The store name comes from App.AUTORIZADO and falls back to the RPS customer's name;
            // Centro skips it when both are empty.
            Centro(!string.IsNullOrEmpty(App.AUTORIZADO?.NOME_LOJA) ? App.AUTORIZADO.NOME_LOJA : App.CLIENTERPS?.NOME, true);
            if (App.CLIENTERPS != null)
            {
                // The RPS customer's name is printed again only when it differs from the store
                // name.
                if (App.CLIENTERPS.NOME != App.AUTORIZADO?.NOME_LOJA) Centro(App.CLIENTERPS.NOME);
                if (!string.IsNullOrEmpty(App.CLIENTERPS.CPF_CNPJ)) Centro("CNPJ/CPF: " + App.CLIENTERPS.CPF_CNPJ);
                // The address parts are joined with spaces and trimmed, so missing parts leave no
                // gap at either end.
                Centro((App.CLIENTERPS.logradouro + " " + App.CLIENTERPS.numero + " " + App.CLIENTERPS.complemento).Trim());
                Centro((App.CLIENTERPS.bairro + " " + App.CLIENTERPS.MUNICIPIO + " " + App.CLIENTERPS.estado).Trim());
            }
            if (App.MSG != null)
                foreach (var m in new[] { App.MSG.MENSAGEM_1, App.MSG.MENSAGEM_2, App.MSG.MENSAGEM_3, App.MSG.MENSAGEM_4, App.MSG.MENSAGEM_5,
                                          App.MSG.MENSAGEM_6, App.MSG.MENSAGEM_7, App.MSG.MENSAGEM_8, App.MSG.MENSAGEM_CABECALHO })
                    Centro(m);
            if (titulo != null)
            {
                Separador();
                Centro(titulo, true);
            }
            Separador();
        }

        void Add(byte[] bytes)
        {
            // Null command bytes are skipped, so the helpers can pass on whatever the command
            // builder returns.
            if (bytes != null)
                _cupom.AddRange(bytes);
        }

        /// <summary>A line of text, wrapped at the paper's width.</summary>
        void Linha(string texto = "", int colunas = 0)
        {
            // A width of 0 means the normal width of the current paper.
            if (colunas == 0) colunas = COLUNAS;
            texto = texto ?? "";
            // The do loop runs at least once, so an empty text still gives one blank line.
            do
            {
                // The line breaks at the last space at or before index colunas: with 32 columns, a
                // 40-character text whose last such space is at 28 prints 28 characters, then the
                // rest with its leading spaces removed.
                int corte = texto.Length <= colunas ? texto.Length : texto.LastIndexOf(' ', colunas);
                // With no usable space (none at all, or only at position 0), the text is cut hard
                // at the width.
                if (corte <= 0) corte = Math.Min(colunas, texto.Length);
                // Each piece is sent with its own line feed.
                Add(EscPos.Texto(texto.Substring(0, corte).TrimEnd() + "\n"));
                texto = texto.Substring(corte).TrimStart();
            }
            while (texto.Length > 0);
        }

        /// <summary>Label and text on one line; nothing when the text is empty.</summary>
        void Campo(string rotulo, string valor)
        {
            // A null or blank value prints nothing, label included.
            if (!string.IsNullOrWhiteSpace(valor))
                Linha(rotulo + valor.Trim());
        }

        /// <summary>Label on the left, amount on the right.</summary>
        void Valor(string rotulo, decimal valor, bool negrito = false)
        {
            // N2 uses the current culture's separators with two decimals, e.g. 1234.5 becomes
            // 1.234,50 under pt-BR.
            string v = valor.ToString("N2");
            rotulo = rotulo ?? "";
            // The label is cut so at least one space stays before the amount: with 48 columns and
            // "12,50" (5 characters) it keeps at most 42 characters, padded to 43.
            if (rotulo.Length > COLUNAS - v.Length - 1) rotulo = rotulo.Substring(0, COLUNAS - v.Length - 1);
            if (negrito) Add(_cmd.FontMode.Bold(PrinterModeState.On));
            Linha(rotulo.PadRight(COLUNAS - v.Length) + v);
            if (negrito) Add(_cmd.FontMode.Bold(PrinterModeState.Off));
        }

        void Centro(string texto, bool negrito = false)
        {
            // Blank text prints nothing, not even the alignment commands.
            if (string.IsNullOrWhiteSpace(texto))
                return;
            // Alignment goes back to left after every centred line, so the following lines are not
            // centred.
            Add(_cmd.Alignment.Center());
            if (negrito) Add(_cmd.FontMode.Bold(PrinterModeState.On));
            Linha(texto.Trim());
            if (negrito) Add(_cmd.FontMode.Bold(PrinterModeState.Off));
            Add(_cmd.Alignment.Left());
        }

        /// <summary>Centred, bold and double width (half the columns).</summary>
        void Expandido(string texto)
        {
            if (string.IsNullOrWhiteSpace(texto))
                return;
            Add(_cmd.Alignment.Center());
            Add(_cmd.FontMode.Bold(PrinterModeState.On));
            Add(_cmd.FontWidth.DoubleWidth2());
            // Double-width characters take two columns each, so the wrap width is halved: 16 on 58
            // mm paper with 32 columns.
            Linha(texto.Trim(), COLUNAS / 2);
            Add(_cmd.FontWidth.Normal());
            Add(_cmd.FontMode.Bold(PrinterModeState.Off));
            Add(_cmd.Alignment.Left());
        }

        void Separador() => Linha(new string('-', COLUNAS));

        /// <summary>A BMP of the store, centred and no wider than the paper (384 or 576 dots).</summary>
        void Imagem(byte[] bmp)
        {
            if (bmp == null)
                return;
            Add(_cmd.Alignment.Center());
            // The image is printed 384 dots wide on 58 mm paper and 576 dots on 80 mm.
            Add(_cmd.PrintImage(bmp, false, _bobina58 ? 384 : 576));
            Add(_cmd.Alignment.Left());
        }

        /// <summary>Footer message, date, the LINHAS_RODAPE blank lines and the cut; then sends.</summary>
        async Task<bool> Finaliza()
        {
            // The settings are reloaded on every print, so changes made on the configuration
            // screen apply to the next ticket.
            Carrega_Impressora();
            Separador();
            if (App.MSG != null) Centro(App.MSG.MENSAGEM_RODAPE);
            Centro(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
            // A value that does not parse leaves saltos at 0, and a negative value prints no blank
            // lines.
            int.TryParse(LINHAS_RODAPE, out int saltos);
            for (int i = 0; i < saltos; i++)
                Linha();
            // A partial cut ends every ticket.
            Add(_cmd.PaperCut.Partial());
            return await Envia(_cupom.ToArray()).ConfigureAwait(true);
        }

        /// <summary>
        /// Sends the bytes to the configured printer: raw TCP to IP_WIFI port 9100 when USA_WIFI,
        /// else the paired Bluetooth device named NOME_IMPRESSORA_BLUETOOTH.
        /// </summary>
        async Task<bool> Envia(byte[] dados)
        {
            // The printer name gates both connections: even with Wi-Fi on, an empty name or
            // NENHUMA refuses to send.
            if (string.IsNullOrEmpty(NOME_IMPRESSORA_BLUETOOTH) || NOME_IMPRESSORA_BLUETOOTH == "NENHUMA")
                return false;
            try
            {
                if (USA_WIFI)
                {
                    if (string.IsNullOrEmpty(IP_WIFI))
                        return false;
                    using (var tcp = new TcpClient())
                    {
                        // Nothing after these awaits touches the UI, so they do not need to resume
                        // on the calling context.
                        await tcp.ConnectAsync(IP_WIFI, 9100).ConfigureAwait(false);
                        var rede = tcp.GetStream();
                        await rede.WriteAsync(dados, 0, dados.Length).ConfigureAwait(false);
                        await rede.FlushAsync().ConfigureAwait(false);
                    }
                    // True means the bytes were written and flushed to the socket, not that the
                    // printer printed them.
                    return true;
                }
                // The Bluetooth sender is the platform implementation registered with
                // DependencyService; if none is registered, the result is false.
                var bluetooth = DependencyService.Get<IBlueToothService>();
                if (bluetooth == null)
                    return false;
                return await bluetooth.Print(NOME_IMPRESSORA_BLUETOOTH, dados).ConfigureAwait(true);
            }
            catch
            {
                // Any connection or send failure is reported as false.
                return false;
            }
        }
        #endregion
    }
}
