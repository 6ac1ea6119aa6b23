/*
 * Turns a list of occurrence tallies and a set of sequence counters into report rows. Each row is
 * a TAB_RELATORIO that carries cell text plus column span, font, alignment and colour settings.
 * Monta_Ocorrencias first emits a title block once. The rows in that block depend on whether the
 * report covers a single day or a period, and on whether a closing is being run. Then, for each
 * TAB_OCORRENCIAS, it appends a fixed run of label and value rows. Counts come from the list
 * element, sequence rows come from the single TAB_SEQUENCIAL argument, and the RPS row depends on
 * the shared App.PARAMETROS.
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
        /// Builds the occurrence section and returns it as a list of rows. DIA_PER picks the title
        /// layout: 0 gives the day layout, and any other value gives the period layout, which alone
        /// prints DATA_INICIAL and DATA_FINAL. EXECUTAR_FECHAMENTO adds a closing banner, but only
        /// in the day layout. Example: one element, DIA_PER 0, closing on and RPS enabled gives 3
        /// title rows plus 28 data rows, 31 rows in all.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Ocorrencias(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIAL, DateTime DATA_FINAL,  
                                                                 TAB_SEQUENCIAL _sequenciais, List<TAB_OCORRENCIAS> ListaOcorrencias)
        {
            // DIA   PER  = relatorio por dia
            //           0 = DIA    ,  
            //           1 = Periodo ATIVO

            int impresso_data = 0;
            // Switched to 1 on the first pass, so the title block is written once above the first
            // element. Later elements add only their own data rows, with no repeated title.
            int impresso_cabecalho = 0;
            // Rows are appended in display order, so the sequence of Add calls below is exactly
            // the top-to-bottom order of the report. Moving a call moves its row.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();

            // Any exception inside is swallowed by the empty catch that follows the loop, and
            // whatever rows were added up to that point are returned. For example, a null
            // ListaOcorrencias throws at the foreach and yields an empty list.
            try
            {
                // The only awaited step. It hands control back to the caller before any row is
                // built; everything after it runs synchronously to the end.
                await Task.Delay(50);
                // One block of data rows per element. An empty list produces no rows at all, not
                // even the title, because the title is written inside the loop. With several
                // elements, the title appears once, but the sequence rows are repeated in every
                // block with identical values, since they read _sequenciais rather than x.
                foreach (TAB_OCORRENCIAS x in ListaOcorrencias)
                {
                    // True only on the first iteration, because the flag is set immediately inside
                    // and never reset.
                    if (impresso_cabecalho == 0)
                    {
                        impresso_cabecalho = 1;
                        // The closing banner is only reachable in the day layout. With DIA_PER
                        // other than 0, EXECUTAR_FECHAMENTO is not read at all.
                        if (DIA_PER == 0)
                        {
                            // Purple on light yellow with a span of 5. It sits above the
                            // OCORRÊNCIAS title and marks a report produced as part of a closing.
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
                        // Section title, emitted in every title block whatever DIA_PER is. Its
                        // span of 5 covers the whole width that the label and value rows below
                        // share.
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            COL0 = "OCORRÊNCIAS",
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",
                        });

                        // Chooses the subtitle. The day layout adds one row; the period layout
                        // adds two, and the second of those carries the date range. So the title
                        // block is 2 or 3 rows in day mode and always 3 rows in period mode.
                        if (DIA_PER == 0)
                        {
                            RELATORIO.Add(new TAB_RELATORIO {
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
                            // Period subtitle, light blue like the day subtitle, so both layouts
                            // show the same banner colour under the section title.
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
                            // The range text is the two short dates joined by " e ".
                            // ToShortDateString follows the current culture's short date pattern,
                            // so the printed order of day, month and year depends on the device
                            // settings.
                            RELATORIO.Add(new TAB_RELATORIO
                            {
                                COL0 = "Entre: " + DATA_INICIAL.ToShortDateString() + " e " + DATA_FINAL.ToShortDateString(),
                                ColumnSpan_col0 = "5",
                                FontAttributes_col0 = FontAttributes.Bold,
                                FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                HorizontalTextAlignment_col1 = TextAlignment.Center,
                                TextColor_col0 = "Green",
                            });
                        }
                    }
                    if (impresso_data == 0)
                    {
                        impresso_data = 1;
                    }
                    // First of the per-element data rows. Each row puts a left-aligned label in
                    // COL0 with a span of 4 and a right-aligned value in COL4, so labels and
                    // figures form two visual columns. Counts are written with plain ToString,
                    // while the two money rows further down use N2 formatting.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas Avulso",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_AVULSO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // The value comes from N_CONTA_COM_SERVICO of the current element x. Like
                    // every row in this run, it reflects only that element's figures.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas Com Serviço",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_COM_SERVICO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Event account count from N_CONTA_EVENTO, same layout as the rows above.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas de Evento",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_EVENTO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",

                    });
                    // Room account count from N_CONTA_SALA. It appears whether or not the value is
                    // zero; no row here is skipped on a zero count.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas de Sala",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_SALA.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",

                    });
                    // Monthly account count from N_CONTA_MENSAL. It is separate from the monthly
                    // fee receipts printed later from N_RECEBS_MENSALIDADE.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas de Mensalista",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_MENSAL.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",

                    });
                    // Agreement account count from N_CONTA_CONVENIO. The later receipt row for
                    // agreement debit reads a different field, N_RECEBS_DEBIT_CONVENIO.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas de Convênio",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_CONVENIO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // The Recálculo label is paired with the field N_CONTA_TAB3. That pairing
                    // exists only in this initializer, so renaming the label or the field must
                    // keep them together.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                                                COL0 = "Contas de Recálculo",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_TAB3.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });

                    // Promotion discounts and accounts with any discount are two separate fields
                    // shown on two rows. Neither total is derived from the other here.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas Desconto Promoção",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_DESCONTO_PROMOCAO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Count of accounts with a discount, from N_CONTA_COM_DESCONTO. It is printed
                    // just before the matching surcharge count so the two adjustments sit side by
                    // side.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas que tiveram Desconto",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_COM_DESCONTO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Count of accounts with a surcharge, from N_CONTA_COM_ACRESCIMO.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas que tiveram Acréscimo",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_COM_ACRESCIMO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Cancelled account count. It is followed directly by the row holding the
                    // cancelled amount, so count and value read as a pair.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas Canceladas",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_CANCELADA.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Money values use N2: two decimals with the current culture's group and
                    // decimal separators. For example, 1234.5 prints as 1,234.50 under en-US and
                    // as 1.234,50 under pt-BR, and zero prints with two decimals as well.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Valor das Contas Canceladas",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = string.Format("{0:N2}", x.VALOR_CONTA_CANCELADA),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // The value shown under this label is N_SAIDA_NA_TOLERANCIA of the current
                    // element.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas na Tolerância de Entrada",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_SAIDA_NA_TOLERANCIA.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Courtesy account count from N_CONTA_CORTESIA.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Contas Cortesia",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_CONTA_CORTESIA.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Count of reports issued, from N_RELATORIO_EMITIDO of the element. It is not
                    // the same as the Sequencial Relatórios counter further down, which comes from
                    // _sequenciais.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Relatórios Emitidos",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_RELATORIO_EMITIDO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Count of service reversals. It is followed by the reversal amount, mirroring
                    // the cancelled count and value pair above.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Estornos de Serviço",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_ESTORNO_SERVICO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Second and last money row, with the same N2 formatting as the cancelled
                    // value. All other figures in the block use ToString.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Valor dos Estornos",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = string.Format("{0:N2}", x.VALOR_ESTORNO),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });

                    // Start of three receipt counts: monthly fee, room fee and agreement debit.
                    // Each is read from its own N_RECEBS field of the element.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Mensalidade de Mensalista",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_RECEBS_MENSALIDADE.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Room fee receipt count from N_RECEBS_SALA.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Mensalidade de Sala",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_RECEBS_SALA.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Agreement debit receipt count. It is the last row drawn from x; everything
                    // after it reads _sequenciais.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Recebimento de Débito de Convênio",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = x.N_RECEBS_DEBIT_CONVENIO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // From here on the rows read _sequenciais, so every element's block shows the
                    // same counter values. If _sequenciais is null, this line throws, the empty
                    // catch absorbs it, and the returned list ends after the agreement debit row
                    // of the first block.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Sequencial Entrada",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = _sequenciais.SEQUENCIAL.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Opening sequence counter from SEQUENCIAL_ABERTURA.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Sequencial Abertura",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = _sequenciais.SEQUENCIAL_ABERTURA.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Cash float sequence counter from SEQUENCIAL_FUNDO.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Sequencial Fundo Caixa",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = _sequenciais.SEQUENCIAL_FUNDO.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Report sequence counter from SEQUENCIAL_RELATORIOS, printed after the three
                    // counters above it in the fixed order of this block.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Sequencial Relatórios",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = _sequenciais.SEQUENCIAL_RELATORIOS.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Evaluated again for every element against the shared App.PARAMETROS. The RPS
                    // row is added when either GERA_RPS or GERA_NFSE equals 1, so a data block has
                    // 28 rows with it and 27 without.
                    if (App.PARAMETROS.GERA_RPS == 1 || App.PARAMETROS.GERA_NFSE == 1)
                    {
                        // Series and number are joined by a single space. For example, series "A"
                        // with sequence 15 gives "A 15". A null series concatenates as an empty
                        // string, leaving " 15".
                        RELATORIO.Add(new TAB_RELATORIO
                        {
                            COL0 = "Sequencial RPS",
                            ColumnSpan_col0 = "4",
                            FontAttributes_col0 = FontAttributes.None,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Start,
                            TextColor_col0 = "Black",
                            COL4 = _sequenciais.SERIE_RPS + " " + _sequenciais.SEQUENCIAL_RPS.ToString(),
                            FontAttributes_col4 = FontAttributes.None,
                            FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                            HorizontalTextAlignment_col4 = TextAlignment.End,
                            TextColor_col4 = "Black",
                        });
                    }
                    // Printed whether or not the RPS row was added, so it always follows the
                    // report sequence row or the RPS row.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Sequencial RZ",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = _sequenciais.SEQUENCIAL_RZ.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Withdrawal sequence counter from SEQUENCIAL_SANGRIA.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Sequencial Sangria",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = _sequenciais.SEQUENCIAL_SANGRIA.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                    // Last row of each block; after it the loop moves to the next element, or
                    // exits when the list is exhausted.
                    RELATORIO.Add(new TAB_RELATORIO
                    {
                        COL0 = "Zeramentos total",
                        ColumnSpan_col0 = "4",
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Start,
                        TextColor_col0 = "Black",
                        COL4 = _sequenciais.SEQUENCIAL_ZERA_TOTAL.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.End,
                        TextColor_col4 = "Black",
                    });
                }
            }
            catch { }
            // Reached both after a completed loop and after any exception swallowed by the catch.
            // The list itself is never null, but it may be empty or stop partway through a block.
            return RELATORIO;


        }
    }
}
