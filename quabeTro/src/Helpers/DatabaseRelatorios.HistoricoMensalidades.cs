/*
 * Turns lists that were already fetched into rows of TAB_RELATORIO for four reports: the stay
 * history of one plate, the car history over a period, paid monthly fees, and paid room fees. Each
 * method walks its input list. Before the first item it writes a title row and a column header
 * row, then one data row per item. The last three methods then add a green total row with the item
 * count and the sum. Each row carries its own text, column span, font, alignment and colour for
 * columns COL0 to COL4, and a span of "2" makes one cell cover the next column. Exceptions are
 * swallowed, so a method returns whatever rows it built before the failure.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace quabeTro.Helpers
{
    public partial class DatabaseRelatorios : DatabaseHelper
    {
        /// <summary>
        /// Builds the rows for one plate's history. The title shows the plate of the first item
        /// only, and no data row shows a plate, so any other plates in the list would not appear.
        /// Data rows fill Data Entrada (COL0 over two cells), Tempo (COL2) and Estadia (COL3).
        /// There is no total row, so an empty or null list returns an empty result: foreach over
        /// null throws, and the catch below swallows it.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_HistoricoPlaca(List<TAB_CAIXA> ListaHistoricoPlaca)
        {
            // Header flag: it is 0 until the first item is seen and 1 after, so the title and
            // header are written once, and only if the list has at least one item.
            int impresso_cabecalho = 0;
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            try
            {
                // The short awaited delay makes the method yield to its caller before building
                // rows. ConfigureAwait(true) resumes on the captured context, so under a UI
                // synchronization context the Device.GetNamedSize calls below run back on that
                // context.
                await Task.Delay(50).ConfigureAwait(true);

                foreach (var item in ListaHistoricoPlaca)
                {
                    // Read on every pass, but it is used only in the title, so in effect it is the
                    // first item's plate.
                    string PLACA = item.PLACA;

                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        // Title row: COL0 spans all five grid columns, in bold on a light yellow
                        // background.
                        RELATORIO.Add(new TAB_RELATORIO
                        {

                            COL0 = "HISTÓRICO DA PLACA " + PLACA,
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // The spans here mirror the data row: COL0 covers two cells, so the next
                        // labels sit in COL2 and COL3 and COL1 stays unset. A span changed here
                        // must be changed in the data row too, or the headings drift away from
                        // their values.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            COL0 = "Data Entrada",
                            ColumnSpan_col0 = "2",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",

                            COL2 = "Tempo",
                            FontAttributes_col2 = FontAttributes.Bold,
                            FontSize_col2 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col2 = TextAlignment.Center,
                            TextColor_col2 = "Black",
                            BackgroundColor_col2 = "LightYellow",

                            COL3 = "Estadia",
                            FontAttributes_col3 = FontAttributes.Bold,
                            FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col3 = TextAlignment.Center,
                            TextColor_col3 = "Black",
                            BackgroundColor_col3 = "LightYellow",
                        });
                    }


                    // TOTAL_TEMPO_UTILIZADO is taken as minutes, shown as whole hours and minutes:
                    // 95 minutes prints as "01:35", 25 hours as "25:00".
                    TimeSpan t = TimeSpan.FromMinutes(item.TOTAL_TEMPO_UTILIZADO);
                    // (int)TotalHours truncates, and "00" only pads to at least two digits, so
                    // 6000 minutes gives "100:00". The escaped colon in @"\:mm" adds the separator
                    // before the minutes part of the span.
                    string answer = ((int)t.TotalHours).ToString("00") + t.ToString(@"\:mm");


                    // Data row: entry date and time in the device's short formats, the duration
                    // centred, and A_RECEBER shown with N2. N2 gives two decimals with culture
                    // group separators, so 1234.5 prints as "1,234.50" under en-US.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = item.DATA_ENTRADA.ToShortDateString() + " " + item.DATA_ENTRADA.ToShortTimeString(),
                        ColumnSpan_col0 = "2",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",

                        COL2 = answer,
                        FontAttributes_col2 = FontAttributes.None,
                        FontSize_col2 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col2 = TextAlignment.Center,
                        TextColor_col2 = "Black",

                        COL3 = String.Format("{0:N2}", item.A_RECEBER),
                        FontAttributes_col3 = FontAttributes.None,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.End,
                        TextColor_col3 = "Black",

                    });


                }

            }
            catch
            {
            }


            // This line is also reached after a caught exception, and then the list holds only the
            // rows added before the failure.
            return RELATORIO;
        }


        /// <summary>
        /// Builds the car history for a period with one plate per row. DATA_INICIAL and DATA_FINAL
        /// only label the title, and nothing here filters by them, so the passed list is printed as
        /// it is. Columns are Placa (COL0), Data Entrada (COL1 over two cells), Tempo (COL3) and
        /// Estadia (COL4). A green total row follows, and it is added even when the list is empty
        /// or the loop failed.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_HistoricoNaData(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CAIXA> ListaHistoricoPlaca)
        {
            int impresso_cabecalho = 0;
            // QTE and TOTAL grow once per data row and feed only the final total row. TOTAL is
            // decimal, so the money values are summed in base ten.
            int QTE = 0;
            decimal TOTAL = 0;
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            try
            {
                // The same yield-and-resume step as in the plate report, so row building continues
                // on the captured context.
                await Task.Delay(50).ConfigureAwait(true);

                foreach (var item in ListaHistoricoPlaca)
                {

                    // Built on every pass but used only in the title. ToShortDateString follows
                    // the device culture, so the order of day and month in the period depends on
                    // the phone's settings.
                    string PERIODO = DATA_INICIAL.ToShortDateString() + " até " + DATA_FINAL.ToShortDateString();

                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        // Title row in Micro size, not the Small used for the plate report's
                        // title, still spanning all five columns.
                        RELATORIO.Add(new TAB_RELATORIO
                        {

                            COL0 = "HISTÓRICO DOS CARROS " + PERIODO,
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // Placa takes COL0 on its own, so Data Entrada moves to COL1 with a span
                        // of two, and Tempo and Estadia shift to COL3 and COL4. The data row and
                        // the total row use these same positions.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            COL0 = "Placa",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",


                            COL1 = "Data Entrada",
                            ColumnSpan_col1 = "2",
                            FontAttributes_col1 = FontAttributes.Bold,
                            FontSize_col1 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col1 = TextAlignment.Center,
                            TextColor_col1 = "Black",
                            BackgroundColor_col1 = "LightYellow",

                            COL3 = "Tempo",
                            FontAttributes_col3 = FontAttributes.Bold,
                            FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col3 = TextAlignment.Center,
                            TextColor_col3 = "Black",
                            BackgroundColor_col3 = "LightYellow",

                            COL4 = "Estadia",
                            FontAttributes_col4 = FontAttributes.Bold,
                            FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col4 = TextAlignment.Center,
                            TextColor_col4 = "Black",
                            BackgroundColor_col4 = "LightYellow",

                        });
                    }


                    // The same minutes-to-hours:minutes rendering as in the plate report. For
                    // example, 0 minutes shows "00:00" and 61 minutes shows "01:01".
                    TimeSpan t = TimeSpan.FromMinutes(item.TOTAL_TEMPO_UTILIZADO);
                    string answer = ((int)t.TotalHours).ToString("00") + t.ToString(@"\:mm");

                    // Data row in Micro size. The plate is printed on each row because no title
                    // groups the rows under one car. The amount is aligned to the end so the
                    // decimals line up.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = item.PLACA,
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",


                        COL1 = item.DATA_ENTRADA.ToShortDateString() + " " + item.DATA_ENTRADA.ToShortTimeString(),
                        ColumnSpan_col1 = "2",
                        FontAttributes_col1 = FontAttributes.None,
                        FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col1 = TextAlignment.Center,
                        TextColor_col1 = "Black",

                        COL3 = answer,
                        FontAttributes_col3 = FontAttributes.None,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.Center,
                        TextColor_col3 = "Black",

                        COL4 = String.Format("{0:N2}", item.A_RECEBER),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",

                    });

                    // Counted only after the row is added. If building an item's row throws, that
                    // item and all later ones are missing from both the rows and the totals.
                    QTE = QTE + 1;
                    TOTAL = TOTAL + item.A_RECEBER;



                }

            }
            catch
            {
            }

            // This sits outside the try, so it is always appended, and an empty or null list still
            // yields this single row with a count of 0 and a zero N2 sum. The count falls under
            // Tempo and the sum under Estadia. For example, stays of 10.00 and 15.50 give "2" and
            // "25.50".
            RELATORIO.Add(new TAB_RELATORIO
            {
                COL0 = "Total",
                FontAttributes_col0 = FontAttributes.Bold,
                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col0 = TextAlignment.Start,
                TextColor_col0 = "Green",


                COL3 = "" + QTE.ToString(),
                FontAttributes_col3 = FontAttributes.Bold,
                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col3 = TextAlignment.Center,
                TextColor_col3 = "Green",

                COL4 = String.Format("{0:N2}", TOTAL),
                FontAttributes_col4 = FontAttributes.Bold,
                FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col4 = TextAlignment.End,
                TextColor_col4 = "Green",
            });

            return RELATORIO;
        }


        /// <summary>
        /// Builds the list of paid monthly fees: the formatted CPF/CNPJ (COL0 over two cells), Nome
        /// (COL2), payment date (COL3) and Valor Pago (COL4). A green total row follows with the
        /// count of items and the sum of VALOR_PAGO. As in the car history, the two dates only
        /// label the title.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_ListaMensalidadePaga(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_MENSALIDADE_PAGA> ListaMensalidadePaga)
        {
            int impresso_cabecalho = 0;
            int QTE = 0;
            decimal TOTAL = 0;
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            try
            {
                await Task.Delay(50).ConfigureAwait(true);

                foreach (var item in ListaMensalidadePaga)
                {

                    // Used only in the title row. It follows the device's short date format.
                    string PERIODO = DATA_INICIAL.ToShortDateString() + " até " + DATA_FINAL.ToShortDateString();

                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        RELATORIO.Add(new TAB_RELATORIO
                        {

                            COL0 = "Mensalidades pagas " + PERIODO,
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // Header in Micro size. CPF/CNPJ spans two cells, so Nome starts at COL2,
                        // matching the data row.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            COL0 = "Cpf / Cnpj",
                            ColumnSpan_col0 = "2",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",

                            COL2 = "Nome",
                            FontAttributes_col2 = FontAttributes.Bold,
                            FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col2 = TextAlignment.Center,
                            TextColor_col2 = "Black",
                            BackgroundColor_col2 = "LightYellow",

                            COL3 = "Pagamento",
                            FontAttributes_col3 = FontAttributes.Bold,
                            FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col3 = TextAlignment.Center,
                            TextColor_col3 = "Black",
                            BackgroundColor_col3 = "LightYellow",

                            COL4 = "Valor Pago",
                            FontAttributes_col4 = FontAttributes.Bold,
                            FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col4 = TextAlignment.Center,
                            TextColor_col4 = "Black",
                            BackgroundColor_col4 = "LightYellow",
                        });
                    }

                    String CPF_CNPJ = "";
                    // A null or empty document leaves the column blank. An 11-character value gets
                    // the CPF mask, and every other non-empty length gets the CNPJ mask with 14
                    // placeholders.
                    if (!String.IsNullOrEmpty(item.CPF_CNPJ_MENSALISTA))
                    {
                        // The length is taken from the stored string as it is, so any punctuation
                        // already in the value counts toward the 11 and changes which mask is
                        // chosen.
                        if (item.CPF_CNPJ_MENSALISTA.Length == 11)
                        {
                            CPF_CNPJ = Utils.formatar_string.Formatar(item.CPF_CNPJ_MENSALISTA, "###.###.###-##");
                        }
                        else
                        {
                            CPF_CNPJ = Utils.formatar_string.Formatar(item.CPF_CNPJ_MENSALISTA, "##.###.###/####-##");
                        }
                    }
                    else
                    {
                        CPF_CNPJ = "";
                    }


                    // Data row. The paid amount uses N2 like the other reports but is centred
                    // here, while the car reports align amounts to the end.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = CPF_CNPJ,
                        ColumnSpan_col0 = "2",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",


                        COL2 = item.NOME,
                        FontAttributes_col2 = FontAttributes.None,
                        FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col2 = TextAlignment.Center,
                        TextColor_col2 = "Black",

                        COL3 = item.DATA_PAGAMENTO.ToShortDateString(),
                        FontAttributes_col3 = FontAttributes.None,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.Center,
                        TextColor_col3 = "Black",

                        COL4 = String.Format("{0:N2}", item.VALOR_PAGO),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.Center,
                        TextColor_col4 = "Black",

                    });

                    // The count and sum follow the rows actually added. A failure mid-list leaves
                    // both covering only the items before it.
                    QTE = QTE + 1;
                    TOTAL = TOTAL + item.VALOR_PAGO;



                }

            }
            catch
            {
            }

            // Always appended, as in the car history. The count sits under Pagamento (COL3) and
            // the sum under Valor Pago (COL4), both centred.
            RELATORIO.Add(new TAB_RELATORIO
            {
                COL0 = "Total",
                FontAttributes_col0 = FontAttributes.Bold,
                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col0 = TextAlignment.Start,
                TextColor_col0 = "Green",


                COL3 = "" + QTE.ToString(),
                FontAttributes_col3 = FontAttributes.Bold,
                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col3 = TextAlignment.Center,
                TextColor_col3 = "Green",

                COL4 = String.Format("{0:N2}", TOTAL),
                FontAttributes_col4 = FontAttributes.Bold,
                FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col4 = TextAlignment.Center,
                TextColor_col4 = "Green",
            });

            return RELATORIO;
        }


        /// <summary>
        /// Builds the room fee list with five single-cell columns and no spans: Número Sala, Sala,
        /// Pagamento, Valor Pago and Válido até. The period dates only label the title. The total
        /// row puts the count under Pagamento (COL2) and the sum of VALOR_PAGO under Valor Pago
        /// (COL3).
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_ListaMensalidadeSalaPaga(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_MENSAL_SALA_PAGA> ListaMensalidadeSalaPaga)
        {
            // The same header flag and accumulators as the fee list above, kept separately for
            // this report.
            int impresso_cabecalho = 0;
            int QTE = 0;
            decimal TOTAL = 0;
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            try
            {
                await Task.Delay(50).ConfigureAwait(true);

                foreach (var item in ListaMensalidadeSalaPaga)
                {

                    string PERIODO = DATA_INICIAL.ToShortDateString() + " até " + DATA_FINAL.ToShortDateString();

                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        // Title row spanning all five columns in Micro size, written once before
                        // the first room entry.
                        RELATORIO.Add(new TAB_RELATORIO
                        {

                            COL0 = "Mensalidades pagas " + PERIODO,
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // No header cell spans columns here, so each label sits directly above the
                        // value with the same column index in the data rows.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            COL0 = "Número Sala",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",

                            COL1 = "Sala",
                            FontAttributes_col1 = FontAttributes.Bold,
                            FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col1 = TextAlignment.Center,
                            TextColor_col1 = "Black",
                            BackgroundColor_col1 = "LightYellow",

                            COL2 = "Pagamento",
                            FontAttributes_col2 = FontAttributes.Bold,
                            FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col2 = TextAlignment.Center,
                            TextColor_col2 = "Black",
                            BackgroundColor_col2 = "LightYellow",

                            COL3 = "Valor Pago",
                            FontAttributes_col3 = FontAttributes.Bold,
                            FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col3 = TextAlignment.Center,
                            TextColor_col3 = "Black",
                            BackgroundColor_col3 = "LightYellow",

                            COL4 = "Válido até",
                            FontAttributes_col4 = FontAttributes.Bold,
                            FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col4 = TextAlignment.Center,
                            TextColor_col4 = "Black",
                            BackgroundColor_col4 = "LightYellow",
                        });
                    }


                    // NUMERO_SALA is turned to text with ToString. Both dates use the device's
                    // short date format, and the validity date is aligned to the end of its cell.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = item.NUMERO_SALA.ToString(),
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Center,
                        TextColor_col0 = "Black",


                        COL1 = item.NOME_SALA,
                        FontAttributes_col1 = FontAttributes.None,
                        FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col1 = TextAlignment.Center,
                        TextColor_col1 = "Black",

                        COL2 = item.DATA_PAGAMENTO.ToShortDateString(),
                        FontAttributes_col2 = FontAttributes.None,
                        FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col2 = TextAlignment.Center,
                        TextColor_col2 = "Black",

                        COL3 = String.Format("{0:N2}", item.VALOR_PAGO),
                        FontAttributes_col3 = FontAttributes.None,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.Center,
                        TextColor_col3 = "Black",

                        COL4 = item.DATA_VALIDO_ATE.ToShortDateString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",

                    });

                    // The count and sum follow only the rows added, as in the other reports.
                    QTE = QTE + 1;
                    TOTAL = TOTAL + item.VALOR_PAGO;



                }

            }
            catch
            {
            }

            // Always appended, even for an empty or null list. COL1 and COL4 stay unset, so the
            // room name and validity cells of the total row are blank.
            RELATORIO.Add(new TAB_RELATORIO
            {
                COL0 = "Total",
                FontAttributes_col0 = FontAttributes.Bold,
                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col0 = TextAlignment.Start,
                TextColor_col0 = "Green",


                COL2 = "" + QTE.ToString(),
                FontAttributes_col2 = FontAttributes.Bold,
                FontSize_col2 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col2 = TextAlignment.Center,
                TextColor_col2 = "Green",

                COL3 = String.Format("{0:N2}", TOTAL),
                FontAttributes_col3 = FontAttributes.Bold,
                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col3 = TextAlignment.End,
                TextColor_col3 = "Green",
            });

            // Returns the rows built before any caught exception, followed by the total row.
            return RELATORIO;
        }

    }
}
