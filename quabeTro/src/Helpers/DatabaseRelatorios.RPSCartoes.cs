/*
 * Turns lists of service-invoice records and card-billing records into flat lists of TAB_RELATORIO
 * rows that a five-column grid can render. Each row carries text plus span, font, alignment and
 * colour for the column slots COL0 to COL4. Both methods make one pass over their input. On the
 * first record they emit the title rows once. Whenever a record's calendar date differs from the
 * previous one, they add that day's "Total Dia" subtotal and then a fresh date and column header.
 * After the loop they add the last day's subtotal and a grand total. Grouping relies on the caller
 * passing records ordered by date: unsorted input would split a day into several groups.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using quabeTro.Models;

namespace quabeTro.Helpers
{
    public partial class DatabaseRelatorios:DatabaseHelper
    {
        /// <summary>
        /// Builds the invoice listing from ListaRPS, summing VALOR per day into TT_RPS_DIA and
        /// overall into TT_RPS. DIA_PER zero gives the "POSICAO DO DIA" layout with a "Data:" row
        /// per date; any other value gives "POSICAO DO PERIODO" plus the DATA_INICIO to DATA_FINAL
        /// range row. An empty list yields an empty result, since every row is added inside or
        /// after the loop only when totals are non-zero.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Lista_RPS(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_RPS> ListaRPS)
		{
			// Set to 0 whenever a new date group starts, so that group's date and column-header
			// rows are emitted once before its detail rows.
			int impresso_data = 0;
			// Guards the title block so it appears only once, before the first record's rows.
			int impresso_cabecalho = 0;
			// Starting "previous date" for the first comparison. If the first record happens to
			// fall on this same day, no group-change branch runs, but impresso_data is already 0,
			// so headers still print.
			DateTime DATA_DIA = Convert.ToDateTime("2000/01/01");
			List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
			try
			{
				// Placeholder only: it is overwritten from the first record before any use.
				DateTime DATA_RPS = Convert.ToDateTime("01/01/01");
				decimal TT_RPS = 0;
				decimal TT_RPS_DIA = 0;

				// The method's only await. It resumes on the captured context because of
				// ConfigureAwait(true), so all the Device.GetNamedSize calls and row building
				// below run there.
				await Task.Delay(50).ConfigureAwait(true);
				foreach (TAB_RPS row in ListaRPS)
				{
					DATA_RPS = row.DATA_RPS;
					// Only the calendar day is compared, so records with different times on the
					// same day share a group. Example: values 10.00 and 5.50 on day A, then 2.00
					// on day B. When the B record arrives, a "Total Dia" row of 15.50 is added and
					// the subtotal is reset before 2.00 is added.
					if (DATA_RPS.Date != DATA_DIA.Date)
					{
						// The first record skips this because the subtotal starts at zero. A day
						// whose values net to exactly zero also gets no "Total Dia" row.
						if (TT_RPS_DIA != 0)
						{
							RELATORIO.Add(new TAB_RELATORIO
							{
								COL0 = "Total Dia",
								ColumnSpan_col0 = "2",
								FontAttributes_col0 = FontAttributes.Bold,
								FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
								HorizontalTextAlignment_col0 = TextAlignment.Start,
								TextColor_col0 = "Green",

								COL3 = string.Format("{0:N2}", TT_RPS_DIA),
								ColumnSpan_col3 = "2",
								FontAttributes_col3 = FontAttributes.Bold,
								FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
								HorizontalTextAlignment_col3 = TextAlignment.End,
								TextColor_col3 = "Green"
							});
							TT_RPS_DIA = 0;
						}
						// Forces the date and column-header rows for the group that starts with
						// this record.
						impresso_data = 0;
						DATA_DIA = DATA_RPS;
					}
					else
					{
						DATA_DIA = DATA_RPS;
					}
					// Totals are updated before any header rows are added, so the current record's
					// value counts toward its own day.
					TT_RPS += row.VALOR;
					TT_RPS_DIA += row.VALOR;
					if (impresso_cabecalho == 0)
					{
						impresso_cabecalho = 1;
						// "FECHAMENTO" is added only in day mode with EXECUTAR_FECHAMENTO set.
						// Period mode ignores that flag.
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
									BackgroundColor_col0 = "LightYellow"
								});
							}
						}
						// The same GERA_NFSE test chooses the grand-total label after the loop, so
						// the title and total wording stay matched.
						if (App.PARAMETROS.GERA_NFSE == 1)
						{
							RELATORIO.Add(new TAB_RELATORIO
							{
								COL0 = "RELAÇÃO DAS NFSe",
								ColumnSpan_col0 = "5",
								FontAttributes_col0 = FontAttributes.Bold,
								FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
								HorizontalTextAlignment_col0 = TextAlignment.Center,
								TextColor_col0 = "Black",
								BackgroundColor_col0 = "LightYellow"
							});
						}
						else
						{
							RELATORIO.Add(new TAB_RELATORIO
							{
								COL0 = "RELAÇÃO DOS RPS",
								ColumnSpan_col0 = "5",
								FontAttributes_col0 = FontAttributes.Bold,
								FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
								HorizontalTextAlignment_col0 = TextAlignment.Center,
								TextColor_col0 = "Black",
								BackgroundColor_col0 = "LightYellow"
							});
						}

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
								BackgroundColor_col0 = "LightBlue"
							});
						}
						else
						{
							// In period mode, no per-date "Data:" row is written later. Date
							// groups are then told apart only by the repeated column header and
							// the "Total Dia" rows.
							RELATORIO.Add(new TAB_RELATORIO
							{
								COL0 = "POSICAO DO PERIODO",
								ColumnSpan_col0 = "5",
								FontAttributes_col0 = FontAttributes.Bold,
								FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
								HorizontalTextAlignment_col1 = TextAlignment.Center,
								TextColor_col0 = "Black",
								BackgroundColor_col0 = "LightBlue"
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

					// Reached on the first record and on each record that starts a new date,
					// because those are the cases that leave impresso_data at 0.
					if (impresso_data == 0)
					{
						impresso_data = 1;
						if (DIA_PER == 0)
						{
							RELATORIO.Add(new TAB_RELATORIO
							{
								COL0 = "Data: " + DATA_RPS.ToShortDateString(),
								ColumnSpan_col0 = "5",
								FontAttributes_col0 = FontAttributes.Bold,
								FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
								HorizontalTextAlignment_col0 = TextAlignment.Start,
								TextColor_col0 = "Maroon",
								BackgroundColor_col0 = "LightYellow"
							});
						}

						// Column header laid out across the five grid columns: Serie in column 0,
						// Seq in 1, the document number spanning 2 and 3, and Valor in 4. Detail
						// rows below use the same positions.
						RELATORIO.Add(new TAB_RELATORIO
						{
							COL0 = "Serie",
							FontAttributes_col0 = FontAttributes.Bold,
							FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col0 = TextAlignment.Start,
							TextColor_col0 = "Black",

							COL1 = "Seq",
							FontAttributes_col1 = FontAttributes.Bold,
							FontSize_col1 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col1 = TextAlignment.Center,
							TextColor_col1 = "Black",

							COL2 = "Cpf / Cnpj",
							ColumnSpan_col2 = "2",
							FontAttributes_col2 = FontAttributes.Bold,
							FontSize_col2 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col2 = TextAlignment.Center,
							TextColor_col2 = "Black",

							COL4 = "Valor",
							FontAttributes_col4 = FontAttributes.Bold,
							FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col4 = TextAlignment.End,
							TextColor_col4 = "Black"
						});
					}
					// An 11-character value gets the CPF mask. Any other non-empty length, not
					// only 14, is passed to the CNPJ mask. Null or empty leaves the column blank.
					string _CPF_CNPJ = "";
					if (!String.IsNullOrEmpty(row.CPF_CNPJ))
					{
						if (row.CPF_CNPJ.Length == 11)
						{
							_CPF_CNPJ = quabeTro.Utils.formatar_string.Formatar(row.CPF_CNPJ, "###.###.###-##");
						}
						else
						{
							_CPF_CNPJ = quabeTro.Utils.formatar_string.Formatar(row.CPF_CNPJ, "##.###.###/####-##");
						}
					}
					else
					{
						_CPF_CNPJ = "";
					}
					// One detail row per record. VALOR is shown with the "N2" format, which uses
					// the current culture's separators and two decimals.
					RELATORIO.Add(new TAB_RELATORIO
					{
						COL0 = row.SERIE,
						FontAttributes_col0 = FontAttributes.None,
						FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col0 = TextAlignment.Start,
						TextColor_col0 = "Black",

						COL1 = row.NUMERO.ToString(),
						FontAttributes_col1 = FontAttributes.None,
						FontSize_col1 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col1 = TextAlignment.Center,
						TextColor_col1 = "Black",

						COL2 = _CPF_CNPJ,
						ColumnSpan_col2 = "2",
						FontAttributes_col2 = FontAttributes.None,
						FontSize_col2 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col2 = TextAlignment.Center,
						TextColor_col2 = "Black",

						COL4 = string.Format("{0:N2}", row.VALOR),
						FontAttributes_col4 = FontAttributes.None,
						FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col4 = TextAlignment.End,
						TextColor_col4 = "Black"
					});
				}
				// The loop writes a subtotal only when the date changes, so the last day's total
				// is flushed here. Continuing the example, this adds "Total Dia" 2.00.
				if (TT_RPS_DIA != 0)
				{
					RELATORIO.Add(new TAB_RELATORIO
					{
						COL0 = "Total Dia",
						ColumnSpan_col0 = "2",
						FontAttributes_col0 = FontAttributes.Bold,
						FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col0 = TextAlignment.Start,
						TextColor_col0 = "Green",

						COL3 = string.Format("{0:N2}", TT_RPS_DIA),
						ColumnSpan_col3 = "2",
						FontAttributes_col3 = FontAttributes.Bold,
						FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col3 = TextAlignment.End,
						TextColor_col3 = "Green"
					});
				}
				// Grand total over every record. With the example values it shows 17.50. A zero
				// total, such as from an empty list, adds no row.
				if (TT_RPS != 0)
				{
					if (App.PARAMETROS.GERA_NFSE == 1)
					{
						RELATORIO.Add(new TAB_RELATORIO
						{
							COL0 = "Total NFSe",
							ColumnSpan_col0 = "2",
							FontAttributes_col0 = FontAttributes.Bold,
							FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col0 = TextAlignment.Start,
							TextColor_col0 = "Purple",

							COL3 = string.Format("{0:N2}", TT_RPS),
							ColumnSpan_col3 = "2",
							FontAttributes_col3 = FontAttributes.Bold,
							FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col3 = TextAlignment.End,
							TextColor_col3 = "Purple"
						});
					}
					else
					{
						RELATORIO.Add(new TAB_RELATORIO
						{
							COL0 = "Total RPS",
							ColumnSpan_col0 = "2",
							FontAttributes_col0 = FontAttributes.Bold,
							FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col0 = TextAlignment.Start,
							TextColor_col0 = "Purple",
							
							COL3 = string.Format("{0:N2}", TT_RPS),
							ColumnSpan_col3 = "2",
							FontAttributes_col3 = FontAttributes.Bold,
							FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col3 = TextAlignment.End,
							TextColor_col3 = "Purple"
						});
					}
				}
			}
			catch
			{ }
		// The empty catch means any exception ends the build silently, and the rows added up to
		// that point are returned as the result.
		return RELATORIO; }
        /// <summary>
        /// Builds the card-billing listing with the same grouping, header and total logic as
        /// Monta_Lista_RPS. Here each TAB_CAIXA record's CARTAO amount is summed, and the detail
        /// row shows card name, operation count and amount. The title is always "FATURAMENTO
        /// CARTAO", with no GERA_NFSE switch.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> Monta_Faturamento_Cartao(int DIA_PER, bool EXECUTAR_FECHAMENTO, DateTime DATA_INICIO, DateTime DATA_FINAL, List<TAB_CAIXA> ListaFatCartao)
        {
			// Reset to 0 at each new date so that date's header rows are emitted before its first
			// card row.
			int impresso_data = 0;
			// Ensures the title block is written only before the first record.
			int impresso_cabecalho = 0;
			// Initial "previous date". The first record normally differs from it and starts the
			// first group; if it does not, impresso_data is still 0, so headers still appear.
			DateTime DATA_DIA = Convert.ToDateTime("2000/01/01");
			List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
			try
			{
				// Overwritten from the first record before it is read.
				DateTime DATA_MOVIMENTO = Convert.ToDateTime("01/01/01");
				decimal TT_CARTAO = 0;
				decimal TT_CARTAO_DIA = 0;

				// Only await in the method. The continuation runs on the captured context because
				// of ConfigureAwait(true).
				await Task.Delay(50).ConfigureAwait(true);
				foreach (TAB_CAIXA row in ListaFatCartao)
				{
					DATA_MOVIMENTO = row.DATA_MOVIMENTO;
					// Groups by calendar day only, ignoring the time part of DATA_MOVIMENTO.
					// Example: cards of 30.00 and 20.00 on day A, then 12.00 on day B. The B
					// record triggers "Total Dia" 50.00 before starting B's group.
					if (DATA_MOVIMENTO.Date != DATA_DIA.Date)
					{
						// Skipped for the first record because the subtotal is still zero. A day
						// netting to zero also prints no subtotal.
						if (TT_CARTAO_DIA != 0)
						{
							RELATORIO.Add(new TAB_RELATORIO
							{
								COL0 = "Total Dia",
								ColumnSpan_col0 = "2",
								FontAttributes_col0 = FontAttributes.Bold,
								FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
								HorizontalTextAlignment_col0 = TextAlignment.Start,
								TextColor_col0 = "Green",
								
								COL3 = string.Format("{0:N2}", TT_CARTAO_DIA),
								ColumnSpan_col3 = "2",
								FontAttributes_col3 = FontAttributes.Bold,
								FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
								HorizontalTextAlignment_col3 = TextAlignment.End,
								TextColor_col3 = "Green"
							});
							TT_CARTAO_DIA = 0;
						}
						// Makes the next block emit the date and column-header rows for the new
						// group.
						impresso_data = 0;
						DATA_DIA = DATA_MOVIMENTO;
					}
					else
					{
						DATA_DIA = DATA_MOVIMENTO;
					}
					// Accumulated before header rows are built, so the record being processed is
					// included in its day's subtotal.
					TT_CARTAO += row.CARTAO;
					TT_CARTAO_DIA += row.CARTAO;
					if (impresso_cabecalho == 0)
					{
						impresso_cabecalho = 1;
						// "FECHAMENTO" is shown only when both day mode and EXECUTAR_FECHAMENTO
						// apply.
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
									BackgroundColor_col0 = "LightYellow"
								});
							}
						}
						RELATORIO.Add(new TAB_RELATORIO
						{
							COL0 = "FATURAMENTO CARTAO",
							ColumnSpan_col0 = "5",
							FontAttributes_col0 = FontAttributes.Bold,
							FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col0 = TextAlignment.Center,
							TextColor_col0 = "Black",
							BackgroundColor_col0 = "LightYellow"
						});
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
								BackgroundColor_col0 = "LightBlue"
							});
						}
						else
						{
							// Period mode adds the range row built from DATA_INICIO and
							// DATA_FINAL, and later omits the per-date "Data:" rows.
							RELATORIO.Add(new TAB_RELATORIO
							{
								COL0 = "POSICAO DO PERIODO",
								ColumnSpan_col0 = "5",
								FontAttributes_col0 = FontAttributes.Bold,
								FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
								HorizontalTextAlignment_col1 = TextAlignment.Center,
								TextColor_col0 = "Black",
								BackgroundColor_col0 = "LightBlue"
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

					// True on the first record and on the first record of each new date.
					if (impresso_data == 0)
					{
						impresso_data = 1;
						if (DIA_PER == 0)
						{
							RELATORIO.Add(new TAB_RELATORIO
							{
								COL0 = "Data: " + DATA_MOVIMENTO.ToShortDateString(),
								ColumnSpan_col0 = "5",
								FontAttributes_col0 = FontAttributes.Bold,
								FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
								HorizontalTextAlignment_col0 = TextAlignment.Start,
								TextColor_col0 = "Maroon",
								BackgroundColor_col0 = "LightYellow"
							});
						}

						RELATORIO.Add(new TAB_RELATORIO
						{
							COL0 = "Nome Cartão",
							ColumnSpan_col0 = "3",
							FontAttributes_col0 = FontAttributes.Bold,
							FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col0 = TextAlignment.Start,
							TextColor_col0 = "Black",

							COL3 = "Qte",
							FontAttributes_col3 = FontAttributes.Bold,
							FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col3 = TextAlignment.Center,
							TextColor_col3 = "Black",

							COL4 = "Total",
							FontAttributes_col4 = FontAttributes.Bold,
							FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col4 = TextAlignment.End,
							TextColor_col4 = "Black"
						});
					}
					// Detail row: card name in column 0, QTE_TIPO_OPERACAO centred in column 3,
					// and the CARTAO amount in column 4 formatted with "N2".
					RELATORIO.Add(new TAB_RELATORIO
					{
						COL0 = row.NOME_CARTAO,
						ColumnSpan_col0 = "2",
						FontAttributes_col0 = FontAttributes.None,
						FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col0 = TextAlignment.Start,
						TextColor_col0 = "Black",
						
						COL3 = row.QTE_TIPO_OPERACAO.ToString(),
						FontAttributes_col3 = FontAttributes.None,
						FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col3 = TextAlignment.Center,
						TextColor_col3 = "Black",
						
						COL4 = string.Format("{0:N2}", row.CARTAO),
						FontAttributes_col4 = FontAttributes.None,
						FontSize_col4 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col4 = TextAlignment.End,
						TextColor_col4 = "Black"
					});
				}
				// Writes the final day's subtotal, which the loop cannot emit because no later
				// date change follows. In the example this is 12.00.
				if (TT_CARTAO_DIA != 0)
				{
					RELATORIO.Add(new TAB_RELATORIO
					{
						COL0 = "Total Dia",
						ColumnSpan_col0 = "2",
						FontAttributes_col0 = FontAttributes.Bold,
						FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col0 = TextAlignment.Start,
						TextColor_col0 = "Green",
						
						COL3 = string.Format("{0:N2}", TT_CARTAO_DIA),
						ColumnSpan_col3 = "2",
						FontAttributes_col3 = FontAttributes.Bold,
						FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						HorizontalTextAlignment_col3 = TextAlignment.End,
						TextColor_col3 = "Green"
					});
				}
				// Overall card total, 62.00 in the example. It is omitted when the sum is zero,
				// including for an empty list.
				if (TT_CARTAO != 0)
				{
					{
						RELATORIO.Add(new TAB_RELATORIO
						{
							COL0 = "Total Cartão",
							ColumnSpan_col0 = "2",
							FontAttributes_col0 = FontAttributes.Bold,
							FontSize_col0 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col0 = TextAlignment.Start,
							TextColor_col0 = "Purple",
							
							COL3 = string.Format("{0:N2}", TT_CARTAO),
							ColumnSpan_col3 = "2",
							FontAttributes_col3 = FontAttributes.Bold,
							FontSize_col3 = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
							HorizontalTextAlignment_col3 = TextAlignment.End,
							TextColor_col3 = "Purple"
						});
					}
				}
			}
			catch
			{ }
        // Because the catch above is empty, a failure part-way returns only the rows built before
        // it.
        return RELATORIO; }
    }
}
