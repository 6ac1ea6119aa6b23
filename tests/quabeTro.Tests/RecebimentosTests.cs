/*
 * Drives the Recebimentos Diversos and Pagamentos screens through the fixture's scripted screen
 * and then checks the rows the store's API holds. Each test seeds rows by posting JSON through
 * Grava or Pede, then opens a screen behind its gate with AbreRecebimento or AbreAtrasDoPortao. It
 * sends typed, tapped and picked inputs, answers alerts with Responde, and reads the till back
 * with Caixa filtered by operation type. Every request body carries Loja1, so all rows belong to
 * the same store. Some checks compare against a count taken before the action, and others expect
 * the type's rows to be empty or single.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// Recebimentos Diversos (float, monthly fee, room, agreement) and Pagamentos (sangria), opened
    /// behind their gates, with the store's rows written as the registration and exit screens would.
    /// </summary>
    public class RecebimentosTests : IClassFixture<MenuLogado>
    {
        /// <summary>
        /// Has no braces and no trailing comma, because Pede wraps it in braces; any extra fields
        /// passed as campos must therefore begin with a comma.
        /// </summary>
        private const string Loja1 = "\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1";
        /// <summary>
        /// The three base addresses are not interchangeable: members live under ApiParking, debts,
        /// paid months and RPS under ParkApi, and till, rooms and agreements under ParkingApi, so
        /// each read must use the base its rows were written to.
        /// </summary>
        private const string ParkingApi = "http://parking-api.example/", ParkApi = "http://parkapi.example/", ApiParking = "https://api.parking.example/";
        /// <summary>
        /// Five days before today at midnight, so a member or room starts overdue; after a paid
        /// month the tests expect exactly Vencido.AddMonths(1).
        /// </summary>
        private static readonly DateTime Vencido = DateTime.Today.AddDays(-5);
        private readonly MenuLogado _menu;
        /// <summary>
        /// Returns to the menu first, because the fixture and its screen are shared and a previous
        /// test may have left a page or alert open.
        /// </summary>
        public RecebimentosTests(MenuLogado menu) { _menu = menu; _menu.VoltaAoMenu(); }

        private void Envia(params string[] linhas)
        {
            // Sends each line in order as one screen command, such as "type <field> <text>", "tap
            // <button>", "pick <picker> <item>" or "row <n>".
            foreach (var l in linhas) _menu.Tela.Send(l);
        }

        /// <summary>Answers the alert that shows the text.</summary>
        private void Responde(string pergunta, string resposta)
        {
            // Waits for the alert text before replying, so the answer cannot reach the page
            // underneath.
            _menu.Espera(pergunta);
            _menu.Tela.Send(resposta);
        }

        /// <summary>
        /// opcao is the row index on Page_Recebimentos and pagina the bracketed page name awaited
        /// after it, e.g. 2 opens RecMensalistaView.
        /// </summary>
        private void AbreRecebimento(int opcao, string pagina)
        {
            _menu.AbreAtrasDoPortao(() => new Page_Recebimentos(), "Page_Recebimentos");
            Envia("row " + opcao);
            _menu.Espera("[" + pagina + "]");
        }

        /// <summary>Taps the list row that shows the text, once the list has loaded.</summary>
        private void Escolhe(string texto)
        {
            _menu.Espera(texto);
            // Reads the row index from the render: on a line "[3] ... NAME" group 1 is "3", so
            // "row 3" is sent; [^\n]* keeps the match to one line, and if no such line exists the
            // group is empty and only "row " is sent.
            Envia("row " + Regex.Match(_menu.Tela.Render(), @"\[(\d+)\][^\n]*" + Regex.Escape(texto)).Groups[1].Value);
        }

        /// <summary>The receipt is printed, the RPS offered and answered, and the app is back on the menu.</summary>
        private void ImprimeEVolta(string recibo, string rps = "Não")
        {
            // Awaits the printer line so the receipt title is checked, not just the question.
            Responde("Deseja imprimir o Recibo ?", "Sim");
            _menu.Espera("[printer] " + recibo);
            // A null rps skips the RPS question altogether for screens that never ask it; "Sim"
            // also awaits and dismisses the confirmation, and the default "Não" just declines.
            if (rps != null)
                Responde("Deseja emitir RPS ?", rps);
            if (rps == "Sim")
                Responde("RPS emitido", "OK");
            _menu.Espera("[MainPage]");
        }

        /// <summary>
        /// Builds the body as "{" + Loja1 + campos + "}", posts it through the fixture's store and
        /// parses the reply; Grava and Linhas only reshape this result.
        /// </summary>
        private JsonNode Pede(string url, string campos = "") =>
            JsonNode.Parse(_menu.Loja.Pede(url, "{" + Loja1 + campos + "}"));

        private JsonObject Grava(string url, string campos) => Pede(url, campos).AsObject();

        private JsonObject[] Linhas(string url, string campos = "") => Pede(url, campos).AsArray().Select(o => o.AsObject()).ToArray();

        /// <summary>
        /// Returns every till row of one operation type; the tests read 31 for the payout, 32 the
        /// float, 33 the monthly fee, 34 the room and 35 the agreement.
        /// </summary>
        private JsonObject[] Caixa(int tipo) => Linhas(ParkingApi + "GetAllCaixa").Where(o => (int)o["TIPO_OPERACAO"] == tipo).ToArray();

        /// <summary>
        /// Asks for the occurrence record at the current time; a missing counter reads as 0, so the
        /// first receipt of a day is checked as 0 then 1.
        /// </summary>
        private int Ocorrencias(string contador) =>
            (int?)Pede(ParkingApi + "GetOcorrencia", ",\"DATA_OCORRENCIA\":\"" + DateTime.Now.ToString("s") + "\"")[contador] ?? 0;

        /// <summary>
        /// A field the server omitted reads as 0, so a till row without CHEQUE or TROCO still
        /// equals 0m.
        /// </summary>
        private static decimal D(JsonNode n) => n == null ? 0 : n.GetValue<decimal>();

        /// <summary>An amount as the screen shows it.</summary>
        private static string V(decimal valor) => valor.ToString("N2");

        /// <summary>
        /// Drops the time of day, so validity dates are compared by day only.
        /// </summary>
        private static DateTime Data(JsonNode n) => DateTime.Parse((string)n).Date;

        /// <summary>
        /// Appends six uppercase hex characters of a new GUID, so rows seeded by repeated tests in
        /// the shared store don't show the same text twice.
        /// </summary>
        private static string Nome(string quem) => quem + " " + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();

        /// <summary>
        /// Sortable "s" format without offset, e.g. 2000-01-31T08:05:00 as a shape.
        /// </summary>
        private static string Json(DateTime d) => d.ToString("s");

        /// <summary>
        /// Registers card code 7 so the card picker has an entry; the monthly fee test later
        /// expects COD_CARTAO 7 on its till row.
        /// </summary>
        private void Cartao() => Grava(ParkingApi + "InsertCartao", ",\"COD_CARTAO\":7,\"NOME_CARTAO\":\"VISA\"");

        [Theory]
        [InlineData("RecMensalistaView")]
        [InlineData("RecConvenioView")]
        public void A_search_typed_while_the_list_still_loads_is_no_error(string pagina)
        {
            // Transcript length before opening, so only this test's output is searched for an
            // exception.
            int antes = _menu.Tela.Transcript.Length;
            _menu.AbreAtrasDoPortao(() => pagina == "RecConvenioView" ? new Views.RecDiversos.RecConvenioView() : new Views.RecDiversos.RecMensalistaView(), pagina);
            // Types into the search box at once, without waiting for the list; the test passes
            // only if no unhandled exception appears afterwards.
            Envia("type procurar x");
            Assert.DoesNotContain("[unhandled exception]", _menu.Tela.Transcript.Substring(antes));
        }

        [Fact]
        public void Fundo_de_caixa_refuses_zero_and_books_a_positive_float_with_its_receipt()
        {
            int antes = Caixa(32).Length;
            AbreRecebimento(1, "FundoCaixaView");
            // Finalizar with no amount typed must raise "Valor INCOMPLETO" and leave the float
            // rows unchanged.
            Envia("tap Finalizar");
            Responde("Valor INCOMPLETO", "OK");
            Assert.Equal(antes, Caixa(32).Length);

            Envia("type Dinheiro 150,00", "tap Finalizar");
            ImprimeEVolta("FUNDO DE CAIXA", null);
            var fundo = Caixa(32).Last();
            Assert.Equal(150m, D(fundo["DINHEIRO"]));
            Assert.Equal("OPERADOR", (string)fundo["NOME_OPERADOR"]);
            // The stored SEQUENCIAL_FUNDO has already moved past the number used, so the new row's
            // SEQUENCIAL equals it minus one.
            Assert.Equal((int)Pede(ParkingApi + "GetAllSequencial")["SEQUENCIAL_FUNDO"] - 1, (int)fundo["SEQUENCIAL"]);
        }

        [Fact]
        public void Mensalidade_takes_the_fee_plus_debts_refuses_short_payment_and_card_without_card_then_books_it()
        {
            Cartao();
            string nome = Nome("MENSALISTA"), cpf = "52998224725";
            Grava(ApiParking + "InsertMensalista", $",\"CPF_CNPJ\":\"{cpf}\",\"NOME\":\"{nome}\",\"VALOR_MENSALIDADE\":200,\"DATA_VALIDO_ATE\":\"{Json(Vencido)}\"");
            // A control member: it must appear in the full list and vanish once the search text is
            // typed.
            Grava(ApiParking + "InsertMensalista", ",\"CPF_CNPJ\":\"11144477735\",\"NOME\":\"OUTRO MENSALISTA\",\"VALOR_MENSALIDADE\":90");
            // What an exit leaves for a member's car over its hours: stay and service.
            Grava(ParkApi + "InsertMensalistaDebito", $",\"CPF_CNPJ_MENSALISTA\":\"{cpf}\",\"NOME\":\"{nome}\",\"PLACA\":\"ABC1D23\",\"VALOR_ESTADIA\":10,\"VALOR_SERVICO\":5,\"DATA_QDO_FOI\":\"{Json(DateTime.Now)}\"");
            int recebidas = Ocorrencias("N_RECEBS_MENSALIDADE");

            AbreRecebimento(2, "RecMensalistaView");
            _menu.Espera("OUTRO MENSALISTA");
            Envia("type procurar " + nome);
            Assert.DoesNotContain("OUTRO MENSALISTA", _menu.Tela.Render());
            Escolhe(nome);
            // Expected total 215 = fee 200 + stay 10 + service 5.
            _menu.Espera(V(215));
            Envia("tap Débitos");
            Responde("Deseja imprimir os Débitos ?", "Sim");
            _menu.Espera("[printer] DEBITOS DO MENSALISTA");
            _menu.Espera("[printer] TOTAL");

            // A card amount without a chosen card is refused with an alert and the screen stays
            // open.
            Envia("type Cartão 20,00", "tap Finalizar");
            Responde("Selecionar QUAL CARTÃO", "OK");
            // Cash 100 is below 215, so the payment is refused, the screen returns to the menu and
            // no fee row is booked.
            Envia("type Cartão 0", "type Dinheiro 100,00", "tap Finalizar");
            Responde("Valor diferente ou não informado", "OK");
            _menu.Espera("[MainPage]");
            Assert.Empty(Caixa(33));

            AbreRecebimento(2, "RecMensalistaView");
            Escolhe(nome);
            _menu.Espera(V(215));
            // Tapping Dinheiro after typing 250 shows the change, 35 = 250 − 215; the card and Pix
            // amounts typed next leave TROCO at 35.
            Envia("type Dinheiro 250,00", "tap Dinheiro");
            _menu.Espera(V(35));
            Envia("type Cartão 10,00", "pick Selecione Cartão VISA", "type Pix 5,00");
            Envia("tap Finalizar");
            ImprimeEVolta("RECIBO DE MENSALIDADE");

            var caixa = Caixa(33).Single();
            // The Pix amount is stored in the CHEQUE column.
            Assert.Equal(new[] { 215m, 250m, 10m, 5m, 35m }, new[] { "A_RECEBER", "DINHEIRO", "CARTAO", "CHEQUE", "TROCO" }.Select(c => D(caixa[c])));
            Assert.Equal(7, (int)caixa["COD_CARTAO"]);
            var paga = Linhas(ParkingApi + "GetAllMensalidadePaga").Single();
            Assert.Equal(215m, D(paga["VALOR_PAGO"]));
            // The new validity counts one month from the old expiry, not from today.
            Assert.Equal(Vencido.AddMonths(1), Data(paga["DATA_VALIDO_ATE"]));
            var mensalista = Linhas(ApiParking + "GetAllMensalista").Single(m => (string)m["CPF_CNPJ"] == cpf);
            Assert.Equal(Vencido.AddMonths(1), Data(mensalista["DATA_VALIDO_ATE"]));
            Assert.Empty(Linhas(ParkApi + "GetAllMensalistaDebito", $",\"CPF_CNPJ_MENSALISTA\":\"{cpf}\""));
            Assert.Equal(recebidas + 1, Ocorrencias("N_RECEBS_MENSALIDADE"));
        }

        [Fact]
        public void Mensalidade_refuses_a_short_payment_after_a_repeat_tap()
        {
            string nome = Nome("MENSALISTA");
            Grava(ApiParking + "InsertMensalista", $",\"CPF_CNPJ\":\"39053344705\",\"NOME\":\"{nome}\",\"VALOR_MENSALIDADE\":150,\"DATA_VALIDO_ATE\":\"{Json(Vencido)}\"");
            Grava(ParkApi + "InsertMensalistaDebito", $",\"CPF_CNPJ_MENSALISTA\":\"39053344705\",\"NOME\":\"{nome}\",\"PLACA\":\"ABC1D23\",\"VALOR_ESTADIA\":10,\"DATA_QDO_FOI\":\"{Json(DateTime.Now)}\"");
            int antes = Caixa(33).Length;

            // Expected total 160 = fee 150 + stay 10; a repeat tap of Dinheiro must not let 100
            // through.
            AbreRecebimento(2, "RecMensalistaView");
            Escolhe(nome);
            _menu.Espera(V(160));
            Envia("type Dinheiro 100,00", "tap Dinheiro", "tap Finalizar");
            Responde("Valor diferente ou não informado", "OK");
            _menu.Espera("[MainPage]");
            Assert.Equal(antes, Caixa(33).Length);
            Assert.Equal(Vencido, Data(Linhas(ApiParking + "GetAllMensalista").Single(m => (string)m["NOME"] == nome)["DATA_VALIDO_ATE"]));
        }

        [Fact]
        public void Sala_takes_only_the_exact_fee_and_books_the_paid_month()
        {
            string nome = Nome("SALA");
            Grava(ParkingApi + "InsertSala", $",\"NUMERO_SALA\":12,\"NOME_SALA\":\"{nome}\",\"CPF_CNPJ\":\"52998224725\",\"MENSALIDADE_SALA\":300,\"DATA_VALIDO_ATE\":\"{Json(Vencido)}\"");
            int recebidas = Ocorrencias("N_RECEBS_SALA");

            AbreRecebimento(3, "RecSalaView");
            Escolhe(nome);
            // 310 differs from the fee of 300, so it is refused without an alert and no room row
            // is booked.
            Envia("type Dinheiro 310,00", "tap Finalizar");
            _menu.Espera("[MainPage]");
            Assert.Empty(Caixa(34));

            AbreRecebimento(3, "RecSalaView");
            Escolhe(nome);
            // 100 by Pix plus 200 in cash matches 300 exactly.
            Envia("type Pix 100,00", "type Dinheiro 200,00", "tap Finalizar");
            ImprimeEVolta("RECIBO MENSALIDADE SALA", "Sim");

            var caixa = Caixa(34).Single();
            Assert.Equal(new[] { 200m, 100m }, new[] { "DINHEIRO", "CHEQUE" }.Select(c => D(caixa[c])));
            var paga = Linhas(ParkApi + "GetAllMensalSalaPaga").Single();
            Assert.Equal(300m, D(paga["VALOR_PAGO"]));
            Assert.Equal(Vencido.AddMonths(1), Data(paga["DATA_VALIDO_ATE"]));
            Assert.Equal(Vencido.AddMonths(1), Data(Linhas(ParkingApi + "GetAllSala").Single()["DATA_VALIDO_ATE"]));
            Assert.Equal(recebidas + 1, Ocorrencias("N_RECEBS_SALA"));
            Assert.Equal(300m, D(Linhas(ParkApi + "GetAllRPS").Single(r => (string)r["CPF_CNPJ"] == "52998224725")["VALOR"]));
        }

        [Fact]
        public void Convenio_totals_its_debts_prints_them_takes_no_less_and_clears_them_once_paid()
        {
            string nome = Nome("CONVENIO"), cnpj = Loja.NovoCnpj(), quite = Nome("QUITE");
            Grava(ParkingApi + "InsertConvenio", $",\"CPF_CNPJ\":\"{cnpj}\",\"NOME\":\"{nome}\",\"TELEFONE\":\"1133334444\"");
            Grava(ParkingApi + "InsertConvenio", $",\"CPF_CNPJ\":\"{Loja.NovoCnpj()}\",\"NOME\":\"{quite}\"");
            // Two debts, 12.5 + 7.5 = 20, the total awaited on selection.
            foreach (var (placa, valor) in new[] { ("ABC1D23", "12.5"), ("XYZ9K87", "7.5") })
                Grava(ParkApi + "InsertConvenioDebito", $",\"CPF_CNPJ_CODIGO_CONV\":\"{cnpj}\",\"NOME\":\"{nome}\",\"PLACA\":\"{placa}\",\"VALOR_DEBITO\":{valor},\"DATA_HORA\":\"{Json(DateTime.Now)}\"");
            int recebidas = Ocorrencias("N_RECEBS_DEBIT_CONVENIO");

            AbreRecebimento(4, "RecConvenioView");
            Escolhe(quite);
            Responde("Não existem débitos para este Convênio", "OK");
            Escolhe(nome);
            _menu.Espera(V(20));
            Envia("tap Débitos");
            Responde("Deseja imprimir os Débitos ?", "Sim");
            _menu.Espera("[printer] DEBITOS DO CONVENIO");
            // 19,99 is below 20, so the screen returns to the menu with nothing booked.
            Envia("type Dinheiro 19,99", "tap Finalizar");
            _menu.Espera("[MainPage]");
            Assert.Empty(Caixa(35));

            AbreRecebimento(4, "RecConvenioView");
            Escolhe(nome);
            _menu.Espera(V(20));
            // Overpaying is accepted: A_RECEBER stays 20 while DINHEIRO records 25.
            Envia("type Dinheiro 25,00", "tap Finalizar");
            ImprimeEVolta("RECIBO DE CONVENIO");

            var caixa = Caixa(35).Single();
            Assert.Equal(new[] { 20m, 25m }, new[] { "A_RECEBER", "DINHEIRO" }.Select(c => D(caixa[c])));
            Assert.Equal(20m, D(Linhas(ParkApi + "GetAllConvenioPago").Single()["VALOR_PAGO"]));
            Assert.Empty(Linhas(ParkApi + "GetAllConvenioDebitoCPFCNPJ", $",\"CPF_CNPJ\":\"{cnpj}\""));
            Assert.Equal(recebidas + 1, Ocorrencias("N_RECEBS_DEBIT_CONVENIO"));
        }

        [Fact]
        public void Convenio_hides_the_payment_for_a_partner_without_debts_and_a_repeat_tap_takes_no_less()
        {
            string nome = Nome("CONVENIO"), cnpj = Loja.NovoCnpj(), quite = Nome("QUITE");
            Grava(ParkingApi + "InsertConvenio", $",\"CPF_CNPJ\":\"{cnpj}\",\"NOME\":\"{nome}\"");
            Grava(ParkingApi + "InsertConvenio", $",\"CPF_CNPJ\":\"{Loja.NovoCnpj()}\",\"NOME\":\"{quite}\"");
            Grava(ParkApi + "InsertConvenioDebito", $",\"CPF_CNPJ_CODIGO_CONV\":\"{cnpj}\",\"NOME\":\"{nome}\",\"PLACA\":\"ABC1D23\",\"VALOR_DEBITO\":20,\"DATA_HORA\":\"{Json(DateTime.Now)}\"");
            int antes = Caixa(35).Length;

            AbreRecebimento(4, "RecConvenioView");
            Escolhe(nome);
            _menu.Espera(V(20));
            Escolhe(quite);
            Responde("Não existem débitos para este Convênio", "OK");
            // Selecting a partner without debts hides Finalizar even after a partner with debts
            // was shown.
            Assert.DoesNotContain("Finalizar", _menu.Tela.Render());
            Escolhe(nome);
            _menu.Espera(V(20));
            Envia("type Dinheiro 10,00", "tap Dinheiro", "tap Finalizar");
            _menu.Espera("[MainPage]");
            Assert.Equal(antes, Caixa(35).Length);
            // The refused 10 leaves the single debt in place.
            Assert.Single(Linhas(ParkApi + "GetAllConvenioDebitoCPFCNPJ", $",\"CPF_CNPJ\":\"{cnpj}\""));
        }

        [Fact]
        public void Sangria_shows_the_balance_refuses_more_than_it_books_a_negative_payout_and_closes_on_zero()
        {
            // A car paid in cash at the exit, still in the open till.
            Grava(ParkingApi + "InsertCaixa", $",\"TIPO_OPERACAO\":1,\"DINHEIRO\":80,\"CHEQUE\":4,\"DATA_MOVIMENTO\":\"{Json(DateTime.Now)}\"");
            // Open till rows are those with RZ 0 or no RZ; the cash balance is DINHEIRO minus
            // TROCO over them and Pix is CHEQUE, so the seeded row adds 80 and 4 to whatever
            // earlier tests left open.
            var abertos = Linhas(ParkingApi + "GetAllCaixa").Where(o => (int?)o["RZ"] == 0 || o["RZ"] == null).ToArray();
            decimal dinheiro = abertos.Sum(o => D(o["DINHEIRO"]) - D(o["TROCO"])), pix = abertos.Sum(o => D(o["CHEQUE"]));

            _menu.AbreAtrasDoPortao(() => new Views.PagRecDiversos.PagamentosView(), "PagamentosView");
            _menu.Espera(V(dinheiro));
            // One above the balance is refused, and the screen stays open for the next amounts.
            Envia("type Dinheiro " + V(dinheiro + 1), "tap Finalizar");
            Responde("Valor informado ACIMA do Saldo", "Ok");
            Envia("type Dinheiro " + V(dinheiro), "type Pix " + V(pix), "tap Finalizar");
            ImprimeEVolta("SANGRIA DE CAIXA", null);

            var sangria = Caixa(31).Last();
            // The payout is booked as negative amounts of exactly the balances taken.
            Assert.Equal(new[] { -dinheiro, -pix }, new[] { "DINHEIRO", "CHEQUE" }.Select(c => D(sangria[c])));
            Assert.Equal((int)Pede(ParkingApi + "GetAllSequencial")["SEQUENCIAL_SANGRIA"] - 1, (int)sangria["SEQUENCIAL"]);

            _menu.AbreAtrasDoPortao(() => new Views.PagRecDiversos.PagamentosView(), "PagamentosView");
            // Reopening after everything was paid out finds nothing to take and returns to the
            // menu.
            Responde("Não existem valores para Sangria", "Ok");
            _menu.Espera("[MainPage]");
        }
    }
}
