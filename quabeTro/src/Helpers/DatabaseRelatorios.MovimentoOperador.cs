/*
 * Turns an ordered list of operator movement records into the rows of a "movement by operator"
 * report for display. One pass walks the list and treats each run of consecutive records with the
 * same calendar date and operator name as a group. For each group it writes a header, then one
 * line per operation type with its count and value, then the group's total. A header is written
 * once, when the first record is seen, and a grand total is appended after the loop. Per-group
 * counters and "already written" flags are local variables, reset whenever the date or the
 * operator changes, so grouping depends entirely on the input order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using Xamarin.Forms;
using quabeTro.Models;
using quabeTro.ModelsRelatorios;

namespace quabeTro.Helpers
{
    public partial class DatabaseRelatorios : DatabaseHelper
    {
        /// <summary>
        /// Builds and returns the report rows for ListaOperador. DIA_PER == 0 selects daily layout,
        /// with a "Data:" row for each date and an optional FECHAMENTO title when
        /// EXECUTAR_FECHAMENTO is true. Any other value selects period layout, whose title shows
        /// DATA_INICIO and DATA_FINAL. An empty list produces an empty result with no title and no
        /// totals, because every row is added from inside the loop or depends on totals the loop
        /// builds.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Movimento_do_Operador(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<REL_OPERADOR> ListaOperador)
        {
            // Quantity per operation type within the current date/operator group. Each record adds
            // its QTE_TIPO_OPERACAO to the matching counter. All counters go back to zero when the
            // group changes.
            int QTE_RECEBIMENTO_AVULSO = 0;
            int QTE_RECEBIMENTO_CONVENIO = 0;
            int QTE_RECEBIMENTO_DEBITO_CONVENIO = 0;
            int QTE_RECEBIMENTO_SANGRIA = 0;
            int QTE_RECEBIMENTO_FUNDO_CAIXA = 0;
            int QTE_RECEBIMENTO_MENSALIDADE_MENS = 0;
            int QTE_RECEBIMENTO_MENSALIDADE_SALA = 0;
            int QTE_RECEBIMENTO_MENSALIDADE_CONV = 0;
            int QTE_RECEBIMENTO_EVENTO = 0;
            int QTE_RECEBIMENTO_ISENTO = 0;
            int QTE_RECEBIMENTO_SERVICO = 0;
            int QTE_RECEBIMENTO_MENSALISTA = 0;
            int QTE_RECEBIMENTO_SALA = 0;
            int QTE_RECEBIMENTO_CORTESIA = 0;
            int QTE_CARRO_EXCLUIDO = 0;

            // One flag per operation type, 0 or 1, set when that type's row has been written for
            // the current group. It keeps a type from producing a second row in the same group and
            // is cleared at each group change.
            int JA_RECEBIMENTO_AVULSO = 0;
            int JA_RECEBIMENTO_CONVENIO = 0;
            int JA_RECEBIMENTO_DEBITO_CONVENIO = 0;
            int JA_RECEBIMENTO_SANGRIA = 0;
            int JA_RECEBIMENTO_FUNDO_CAIXA = 0;
            int JA_RECEBIMENTO_MENSALIDADE_MENS = 0;
            int JA_RECEBIMENTO_MENSALIDADE_SALA = 0;
            int JA_RECEBIMENTO_MENSALIDADE_CONV = 0;
            int JA_RECEBIMENTO_EVENTO = 0;
            int JA_RECEBIMENTO_ISENTO = 0;
            int JA_RECEBIMENTO_SERVICO = 0;
            int JA_RECEBIMENTO_MENSALISTA = 0;
            int JA_RECEBIMENTO_SALA = 0;
            int JA_RECEBIMENTO_CORTESIA = 0;
            int JA_CARRO_EXCLUIDO = 0;

            // Starting date for the date comparison, so the first record normally opens a new
            // group and triggers the per-group resets.
            DateTime DATA_DIA = Convert.ToDateTime("2000/01/01");
            // impresso_data is 0 until the current date's block has been opened.
            // impresso_cabecalho is 0 until the report title rows have been written, which happens
            // once per call. mostrei_operador is 0 until the "Operador:" row for the current group
            // has been written.
            int impresso_data = 0;
            int impresso_cabecalho = 0;
            int mostrei_operador = 0;
            int teve_mais_de_um_forma = 0;
            string NOME_OPER = "";

            // Collects the rows in display order. It is returned even when the loop stops early
            // with an exception.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            // Any exception thrown while building ends the loop and is swallowed by the empty
            // catch, so the caller gets only the rows added up to that point. A null ListaOperador
            // throws on the foreach and so returns an empty list.
            try
            {
                int TIPO;
                int QTE = 0;
                decimal TOTAL = 0;
                // TT_CAIXA sums TOTAL over every record and is never reset, giving the grand
                // total. TT_OPER sums the current operator group and is reset whenever a new
                // "Operador:" row starts.
                decimal TT_CAIXA = 0;
                decimal TT_OPER = 0;
                DateTime DATA_MOVIMENTO = Convert.ToDateTime("01/01/01");
                // Waits 50 ms before reading the list, so the method always completes
                // asynchronously rather than on the calling thread's first step.
                await Task.Delay(50);
                // The list must already be ordered so that records of one date and operator are
                // adjacent. If an operator's records are split into separate runs on the same
                // date, each run gets its own "Operador:" block and its own Total row.
                foreach (REL_OPERADOR P_Reg in ListaOperador)
                {
                    TIPO = P_Reg.TIPO_OPERACAO;
                    DATA_MOVIMENTO = P_Reg.DATA_MOVIMENTO;
                    // A group changes when the calendar date (time of day ignored) or the operator
                    // name differs from the previous record. Operator number is not part of this
                    // comparison, only the name.
                    if ((DATA_MOVIMENTO.Date != DATA_DIA.Date) || (NOME_OPER != P_Reg.NOME_OPERADOR))
                    {
                        // A new date reopens the date block and forces a new "Operador:" row, even
                        // if the operator name is unchanged.
                        if (DATA_MOVIMENTO.Date != DATA_DIA.Date)
                        {
                            impresso_data = 0;
                            mostrei_operador = 0;
                        }

                        // A new operator on the same date forces a new "Operador:" row but leaves
                        // the date block open, so no second "Data:" row is written.
                        if (NOME_OPER != P_Reg.NOME_OPERADOR)
                        {
                            mostrei_operador = 0;
                            NOME_OPER = P_Reg.NOME_OPERADOR;
                        }
                        // Clearing the flags lets each operation type print again in the new
                        // group.
                        JA_RECEBIMENTO_AVULSO = 0;
                        JA_RECEBIMENTO_CONVENIO = 0;
                        JA_RECEBIMENTO_DEBITO_CONVENIO = 0;
                        JA_RECEBIMENTO_SANGRIA = 0;
                        JA_RECEBIMENTO_FUNDO_CAIXA = 0;
                        JA_RECEBIMENTO_MENSALIDADE_MENS = 0;
                        JA_RECEBIMENTO_MENSALIDADE_SALA = 0;
                        JA_RECEBIMENTO_MENSALIDADE_CONV = 0;
                        JA_RECEBIMENTO_EVENTO = 0;
                        JA_RECEBIMENTO_ISENTO = 0;
                        JA_RECEBIMENTO_SERVICO = 0;
                        JA_RECEBIMENTO_MENSALISTA = 0;
                        JA_RECEBIMENTO_SALA = 0;
                        JA_RECEBIMENTO_CORTESIA = 0;
                        JA_CARRO_EXCLUIDO = 0;

                        // Counts restart, so the rows of the new group show only that group's
                        // quantities.
                        QTE_RECEBIMENTO_AVULSO = 0;
                        QTE_RECEBIMENTO_CONVENIO = 0;
                        QTE_RECEBIMENTO_DEBITO_CONVENIO = 0;
                        QTE_RECEBIMENTO_SANGRIA = 0;
                        QTE_RECEBIMENTO_FUNDO_CAIXA = 0;
                        QTE_RECEBIMENTO_MENSALIDADE_MENS = 0;
                        QTE_RECEBIMENTO_MENSALIDADE_SALA = 0;
                        QTE_RECEBIMENTO_MENSALIDADE_CONV = 0;
                        QTE_RECEBIMENTO_EVENTO = 0;
                        QTE_RECEBIMENTO_ISENTO = 0;
                        QTE_RECEBIMENTO_SERVICO = 0;
                        QTE_RECEBIMENTO_MENSALISTA = 0;
                        QTE_RECEBIMENTO_SALA = 0;
                        QTE_RECEBIMENTO_CORTESIA = 0;
                        QTE_CARRO_EXCLUIDO = 0;
                        // Remembers the current record's date for the next comparison. Only its
                        // Date part is compared, so differing times within a day stay in one
                        // group.
                        DATA_DIA = DATA_MOVIMENTO;
                    }
                    else
                    {
                        // Same group: the values are stored again. This only changes the time of
                        // day kept in DATA_DIA, which the comparison ignores.
                        DATA_DIA = DATA_MOVIMENTO;
                        NOME_OPER = P_Reg.NOME_OPERADOR;
                    }
                    // Every record's value goes into the grand total, including records whose TIPO
                    // matches none of the cases below.
                    TOTAL = P_Reg.TOTAL;
                    TT_CAIXA = TT_CAIXA + TOTAL;
                    QTE = P_Reg.QTE_TIPO_OPERACAO;
                    // Adds this record's quantity to the counter for its type before any row is
                    // written, so the row written next shows the count including this record.
                    // Types not listed update no counter and produce no row, but their TOTAL still
                    // reaches TT_CAIXA and TT_OPER.
                    switch (TIPO)
                    {
                        case 9:
                            QTE_CARRO_EXCLUIDO = QTE_CARRO_EXCLUIDO + QTE;
                            break;
                        case 1:
                            QTE_RECEBIMENTO_AVULSO = QTE_RECEBIMENTO_AVULSO + QTE;
                            break;
                        case 8:
                            QTE_RECEBIMENTO_CONVENIO = QTE_RECEBIMENTO_CONVENIO + QTE;
                            break;
                        case 30:
                            QTE_RECEBIMENTO_DEBITO_CONVENIO = QTE_RECEBIMENTO_DEBITO_CONVENIO + QTE;
                            break;
                        case 31:
                            QTE_RECEBIMENTO_SANGRIA = QTE_RECEBIMENTO_SANGRIA + QTE;
                            break;
                        case 32:
                            QTE_RECEBIMENTO_FUNDO_CAIXA = QTE_RECEBIMENTO_FUNDO_CAIXA + QTE;
                            break;
                        case 33:
                            QTE_RECEBIMENTO_MENSALIDADE_MENS = QTE_RECEBIMENTO_MENSALIDADE_MENS + QTE;
                            break;
                        case 34:
                            QTE_RECEBIMENTO_MENSALIDADE_SALA = QTE_RECEBIMENTO_MENSALIDADE_SALA + QTE;
                            break;
                        case 35:
                            QTE_RECEBIMENTO_MENSALIDADE_CONV = QTE_RECEBIMENTO_MENSALIDADE_CONV + QTE;
                            break;
                        case 4:
                            QTE_RECEBIMENTO_EVENTO = QTE_RECEBIMENTO_EVENTO + QTE;
                            break;
                        case 7:
                            QTE_RECEBIMENTO_ISENTO = QTE_RECEBIMENTO_ISENTO + QTE;
                            break;
                        case 3:
                            QTE_RECEBIMENTO_SERVICO = QTE_RECEBIMENTO_SERVICO + QTE;
                            break;
                        case 2:
                            QTE_RECEBIMENTO_MENSALISTA = QTE_RECEBIMENTO_MENSALISTA + QTE;
                            break;
                        case 5:
                            QTE_RECEBIMENTO_SALA = QTE_RECEBIMENTO_SALA + QTE;
                            break;
                        case 6:
                            QTE_RECEBIMENTO_CORTESIA = QTE_RECEBIMENTO_CORTESIA + QTE;
                            break;
                    }
                    // The title rows are written once, on the first record. The date and operator
                    // rows for that record follow immediately below them.
                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        if (DIA_PER == 0)
                        {
                            // The FECHAMENTO title appears only in daily layout and only when
                            // EXECUTAR_FECHAMENTO is true.
                            if (EXECUTAR_FECHAMENTO == true)
                            {
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "FECHAMENTO", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Center, TextColor_col0 = "Purple", BackgroundColor_col0 = "LightYellow" });
                            }
                        }
                        RELATORIO.Add(new TAB_RELATORIO { COL0 = "MOVIMENTO DO OPERADOR", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Center, TextColor_col0 = "Black", BackgroundColor_col0 = "LightYellow" });
                        if (DIA_PER == 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "POSICAO DO DIA", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Center, TextColor_col0 = "Black", BackgroundColor_col0 = "LightBlue" });
                        }
                        else
                        {
                            // In period layout two rows are written: the title and a line showing
                            // the DATA_INICIO–DATA_FINAL range.
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "POSICAO DO PERIODO", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col1 = TextAlignment.Center, TextColor_col0 = "Black", BackgroundColor_col0 = "LightBlue" });
                            // ToShortDateString formats with the current culture, so the date
                            // order in this line follows the device settings.
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "Entre: " + DATA_INICIO.ToShortDateString() + " e " + DATA_FINAL.ToShortDateString(), ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col1 = TextAlignment.Center, TextColor_col0 = "Green" });
                        }
                    }

                    // Start of a new date block. Before the block opens, the previous operator's
                    // total is closed off; on a date change mostrei_operador is always 0 here, so
                    // only TT_OPER decides whether that Total row appears.
                    if (impresso_data == 0)
                    {
                        // Closes the previous group. A group whose values sum to exactly zero gets
                        // no Total row. On the first record TT_OPER is still 0, so nothing is
                        // written.
                        if ((mostrei_operador == 0) && (TT_OPER != 0))
                        {
                            // N2 formats with two decimals and group separators according to the
                            // current culture.
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "Total:", ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Maroon", COL4 = string.Format("{0:N2}", TT_OPER), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Maroon" });
                        }
                        // Marks the date block as open, so later operator changes on this date
                        // take the else branch below.
                        impresso_data = 1;
                        if (DIA_PER == 0)
                        {
                            // Only daily layout shows the date. In period layout a date change
                            // still starts a new "Operador:" block, without any date row.
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "Data: " + DATA_MOVIMENTO.ToShortDateString(), ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Maroon", BackgroundColor_col0 = "LightYellow" });
                        }
                        // TT_OPER is reset here, before this record's TOTAL is added at the end of
                        // the loop body. That keeps the current record out of the total that was
                        // just written.
                        TT_OPER = 0;
                        mostrei_operador = 1;
                        RELATORIO.Add(new TAB_RELATORIO { COL0 = "Operador: " + P_Reg.OPERADOR.ToString() + " " + P_Reg.NOME_OPERADOR, ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Maroon", BackgroundColor_col0 = "Aquamarine" });
                    }
                    else
                    {
                        // Same date, different operator: the previous operator's total is written,
                        // then the new "Operador:" row, mirroring the date-change path without the
                        // "Data:" row.
                        if (mostrei_operador == 0)
                        {
                            if (TT_OPER != 0)
                            {
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Total:", ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Maroon", COL4 = string.Format("{0:N2}", TT_OPER), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Maroon" });
                            }
                            TT_OPER = 0;
                            mostrei_operador = 1;
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "Operador: " + P_Reg.OPERADOR.ToString() + " " + P_Reg.NOME_OPERADOR, ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Maroon", BackgroundColor_col0 = "Aquamarine" });
                        }
                    }
                    // Writes a row for this record's type only if no row for that type exists yet
                    // in the group. Each row therefore shows the running count and the TOTAL of
                    // the record that created it. Later records of the same type in the same group
                    // change the count and TT_OPER but add no row. When the input has one record
                    // per type per group, the row shows that type's full count and value.
                    switch (TIPO)
                    {
                        // Type 9 rows show only a count, with no value column.
                        case 9:
                            if (JA_CARRO_EXCLUIDO == 0)
                            {
                                JA_CARRO_EXCLUIDO = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Carros Excluidos: " + QTE_CARRO_EXCLUIDO.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 1:
                            if (JA_RECEBIMENTO_AVULSO == 0)
                            {
                                JA_RECEBIMENTO_AVULSO = 1;
                                // Example: a record of type 1 with QTE 3 and TOTAL 30 as the first
                                // of its group yields "Carros Avulso: 3" with 30.00 in the value
                                // column, formatted by the current culture.
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Carros Avulso: " + QTE_RECEBIMENTO_AVULSO.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 8:
                            if (JA_RECEBIMENTO_CONVENIO == 0)
                            {
                                JA_RECEBIMENTO_CONVENIO = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Carros em Convenio: " + QTE_RECEBIMENTO_CONVENIO.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 30:
                            if (JA_RECEBIMENTO_DEBITO_CONVENIO == 0)
                            {
                                JA_RECEBIMENTO_DEBITO_CONVENIO = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Recebimento debito Convenio: " + QTE_RECEBIMENTO_DEBITO_CONVENIO.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 31:
                            if (JA_RECEBIMENTO_SANGRIA == 0)
                            {
                                JA_RECEBIMENTO_SANGRIA = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Sangria de Caixa: " + QTE_RECEBIMENTO_SANGRIA.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 32:
                            if (JA_RECEBIMENTO_FUNDO_CAIXA == 0)
                            {
                                JA_RECEBIMENTO_FUNDO_CAIXA = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Fundo de Caixa: " + QTE_RECEBIMENTO_FUNDO_CAIXA.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 33:
                            if (JA_RECEBIMENTO_MENSALIDADE_MENS == 0)
                            {
                                JA_RECEBIMENTO_MENSALIDADE_MENS = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Mensalidade Mensalista: " + QTE_RECEBIMENTO_MENSALIDADE_MENS.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 34:
                            if (JA_RECEBIMENTO_MENSALIDADE_SALA == 0)
                            {
                                JA_RECEBIMENTO_MENSALIDADE_SALA = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Mensalidade Sala: " + QTE_RECEBIMENTO_MENSALIDADE_SALA.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 35:
                            if (JA_RECEBIMENTO_MENSALIDADE_CONV == 0)
                            {
                                JA_RECEBIMENTO_MENSALIDADE_CONV = 1;
                                // Type 35 is labelled "Rec Debitos Convenio" even though its
                                // counter name differs from type 30's. The label text is what the
                                // user sees.
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Rec Debitos Convenio: " + QTE_RECEBIMENTO_MENSALIDADE_CONV.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 4:
                            if (JA_RECEBIMENTO_EVENTO == 0)
                            {
                                JA_RECEBIMENTO_EVENTO = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Carros de Evento: " + QTE_RECEBIMENTO_EVENTO.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 7:
                            if (JA_RECEBIMENTO_ISENTO == 0)
                            {
                                JA_RECEBIMENTO_ISENTO = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Carros na Tolerancia: " + QTE_RECEBIMENTO_ISENTO.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 3:
                            if (JA_RECEBIMENTO_SERVICO == 0)
                            {
                                JA_RECEBIMENTO_SERVICO = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Carros so Servicos: " + QTE_RECEBIMENTO_SERVICO.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 2:
                            if (JA_RECEBIMENTO_MENSALISTA == 0)
                            {
                                JA_RECEBIMENTO_MENSALISTA = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Carros de Mensalista: " + QTE_RECEBIMENTO_MENSALISTA.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 5:
                            if (JA_RECEBIMENTO_SALA == 0)
                            {
                                JA_RECEBIMENTO_SALA = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Carros de Sala: " + QTE_RECEBIMENTO_SALA.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                        case 6:
                            if (JA_RECEBIMENTO_CORTESIA == 0)
                            {
                                JA_RECEBIMENTO_CORTESIA = 1;
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "Carros de Cortesia: " + QTE_RECEBIMENTO_CORTESIA.ToString(), ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL4 = string.Format("{0:N2}", TOTAL), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                                teve_mais_de_um_forma = teve_mais_de_um_forma + 1;
                            }
                            break;
                    }//sw
                    // This is added after the group-change logic and after the row is written.
                    // Moving it earlier would put the current record into the previous operator's
                    // Total row and then lose it on the reset. Example: operator A with types 1
                    // (30.00) and 2 (50.00), then operator B with type 1 (20.00). A's block ends
                    // with Total 80.00, and B's Total row is written after the loop.
                    TT_OPER = TT_OPER + TOTAL;
                }//for
                // The loop only writes a group's total when the next group starts, so the last
                // group is closed here. As in the loop, a zero sum writes nothing.
                if (TT_OPER != 0)
                {
                    RELATORIO.Add(new TAB_RELATORIO { COL0 = "Total:", ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Maroon", COL4 = string.Format("{0:N2}", TT_OPER), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Maroon" });
                }
                // The grand total section appears only when the sum over all records is non-zero.
                // In the example above it shows 100.00.
                if (TT_CAIXA != 0)
                {
                    RELATORIO.Add(new TAB_RELATORIO { COL0 = "Totalizadores", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Center, TextColor_col0 = "Black", BackgroundColor_col0 = "LightGreen" });
                    // The grand total sits in COL3 spanning two columns, unlike the per-operator
                    // totals, which use COL4.
                    RELATORIO.Add(new TAB_RELATORIO { COL0 = "Total", ColumnSpan_col0 = "2", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL3 = string.Format("{0:N2}", TT_CAIXA), ColumnSpan_col3 = "2", FontAttributes_col3 = FontAttributes.Bold, FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col3 = TextAlignment.End, TextColor_col3 = "Black", });
                }
            }
            catch
            {

            }
            // Returns the rows built so far. After a caught exception the list may end partway
            // through a group, without its Total row.
            return RELATORIO;
        }
    }
}
