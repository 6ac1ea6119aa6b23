/*
 * Builds the rows of a cash-movement report from a list of cash records and a list of receipt
 * records, as a flat list of styled grid rows whose order is the display order. A single async
 * method walks the cash records once. For each record it updates per-day counters, per-record
 * amounts and run-wide sums held in local variables, then appends header, date, operation-type and
 * amount rows. After that walk it appends a totals section and an information section computed
 * only from the run-wide sums. Last comes a receipt section that lists each entry of the second
 * list and ends with a summed row.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using quabeTro.Models;


namespace quabeTro.Helpers
{
    public partial class DatabaseRelatorios : DatabaseHelper
    {
        /// <summary>
        /// Turns ListaCaixa and ListaRPS into report rows. DIA_PER zero selects the single-day
        /// layout: an optional closing banner, "POSICAO DO DIA" and a date line per date. Any other
        /// value selects the period layout, which shows a line with the DATA_INICIO–DATA_FINAL
        /// range. Both dates are only printed and never used to filter, so both lists must already
        /// hold the wanted records. Cash records of one date must sit next to each other for each
        /// date to get one group. Returns the list built so far, possibly empty, even when a step
        /// throws.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Movimento_do_Caixa(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_CAIXA> ListaCaixa, List<TAB_RPS> ListaRPS)
        {
            // Per-day counters, one for each of the fifteen operation types handled by the
            // switches below. Each one sums the QTE_TIPO_OPERACAO of records of its type seen so
            // far in the current date group. They are zeroed whenever the calendar date changes
            // and are read only when a type heading is built.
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
            // Counter for type 9, shown under "Carros Excluidos"; it follows the same per-day
            // reset as the others.
            int QTE_CARRO_EXCLUIDO = 0;

            // Sentinel the first record's date is compared against. A first record on any other
            // day takes the reset branch. One dated exactly on this day skips it, which changes
            // nothing because every flag and counter already starts at zero. Convert.ToDateTime
            // parses the text with the current culture.
            DateTime DATA_DIA = Convert.ToDateTime("2000/01/01");
            // impresso_data marks that the "Data:" line of the current date group was added.
            // impresso_cabecalho marks that the report header was added, which happens once per
            // call. teve_mais_de_um_forma counts the payment-method rows added for the current
            // record, and later for the totals section, to decide whether a summed row follows.
            int impresso_data = 0, impresso_cabecalho = 0, teve_mais_de_um_forma = 0;
            // Per-day heading flags, one per operation type. Each is set to 1 when that type's
            // heading row is added, so later records of the same type and date fall under the same
            // heading without repeating it. A date change clears all of them.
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
            // Flag for type 9, paired with QTE_CARRO_EXCLUIDO; both are cleared together on a date
            // change.
            int JA_CARRO_EXCLUIDO = 0;


            // The result list. Rows are appended in display order, and this same list is returned
            // after normal completion or after an exception.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            // Wraps all row building. The empty catch at the end means a failure anywhere, such as
            // a null list or a null record, stops building at that point and leaves the rows added
            // so far in RELATORIO.
            try
            {
               
                // The MONEY_ values hold only the current record's amounts and drive its
                // per-record rows. They are reassigned from the record on every pass rather than
                // reset, so a zero field in the record yields zero here and suppresses that
                // record's row.
                decimal MONEY_din = 0, MONEY_chq = 0, MONEY_crt = 0, MONEY_con = 0, MONEY_acres = 0, MONEY_desc = 0, MONEY_cor = 0, MONEY_DordemCynotro = 0, MONEY_SP = 0, TT_SEMPARAR = 0;
                // Run-wide sums over every cash record of the call. Unlike the QTE_ counters they
                // are never reset on a date change, so in a multi-day list they cover all dates,
                // and only the sections after the loop use them. Example: two records with
                // DINHEIRO 10.00 and 25.50 on different dates leave TT_DIN at 35.50.
                decimal TT_DIN = 0, TT_CHQ = 0, TT_CRT = 0, TT_CONECT = 0, TT_ACRESCIMOS = 0, TT_DESCONTOS = 0, TT_DESCONTOS_Promo = 0, TT_CORTESIA = 0, TT_CONVENIO = 0, TT_ESTADIA = 0, TT_SERVICO = 0;
                // Current record's operation type, copied before both switches so the counting
                // switch and the heading switch see the same value.
                int TIPO_OPER = 0;

                // This starting value is replaced by the first record's date before it is ever
                // read, so it has no effect on the output.
                DateTime DATAMOVIMENTO = Convert.ToDateTime("01/01/01");
                // Awaits a short delay before any work. ConfigureAwait(true) resumes on the
                // captured synchronization context, so when called from the UI thread the rest of
                // the method, including every Device.GetNamedSize call, runs there again and
                // synchronously until it returns.
                await Task.Delay(50).ConfigureAwait(true);


                // Single pass over the cash records in list order. Each record first updates its
                // counters and sums, then may add the report header, a date line and a type
                // heading, and finally its own amount rows. An empty list adds nothing here. The
                // totals section then stays out too, because every sum remains zero.
                foreach (TAB_CAIXA C in ListaCaixa)
                {
                    // Type and date are taken from the record before any row is added, so the
                    // headers added below describe this record.
                    TIPO_OPER = C.TIPO_OPERACAO;
                    DATAMOVIMENTO = C.DATA_MOVIMENTO;
                    // Only the calendar date is compared, so records at different times of the
                    // same day share one group. A new date clears every heading flag, every
                    // per-type counter and the date-line flag, starting a fresh group. The TT_
                    // sums and impresso_cabecalho are left alone. If dates alternate in the list,
                    // every change starts a new group with repeated headings.
                    if (DATAMOVIMENTO.Date != DATA_DIA.Date)
                    {
                        // Clearing this makes the single-day layout print a new "Data:" line for
                        // the new group.
                        impresso_data = 0;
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

                        // Counters restart so each type heading on the new date counts only that
                        // date's records.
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

                        // Remembers the group date so the next record can be compared with it.
                        DATA_DIA = DATAMOVIMENTO;
                    }
                    else
                    {
                        // Same calendar date. Reassigning keeps the latest time of day, which the
                        // Date comparison ignores.
                        DATA_DIA = DATAMOVIMENTO;
                    }

                    // Each payment amount is copied into its MONEY_ variable for this record's
                    // rows and added to its TT_ sum for the totals section. The CHEQUE field feeds
                    // the rows labelled "Pix".
                    MONEY_din = C.DINHEIRO;
                    TT_DIN += MONEY_din;
                    MONEY_chq = C.CHEQUE;
                    TT_CHQ += MONEY_chq;
                    MONEY_crt = C.CARTAO;
                    TT_CRT += MONEY_crt;

                    decimal TOROCO = C.TROCO;

                    // CONECT_CAR is added to the run-wide sum before the per-record copy is taken
                    // on the lines that follow.
                    TT_CONECT += C.CONECT_CAR;

                    // MONEY_DordemCynotro carries the CONECT_CAR amount of this record and feeds
                    // the "ConectCar" row.
                    MONEY_DordemCynotro = C.CONECT_CAR;
                    
                    // SEM_PARAR is handled like CONECT_CAR: it is summed into TT_SEMPARAR and kept
                    // per record in MONEY_SP for the "SemParar" row.
                    TT_SEMPARAR += C.SEM_PARAR;
                    MONEY_SP = C.SEM_PARAR;
                    
                    // Acrescimo, desconto, promotional desconto, cortesia and convenio follow the
                    // same per-record and run-wide split. Only the first four get per-record rows.
                    // CONVENIO reaches the report only as the "Convenio quitou" total.
                    MONEY_acres = C.ACRESCIMO;
                    TT_ACRESCIMOS += MONEY_acres;
                    MONEY_desc = C.DESCONTO;
                    TT_DESCONTOS += MONEY_desc;
                    // Promotional discount, kept separate from DESCONTO in both its per-record row
                    // and its total.
                    decimal MONEY_descPromo = C.DESCONTO_PROMO;
                    TT_DESCONTOS_Promo += MONEY_descPromo;
                    MONEY_cor = C.CORTESIA;
                    TT_CORTESIA += MONEY_cor;
                    MONEY_con = C.CONVENIO;
                    TT_CONVENIO += MONEY_con;
                    // Quantity this record adds to its type's counter in the switch below; it may
                    // be any int, including zero.
                    int QTE_TIPO_OPER = C.QTE_TIPO_OPERACAO;
                    
                    // ESTADIA and SERVICOS have no per-record row. They appear only as "Total
                    // Estadia" and "Total Servicos" in the information section.
                    TT_ESTADIA += C.ESTADIA;
                    TT_SERVICO += C.SERVICOS;

                     // Adds the record's quantity to the per-day counter of its operation type. A
                     // type value not listed here changes no counter and gets no heading in the
                     // second switch. This switch must run before the heading switch, or a new
                     // heading would show the count without this record.
                     switch (TIPO_OPER)
                     {
                        // Example: on one date, a type 9 record with QTE_TIPO_OPERACAO 2 sets
                        // QTE_CARRO_EXCLUIDO to 2, and the heading added below reads "Carros
                        // Excluidos: 2". A second type 9 record with 3 raises the counter to 5,
                        // but the heading text already added stays as it was.
                        case 9:
                                QTE_CARRO_EXCLUIDO += QTE_TIPO_OPER;
                                break;
                        case 1:
                                QTE_RECEBIMENTO_AVULSO += QTE_TIPO_OPER;
                                break;
                        case 8:
                                QTE_RECEBIMENTO_CONVENIO += QTE_TIPO_OPER;
                                break;
                        case 30:
                                // Type 30 feeds the counter shown as "Recebimento debito
                                // Convenio"; every case here has a matching case in the heading
                                // switch.
                                QTE_RECEBIMENTO_DEBITO_CONVENIO += QTE_TIPO_OPER; ;
                                break;
                        case 31:
                                QTE_RECEBIMENTO_SANGRIA += QTE_TIPO_OPER;
                                break;
                        case 32:
                                QTE_RECEBIMENTO_FUNDO_CAIXA += QTE_TIPO_OPER;
                                break;
                        case 33:
                                QTE_RECEBIMENTO_MENSALIDADE_MENS += QTE_TIPO_OPER;
                                break;
                        case 34:
                                QTE_RECEBIMENTO_MENSALIDADE_SALA += QTE_TIPO_OPER;
                                break;
                        case 35:
                                QTE_RECEBIMENTO_MENSALIDADE_CONV += QTE_TIPO_OPER;
                                break;
                        case 4:
                                QTE_RECEBIMENTO_EVENTO += QTE_TIPO_OPER;
                                break;
                        case 7:
                                QTE_RECEBIMENTO_ISENTO += QTE_TIPO_OPER;
                                break;
                        case 3:
                                QTE_RECEBIMENTO_SERVICO += QTE_TIPO_OPER;
                                break;
                        case 2:
                                QTE_RECEBIMENTO_MENSALISTA += QTE_TIPO_OPER;
                                break;
                        case 5:
                                QTE_RECEBIMENTO_SALA += QTE_TIPO_OPER;
                                break;
                        case 6:
                                QTE_RECEBIMENTO_CORTESIA += QTE_TIPO_OPER;
                                break;
                }
                    // Report header rows, added while the first record is processed and never
                    // again in this call. With an empty ListaCaixa none of them appear.
                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;

                        // Single-day layout only. There the purple "FECHAMENTO" banner is added
                        // above the title when EXECUTAR_FECHAMENTO is true, and in the period
                        // layout that flag has no effect.
                        if (DIA_PER == 0)
                        {
                            if (EXECUTAR_FECHAMENTO)
                            {
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                                ColumnSpan_col0 = "5",
                                                COL0 = "FECHAMENTO",
                                                HorizontalTextAlignment_col0 = TextAlignment.Center,
                                                FontAttributes_col0 = FontAttributes.Bold,
                                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                                TextColor_col0 = "Purple",
                                                BackgroundColor_col0 = "LightYellow"
                                });
                            }
                        }
                        // Title row present in both layouts. ColumnSpan_col0 "5" makes COL0 span
                        // the full row, and Device.GetNamedSize returns the platform's Small font
                        // size for a Label.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "MOVIMENTO DO CAIXA",
                                        HorizontalTextAlignment_col0 = TextAlignment.Center,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Black",
                                        BackgroundColor_col0 = "LightYellow"
                        });

                        // Sub-title chosen by DIA_PER. A single day gets "POSICAO DO DIA". A
                        // period gets "POSICAO DO PERIODO" followed by a green range line.
                        if (DIA_PER == 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                            ColumnSpan_col0 = "5",
                                            COL0 = "POSICAO DO DIA",
                                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                                            FontAttributes_col0 = FontAttributes.Bold,
                                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                            TextColor_col0 = "Black",
                                            BackgroundColor_col0 = "LightBlue"
                            });
                        }
                        else
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                            ColumnSpan_col0 = "5",
                                            COL0 = "POSICAO DO PERIODO",
                                            HorizontalTextAlignment_col1 = TextAlignment.Center,
                                            FontAttributes_col0 = FontAttributes.Bold,
                                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                            TextColor_col0 = "Black",
                                            BackgroundColor_col0 = "LightBlue"
                            });

                            // Range text built from DATA_INICIO and DATA_FINAL with
                            // ToShortDateString, so the date format follows the current culture,
                            // as in "Entre: " start " e " end.
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                            ColumnSpan_col0 = "5",
                                            COL0 = "Entre: " + DATA_INICIO.ToShortDateString() + " e " + DATA_FINAL.ToShortDateString(),
                                            HorizontalTextAlignment_col1 = TextAlignment.Center,
                                            FontAttributes_col0 = FontAttributes.Bold,
                                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                            TextColor_col0 = "Green"
                            });
                        }
                    }
                    // Date line added only in the single-day layout, once per date group because
                    // the reset branch clears impresso_data. In the period layout no dates are
                    // printed, though type headings still restart on each date change.
                    if ((impresso_data == 0) && (DIA_PER == 0))
                    {
                        impresso_data = 1;
                        // Uses the current record's date, which is the group date because the
                        // reset ran just above.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Data: " + DATAMOVIMENTO.ToShortDateString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Maroon",
                                        BackgroundColor_col0 = "LightYellow"
                        });
                    }
                    // Adds the type heading the first time each operation type occurs in the
                    // current date group, then resets teve_mais_de_um_forma so the payment-row
                    // count below starts at zero for this record. Each case follows the same
                    // pattern with its own flag, counter and blue label. An unlisted type leaves
                    // the count as the previous record left it.
                    switch (TIPO_OPER)
                    {
                        case 9:
                            // The flag keeps one heading per type per date, and the number shown
                            // is the counter's value at this moment.
                            if (JA_CARRO_EXCLUIDO == 0)
                            {
                                JA_CARRO_EXCLUIDO = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Carros Excluidos: " + QTE_CARRO_EXCLUIDO.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            // The reset happens whether or not a heading was added, so every
                            // record of a listed type starts its payment count at zero.
                            teve_mais_de_um_forma = 0;
                            break;
                        // Type 1, shown as "Carros Avulso".
                        case 1:
                            if (JA_RECEBIMENTO_AVULSO == 0)
                            {
                                JA_RECEBIMENTO_AVULSO = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Carros Avulso: " + QTE_RECEBIMENTO_AVULSO.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        // Type 8, shown as "Carros em Convenio".
                        case 8:
                            if (JA_RECEBIMENTO_CONVENIO == 0)
                            {
                                JA_RECEBIMENTO_CONVENIO = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Carros em Convenio: " + QTE_RECEBIMENTO_CONVENIO.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        case 30:
                            if (JA_RECEBIMENTO_DEBITO_CONVENIO == 0)
                            {
                                JA_RECEBIMENTO_DEBITO_CONVENIO = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Recebimento debito Convenio: " + QTE_RECEBIMENTO_DEBITO_CONVENIO.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        // Type 31 uses the heading "Sangria de Caixa"; type 32 follows with "Fundo
                        // de Caixa".
                        case 31:
                            if (JA_RECEBIMENTO_SANGRIA == 0)
                            {
                                JA_RECEBIMENTO_SANGRIA = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Sangria de Caixa: " + QTE_RECEBIMENTO_SANGRIA.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        case 32:
                            if (JA_RECEBIMENTO_FUNDO_CAIXA == 0)
                            {
                                JA_RECEBIMENTO_FUNDO_CAIXA = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Fundo de Caixa: " + QTE_RECEBIMENTO_FUNDO_CAIXA.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        // Types 33, 34 and 35 are the three monthly-payment headings; 35 is
                        // labelled "Recebimento de Debitos Convenio".
                        case 33:
                            if (JA_RECEBIMENTO_MENSALIDADE_MENS == 0)
                            {
                                JA_RECEBIMENTO_MENSALIDADE_MENS = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Recebimento de Mensalidade Mensalista: " + QTE_RECEBIMENTO_MENSALIDADE_MENS.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        case 34:
                            if (JA_RECEBIMENTO_MENSALIDADE_SALA == 0)
                            {
                                JA_RECEBIMENTO_MENSALIDADE_SALA = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Recebimento de Mensalidade Sala: " + QTE_RECEBIMENTO_MENSALIDADE_SALA.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        case 35:
                            if (JA_RECEBIMENTO_MENSALIDADE_CONV == 0)
                            {
                                JA_RECEBIMENTO_MENSALIDADE_CONV = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Recebimento de Debitos Convenio: " + QTE_RECEBIMENTO_MENSALIDADE_CONV.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        case 4:
                            if (JA_RECEBIMENTO_EVENTO == 0)
                            {
                                JA_RECEBIMENTO_EVENTO = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Carros de Evento: " + QTE_RECEBIMENTO_EVENTO.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        // Type 7 is labelled "Carros na Tolerancia".
                        case 7:
                            if (JA_RECEBIMENTO_ISENTO == 0)
                            {
                                JA_RECEBIMENTO_ISENTO = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Carros na Tolerancia: " + QTE_RECEBIMENTO_ISENTO.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        case 3:
                            if (JA_RECEBIMENTO_SERVICO == 0)
                            {
                                JA_RECEBIMENTO_SERVICO = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Carros só Serviços: " + QTE_RECEBIMENTO_SERVICO.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        case 2:
                            if (JA_RECEBIMENTO_MENSALISTA == 0)
                            {
                                JA_RECEBIMENTO_MENSALISTA = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Carros de Mensalista: " + QTE_RECEBIMENTO_MENSALISTA.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        case 5:
                            if (JA_RECEBIMENTO_SALA == 0)
                            {
                                JA_RECEBIMENTO_SALA = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Carros de Sala: " + QTE_RECEBIMENTO_SALA.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                        // Type 6 is the last listed case; values outside these fifteen fall
                        // through without a row.
                        case 6:
                            if (JA_RECEBIMENTO_CORTESIA == 0)
                            {
                                JA_RECEBIMENTO_CORTESIA = 1;
                                RELATORIO.Add(new TAB_RELATORIO
                                {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "Carros de Cortesia: " + QTE_RECEBIMENTO_CORTESIA.ToString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Blue"
                                });
                            }
                            teve_mais_de_um_forma = 0;
                            break;
                    }


                    // Payment rows for this record: one row per method whose amount is non-zero.
                    // The label spans two columns and the amount goes right-aligned in COL4 in N2
                    // format of the current culture, so 1234.5 shows as 1,234.50 in an English
                    // culture. Each added row increments teve_mais_de_um_forma.
                    if (MONEY_din != 0)
                    {
                        // Negative cash amounts are coloured red and positive ones black; the
                        // label stays black either way.
                        if (MONEY_din < 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                    ColumnSpan_col0 = "2",
                                    COL0 = "Dinheiro",
                                    HorizontalTextAlignment_col0 = TextAlignment.Start,
                                    FontAttributes_col0 = FontAttributes.Bold,
                                    FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    TextColor_col0 = "Black",

                                    COL4 = string.Format("{0:N2}", MONEY_din),
                                    FontAttributes_col4 = FontAttributes.Bold,
                                    FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    HorizontalTextAlignment_col4 = TextAlignment.End,
                                    TextColor_col4 = "Red"
                            });
                            teve_mais_de_um_forma++;
                        }
                        else
                        {

                            // Positive branch, identical except for the amount colour.
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                    ColumnSpan_col0 = "2",
                                    COL0 = "Dinheiro",
                                    HorizontalTextAlignment_col0 = TextAlignment.Start,
                                    FontAttributes_col0 = FontAttributes.Bold,
                                    FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    TextColor_col0 = "Black",

                                    COL4 = string.Format("{0:N2}", MONEY_din),
                                    FontAttributes_col4 = FontAttributes.Bold,
                                    FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    HorizontalTextAlignment_col4 = TextAlignment.End,
                                    TextColor_col4 = "Black"
                            });
                            teve_mais_de_um_forma++;
                        }
                    }



                    // The CHEQUE amount, shown under the label "Pix", with the same
                    // red-for-negative rule.
                    if (MONEY_chq != 0)
                    {
                        if (MONEY_chq < 0)
                        { 
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                ColumnSpan_col0="2", COL0 = "Pix",
                                HorizontalTextAlignment_col0= TextAlignment.Start,
                                FontAttributes_col0=FontAttributes.Bold,
                                FontSize_col0= Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                TextColor_col0="Black",

                                COL4 = string.Format("{0:N2}", MONEY_chq),
                                FontAttributes_col4 = FontAttributes.Bold,
                                FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col4 = TextAlignment.End,
                                TextColor_col4 = "Red"
                            });
                        teve_mais_de_um_forma++;
                        }
                        else
                        { 
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                ColumnSpan_col0="2", COL0 = "Pix",
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                TextColor_col0="Black",

                                COL4 = string.Format("{0:N2}", MONEY_chq),
                                FontAttributes_col4 = FontAttributes.Bold,
                                FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col4 = TextAlignment.End,
                                TextColor_col4 = "Black"
                            });
                        teve_mais_de_um_forma++;
                        }
                    }
  
                    // The CARTAO amount, with the same sign colouring and count.
                    if (MONEY_crt != 0)
                    {
                        if (MONEY_crt < 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                ColumnSpan_col0 = "2",
                                COL0 = "Cartão",
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                TextColor_col0 = "Black",

                                COL4 = string.Format("{0:N2}", MONEY_crt),
                                FontAttributes_col4 = FontAttributes.Bold,
                                FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col4 = TextAlignment.End,
                                TextColor_col4 = "Red"
                            });
                            teve_mais_de_um_forma++;
                        }
                        else
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                ColumnSpan_col0 = "2",
                                COL0 = "Cartão",
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                TextColor_col0 = "Black",

                                COL4 = string.Format("{0:N2}", MONEY_crt),
                                FontAttributes_col4 = FontAttributes.Bold,
                                FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col4 = TextAlignment.End,
                                TextColor_col4 = "Black"
                            });
                            teve_mais_de_um_forma++;
                        }
                    }

                    // The ConectCar row has no sign branch, so its amount is black whether
                    // positive or negative.
                    if (MONEY_DordemCynotro != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "2",
                                        COL0 = "ConectCar",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Black",

                                        COL4 = string.Format("{0:N2}", MONEY_DordemCynotro),
                                        FontAttributes_col4 = FontAttributes.Bold,
                                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col4 = TextAlignment.End,
                                        TextColor_col4 = "Black"
                        });
                        teve_mais_de_um_forma++;
                    }

                    // SemParar row, black for either sign and counted like the others.
                    if (MONEY_SP != 0)
                    {
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "2",
                                        COL0 = "SemParar",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Black",

                                        COL4 = string.Format("{0:N2}", MONEY_SP),
                                        FontAttributes_col4 = FontAttributes.Bold,
                                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col4 = TextAlignment.End,
                                        TextColor_col4 = "Black"
                        });
                        teve_mais_de_um_forma++;
                    }
                    // Summed row for this record. The five payment amounts must not add up to
                    // zero, and at least two payment rows must have been added. Example: DINHEIRO
                    // 10.00 and CARTAO 5.00 give two rows and a "Total" of 15.00. DINHEIRO 10.00
                    // and CARTAO -10.00 give two rows but no total. A single method never gets
                    // one.
                    if ((MONEY_din + MONEY_chq + MONEY_crt + MONEY_DordemCynotro + MONEY_SP) != 0)
                    {
                        if (teve_mais_de_um_forma > 1)
                        {
                            // The inner Format produces the N2 text. The outer one receives that
                            // string, on which a format specifier has no effect, so COL4 holds the
                            // inner result.
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                            ColumnSpan_col0 = "2",
                                            COL0 = "Total",
                                            HorizontalTextAlignment_col0 = TextAlignment.Start,
                                            FontAttributes_col0 = FontAttributes.Bold,
                                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                            TextColor_col0 = "Purple",

                                            COL4 = string.Format("{0:N2}", string.Format("{0:N2}", (MONEY_din + MONEY_chq + MONEY_crt + MONEY_DordemCynotro + MONEY_SP))),
                                            FontAttributes_col4 = FontAttributes.Bold,
                                            FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                            HorizontalTextAlignment_col4 = TextAlignment.End,
                                            TextColor_col4 = "Purple"
                            });
                        }
                    }

                    // INFORMATIVOS
                    if (MONEY_descPromo != 0)
                    { 
                        // Promotional discount row: a three-column red label, not part of the
                        // payment sum or count above.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "3",
                                        COL0 = "Descontos Promo (info)",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Red",

                                        COL4 = string.Format("{0:N2}", MONEY_descPromo),
                                        FontAttributes_col4 = FontAttributes.Bold,
                                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col4 = TextAlignment.End,
                                        TextColor_col4 = "Red"
                        });
                    }


                    // Discount row, informational only; it is added to no summed row.
                    if (MONEY_desc != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "3",
                                        COL0 = "Descontos (info)",
                                        HorizontalTextAlignment_col0=TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Red",

                                        COL4 = string.Format("{0:N2}", MONEY_desc),
                                        FontAttributes_col4 = FontAttributes.Bold,
                                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col4 = TextAlignment.End,
                                        TextColor_col4 = "Red"
                        }); ;
                    }

                    // Surcharge row in purple, informational only, likewise outside every summed
                    // row.
                    if (MONEY_acres != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "3",
                                        COL0 = "Acrescimos (info)",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Purple",

                                        COL4 = string.Format("{0:N2}", MONEY_acres),
                                        FontAttributes_col4 = FontAttributes.Bold,
                                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col4 = TextAlignment.End,
                                        TextColor_col4 = "Purple"
                        });
                    }

                    // The courtesy row uses a two-column label like the payment rows, but it is
                    // counted neither in teve_mais_de_um_forma nor in the summed row.
                    if (MONEY_cor != 0)
                    {
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            ColumnSpan_col0="2", COL0 = "Cortesia",
                            HorizontalTextAlignment_col0=TextAlignment.Start,
                            FontAttributes_col0=FontAttributes.Bold,
                            FontSize_col0= Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            TextColor_col0="Red",

                            COL4 = string.Format("{0:N2}", MONEY_cor),
                            FontAttributes_col4 = FontAttributes.Bold,
                            FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col4 = TextAlignment.End,
                            TextColor_col4 = "Red"
                        });
                    }

        }
                    // The loop is done. The counter is reused for the totals section, so "Total
                    // Geral" depends only on the method rows added there.
                    teve_mais_de_um_forma = 0;
                    //  MEOA TOTAIS PARA O PERIODO
                    //-------------------------
                    if ( (TT_DIN != 0) 
                      || (TT_CHQ != 0)
                      || (TT_CRT != 0)
                      || (TT_CORTESIA != 0)
                      || (TT_ESTADIA != 0)
                      || (TT_SERVICO != 0)
                      || (TT_CONVENIO != 0)
                      || (TT_CONECT != 0)
                      || (TT_SEMPARAR != 0)
                       )
                    {
                    // Totals section, added once per call after all records. Its guard checks nine
                    // sums that leave out acrescimos and both descontos. So a list whose only
                    // non-zero values are those three produces neither the totals rows nor the
                    // information rows.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                                    ColumnSpan_col0 = "5",
                                    COL0 = "Totalizadores",
                                    HorizontalTextAlignment_col0 = TextAlignment.Center,
                                    FontAttributes_col0 = FontAttributes.Bold,
                                    FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    TextColor_col0 = "Black",
                                    BackgroundColor_col0 = "LightGreen"
                    });
                    // Run-wide payment totals put the amount in COL3 spanning two columns, where
                    // the per-record rows use COL4 alone. Sign colouring follows the per-record
                    // rule.
                    if (TT_DIN != 0)
                    {
                        if (TT_DIN<0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                ColumnSpan_col0="2", COL0 = "Dinheiro",
                                HorizontalTextAlignment_col0=TextAlignment.Start,
                                FontAttributes_col0=FontAttributes.Bold,
                                FontSize_col0=Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                TextColor_col0 = "Black",

                                COL3 = string.Format("{0:N2}", TT_DIN),
                                ColumnSpan_col3 = "2",
                                FontAttributes_col3 = FontAttributes.Bold,
                                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col3 = TextAlignment.End,
                                TextColor_col3 = "Red"
                            });
                        // Each method total adds one to the counter that decides whether "Total
                        // Geral" appears.
                        teve_mais_de_um_forma++;
                        }
                        else
                        {  
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                ColumnSpan_col0="2", COL0 = "Dinheiro",
                                HorizontalTextAlignment_col0=TextAlignment.Start,
                                FontAttributes_col0=FontAttributes.Bold,
                                FontSize_col0=Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                TextColor_col0="Black",

                                COL3 = string.Format("{0:N2}", TT_DIN),
                                ColumnSpan_col3 = "2",
                                FontAttributes_col3 = FontAttributes.Bold,
                                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col3 = TextAlignment.End,
                                TextColor_col3 = "Black"
                            });
                        teve_mais_de_um_forma++;
                        }
                    }
                    // Total of CHEQUE, labelled "Pix", red when negative.
                    if (TT_CHQ != 0)
                    {
                        if (TT_CHQ < 0)
                        { 
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                ColumnSpan_col0="2", COL0 = "Pix",
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                TextColor_col0 = "Black",

                                COL3 = string.Format("{0:N2}", TT_CHQ),
                                ColumnSpan_col3 = "2",
                                FontAttributes_col3 = FontAttributes.Bold,
                                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col3 = TextAlignment.End,
                                TextColor_col3 = "Red"
                            });
                        teve_mais_de_um_forma++;
                        }
                        else
                        { 
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                ColumnSpan_col0="2", COL0 = "Pix",
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                TextColor_col0 = "Black",

                                COL3 = string.Format("{0:N2}", TT_CHQ),
                                ColumnSpan_col3 = "2",
                                FontAttributes_col3 = FontAttributes.Bold,
                                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col3 = TextAlignment.End,
                                TextColor_col3 = "Black"
                            });
                        teve_mais_de_um_forma++;
                        }
                    }
                    // Total of CARTAO, red when negative.
                    if (TT_CRT != 0)
                    {

                        if (TT_CRT < 0)
                        { 
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                ColumnSpan_col0="2", COL0 = "Cartao",
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                TextColor_col0 = "Black",

                                COL3 = string.Format("{0:N2}", TT_CRT),
                                ColumnSpan_col3 = "2",
                                FontAttributes_col3 = FontAttributes.Bold,
                                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col3 = TextAlignment.End,
                                TextColor_col3 = "Red"
                            });
                            teve_mais_de_um_forma++;
                        }
                        else
                        { 
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                ColumnSpan_col0="2", COL0 = "Cartao",
                                HorizontalTextAlignment_col0 = TextAlignment.Start,
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                TextColor_col0 = "Black",

                                COL3 = string.Format("{0:N2}", TT_CRT),
                                ColumnSpan_col3 = "2",
                                FontAttributes_col3 = FontAttributes.Bold,
                                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col3 = TextAlignment.End,
                                TextColor_col3 = "Black"
                            });
                        teve_mais_de_um_forma++;
                        }
                    }
                    // The ConectCar and SemParar totals are always black.
                    if (TT_CONECT != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "2",
                                        COL0 = "ConectCar",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Black",

                                        COL3 = string.Format("{0:N2}", TT_CONECT),
                                        ColumnSpan_col3 = "2",
                                        FontAttributes_col3 = FontAttributes.Bold,
                                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col3 = TextAlignment.End,
                                        TextColor_col3 = "Black"
                        });
                        teve_mais_de_um_forma++;
                    }


                    if (TT_SEMPARAR != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "2",
                                        COL0 = "SemParar",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Black",

                                        COL3 = string.Format("{0:N2}", TT_SEMPARAR),
                                        ColumnSpan_col3 = "2",
                                        FontAttributes_col3 = FontAttributes.Bold,
                                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col3 = TextAlignment.End,
                                        TextColor_col3 = "Black"
                        });
                        teve_mais_de_um_forma++;
                    }


                    // "Total Geral" follows the same rule as the per-record total: the five
                    // payment totals must not sum to zero, and more than one of their rows must
                    // exist. Example: TT_DIN 35.50 and TT_CRT 20.00 give 55.50. TT_DIN 35.50 alone
                    // gives no summed row.
                    if ((TT_DIN + TT_CHQ + TT_CRT + TT_CONECT + TT_SEMPARAR) != 0)
                    {
                        if (teve_mais_de_um_forma > 1)
                        {
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                            ColumnSpan_col0 = "2",
                                            COL0 = "Total Geral",
                                            HorizontalTextAlignment_col0 = TextAlignment.Start,
                                            FontAttributes_col0 = FontAttributes.Bold,
                                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                            TextColor_col0 = "Purple",

                                            COL3 = string.Format("{0:N2}", (TT_DIN + TT_CHQ + TT_CRT + TT_CONECT + TT_SEMPARAR)),
                                            ColumnSpan_col3 = "2",
                                            FontAttributes_col3 = FontAttributes.Bold,
                                            FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                            HorizontalTextAlignment_col3 = TextAlignment.End,
                                            TextColor_col3 = "Purple"
                            });
                        }
                    }

                    // The information header is added whenever the totals section is, even if
                    // every item beneath it is zero and adds no row.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                                    ColumnSpan_col0 = "5",
                                    COL0 = "Informações",
                                    HorizontalTextAlignment_col0 = TextAlignment.Center,
                                    FontAttributes_col0 = FontAttributes.Bold,
                                    FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    TextColor_col0 = "Black",
                                    BackgroundColor_col0 = "LightGreen"
                    });
                    // Each item below needs its own non-zero total, and none enters "Total Geral".
                    // They only report sums over all records of ESTADIA, SERVICOS, CONVENIO,
                    // CORTESIA, promotional descontos, descontos and acrescimos.
                    if (TT_ESTADIA != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "2",
                                        COL0 = "Total Estadia",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Purple",

                                        COL3 = string.Format("{0:N2}", TT_ESTADIA),
                                        ColumnSpan_col3 = "2",
                                        FontAttributes_col3 = FontAttributes.Bold,
                                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col3 = TextAlignment.End,
                                        TextColor_col3 = "Purple"
                        });
                    }
                    // Sum of the SERVICOS field over all records.
                    if (TT_SERVICO != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "2",
                                        COL0 = "Total Servicos",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Purple",

                                        COL3 = string.Format("{0:N2}", TT_SERVICO),
                                        ColumnSpan_col3 = "2",
                                        FontAttributes_col3 = FontAttributes.Bold,
                                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col3 = TextAlignment.End,
                                        TextColor_col3 = "Purple"
                        });
                    }
                    // TT_CONVENIO is the only place the CONVENIO field reaches the report.
                    if (TT_CONVENIO != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "2",
                                        COL0 = "Convenio quitou",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Purple",

                                        COL3 = string.Format("{0:N2}", TT_CONVENIO),
                                        ColumnSpan_col3 = "2",
                                        FontAttributes_col3 = FontAttributes.Bold,
                                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col3 = TextAlignment.End,
                                        TextColor_col3 = "Purple"
                        });
                    }
                    // Red like the per-record courtesy rows, but summed over all records rather
                    // than one date.
                    if (TT_CORTESIA != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "2",
                                        COL0 = "Cortesia",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Red",
                                        COL3 = string.Format("{0:N2}", TT_CORTESIA),
                                        ColumnSpan_col3 = "2",
                                        FontAttributes_col3 = FontAttributes.Bold,
                                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col3 = TextAlignment.End,
                                        TextColor_col3 = "Red"
                        });
                    }
                    // Three-column label like the per-record informational rows, with the amount
                    // in COL3 spanning the last two columns.
                    if (TT_DESCONTOS_Promo != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "3",
                                        COL0 = "Descontos promo (info)",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Red",
                                        COL3 = string.Format("{0:N2}", TT_DESCONTOS_Promo),
                                        ColumnSpan_col3 = "2",
                                        FontAttributes_col3 = FontAttributes.Bold,
                                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col3 = TextAlignment.End,
                                        TextColor_col3 = "Red"
                        });
                    }
                    if (TT_DESCONTOS != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "3",
                                        COL0 = "Descontos (info)",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Red",
                                        COL3 = string.Format("{0:N2}", TT_DESCONTOS),
                                        ColumnSpan_col3 = "2",
                                        FontAttributes_col3 = FontAttributes.Bold,
                                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col3 = TextAlignment.End,
                                        TextColor_col3 = "Red"
                        });
                    }
                    // Last information row; acrescimos keep the purple used for their per-record
                    // rows.
                    if (TT_ACRESCIMOS != 0)
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "3",
                                        COL0 = "Acrescimos (info)",
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Purple",
                                        COL3 = string.Format("{0:N2}", TT_ACRESCIMOS),
                                        ColumnSpan_col3 = "2",
                                        FontAttributes_col3 = FontAttributes.Bold,
                                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)) ,
                                        HorizontalTextAlignment_col3 = TextAlignment.End,
                                        TextColor_col3 = "Purple"
                        });
                    }
                }
                //  MONTA RPS
                //-------------------------
                if (ListaRPS.Count != 0)
                {
                    // The receipt section is added only when ListaRPS has entries and does not
                    // depend on the cash records, so it can appear even when ListaCaixa is empty.
                    // A null ListaRPS throws at the Count check and ends building through the
                    // catch. The title reads "NFSe" when App.PARAMETROS.GERA_NFSE is 1 and "RPS"
                    // for any other value.
                    if (App.PARAMETROS.GERA_NFSE == 1)
                    {
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "NFSe",
                                        HorizontalTextAlignment_col0 = TextAlignment.Center,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Black",
                                        BackgroundColor_col0 = "LightGreen"
                        });
                    }
                    else
                    { 
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "5",
                                        COL0 = "RPS",
                                        HorizontalTextAlignment_col0 = TextAlignment.Center,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Black",
                                        BackgroundColor_col0 = "LightGreen"
                        });
                    }

                    // Blue column-header row: "Data" over the two-column date label, "Qte" in COL3
                    // and "Total" in COL4, matching the per-entry rows below.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                                    ColumnSpan_col0 = "2",
                                    COL0 = "Data",
                                    HorizontalTextAlignment_col0 = TextAlignment.Start,
                                    FontAttributes_col0 = FontAttributes.Bold,
                                    FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    TextColor_col0 = "Blue",

                                    COL3 = "Qte",
                                    FontAttributes_col3 = FontAttributes.Bold,
                                    FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    HorizontalTextAlignment_col3 = TextAlignment.Start,
                                    TextColor_col3 = "Blue",

                                    COL4 = "Total",
                                    FontAttributes_col4 = FontAttributes.Bold,
                                    FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    HorizontalTextAlignment_col4 = TextAlignment.End,
                                    TextColor_col4 = "Blue"
                    });
                    // Running sums for the closing row; T_QTE is a long and T_VAL a decimal.
                    long T_QTE = 0;
                    decimal T_VAL = 0;
                    // One row per entry in list order, showing DATA_RPS in short date form, NUMERO
                    // in COL3 and VALOR in N2. No grouping or sorting is done here.
                    foreach (TAB_RPS RPS in ListaRPS)
                    {
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                                        ColumnSpan_col0 = "2",
                                        COL0 = RPS.DATA_RPS.ToShortDateString(),
                                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                                        FontAttributes_col0 = FontAttributes.Bold,
                                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        TextColor_col0 = "Black",

                                        COL3 = RPS.NUMERO.ToString(),
                                        FontAttributes_col3 = FontAttributes.Bold,
                                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col3 = TextAlignment.Start,
                                        TextColor_col3 = "Black",

                                        COL4 = string.Format("{0:N2}", RPS.VALOR),
                                        FontAttributes_col4 = FontAttributes.Bold,
                                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        HorizontalTextAlignment_col4 = TextAlignment.End,
                                        TextColor_col4 = "Black"
                        });

                        // Both sums use exactly the entries listed, so the closing row matches
                        // them. Example: entries with NUMERO 3 and 5 and VALOR 12.00 and 8.50 give
                        // a closing row of 8 and 20.50.
                        T_VAL += RPS.VALOR;
                        T_QTE += RPS.NUMERO;
                    }
                    // Purple closing row with T_QTE under "Qte" and T_VAL under "Total".
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                                    ColumnSpan_col0 = "2",
                                    COL0 = "Total",
                                    HorizontalTextAlignment_col0 = TextAlignment.Start,
                                    FontAttributes_col0 = FontAttributes.Bold,
                                    FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    TextColor_col0 = "Purple",
                                    COL3 = T_QTE.ToString(),
                                    FontAttributes_col3 = FontAttributes.Bold,
                                    FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    HorizontalTextAlignment_col3 = TextAlignment.Start,
                                    TextColor_col3 = "Purple",
                                    COL4 = string.Format("{0:N2}", T_VAL),
                                    FontAttributes_col4 = FontAttributes.Bold,
                                    FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    HorizontalTextAlignment_col4 = TextAlignment.End,
                                    TextColor_col4 = "Purple"
                    });
                }
            }
            catch
            {
            }
            // Reached after normal completion or after the catch. Either way it holds every row
            // added up to that point, in display order.
            return RELATORIO;
        }
 

    }

}
