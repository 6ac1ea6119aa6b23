/*
 * Turns already-loaded lists of sold services and of cash records into flat lists of TAB_RELATORIO
 * rows, each row holding up to five column texts plus per-column span, font, alignment and color
 * values. Both methods walk their input once, in the given order, and start a new day group
 * whenever an item's calendar date differs from the previous item's, so the caller must pass items
 * sorted by date for each date to form a single group. Each method emits a one-time report header,
 * column headings per group, one detail row per item, a "Total Dia" row when a group closes with a
 * non-zero sum, and a final grand total. DIA_PER chooses between a single-day layout (optional
 * FECHAMENTO banner and a "Data:" row per group) and a period layout (a date-range row). Neither
 * method reads or changes instance state, and any exception stops the build silently, returning
 * the rows added so far.
 */
using quabeTro.Models;
using quabeTro.Services;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.Helpers
{
    public partial class DatabaseRelatorios : DatabaseHelper
    {

        /// <summary>
        /// Builds the services report from ListaServicoVendido, summing TOTAL_SERVICO per day group
        /// and overall. Worked trace with items D1 10.00, D1 5.00, D2 7.50: headers, D1 headings
        /// and two details; on the D2 item "Total Dia 15.00" is emitted and the day sum resets;
        /// then D2 headings and detail; after the loop "Total Dia 7.50" and "Total Servicos 22.50".
        /// An empty list produces an empty result, because every row is added inside the loop or
        /// behind a non-zero total.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Servicos_Vendidos(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_SERVICOS_VENDIDOS> ListaServicoVendido)
        {
            // Holds the date of the group being built. It starts at a fixed past date so the first
            // item normally counts as a new day. If the first item carries that same date, the
            // else branch runs instead, but impresso_data is still 0, so its headings are printed
            // anyway.
            DateTime DataDIA = Convert.ToDateTime("2000/01/01");
            // Flag, 0 or 1, telling whether the current day group already has its headings. It is
            // cleared each time a new date starts.
            int impresso_data = 0;
            // Flag, 0 or 1, that lets the report-level header block be emitted only once, on the
            // first item.
            int impresso_cabecalho = 0;
            // Declared outside the try so the catch can fall through to the return with whatever
            // rows were built before a failure.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            // Any exception thrown inside, for example from a null item or a null list, is
            // swallowed by the empty catch. The method then returns the partial row list rather
            // than throwing.
            try
            {

                // This initial value is never read, because DATA_ATE is assigned from the item at
                // the top of every iteration before any use.
                DateTime DATA_ATE = Convert.ToDateTime("01/01/01");
                // Grand total of TOTAL_SERVICO across all items, shown in the final "Total
                // Servicos" row.
                decimal TT_SERVICO = 0;
                // Running sum for the current day group. It is printed and reset when the date
                // changes, and printed once more after the loop for the last group.
                decimal TT_SERVICO_DIA = 0;
                // Awaiting the delay makes the method yield to its caller before building any
                // rows.
                await Task.Delay(50);

                foreach (var item in ListaServicoVendido)
                {
                    DATA_ATE = item.DATA_SERVICO;

                    // Compares only the date parts, so two items on the same day with different
                    // times stay in one group. A change of date closes the previous group before
                    // this item is counted.
                    if (DATA_ATE.Date != DataDIA.Date)
                    {
                        // The closing "Total Dia" row is emitted only for a non-zero sum. It is
                        // skipped on the first item, when nothing has been summed yet, and also
                        // for a day whose amounts cancel out to exactly 0.
                        if (TT_SERVICO_DIA != 0)
                        {
                            // Total row layout: the label spans two columns from col0 and the
                            // amount spans col3 and col4, right-aligned. N2 formats with two
                            // decimals and group separators, for example 1234.5 gives "1,234.50"
                            // under an en-US culture.
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "Total Dia",
                                ColumnSpan_col0 = "2",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                TextColor_col0 = "Green",
                                COL3 = string.Format("{0:N2}", TT_SERVICO_DIA),
                                ColumnSpan_col3 = "2",
                                FontAttributes_col3 = FontAttributes.Bold,
                                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col3 = TextAlignment.End,
                                TextColor_col3 = "Green"
                            }); ;
                            // The day sum is reset only after it has been printed, so the current
                            // item is added below into a fresh sum for the new day.
                            TT_SERVICO_DIA = 0;
                        }
                        // Clearing the flag forces new headings, and in day mode a new "Data:"
                        // row, before this item's detail row.
                        impresso_data = 0;
                        DataDIA = DATA_ATE;
                    }
                    else
                    {
                        // Same calendar day: the group continues and no headings are repeated. The
                        // assignment only keeps the latest time of day, which later comparisons
                        // ignore.
                        DataDIA = DATA_ATE;
                    }

                    // Both totals are updated before any rows for this item are emitted, so a
                    // group's sum already includes the item whose detail row follows.
                    TT_SERVICO += item.TOTAL_SERVICO;
                    TT_SERVICO_DIA += item.TOTAL_SERVICO;

                    // Runs only on the first iteration, placing the report header block above the
                    // first day's headings.
                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        // A DIA_PER of 0 selects the single-day layout. Any other value is treated
                        // as a period report.
                        if (DIA_PER == 0)
                        {

                            // The FECHAMENTO banner appears only in single-day mode and only when
                            // EXECUTAR_FECHAMENTO is true. In period mode the flag has no effect.
                            if (EXECUTAR_FECHAMENTO)
                            {
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                    COL0 = "FECHAMENTO",
                                    ColumnSpan_col0 = "5",
                                    FontAttributes_col0 = FontAttributes.Bold,
                                    FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    HorizontalTextAlignment_col0 = TextAlignment.Center,
                                    TextColor_col0 = "Purple",
                                    BackgroundColor_col0 = "LightYellow",
                                });
                            }
                        }
                        // Report title, added in every mode. A ColumnSpan of "5" makes it cover
                        // the whole row.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            COL0 = "SERVIÇOS VENDIDOS",
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",
                        });

                        // The position line tells the reader whether the figures cover one day or
                        // the period from DATA_INICIO to DATA_FINAL.
                        if (DIA_PER == 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "POSICAO DO DIA",
                                ColumnSpan_col0 = "5",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col0 = TextAlignment.Center,
                                TextColor_col0 = "Black",
                                BackgroundColor_col0 = "LightBlue",
                            });
                        }
                        else
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "POSICAO DO PERIODO",
                                ColumnSpan_col0 = "5",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col1 = TextAlignment.Center,
                                TextColor_col0 = "Black",
                                BackgroundColor_col0 = "LightBlue",
                            });
                            // Shows the requested range using the current culture's short date
                            // format. The range comes from the parameters, not from the items, so
                            // it shows even if the items fall outside it.
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "Entre: " + DATA_INICIO.ToShortDateString() + " e " + DATA_FINAL.ToShortDateString(),
                                ColumnSpan_col0 = "5",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col1 = TextAlignment.Center,
                                TextColor_col0 = "Green",
                            });

                        }
                    }

                    // Runs for the first item of each day group, because impresso_data was cleared
                    // when the date changed.
                    if (impresso_data == 0)
                    {
                        impresso_data = 1;

                        // The per-group date row is added only in single-day mode. In period mode
                        // groups are separated only by the repeated headings and the "Total Dia"
                        // rows.
                        if (DIA_PER == 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "Data: " + DATA_ATE.ToShortDateString(),
                                ColumnSpan_col0 = "5",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                TextColor_col0 = "Maroon",
                                BackgroundColor_col0 = "LightYellow",
                            });
                        }
                        // Column headings are repeated for every day group in both modes: code,
                        // description, quantity and total.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            COL0 = "Código",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Start,
                            TextColor_col0 = "Black",
                            COL1 = "Descrição",
                            ColumnSpan_col0 = "2",
                            FontAttributes_col1 = FontAttributes.Bold,
                            FontSize_col1 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col1 = TextAlignment.Start,
                            TextColor_col1 = "Black",
                            COL3 = "Qte",
                            FontAttributes_col3 = FontAttributes.Bold,
                            FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col3 = TextAlignment.End,
                            TextColor_col3 = "Black",
                            COL4 = "Total",
                            FontAttributes_col4 = FontAttributes.Bold,
                            FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col4 = TextAlignment.End,
                            TextColor_col4 = "Black",
                        });
                    }
                    // One detail row per item. Quantity uses N0, with no decimals, and the amount
                    // uses N2. The description spans col1 and col2, and rows use the Micro named
                    // size to stay smaller than the Small headings and totals.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = item.CODIGO_SERVICO.ToString(),
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL1 = item.DESCRICAO_SERVICO,
                        ColumnSpan_col1 = "2",
                        FontAttributes_col1 = FontAttributes.None,
                        FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col1 = TextAlignment.Start,
                        TextColor_col1 = "Black",
                        COL3 = string.Format("{0:N0}", item.QTE_SERVICO),
                        FontAttributes_col3 = FontAttributes.None,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.End,
                        TextColor_col3 = "Black",
                        COL4 = string.Format("{0:N2}", item.TOTAL_SERVICO),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });

                }

                // Closes the last day group, which the loop never closes because no later date
                // follows it. It is skipped when that day's sum is 0.
                if (TT_SERVICO_DIA != 0)
                {
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Total Dia",
                        ColumnSpan_col0 = "2",
                        FontAttributes_col0 = FontAttributes.Bold,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Green",
                        COL3 = string.Format("{0:N2}", TT_SERVICO_DIA),
                        ColumnSpan_col3 = "2",
                        FontAttributes_col3 = FontAttributes.Bold,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.End,
                        TextColor_col3 = "Green",
                    }); ;
                }


                // The grand total row, in purple, is added only when the overall sum is non-zero.
                // A list whose amounts total exactly 0 ends without it.
                if (TT_SERVICO != 0)
                {
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Total Servicos",
                        ColumnSpan_col0 = "2",
                        FontAttributes_col0 = FontAttributes.Bold,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Purple",
                        COL3 = string.Format("{0:N2}", TT_SERVICO),
                        ColumnSpan_col3 = "2",
                        FontAttributes_col3 = FontAttributes.Bold,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.End,
                        TextColor_col3 = "Purple",
                    });
                }


            }
            catch { }
            // Returns the built rows, which may be empty, or partial if an exception was swallowed
            // above.
            return RELATORIO;
        }
        /// <summary>
        /// Builds the table billing report from ListaFatTabelas with the same grouping, header and
        /// total logic as Monta_Servicos_Vendidos. The differences are that items are dated by
        /// DATA_MOVIMENTO, amounts come from A_RECEBER, and the detail columns show NOME_TABELA,
        /// TABELA_COBRADA and TOTAL_PERIODO_UTILIZADO.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Fat_Tabelas(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_CAIXA> ListaFatTabelas)
        {
            // Fixed starting date so the first record normally opens a new group. A first record
            // dated exactly on it still gets headings, because impresso_data starts at 0.
            DateTime DataDIA = Convert.ToDateTime("2000/01/01");
            int impresso_data = 0;
            int impresso_cabecalho = 0;
            // Kept outside the try so the rows collected before an exception are still returned.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            // Exceptions inside are discarded by the empty catch, so the caller gets a possibly
            // partial list instead of an error.
            try
            {

                // Overwritten from DATA_MOVIMENTO on every iteration before it is read, so this
                // starting value never reaches the output.
                DateTime DATA_ATE = Convert.ToDateTime("01/01/01");
                // Sum of A_RECEBER over all records, printed as "Total Tabelas" at the end when
                // non-zero.
                decimal TT_TABELAS = 0;
                // Per-day sum of A_RECEBER, emitted as "Total Dia" whenever the date changes and
                // once more after the loop.
                decimal TT_TABELAS_DIA = 0;
                await Task.Delay(50);

                // Records must arrive ordered by DATA_MOVIMENTO. Otherwise the same date can open
                // several groups, each with its own headings and subtotal.
                foreach (var item in ListaFatTabelas)
                {
                    DATA_ATE = item.DATA_MOVIMENTO;

                    // Only the date part matters, so records from the same day at different times
                    // share one group.
                    if (DATA_ATE.Date != DataDIA.Date)
                    {
                        // No subtotal for a zero sum. This covers the first record, before
                        // anything was added, and a day whose A_RECEBER values net to 0.
                        if (TT_TABELAS_DIA != 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "Total Dia",
                                ColumnSpan_col0 = "2",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                TextColor_col0 = "Green",
                                COL3 = string.Format("{0:N2}", TT_TABELAS_DIA),
                                ColumnSpan_col3 = "2",
                                FontAttributes_col3 = FontAttributes.Bold,
                                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col3 = TextAlignment.End,
                                TextColor_col3 = "Green"
                            }); ;
                            // Resetting here, before the current record is added, keeps each
                            // record's amount in its own day's sum.
                            TT_TABELAS_DIA = 0;
                        }
                        // Forces headings, and the "Data:" row in day mode, for the group this
                        // record opens.
                        impresso_data = 0;
                        DataDIA = DATA_ATE;
                    }
                    else
                    {
                        DataDIA = DATA_ATE;
                    }

                    // Both totals include this record before its detail row is emitted.
                    TT_TABELAS += item.A_RECEBER;
                    TT_TABELAS_DIA += item.A_RECEBER;

                    // The report header block is written once, on the first record. An empty list
                    // therefore yields no header at all.
                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        // DIA_PER of 0 means the single-day layout. Only then can the FECHAMENTO
                        // banner appear, and only when EXECUTAR_FECHAMENTO is true.
                        if (DIA_PER == 0)
                        {
                            if (EXECUTAR_FECHAMENTO)
                            {
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                    COL0 = "FECHAMENTO",
                                    ColumnSpan_col0 = "5",
                                    FontAttributes_col0 = FontAttributes.Bold,
                                    FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    HorizontalTextAlignment_col0 = TextAlignment.Center,
                                    TextColor_col0 = "Purple",
                                    BackgroundColor_col0 = "LightYellow",
                                });
                            }
                        }
                        // Title row spanning all five columns, added in both layouts.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            COL0 = "FATURAMENTO POR TABELAS AVULSO",
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",
                        });

                        // Chooses the day or the period caption. Only the period branch adds the
                        // "Entre:" row built from DATA_INICIO and DATA_FINAL.
                        if (DIA_PER == 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "POSICAO DO DIA",
                                ColumnSpan_col0 = "5",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col0 = TextAlignment.Center,
                                TextColor_col0 = "Black",
                                BackgroundColor_col0 = "LightBlue",
                            });
                        }
                        else
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "POSICAO DO PERIODO",
                                ColumnSpan_col0 = "5",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col1 = TextAlignment.Center,
                                TextColor_col0 = "Black",
                                BackgroundColor_col0 = "LightBlue",
                            });
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "Entre: " + DATA_INICIO.ToShortDateString() + " e " + DATA_FINAL.ToShortDateString(),
                                ColumnSpan_col0 = "5",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col1 = TextAlignment.Center,
                                TextColor_col0 = "Green",
                            });

                        }
                    }

                    // True for the first record of each date group, after the flag was cleared on
                    // the date change.
                    if (impresso_data == 0)
                    {
                        impresso_data = 1;

                        // Day mode labels each group with its date. Period mode relies on the
                        // headings and subtotals alone.
                        if (DIA_PER == 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "Data: " + DATA_ATE.ToShortDateString(),
                                ColumnSpan_col0 = "5",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                TextColor_col0 = "Maroon",
                                BackgroundColor_col0 = "LightYellow",
                            });
                        }
                        // Headings for this report: the table name spans col0 and col1, then
                        // quantity, periods and total. Unlike the services report, quantity and
                        // periods are centered.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            COL0 = "Tabela",
                            ColumnSpan_col0 = "2",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Start,
                            TextColor_col0 = "Black",
                            COL2 = "Qte",
                            FontAttributes_col2 = FontAttributes.Bold,
                            FontSize_col2 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col2 = TextAlignment.Center,
                            TextColor_col2 = "Black",
                            COL3 = "Periodos",
                            FontAttributes_col3 = FontAttributes.Bold,
                            FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col3 = TextAlignment.Center,
                            TextColor_col3 = "Black",
                            COL4 = "Total",
                            FontAttributes_col4 = FontAttributes.Bold,
                            FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col4 = TextAlignment.End,
                            TextColor_col4 = "Black",
                        });
                    }
                    // Detail row. TABELA_COBRADA and TOTAL_PERIODO_UTILIZADO use plain ToString
                    // with no number format, while A_RECEBER is shown with two decimals. These
                    // rows use the Small size, the same as the headings.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = item.NOME_TABELA,
                        ColumnSpan_col0 = "2",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL2 = item.TABELA_COBRADA.ToString(),
                        FontAttributes_col2 = FontAttributes.None,
                        FontSize_col2 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col2 = TextAlignment.Center,
                        TextColor_col2 = "Black",
                        COL3 = item.TOTAL_PERIODO_UTILIZADO.ToString(),
                        FontAttributes_col3 = FontAttributes.None,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.Center,
                        TextColor_col3 = "Black",
                        COL4 = string.Format("{0:N2}", item.A_RECEBER),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });

                }

                // Emits the subtotal of the final day group, which has no following date to
                // trigger it inside the loop.
                if (TT_TABELAS_DIA != 0)
                {
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Total Dia",
                        ColumnSpan_col0 = "2",
                        FontAttributes_col0 = FontAttributes.Bold,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Green",
                        COL3 = string.Format("{0:N2}", TT_TABELAS_DIA),
                        ColumnSpan_col3 = "2",
                        FontAttributes_col3 = FontAttributes.Bold,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.End,
                        TextColor_col3 = "Green",
                    }); ;
                }


                // The grand total is omitted when all A_RECEBER values sum to 0, including when
                // the list is empty.
                if (TT_TABELAS != 0)
                {
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Total Tabelas",
                        ColumnSpan_col0 = "2",
                        FontAttributes_col0 = FontAttributes.Bold,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Purple",
                        COL3 = string.Format("{0:N2}", TT_TABELAS),
                        ColumnSpan_col3 = "2",
                        FontAttributes_col3 = FontAttributes.Bold,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.End,
                        TextColor_col3 = "Purple",
                    });
                }


            }
            catch { }
            // The result may be empty, or cut short after a swallowed exception.
            return RELATORIO;
        }
    }
}
