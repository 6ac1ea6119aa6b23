/*
 * Tests the loose RPS and NFS-e screen from the outside. Each test first saves the rows the screen
 * reads, which are the store's RPS client data, the GERA_RPS/GERA_NFSE parameters and the RPS
 * sequence, and refreshes the matching App caches. It then drives the screen through `_menu.Tela`
 * and checks the backend rows it leaves. Configura must run before Emite, because it licenses the
 * device and opens EmiteRPSView. The sequence test puts its row back in a finally block so later
 * tests see the original counter.
 */
using System.Linq;
using System.Text.Json.Nodes;
using quabeTro.Services.ClienteRPS;
using quabeTro.Services.Parametros;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// "Emissão de RPS Avulso" behind its gates (licence, printer, RPS password): the RPS from the
    /// store's sequence, and the NFS-e through the PlugNotas stand-in.
    /// </summary>
    public class RpsTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _menu;
        /// <summary>
        /// xUnit builds a new class instance for every test while the MenuLogado fixture is shared,
        /// so going back to the menu here gives each test the same starting screen.
        /// </summary>
        public RpsTests(MenuLogado menu) { _menu = menu; _menu.VoltaAoMenu(); }

        /// <summary>
        /// The taker document the form accepts; the test that emits an RPS contrasts it with one
        /// that is refused as invalid.
        /// </summary>
        private const string Tomador = "52998224725";
        /// <summary>
        /// Request body naming store 1; every backend read in this class sends it.
        /// </summary>
        private const string Loja1 = "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}";

        /// <summary>
        /// What saving the company data (Programação 18, its row written to the backend) and the
        /// parameters screen (loaded, switched, saved) would leave.
        /// </summary>
        private void Configura(bool nfse, string inscricaoMunicipal = "12345")
        {
            // Starts from the store's current client row so only the fields below change; a null
            // inscricaoMunicipal is written as a JSON null, which the NFS-e test uses to get a
            // refusal.
            var cliente = JsonNode.Parse(_menu.Loja.Pede("https://api.parking.example/GetClienteRPS", Loja1));
            cliente["IM"] = inscricaoMunicipal;
            cliente["COD_TRIB_MUNICIPIO"] = "01015";
            cliente["DESCRICAO_SERVICO"] = "Estacionamento de veiculos";
            cliente["IMPOSTO"] = 5;
            cliente["logradouro"] = "Praca da Se"; cliente["numero"] = "100"; cliente["complemento"] = "";
            cliente["bairro"] = "Se"; cliente["codigoCidade"] = "3550308"; cliente["MUNICIPIO"] = "Sao Paulo";
            cliente["estado"] = "SP"; cliente["cep"] = "01001000";
            _menu.Loja.Grava("https://api.parking.example/UpdateClienteRPS", cliente.ToJsonString());
            // The screen reads App.CLIENTERPS, so the row is read back through the repository
            // after saving; without this the edited fields would not reach the screen.
            App.CLIENTERPS = new ClienteRPSRepository().GetClienteRPS().Result;
            // RPS and NFS-e are switched on one at a time: nfse true gives GERA_RPS 0 and
            // GERA_NFSE 1, and false gives the reverse.
            Parametros(nfse ? 0 : 1, nfse ? 1 : 0);
            _menu.Licencia();
            _menu.AbreAtrasDoPortao(() => new Views.RPS.EmiteRPSView(), "EmiteRPSView");
        }

        /// <summary>
        /// Saves both flags through the repository, fails the test if the update is not accepted,
        /// and then caches the saved object in App.PARAMETROS for the menu and screens.
        /// </summary>
        private static void Parametros(int rps, int nfse)
        {
            var repositorio = new ParametroRepository();
            var parametros = repositorio.GetAllParametro().Result;
            parametros.GERA_RPS = rps;
            parametros.GERA_NFSE = nfse;
            Assert.True(repositorio.UpdateParametro(parametros).Result);
            App.PARAMETROS = parametros;
        }

        /// <summary>
        /// All of the store's RPS rows, filtered by their RPS_NFSE tag ("RPS" or "NFSE") so each
        /// test counts only its own kind.
        /// </summary>
        private JsonNode[] Notas(string tipo) =>
            JsonNode.Parse(_menu.Loja.Pede("http://parkapi.example/GetAllRPS", Loja1)).AsArray().Where(n => (string)n["RPS_NFSE"] == tipo).ToArray();

        /// <summary>
        /// Fills the three form fields by their labels and presses Emitir; the caller waits for
        /// whatever answer follows.
        /// </summary>
        private void Emite(string placa, string documento, string valor)
        {
            _menu.Tela.Send("type Placa " + placa);
            _menu.Tela.Send("type CPF / CNPJ " + documento);
            _menu.Tela.Send("type Valor " + valor);
            _menu.Tela.Send("tap Emitir");
        }

        [Fact]
        public void Menu_refuses_the_loose_screen_only_when_neither_rps_nor_nfse_is_on()
        {
            // With both flags at 0 the menu refuses with its message. With only NFS-e on, that
            // check passes and the next gate's device-activation toast appears instead.
            Parametros(0, 0);
            _menu.Tela.Send("tap Emissão de RPS Avulso");
            _menu.Espera("Não está programado para emitir NFSe/RPS");
            _menu.Tela.Send("OK");
            Parametros(0, 1);
            _menu.Tela.Send("tap Emissão de RPS Avulso");
            _menu.Espera("[toast] Celular não ativado");
        }

        [Fact]
        public void Rps_avulso_checks_the_form_then_is_stored_printed_and_advances_the_sequence()
        {
            Configura(nfse: false);
            // An empty value is the first check, before plate or document are looked at.
            _menu.Tela.Send("tap Emitir");
            _menu.Espera("Deve ser informado um valor para este RPS");
            _menu.Tela.Send("OK");

            _menu.Tela.Send("type Valor 25,00");
            _menu.Tela.Send("tap Emitir");
            _menu.Espera("PLACA não foi informada");
            // A missing plate and a missing document are each asked as questions; "Não" on the
            // document question leaves the form open instead of emitting.
            _menu.Tela.Send("Sim");
            _menu.Espera("CPF CNPJ não foi informado");
            _menu.Tela.Send("Não");
            _menu.Espera("[EmiteRPSView]");

            Emite("abc1d23", "12345678900", "25,00");
            _menu.Espera("CNPJ INVÁLIDO");
            _menu.Tela.Send("OK");
            // The refused document must leave no RPS row behind.
            Assert.Empty(Notas("RPS"));

            _menu.Tela.Send("type CPF / CNPJ " + Tomador);
            _menu.Tela.Send("tap Emitir");
            // The first RPS of a fresh sequence is series E number 1, and the printed plate is
            // upper-cased from the typed "abc1d23".
            _menu.Espera("RPS emitido: Série E Nº 1");
            Assert.Contains("[printer] Numero: 1", _menu.Tela.Transcript);
            Assert.Contains("[printer] Placa: ABC1D23", _menu.Tela.Transcript);
            _menu.Tela.Send("OK");
            _menu.Espera("[MainPage]");

            var rps = Assert.Single(Notas("RPS"));
            Assert.Equal("RPS", (string)rps["RPS_NFSE"]);
            Assert.Equal(Tomador, (string)rps["CPF_CNPJ"]);
            Assert.Equal(25m, (decimal)rps["VALOR"]);
            var sequencia = JsonNode.Parse(_menu.Loja.Pede("http://parking-api.example/GetAllSequencial", Loja1));
            // Handing out number 1 leaves the stored counter at 2, ready for the next RPS.
            Assert.Equal(2, (int)sequencia["SEQUENCIAL_RPS"]);
        }

        [Fact]
        public void Rps_sequence_past_99999_hands_out_99999_and_starts_the_next_series_at_1()
        {
            Utils.Pega_Sequencial.Pega_TODOS_SEQUENCIAIS().Wait();
            string antes = _menu.Loja.Pede("http://parking-api.example/GetAllSequencial", Loja1);
            var sequencia = JsonNode.Parse(antes);
            sequencia["SEQUENCIAL_RPS"] = 99999;
            _menu.Loja.Grava("http://parking-api.example/UpdateSequencial", sequencia.ToJsonString());
            try
            {
                // At the limit the number handed out is still 99999, and the stored row moves to
                // series E1 with the counter reset to 1.
                Assert.Equal(99999, Utils.Pega_Sequencial.Pega_SEQUENCIAL_RPS(true).Result);
                sequencia = JsonNode.Parse(_menu.Loja.Pede("http://parking-api.example/GetAllSequencial", Loja1));
                Assert.Equal(("E1", 1), ((string)sequencia["SERIE_RPS"], (int)sequencia["SEQUENCIAL_RPS"]));
            }
            finally
            {
                // Restores the row read before the change, so other tests keep their own numbering
                // even if an assertion failed.
                _menu.Loja.Grava("http://parking-api.example/UpdateSequencial", antes);
            }
        }

        [Fact]
        public void Nfse_refused_for_a_missing_field_shows_its_message_and_accepted_keeps_id_and_links()
        {
            // Without a municipal registration the NFS-e is refused, the field path is shown, and
            // no NFSE row is stored.
            Configura(nfse: true, inscricaoMunicipal: null);
            Emite("abc1d23", Tomador, "40,00");
            _menu.Espera("Nota não emitida.");
            _menu.Espera("prestador.inscricaoMunicipal");
            _menu.Tela.Send("OK");
            Assert.Empty(Notas("NFSE"));

            // Back to the menu before reconfiguring, because Configura opens the screen again from
            // there.
            _menu.VoltaAoMenu();
            Configura(nfse: true);
            Emite("abc1d23", Tomador, "40,00");
            _menu.Espera("Nota enviada. Situação: CONCLUIDO");
            _menu.Tela.Send("OK");
            _menu.Espera("[MainPage]");

            // An accepted note keeps its issuer id, is marked GERADO 1 with a positive number, and
            // both stored links end with that id.
            var nota = Assert.Single(Notas("NFSE"));
            string id = (string)nota["ID_PLUGNOTAS"];
            Assert.False(string.IsNullOrEmpty(id));
            Assert.Equal(1, (int)nota["GERADO"]);
            Assert.True((int)nota["NUMERO"] > 0);
            Assert.EndsWith("/pdf/" + id, (string)nota["LINK_PDF"]);
            Assert.EndsWith("/xml/" + id, (string)nota["LINK_XML"]);
        }
    }
}
