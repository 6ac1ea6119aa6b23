/*
 * Drives the price-table screens end to end through a shared logged-in menu fixture. It sends tap,
 * type, row and back commands to the screen and reads back its rendered text and transcript. Each
 * table is created through its own kind's form, then fetched from the store as JSON so the stored
 * prices can be checked. The single test depends on its order: tables 1 to 3 must exist before the
 * duplicate, edit and delete steps run.
 */
using System.Linq;
using System.Threading;
using System.Text.Json.Nodes;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>Price tables (Programação 1), opened behind the licence gate.</summary>
    public class TabelaTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _m;
        /// <summary>
        /// The fixture is one instance shared by all tests in the class, so each test first returns
        /// to the menu to start from a known page.
        /// </summary>
        public TabelaTests(MenuLogado m) { _m = m; _m.VoltaAoMenu(); }

        /// <summary>
        /// Waits for the dialog text before answering, so the reply goes to that dialog.
        /// </summary>
        private void Responde(string pergunta, string resposta)
        {
            _m.Espera(pergunta);
            _m.Tela.Send(resposta);
        }

        /// <summary>Waits for the list to be loaded (its buttons are off meanwhile).</summary>
        private void Lista()
        {
            _m.Espera("[ListaTabelaView]");
            // Polls every 200 ms, at most 150 times (about 30 seconds), then carries on whether or
            // not the buttons were enabled.
            for (int i = 0; i < 150 && _m.Tela.Render().Contains("(disabled)"); i++) Thread.Sleep(200);
        }

        /// <summary>Opens the form of a kind, fills it, repeats P02 onward and saves it.</summary>
        private void Nova(string botao, string pagina, string codigo, string minutos, string repetir, params string[] precos)
        {
            Lista();
            _m.Tela.Send("tap " + botao);
            _m.Espera("[" + pagina + "]");
            _m.Tela.Send("type Código da Tabela " + codigo);
            _m.Tela.Send("type Nome da Tabela tabela " + codigo);
            _m.Tela.Send("type Período em Minutos " + minutos);
            // Each entry is a field label followed by its value, typed in the order given.
            foreach (var preco in precos) _m.Tela.Send("type " + preco);
            _m.Tela.Send("tap " + repetir);
            _m.Tela.Send("tap Salvar Tabela");
        }

        /// <summary>
        /// Fetches one stored table by its number and parses the reply as JSON.
        /// </summary>
        private JsonNode Tabela(int numero) =>
            JsonNode.Parse(_m.Loja.Pede("http://parkapi.example/GetTabela", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"TABELA\":" + numero + "}"));

        [Fact]
        public void Tables_of_each_kind_are_added_with_repeated_values_refused_twice_changed_and_deleted()
        {
            _m.AbreAtrasDoPortao(() => new Views.Tabelas.ListaTabelaView(), "ListaTabelaView");

            Lista();
            _m.Tela.Send("tap Nova Tabela Hora");
            _m.Espera("[AddTabelaView]");
            _m.Tela.Send("tap Salvar Tabela");
            // An empty form fails three checks. The first message is answered as a dialog, and the
            // other two must also appear in the transcript.
            Responde("Nome da Tabela não pode ser vazio.", "Ok");
            Assert.Contains("TABELA não pode ser zero.", _m.Tela.Transcript);
            Assert.Contains("Tempo do período não pode ser zero.", _m.Tela.Transcript);
            _m.Tela.Send("back");

            // The typed name "tabela 1" shows upper-cased in the list row, as the awaited text
            // proves.
            Nova("Nova Tabela Hora", "AddTabelaView", "1", "60", "Repetir 2a Hora em diante", "Preço 1a Hora 1000", "Preço 2a Hora 500");
            Responde("Deseja salvar esta Tabela ?", "OK");
            _m.Espera("1 | TABELA 1 | 60 min");
            Nova("Nova Tabela Meia Hora", "AddTabela30View", "2", "30", "Repetir Preço 2a 1/2 Hora A em diante",
                 "Preço 2a Hora - 1a 1/2 Hora A 300", "Preço 2a Hora - 2a 1/2 Hora B 200");
            Responde("Deseja salvar esta Tabela ?", "OK");
            _m.Espera("2 | TABELA 2 | 30 min");
            Nova("Nova Tabela Minutos", "AddTabelaMinView", "3", "15", "Repetir Tempo Min B em diante",
                 "Preço 2a Hora - 1o Período A 150", "Preço 2a Hora - Demais Períodos B 50");
            Responde("Deseja salvar esta Tabela ?", "OK");
            _m.Espera("3 | TABELA 3 | 15 min");

            // Repeat values: 60 minutes copies A only and A to the additional hour; 30 minutes
            // copies A and B, additional hour A; minutes copies A and B, additional hour B.
            var t1 = Tabela(1); var t2 = Tabela(2); var t3 = Tabela(3);
            // Typed 1000 and 500 come back as 10 and 5, so each stored price is the typed number
            // divided by 100.
            Assert.Equal(new[] { 10m, 5m, 5m, 5m }, new[] { "P01_HORA_A", "P03_HORA_A", "P23_HORA_A", "HORA_ADICIONAL" }.Select(c => (decimal)t1[c]));
            Assert.Equal(new[] { 3m, 2m, 3m }, new[] { "P23_HORA_A", "P23_HORA_B", "HORA_ADICIONAL" }.Select(c => (decimal)t2[c]));
            Assert.Equal(new[] { 1.5m, 0.5m, 0.5m }, new[] { "P23_HORA_A", "P23_HORA_B", "HORA_ADICIONAL" }.Select(c => (decimal)t3[c]));

            // A number already used is refused and nothing is stored.
            Nova("Nova Tabela Minutos", "AddTabelaMinView", "1", "10", "Repetir Tempo Min B em diante");
            Responde("Esta Tabela já existe", "OK");
            _m.Espera("[ListaTabelaView]");
            // The refused duplicate had 10 minutes, so reading 60 shows table 1 was not
            // overwritten.
            Assert.Equal(60, (int)Tabela(1)["TEMPO_EM_MINUTOS"]);

            // Each table opens its own form kind; change and delete.
            Lista();
            // Row 2 is table 2, and its 30-minute kind opens its own detail page.
            _m.Tela.Send("row 2");
            _m.Espera("[DetalheTabela30View]");
            _m.Tela.Send("back");
            _m.Espera("[ListaTabelaView]");
            Lista();
            _m.Tela.Send("row 1");
            _m.Espera("[DetalheTabelaView]");
            _m.Tela.Send("type Nome da Tabela diurna");
            _m.Tela.Send("tap Atualizar");
            _m.Espera("1 | DIURNA | 60 min");
            Lista();
            _m.Tela.Send("row 3");
            _m.Espera("[DetalheTabelaMinView]");
            _m.Tela.Send("tap Apagar");
            Responde("Apaga Tabela ?", "OK");
            _m.Espera("[ListaTabelaView]");
            // Three tables were saved and one was deleted, which leaves two.
            Assert.Equal(2, JsonNode.Parse(_m.Loja.Pede("http://parkapi.example/GetAllTabela", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}")).AsArray().Count);
            Assert.DoesNotContain("3 | TABELA 3", _m.Tela.Render());
        }
    }
}
