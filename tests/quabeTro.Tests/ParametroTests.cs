/*
 * Exercises the operating-parameters screen on the shared logged-in app. It checks which switches
 * turn others off, the order in which saving stops at missing records, and that a deletion is
 * followed by fresh defaults. The screen is pushed directly and each switch is read from the
 * render under its label. What was saved is read back from the parameters backend through
 * Loja.Pede, while what the app uses is read from App.PARAMETROS.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>Operating parameters (Programação 8, DetalheParametrosView(0)), behind the licence gate.</summary>
    public class ParametroTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _m;
        public ParametroTests(MenuLogado m) { _m = m; _m.VoltaAoMenu(); }

        /// <summary>
        /// Reads the store's saved parameters afresh on every call and parses them as JSON.
        /// </summary>
        private JsonNode Salvos() => JsonNode.Parse(_m.Loja.Pede("http://parkapi.example/GetAllParametro", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}"));

        private void Abre()
        {
            _m.AbreAtrasDoPortao(() => new Views.Parametros.DetalheParametrosView(0), "DetalheParametrosView");
            // Waits up to 100 × 200 ms, 20 s in all, while Atualizar still renders as disabled,
            // and continues as soon as it is enabled.
            for (int i = 0; i < 100 && _m.Tela.Render().Contains("[ Atualizar ] (disabled)"); i++) Thread.Sleep(200);
        }

        private void Liga(params string[] chaves) { foreach (var c in chaves) _m.Tela.Send("check " + c); }

        /// <summary>The switch under a label, as the screen shows it.</summary>
        private string Chave(string rotulo) => PrecoTests.Abaixo(_m.Tela.Render(), rotulo);

        /// <summary>Saves and gives the message the save stopped at.</summary>
        private void Salva(string parada)
        {
            _m.Tela.Send("tap Atualizar");
            _m.Espera(parada);
            // Each stop shows a dialog, and OK closes it so the screen takes the next change.
            _m.Tela.Send("OK");
        }

        [Fact]
        public void Switches_turn_each_other_off_and_saving_stops_at_the_first_missing_record()
        {
            Abre();
            // Settings that switch each other off, as their setters say.
            Liga("Entrada por Placa on", "Pede Fabricante e Modelo on", "Imprime Código de Barras on", "Gera NFSe on",
                 "Fotos de Avaria (4 fotos) on", "Imprime Foto no Cupom on");
            // Each read renders the screen again and takes the switch line under the label.
            Assert.Equal(new[] { "switch = off", "switch = off", "switch = off" },
                         new[] { Chave("Entrada só por Sequencial (exige Foto)"), Chave("Pede só Fabricante"), Chave("Gera RPS") });
            Liga("Tira Foto na Entrada off", "Imprime QR Code on", "Pede só Fabricante on");
            Assert.Equal(new[] { "switch = off", "switch = off", "switch = off", "switch = off" },
                         new[] { Chave("Fotos de Avaria (4 fotos)"), Chave("Imprime Foto no Cupom"), Chave("Imprime Código de Barras"), Chave("Pede Fabricante e Modelo") });
            Liga("Entrada só por Sequencial (exige Foto) on");
            Assert.Equal(new[] { "switch = off", "switch = on" }, new[] { Chave("Entrada por Placa"), Chave("Tira Foto na Entrada") });

            // Sequential-only entry is refused while a monthly customer's car exists.
            _m.Loja.Grava("http://parking-api.example/InsertCarroMensalista", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"PLACA\":\"MEN1234\",\"CPF_CNPJ_MENSALISTA\":\"11144477735\"}");
            // With a monthly customer's car stored, the save stops at once and saves nothing.
            Salva("NÃO HOUVER MENSALISTA CADASTRADO");
            // GERA_NFSE is still 0 on the backend, even though Gera NFSe was switched on.
            Assert.Equal(0, (int)Salvos()["GERA_NFSE"]);

            // Saved and in use at once, then stops at the first record missing: services, promotion, e-mail for NFS-e.
            Liga("Entrada por Placa on", "Imprime Mensagens off", "Pede só Fabricante off", "Controla Serviços on", "Usa Promoção on");
            // This stop comes after the save. CONTROLA_SERVICO is already 1 on the backend, and
            // App.PARAMETROS already has GERA_NFSE at 1.
            Salva("Programar Serviços");
            Assert.Equal(1, (int)Salvos()["CONTROLA_SERVICO"]);
            Assert.Equal(1, App.PARAMETROS.GERA_NFSE);
            _m.Loja.Grava("http://parking-api.example/InsertServico", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"CODIGO_SERVICO\":1,\"DESCRICAO\":\"LAVAGEM\",\"VALOR_SERVICO\":20}");
            Salva("Programar Tempo Promoção e Valor do Desconto Promoção");
            _m.Tela.Send("type Tempo da Promoção (minutos) 30");
            // The discount is typed in cents: 200 is saved as 2, as the final check shows.
            _m.Tela.Send("type Valor do Desconto da Promoção 200");
            Salva("EMAIL para onde enviar XML");
            // Gera RPS on turns Gera NFSe off, and the next save then runs through to MainPage
            // without the e-mail stop.
            Liga("Gera RPS on");
            _m.Tela.Send("tap Atualizar");
            _m.Espera("[MainPage]");
            Assert.Equal(new[] { 30m, 2m, 1m, 0m }, new[] { "TEMPO_PROMOCAO", "VALOR_DESCONTO_PROMOCAO", "GERA_RPS", "GERA_NFSE" }.Select(c => (decimal)Salvos()[c]));

            // Deleted, then the defaults are made again when the screen opens.
            Abre();
            _m.Tela.Send("tap Apagar");
            _m.Espera("Apaga Parametros ?");
            _m.Tela.Send("OK");
            _m.Espera("[MainPage]");
            // After Apagar the backend returns no IDENTIFICADOR for the store.
            Assert.Null(Salvos()["IDENTIFICADOR"]);
            Abre();
            // Opening the screen again makes default parameters under the store's CNPJ, with the
            // promotion off.
            Assert.Equal(_m.Loja.Cnpj, (string)Salvos()["IDENTIFICADOR"]);
            Assert.Equal(0, (int)Salvos()["USA_PROMOCAO"]);
        }
    }
}
