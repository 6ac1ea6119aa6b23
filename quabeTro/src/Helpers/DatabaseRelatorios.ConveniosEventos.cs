/*
 * Turns lists of cash-register rows (TAB_CAIXA) into display rows (TAB_RELATORIO) for two reports:
 * billing per convênio and cars per event. Each method walks its list once in the given order,
 * writes the report header before the first item, starts a new group whenever the date part of
 * DATA_MOVIMENTO changes, adds one detail row per input row, and ends with totals. DIA_PER equal
 * to 0 selects the single-day layout; any other value selects the period layout, which shows the
 * start-to-end date range. Both methods catch every exception and return the rows built so far,
 * and they work only on local variables.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


using quabeTro.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using System.Net.Sockets;
using Plugin.Media;
using Plugin.Media.Abstractions;

using System.Data.Common;


namespace quabeTro.Helpers
{
    public partial class DatabaseRelatorios : DatabaseHelper
    {
        #region Tempo Real
        /// <summary>
        /// Builds the billing-per-convênio report. Rows of one date must be contiguous, because a
        /// group ends as soon as a row's date differs from the previous row's; a date seen again
        /// later starts a second group with its own Total Dia. Example with DIA_PER 0 and rows (day
        /// 1, A, 10.00), (day 1, B, 5.00), (day 2, C, 7.50): title, POSICAO DO DIA, Data day 1,
        /// captions, A, B, Total Dia 15.00, Data day 2, captions, C, Total Dia 7.50, Total Convênio
        /// 22.50. An empty list yields an empty list, since headers are only written inside the
        /// loop.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Faturamento_Convenio(int DIA_PER, DateTime DATA_INICIO,DateTime DATA_FINAL, List<TAB_CAIXA> ListaFatConvenio)
        {

            DateTime DATA_DIA;

            // Holds the previous row's date. The first row's date normally differs from this
            // value, and even if it matches, impresso_data starting at 0 still makes the first
            // group print its captions.
            DATA_DIA = Convert.ToDateTime("2000/01/01");
            // Both flags use 0 and 1: impresso_data is reset at each date change,
            // impresso_cabecalho is set once per call.
            int impresso_data = 0;
            int impresso_cabecalho = 0;

            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>() { };

            try
            {
                DateTime DT = Convert.ToDateTime("01/01/01");
                DATA_DIA = Convert.ToDateTime("2000/01/01");
                impresso_cabecalho = 0;

                // TT_CONVENIO sums every row; TT_CONVENIO_DIA sums the current date group and is
                // reset after its Total Dia row is written.
                decimal TT_CONVENIO = 0;
                decimal TT_CONVENIO_DIA = 0;

                // ConfigureAwait(true) resumes on the captured synchronization context, so the
                // rest of the method runs where the caller awaited.
                await Task.Delay(50).ConfigureAwait(true);
                foreach (TAB_CAIXA SQ in ListaFatConvenio)
                {
                    DT = SQ.DATA_MOVIMENTO;

                    // Only the date part is compared, so rows at different times of the same day
                    // stay in one group.
                    if (DT.Date != DATA_DIA.Date)
                    {
                        // The previous day's subtotal is written here, before the new day's
                        // captions, so it sits under that day's rows. A day whose values sum to
                        // exactly zero gets no Total Dia row; on the first row the subtotal is
                        // still 0, so nothing is written.
                        if (TT_CONVENIO_DIA != 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "Total Dia", ColumnSpan_col0 = "2", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Green", COL3 = string.Format("{0:N2}", TT_CONVENIO_DIA), ColumnSpan_col3 = "2", FontAttributes_col3 = FontAttributes.Bold, FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col3 = TextAlignment.End, TextColor_col3 = "Green" });
                            TT_CONVENIO_DIA = 0;
                        }

                        impresso_data = 0;
                        DATA_DIA = DT;
                    }
                    else
                    {
                        // The comparison above ignores the time, so this only refreshes the time
                        // part of the stored date.
                        DATA_DIA = DT;
                    }

                    // The row is added to both totals before any header or caption is written, so
                    // the new day's subtotal already starts with this row's value.
                    TT_CONVENIO += SQ.CONVENIO;

                    TT_CONVENIO_DIA += SQ.CONVENIO;

                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        RELATORIO.Add(new TAB_RELATORIO { COL0 = "FATURAMENTO CONVÊNIO", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Center, TextColor_col0 = "Black", BackgroundColor_col0 = "LightYellow" });
                        // DIA_PER 0 is the single-day layout; any other value adds the "Entre:"
                        // line, whose dates come from ToShortDateString and so follow the current
                        // culture.
                        if (DIA_PER == 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "POSICAO DO DIA", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Center, TextColor_col0 = "Black", BackgroundColor_col0 = "LightBlue" });
                        }
                        else {
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "POSICAO DO PERIODO", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col1 = TextAlignment.Center, TextColor_col0 = "Black", BackgroundColor_col0 = "LightBlue" });
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "Entre: "+ DATA_INICIO.ToShortDateString() + " e "+ DATA_FINAL.ToShortDateString(), ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col1 = TextAlignment.Center, TextColor_col0 = "Green" });
                        }

                    }

                    // Captions are written once per date group. In the day layout each group also
                    // gets a "Data:" line; the period layout repeats only the column captions at
                    // each date change.
                    if (impresso_data == 0)
                    {
                        impresso_data = 1;
                        if (DIA_PER == 0)
                        { 
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "Data: "+ DT.ToShortDateString(), ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Maroon", BackgroundColor_col0 = "LightYellow" });
                        }
                        RELATORIO.Add(new TAB_RELATORIO { COL0 = "Nome Convênio", ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL3 = "Qte", FontAttributes_col3 = FontAttributes.Bold, FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col3 = TextAlignment.Center, TextColor_col3 = "Black", COL4 = "Total", FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                    }
                    // Detail row: name in COL0 spanning two columns, quantity in COL3, value in
                    // COL4 formatted with N2, i.e. two decimals with the current culture's
                    // separators (1234.5 becomes 1,234.50 under en-US).
                    RELATORIO.Add(new TAB_RELATORIO { COL0 = SQ.NOME_CONVENIO, ColumnSpan_col0 = "2", FontAttributes_col0 = FontAttributes.None, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL3 = SQ.QTE_TIPO_OPERACAO.ToString(), FontAttributes_col3 = FontAttributes.None, FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col3 = TextAlignment.Center, TextColor_col3 = "Black", COL4 = string.Format("{0:N2}", SQ.CONVENIO), FontAttributes_col4 = FontAttributes.None, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });

                }



                // Writes the last group's subtotal, which the loop only writes when a later date
                // arrives.
                if (TT_CONVENIO_DIA != 0)
                {
                    RELATORIO.Add(new TAB_RELATORIO { COL0 = "Total Dia", ColumnSpan_col0 = "2", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Green", COL3 = string.Format("{0:N2}", TT_CONVENIO_DIA), ColumnSpan_col3 = "2", FontAttributes_col3 = FontAttributes.Bold, FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col3 = TextAlignment.End, TextColor_col3 = "Green" });
                }

                // The grand total ends the report and is left out when all values sum to zero,
                // including when the list is empty.
                if (TT_CONVENIO != 0)
                {
                    RELATORIO.Add(new TAB_RELATORIO { COL0 = "Total Convênio", ColumnSpan_col0 = "2", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Purple", COL3 = string.Format("{0:N2}", TT_CONVENIO), ColumnSpan_col3 = "2", FontAttributes_col3 = FontAttributes.Bold, FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col3 = TextAlignment.End, TextColor_col3 = "Purple" });
                }
            }
            catch
            {
            }
            // Exceptions are caught without logging, so after a failure the caller gets the rows
            // built up to the failing item, possibly without totals.
            return RELATORIO;
        }
        #endregion


        #region Tempo Real
        /// <summary>
        /// Builds the cars-per-event report with the same date grouping as the billing report but
        /// without per-day subtotals. EXECUTAR_FECHAMENTO adds a FECHAMENTO banner above the title
        /// only in the day layout (DIA_PER 0); in the period layout it has no effect. Example with
        /// DIA_PER 0, EXECUTAR_FECHAMENTO true and two rows on one date: FECHAMENTO, CARROS NOS
        /// EVENTOS, POSICAO DO DIA, captions, two event rows, Total Listado.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_carros_nos_eventos(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CAIXA> ListaCarrosEvento)
        {
            DateTime DATA_DIA;
            
            // The previous row's date starts from this value; impresso_data starting at 0 ensures
            // the first group still prints its captions even if the first row falls on this date.
            DATA_DIA = Convert.ToDateTime("2000/01/01");
            int impresso_data = 0;
            int impresso_cabecalho = 0;

            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>() { };

            try
            {

                DateTime DT = Convert.ToDateTime("01/01/01");

                decimal TT_EVENTO = 0;
                int TT_QTE_EVENTO = 0;
                
                await Task.Delay(50).ConfigureAwait(true);
                foreach (TAB_CAIXA SQ in ListaCarrosEvento)
                {
                    DT = SQ.DATA_MOVIMENTO;

                    // A new date only re-arms the caption flag; the totals keep running across all
                    // dates.
                    if (DT.Date != DATA_DIA.Date)
                    {
                        impresso_data = 0;
                        DATA_DIA = DT;
                    }
                    else
                    {
                        DATA_DIA = DT;
                    }


                    // QTE_TIPO_OPERACAO is the row's car count. Both the count and the value
                    // accumulate over the whole list. Example: rows (2 cars, 40.00) and (3 cars,
                    // 60.00) give Total Listado 5 and 100.00.
                    TT_EVENTO += SQ.EVENTO;
                    TT_QTE_EVENTO += SQ.QTE_TIPO_OPERACAO;

                    // The header block is written once, on the first row.
                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        if (DIA_PER == 0) { 
                            if (EXECUTAR_FECHAMENTO) { 
                                RELATORIO.Add(new TAB_RELATORIO { COL0 = "FECHAMENTO", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Center, TextColor_col0 = "Purple", BackgroundColor_col0 = "LightYellow" });
                            }
                        }
                        RELATORIO.Add(new TAB_RELATORIO { COL0 = "CARROS NOS EVENTOS", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Center, TextColor_col0 = "Black", BackgroundColor_col0 = "LightYellow" });
                        // The period layout adds the "Entre:" range line built from DATA_INICIAL
                        // and DATA_FINAL.
                        if (DIA_PER == 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "POSICAO DO DIA", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Center, TextColor_col0 = "Black", BackgroundColor_col0 = "LightBlue" });
                        }
                        else
                        {
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "POSICAO DO PERIODO", ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col1 = TextAlignment.Center, TextColor_col0 = "Black", BackgroundColor_col0 = "LightBlue" });
                            RELATORIO.Add(new TAB_RELATORIO { COL0 = "Entre: " + DATA_INICIAL.ToShortDateString() + " e " + DATA_FINAL.ToShortDateString(), ColumnSpan_col0 = "5", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col1 = TextAlignment.Center, TextColor_col0 = "Green" });
                        }
                    }

                    // Neither layout writes a "Data:" line here, so groups are separated only by
                    // the repeated Evento/Qte/Total captions.
                    if (impresso_data == 0)
                    {
                        impresso_data = 1;
                        RELATORIO.Add(new TAB_RELATORIO { COL0 = "Evento", ColumnSpan_col0 = "3", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL3 = "Qte", FontAttributes_col3 = FontAttributes.Bold, FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col3 = TextAlignment.Center, TextColor_col3 = "Black", COL4 = "Total", FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });
                    }
                    // Detail row: event name in COL0, the row's car count in COL3 and its value in
                    // COL4 with two decimals.
                    RELATORIO.Add(new TAB_RELATORIO { COL0 = SQ.NOME_EVENTO,  ColumnSpan_col0 = "2", FontAttributes_col0 = FontAttributes.None, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Black", COL3 = SQ.QTE_TIPO_OPERACAO.ToString(), FontAttributes_col3 = FontAttributes.None, FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col3 = TextAlignment.Center, TextColor_col3 = "Black", COL4 = string.Format("{0:N2}", SQ.EVENTO), FontAttributes_col4 = FontAttributes.None, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Black" });

                }

                // The footer depends only on the value total: if values sum to zero the row is
                // left out even when the car count is positive, and an empty list yields an empty
                // result.
                if (TT_EVENTO != 0)
                {
                    RELATORIO.Add(new TAB_RELATORIO { COL0 = "Total Listado", ColumnSpan_col0 = "2", FontAttributes_col0 = FontAttributes.Bold, FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col0 = TextAlignment.Start, TextColor_col0 = "Purple", COL3 = TT_QTE_EVENTO.ToString(), FontAttributes_col3 = FontAttributes.None, FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col3 = TextAlignment.Center, TextColor_col3 = "Purple", COL4 = string.Format("{0:N2}", TT_EVENTO), FontAttributes_col4 = FontAttributes.Bold, FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)), HorizontalTextAlignment_col4 = TextAlignment.End, TextColor_col4 = "Purple" });
                }
            }
            catch
            {
            }
            // Exceptions are caught without logging, so the caller gets the rows built so far,
            // possibly without Total Listado.
            return RELATORIO;
        }
        #endregion

    }
}
