/*
 * Queries the report server and builds the ConectCar authorisations report. Each query sends a
 * request built by Pedido (program code, date range, plate) through Posta and turns the JSON
 * answer into typed objects. A null answer from Posta is treated everywhere as no answer: the
 * queries then return an empty object or list, and Executa_Servidor returns false, so callers
 * never get null from a failed request. MontaAutorizacoesConectCar turns authorisations that were
 * already fetched into TAB_RELATORIO rows. It uses the same five-column layout that
 * ImprimeRecibo.Relatorio prints.
 */
using quabeTro.ModelConectCar;
using quabeTro.Models;
using quabeTro.ModelsRelatorios;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace quabeTro.Helpers
{
    public partial class DatabaseRelatorios : DatabaseHelper
    {
        /// <summary>
        /// Último RZ (fechamento) gravado pelo SETA_RZ.
        /// </summary>
        public async Task<TAB_RZ> GetLastRZ()
        {
            // ConfigureAwait(true) resumes on the caller's context, so a caller on the UI thread
            // can keep touching the page after awaiting these methods.
            string resposta = await Posta("http://parkserver.example/GetLastRZ", Pedido(1, DateTime.Now, DateTime.Now, "")).ConfigureAwait(true);
            // When there is no answer, a blank TAB_RZ is returned instead of null, so a caller can
            // read its fields without testing for null first.
            if (resposta == null)
                return new TAB_RZ();
            // If the server sends the JSON literal null, the result is still null here; only a
            // missing answer is replaced by a blank record.
            return JsonConvert.DeserializeObject<TAB_RZ>(resposta);
        }

        /// <summary>
        /// Linhas de um relatório no intervalo, como o servidor as agrupa pelo código (COD_PROG):
        /// uma por dia e tipo, com os valores somados (com PLACA, os movimentos dessa placa).
        /// </summary>
        public async Task<List<T>> Lista_Relatorio<T>(int COD_PROG, DateTime DATA_INICIO, DateTime DATA_FINAL, string PLACA)
        {
            // COD_PROG chooses the report, so T must match the row shape that report returns;
            // Json.NET maps properties by name and leaves unmatched ones at their defaults.
            string resposta = await Posta("http://parkserver.example/ListaRelatorio", Pedido(COD_PROG, DATA_INICIO, DATA_FINAL, PLACA)).ConfigureAwait(true);
            // A failed request yields an empty list, which callers cannot tell apart from a period
            // with no rows.
            if (resposta == null)
                return new List<T>();
            return JsonConvert.DeserializeObject<List<T>>(resposta);
        }

        /// <summary>
        /// Pede ao servidor um zeramento ou recuperação da loja (COD_PROG) no intervalo; false se recusou.
        /// </summary>
        public async Task<bool> Executa_Servidor(string url, int COD_PROG, DateTime DATA_INICIO, DateTime DATA_FINAL)
        {
            // Success is judged only by getting an answer: the content is never read, so any
            // non-null body gives true; the plate sent is always empty.
            return await Posta(url, Pedido(COD_PROG, DATA_INICIO, DATA_FINAL, "")).ConfigureAwait(true) != null;
        }

        /// <summary>
        /// Placas lidas pela foto (ALPR) no intervalo, gravadas pelo GravaLOG.
        /// </summary>
        public async Task<List<TAB_ALPR>> Lista_ALPR(DateTime DATA_INICIO, DateTime DATA_FINAL)
        {
            // This query goes to a different host from the others, with program code 42 and no
            // plate; only the range comes from the caller.
            string resposta = await Posta("https://parking-api.example/ListaLOG", Pedido(42, DATA_INICIO, DATA_FINAL, "")).ConfigureAwait(true);
            if (resposta == null)
                return new List<TAB_ALPR>();
            return JsonConvert.DeserializeObject<List<TAB_ALPR>>(resposta);
        }

        /// <summary>
        /// Builds the ConectCar authorisations report: a title, a header, one row per
        /// authorisation (plate, ticket, code, status), then a count row.
        /// </summary>
        public async Task<List<TAB_RELATORIO>> MontaAutorizacoesConectCar(ConectCar_Transacoes RetAutorizacoes)
        {
            // The rows are collected here and returned even when the loop throws, so a partial
            // report can come back.
            List<TAB_RELATORIO> RELATORIO = new List<TAB_RELATORIO>();
            // QTE counts the authorisation rows; it decides when the title and header are added
            // and whether the total row follows.
            int QTE = 0;
            try
            {
                await Task.Delay(50).ConfigureAwait(true);
                // If any link of the chain is null, the result is an empty list with no title, no
                // header and no total row.
                if (RetAutorizacoes == null || RetAutorizacoes.Dados == null || RetAutorizacoes.Dados.Autorizacoes == null)
                    return RELATORIO;

                foreach (var x in RetAutorizacoes.Dados.Autorizacoes)
                {
                    // The title and column header are added only before the first authorisation,
                    // so an empty list never gets a header.
                    if (QTE == 0)
                    {
                        // The title spans all five columns and is centred across them.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Autorizações ConectCar",
                            ColumnSpan_col0 = "5",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow"
                        });

                        // Column 2 spans two columns for the authorisation code, so COL3 stays
                        // empty and Status sits in COL4; the data rows use the same spans so the
                        // columns line up.
                        RELATORIO.Add(new TAB_RELATORIO()
                        {
                            COL0 = "Placa",
                            FontAttributes_col0 = FontAttributes.Bold,
                            FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col0 = TextAlignment.Center,
                            TextColor_col0 = "Black",
                            BackgroundColor_col0 = "LightYellow",

                            COL1 = "Ticket",
                            FontAttributes_col1 = FontAttributes.Bold,
                            FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col1 = TextAlignment.Center,
                            TextColor_col1 = "Black",
                            BackgroundColor_col1 = "LightYellow",

                            COL2 = "Autorização",
                            ColumnSpan_col2 = "2",
                            FontAttributes_col2 = FontAttributes.Bold,
                            FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col2 = TextAlignment.Center,
                            TextColor_col2 = "Black",
                            BackgroundColor_col2 = "LightYellow",

                            COL4 = "Status",
                            FontAttributes_col4 = FontAttributes.Bold,
                            FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                            HorizontalTextAlignment_col4 = TextAlignment.Center,
                            TextColor_col4 = "Black",
                            BackgroundColor_col4 = "LightYellow"
                        });
                    }

                    // Each authorisation fills the same four cells as the header;
                    // CodigoAutorizacao and Status are turned into text with ToString.
                    RELATORIO.Add(new TAB_RELATORIO()
                    {
                        COL0 = x.Placa,
                        FontAttributes_col0 = FontAttributes.None,
                        FontSize_col0 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col0 = TextAlignment.Center,
                        TextColor_col0 = "Black",

                        COL1 = x.Ticket,
                        FontAttributes_col1 = FontAttributes.None,
                        FontSize_col1 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col1 = TextAlignment.Center,
                        TextColor_col1 = "Black",

                        COL2 = x.CodigoAutorizacao.ToString(),
                        ColumnSpan_col2 = "2",
                        FontAttributes_col2 = FontAttributes.None,
                        FontSize_col2 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col2 = TextAlignment.Center,
                        TextColor_col2 = "Black",

                        COL4 = x.Status.ToString(),
                        FontAttributes_col4 = FontAttributes.None,
                        FontSize_col4 = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                        HorizontalTextAlignment_col4 = TextAlignment.Center,
                        TextColor_col4 = "Black"
                    });
                    QTE += 1;
                }
            }
            catch { }

            // The total row is added only when at least one authorisation row exists; with three
            // authorisations it shows Total across columns 0–1 and 3 across columns 2–3, in green
            // at the larger size.
            if (QTE > 0)
            {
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
                    TextColor_col2 = "Green"
                });
            }
            return RELATORIO;
        }
    }
}
