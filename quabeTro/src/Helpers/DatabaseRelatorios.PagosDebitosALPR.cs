/*
 * Turns lists of model records into TAB_RELATORIO rows for five report screens: paid agreements,
 * overdue rooms, overdue monthly customers, agreement debts and plate-photo identifications. Each
 * builder yields once, walks its list a single time in the given order, writes a title and header
 * the first time through, then one formatted row per record, and some finish with a total row.
 * Every row is a grid of up to five cells, COL0 to COL4, and each cell carries its own text, span,
 * font attributes, size, alignment and colour names. The builders share no state with one another;
 * callers load the lists elsewhere and pass them in, and the order of the returned list is the
 * order the rows are shown.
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
        /// Builds the paid-agreement report: a title with the period, a header, one row per
        /// payment, then a total row with the count and the sum of VALOR_PAGO. The dates only label
        /// the title and do not filter the list.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_ListaConvenioPago(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_CONVENIO_PAGO> ListaConvenioPago)
        {
            // Header flag: 0 until the title and header rows have been added, then 1 for the rest
            // of the loop, so those rows appear once and always ahead of the first data row.
            int impresso_cabecalho = 0;
            // QTE counts data rows and TOTAL sums VALOR_PAGO; both are read only by the total row
            // after the try block, so they hold whatever was reached even if the loop stops early.
            int QTE = 0;
            decimal TOTAL = 0;

            // Rows go in display order: title, header, one row per payment, then the total row.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            // Any exception raised while rows are being built lands in the empty catch below. The
            // rows already added are kept, and the total row is still appended with the count and
            // sum reached up to that point.
            try
            {
                // The short await makes the method truly asynchronous before building rows.
                // ConfigureAwait(true) resumes on the captured context, where the Device and Label
                // size lookups below are called.
                await Task.Delay(50).ConfigureAwait(true);
                // A single pass in list order, with no sorting or filtering here. A null list
                // throws on entry to the foreach, inside the try, so the caller gets only the
                // total row showing 0 and a zero amount.
                foreach (var x in ListaConvenioPago)
                {
                    // Built on every pass but read only by the title row on the first pass.
                    // ToShortDateString follows the current culture, so the text is the two dates
                    // in that culture's short form joined by " até ".
                    string PERIODO = DATA_INICIAL.ToShortDateString() + " até " + DATA_FINAL.ToShortDateString();
                    // The title and header are emitted just before the first data row. An empty
                    // list therefore never gets them.
                    if (impresso_cabecalho == 0)
                    {
                        // Set before the rows are added so every later pass skips this block.
                        impresso_cabecalho = 1;
                        // Title row: one cell spanning all five columns, with the period appended
                        // to the report name.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Convênios pagos " + PERIODO,
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // The header cells must span the same columns as the data rows below. COL0
                        // spans 2, so COL1 is left unset and Nome starts at COL2.
                        RELATORIO.Add(new TAB_RELATORIO()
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
                            BackgroundColor_col4 = "LightYellow"
                        });
                    }

                    // Text for the document column. It stays empty when the record has no value,
                    // so the cell prints blank.
                    string CPF_CNPJ = "";
                    // A null or empty value skips both masks and leaves the cell blank, so
                    // Formatar is never called with an empty input.
                    if (!string.IsNullOrEmpty(x.CPF_CNPJ_CONVENIO))
                    {
                        // Only an 11-character value is laid out as a CPF. Any other length gets
                        // the 14-digit CNPJ mask, including values that are neither.
                        if (x.CPF_CNPJ_CONVENIO.Length == 11)
                        {
                            //CPF
                            CPF_CNPJ = Utils.formatar_string.Formatar(x.CPF_CNPJ_CONVENIO, "###.###.###-##");
                        }
                        else {
                            //CNPJ
                            CPF_CNPJ = Utils.formatar_string.Formatar(x.CPF_CNPJ_CONVENIO, "##.###.###/####-##");
                        }
                    }
                    else
                    {
                        CPF_CNPJ = "";
                    }

                    // These spans match the header above: COL0 spans 2, then COL2, COL3 and COL4,
                    // filling 5 columns.
                    RELATORIO.Add(new TAB_RELATORIO()
                    {
                        COL0 = CPF_CNPJ,
                        ColumnSpan_col0 = "2",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",

                        COL2 = x.NOME,
                        FontAttributes_col2 = FontAttributes.None,
                        FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col2 = TextAlignment.Center,
                        TextColor_col2 = "Black",

                        COL3 = x.DATA_PAGAMENTO.ToShortDateString(),
                        FontAttributes_col3 = FontAttributes.None,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.Center,
                        TextColor_col3 = "Black",

                        COL4 = String.Format("{0:N2}", x.VALOR_PAGO),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.Center,
                        TextColor_col4 = "Black",
                    });
                    // The count and sum cover only the data rows. Title and header rows are not
                    // counted.
                    QTE += 1;
                    // TOTAL is a decimal sum of the raw VALOR_PAGO values, not of the formatted
                    // text. For example, payments of 10.50 and 20.25 leave QTE at 2 and TOTAL at
                    // 30.75, shown as "30.75" or "30,75" depending on the culture's decimal mark.
                    TOTAL += x.VALOR_PAGO;
                }
            }
            catch { }

            // The total row is always appended, even for an empty list, so an empty period shows
            // only "Total" with count 0 and 0,00 and no title or header rows.
            RELATORIO.Add(new TAB_RELATORIO()
            {
                COL0 = "Total",
                FontAttributes_col0 = FontAttributes.Bold,
                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col0 = TextAlignment.Start,
                TextColor_col0 = "Green",

                COL3 = QTE.ToString(),
                FontAttributes_col3 = FontAttributes.Bold,
                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col3 = TextAlignment.Center,
                TextColor_col3 = "Green",

                COL4 = String.Format("{0:N2}", TOTAL),
                FontAttributes_col4 = FontAttributes.Bold,
                FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col4 = TextAlignment.Center,
                TextColor_col4 = "Green"
            });

            // The list always holds at least the total row. With three payments it has the title,
            // the header, three data rows and the total row, six in all.
            return RELATORIO;
        }

        /// <summary>
        /// Builds the overdue-rooms report. An empty list gives an empty result with no header and
        /// no total row.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_ListaSalaNaoPago(List<TAB_SALAS> ListaSalaNaoPago)
        {
            // Same once-only header flag as the paid report. This builder keeps no count or sum,
            // because it never builds a total row for any list length.
            int impresso_cabecalho = 0;
            // Returned as built. An empty list, or a null one whose foreach throws inside the try,
            // leaves it empty.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            // An exception from any record ends the loop quietly. The caller receives the rows
            // built before it, with nothing to mark that the list stopped short.
            try
            {
                // The same short yield as the paid report, resuming on the captured context before
                // the loop makes its Device size calls.
                await Task.Delay(50).ConfigureAwait(true);
                // Rows follow the order of the list passed in; any ordering of overdue rooms has
                // to be done by the caller.
                foreach (var x in ListaSalaNaoPago)
                {
                    // Runs only on the first record and adds the title and the column header.
                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        // Title row spanning all five columns. Unlike the paid and plate-photo
                        // titles, it carries no period because this builder takes no dates.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Salas em Atraso",
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // Sala starts at COL1 and spans 2, which covers column 2, so COL2 stays
                        // unset.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Número Sala",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",

                            COL1 = "Sala",
                            ColumnSpan_col1 = "2",
                            FontAttributes_col1 = FontAttributes.Bold,
                            FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col1 = TextAlignment.Center,
                            TextColor_col1 = "Black",
                            BackgroundColor_col1 = "LightYellow",

                            COL3 = "Mensalidade",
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
                            BackgroundColor_col4 = "LightYellow"
                        });
                    }

                    // The data row mirrors the header: the room number in COL0, the name spanning
                    // COL1 and COL2, the fee in COL3 and the expiry date in COL4. The fee uses N2,
                    // so a fee of 350 prints as "350.00" or "350,00" by culture, right-aligned so
                    // amounts line up. COL2 is never set, because the name's span covers it.
                    RELATORIO.Add(new TAB_RELATORIO()
                    {
                        COL0 = x.NUMERO_SALA.ToString(),
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Center,
                        TextColor_col0 = "Black",

                        COL1 = x.NOME_SALA,
                        ColumnSpan_col1 = "2",
                        FontAttributes_col1 = FontAttributes.None,
                        FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col1 = TextAlignment.Center,
                        TextColor_col1 = "Black",

                        COL3 = String.Format("{0:N2}", x.MENSALIDADE_SALA),
                        FontAttributes_col3 = FontAttributes.None,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.End,
                        TextColor_col3 = "Black",

                        COL4 = x.DATA_VALIDO_ATE.ToShortDateString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                }
            }
            catch { }

            // The count is zero, or two header rows plus one row per room, since no total row
            // follows.
            return RELATORIO;
        }

        /// <summary>
        /// Builds the overdue monthly-customer report. An empty list gives an empty result with no
        /// header and no total row.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_ListaMensalistaNaoPago(List<TAB_MENSALISTAS> ListaMensalistaNaoPago)
        {
            // Once-only header flag. There are no counters, because this report ends without a
            // total row.
            int impresso_cabecalho = 0;
            // Stays empty for an empty or null list, so the caller gets no title either.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            // As in the other builders, an exception ends the loop silently and keeps the rows
            // already added.
            try
            {
                // The same short yield before the loop, resuming on the captured context.
                await Task.Delay(50).ConfigureAwait(true);
                // One row per monthly customer, in the order given.
                foreach (var x in ListaMensalistaNaoPago)
                {
                    // Adds the title and header ahead of the first customer only.
                    if (impresso_cabecalho == 0)
                    {
                        // Flipped first so later passes skip the header block.
                        impresso_cabecalho = 1;
                        // This title uses NamedSize.Small while the header and data rows use
                        // Micro, so the title prints larger than the rest of the report.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Mensalistas em Atraso",
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // CPF/CNPJ spans COL0 and COL1, and Nome spans COL2 and COL3, leaving COL4
                        // for the date.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Cpf / Cnpj",
                            ColumnSpan_col0 = "2",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",

                            COL2 = "Nome",
                            ColumnSpan_col2 = "2",
                            FontAttributes_col2 = FontAttributes.Bold,
                            FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col2 = TextAlignment.Center,
                            TextColor_col2 = "Black",
                            BackgroundColor_col2 = "LightYellow",

                            COL4 = "Válido até",
                            FontAttributes_col4 = FontAttributes.Bold,
                            FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col4 = TextAlignment.Center,
                            TextColor_col4 = "Black",
                            BackgroundColor_col4 = "LightYellow"
                        });
                    }

                    // Document text for COL0. It stays empty when the customer has no value.
                    string CPF_CNPJ = "";
                    // Same CPF or CNPJ choice as the paid-agreement report, read here from the
                    // customer's CPF_CNPJ field. A null or empty value leaves the cell blank.
                    if (!string.IsNullOrEmpty(x.CPF_CNPJ))
                    {
                        // Only an 11-character value is laid out as a CPF. Any other length gets
                        // the 14-digit CNPJ mask, including values that are neither.
                        if (x.CPF_CNPJ.Length == 11)
                        {
                            //CPF
                            CPF_CNPJ = Utils.formatar_string.Formatar(x.CPF_CNPJ, "###.###.###-##");
                        }
                        else
                        {
                            //CNPJ
                            CPF_CNPJ = Utils.formatar_string.Formatar(x.CPF_CNPJ, "##.###.###/####-##");
                        }
                    }
                    else
                    {
                        CPF_CNPJ = "";
                    }

                    // The data row follows the header layout. COL0 and COL2 each span two columns
                    // and COL4 holds the expiry date, so COL1 and COL3 are never set. Nome is
                    // start-aligned here while its header cell is centred.
                    RELATORIO.Add(new TAB_RELATORIO()
                    {
                        COL0 = CPF_CNPJ,
                        ColumnSpan_col0 = "2",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",

                        COL2 = x.NOME,
                        ColumnSpan_col2 = "2",
                        FontAttributes_col2 = FontAttributes.None,
                        FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col2 = TextAlignment.Start,
                        TextColor_col2 = "Black",

                        COL4 = x.DATA_VALIDO_ATE.ToShortDateString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.Center,
                        TextColor_col4 = "Black",
                    });
                }
            }
            catch { }

            // The count is zero, or two header rows plus one row per customer, since no total row
            // follows.
            return RELATORIO;
        }

        /// <summary>
        /// Builds the agreement-debt report with a count and total. The list is printed in the
        /// order given.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_ListaConvenioDebito(List<TAB_CONVENIO_DEBITOS> ListaConvenioDebito)
        {
            // Once-only header flag for the debt report.
            int impresso_cabecalho = 0;
            // QTE counts debt rows and TOTAL sums VALOR_DEBITO. TOTAL also decides, after the
            // loop, whether a total row is added at all.
            int QTE = 0;
            decimal TOTAL = 0;

            // Rows in display order: title, header, one row per debt, then the total row when
            // TOTAL is nonzero.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            // An exception during the loop is swallowed. QTE and TOTAL keep only the records
            // processed before it, and the total row after the block uses those partial figures.
            try
            {
                // The same short yield as the other builders before the loop starts.
                await Task.Delay(50).ConfigureAwait(true);
                // A null list throws here inside the try, which leaves TOTAL at zero, so the
                // method returns an empty list.
                foreach (var x in ListaConvenioDebito)
                {
                    // Adds the title and header only before the first debt.
                    if (impresso_cabecalho == 0)
                    {
                        // Set before the rows so every later pass skips this block.
                        impresso_cabecalho = 1;
                        // Title row spanning all five columns, with no period, because this
                        // builder takes no dates.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Débitos dos Convênios",
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // Header with five single-width columns: Nome, Sequencial, Placa, Data and
                        // Débito, in the same order as the data-row fields.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Nome",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",

                            COL1 = "Sequencial",
                            FontAttributes_col1 = FontAttributes.Bold,
                            FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col1 = TextAlignment.Center,
                            TextColor_col1 = "Black",
                            BackgroundColor_col1 = "LightYellow",

                            COL2 = "Placa",
                            FontAttributes_col2 = FontAttributes.Bold,
                            FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col2 = TextAlignment.Center,
                            TextColor_col2 = "Black",
                            BackgroundColor_col2 = "LightYellow",

                            COL3 = "Data",
                            FontAttributes_col3 = FontAttributes.Bold,
                            FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col3 = TextAlignment.Center,
                            TextColor_col3 = "Black",
                            BackgroundColor_col3 = "LightYellow",

                            COL4 = "Débito",
                            FontAttributes_col4 = FontAttributes.Bold,
                            FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col4 = TextAlignment.Center,
                            TextColor_col4 = "Black",
                            BackgroundColor_col4 = "LightYellow"
                        });
                    }

                    // Day and month only, as "25/03". Debts from different years with the same day
                    // and month print the same date.
                    string DATA = x.DATA_HORA.ToString("dd/MM");

                    // Each field takes its own column with no spans. SEQUENCIAL is turned to text
                    // with ToString, and VALOR_DEBITO uses N2 and is right-aligned so the amounts
                    // line up under the Débito header.
                    RELATORIO.Add(new TAB_RELATORIO()
                    {
                        COL0 = x.NOME,
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",

                        COL1 = x.SEQUENCIAL.ToString(),
                        FontAttributes_col1 = FontAttributes.None,
                        FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col1 = TextAlignment.Center,
                        TextColor_col1 = "Black",

                        COL2 = x.PLACA,
                        FontAttributes_col2 = FontAttributes.None,
                        FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col2 = TextAlignment.Center,
                        TextColor_col2 = "Black",

                        COL3 = DATA,
                        FontAttributes_col3 = FontAttributes.None,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.Center,
                        TextColor_col3 = "Black",

                        COL4 = String.Format("{0:N2}", x.VALOR_DEBITO),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // The count and sum cover only the data rows. Title and header rows are not
                    // counted.
                    QTE += 1;
                    // Sums the raw decimals. For example, debts of 15 and 5 give QTE 2 and TOTAL
                    // 20, and the total row shows 2 and "20.00" or "20,00" by culture.
                    TOTAL += x.VALOR_DEBITO;
                }
            }
            catch { }

            // The total row appears only when the summed debt is nonzero. An empty list, or debts
            // that cancel out to zero, gives an empty report with no header and no total.
            if (TOTAL != decimal.Zero)
            {
                // Total spans COL0 and COL1, the count spans COL2 and COL3, and the sum starts at
                // COL3 with a span of 2. That last cell overlaps the count's second column.
                RELATORIO.Add(new TAB_RELATORIO()
                {
                    COL0 = "Total",
                    ColumnSpan_col0 = "2",
                    FontAttributes_col0 = FontAttributes.Bold,
                    FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment_col0 = TextAlignment.Start,
                    TextColor_col0 = "Green",

                    COL2 = QTE.ToString(),
                    ColumnSpan_col2 = "2",
                    FontAttributes_col2 = FontAttributes.Bold,
                    FontSize_col2 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment_col2 = TextAlignment.Center,
                    TextColor_col2 = "Green",

                    COL3 = String.Format("{0:N2}", TOTAL),
                    ColumnSpan_col3 = "2",
                    FontAttributes_col3 = FontAttributes.Bold,
                    FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment_col3 = TextAlignment.End,
                    TextColor_col3 = "Green"
                });
            }
            // The title, header and data rows already added stay in the list whatever TOTAL comes
            // to. The nonzero check only decides whether the total row is appended after them.
            return RELATORIO;
        }

        /// <summary>
        /// Builds the plate-photo report: a title, a period line, a header, one row per vehicle,
        /// then a count row. The dates only label the title and do not filter the list.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_ListaALPR(DateTime DATA_INICIAL, DateTime DATA_FINAL, List<TAB_ALPR> ListaALPR)
        {
            // Once-only header flag for the plate-photo report.
            int impresso_cabecalho = 0;
            // Only a count is kept here; no amount is summed, because these records carry no value
            // column.
            int QTE = 0;

            // Rows go in display order: title, period line, header, one row per vehicle, then the
            // count row.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            // An exception in the loop is swallowed, and the count row is still appended with the
            // number of vehicles reached before it.
            try
            {
                // The same short yield before the loop, resuming on the captured context.
                await Task.Delay(50).ConfigureAwait(true);
                // One row per identified vehicle, in list order. A null list throws here inside
                // the try, so only the count row with 0 is returned.
                foreach (var x in ListaALPR)
                {

                    // Recomputed on every pass but read only by the period row on the first. Both
                    // dates use the current culture's short date form.
                    string PERIODO = DATA_INICIAL.ToShortDateString() + " até " + DATA_FINAL.ToShortDateString();

                    // The title and header are emitted just before the first data row. An empty
                    // list therefore never gets them.
                    if (impresso_cabecalho == 0)
                    {
                        // Flipped first so the three heading rows are added once only.
                        impresso_cabecalho = 1;

                        // The first title row holds only the report name. The period goes in its
                        // own full-width row below it, unlike the paid report, which puts both in
                        // one cell.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Identificados pela Foto",
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // The period row spans all five columns, with "Entre: " before the two
                        // dates.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Entre: " + PERIODO,
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // Header: Placa, Data and Marca take one column each, and Modelo spans
                        // COL3 and COL4. The heading cells use Small while the data rows use
                        // Micro.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Placa",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",


                            COL1 = "Data",
                            FontAttributes_col1 = FontAttributes.Bold,
                            FontSize_col1 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col1 = TextAlignment.Center,
                            TextColor_col1 = "Black",
                            BackgroundColor_col1 = "LightYellow",

                            COL2 = "Marca",
                            FontAttributes_col2 = FontAttributes.Bold,
                            FontSize_col2 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col2 = TextAlignment.Center,
                            TextColor_col2 = "Black",
                            BackgroundColor_col2 = "LightYellow",

                            COL3 = "Modelo",
                            ColumnSpan_col3 = "2",
                            FontAttributes_col3 = FontAttributes.Bold,
                            FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col3 = TextAlignment.Center,
                            TextColor_col3 = "Black",
                            BackgroundColor_col3 = "LightYellow",
                        });
                    }

                    // The data row mirrors the header. Plate, manufacturer and model are
                    // start-aligned and the date is centred. DATA uses the culture's short date,
                    // so the time of the photo is not shown.
                    RELATORIO.Add(new TAB_RELATORIO()
                    {
                        COL0 = x.PLACA,
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",

                        COL1 = x.DATA.ToShortDateString(),
                        FontAttributes_col1 = FontAttributes.None,
                        FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col1 = TextAlignment.Center,
                        TextColor_col1 = "Black",

                        COL2 = x.FABRICANTE,
                        FontAttributes_col2 = FontAttributes.None,
                        FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col2 = TextAlignment.Start,
                        TextColor_col2 = "Black",

                        COL3 = x.MODELO,
                        ColumnSpan_col3 = "2",
                        FontAttributes_col3 = FontAttributes.None,
                        FontSize_col3 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col3 = TextAlignment.Start,
                        TextColor_col3 = "Black",
                    });
                    // Counts vehicles only. For example, four records leave QTE at 4, which the
                    // total row prints in COL3 under the Modelo heading.
                    QTE += 1;
                }
            }
            catch { }

            // The total row is always appended. With no identified vehicles the report is just
            // this row with a count of 0 and no title or header.
            RELATORIO.Add(new TAB_RELATORIO()
            {
                COL0 = "Total",
                FontAttributes_col0 = FontAttributes.Bold,
                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col0 = TextAlignment.Start,
                TextColor_col0 = "Green",

                COL3 = QTE.ToString(),
                FontAttributes_col3 = FontAttributes.Bold,
                FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment_col3 = TextAlignment.Center,
                TextColor_col3 = "Green",
            });

            // With n vehicles the list has three heading rows, n data rows and the count row. An
            // empty list gives the count row alone.
            return RELATORIO;
        }
    }


}
