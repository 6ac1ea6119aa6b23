/*
 * Runs the app in a process of its own for each test, logs in, then drives one of the two menu
 * commands that end the app and checks that the process exits. Each test builds its own configured
 * store, and Logado puts the app on the main page before the command is tapped.
 */
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>Menu commands that end the app, run in a process of their own.</summary>
    public class ContaTests
    {
        /// <summary>
        /// Returns only after the main page shows, so callers always start from the menu. The
        /// caller owns the returned run and disposes it.
        /// </summary>
        private static AppRun Logado(Loja loja)
        {
            var app = new AppRun(loja.Aparelho);
            app.WaitFor("[LoginView]");
            app.Send("type Senha 4321");
            app.Send("tap LOGIN");
            app.WaitFor("[MainPage]");
            return app;
        }

        [Fact]
        public void Excluir_minha_conta_asks_twice_wipes_the_store_on_the_backend_and_ends_the_app()
        {
            var loja = new Loja().Configurada();
            using (var app = Logado(loja))
            {
                app.Send("tap Excluir minha CONTA");
                app.Answer("DESEJA MESMO APAGAR SUA CONTA", "Sim");
                app.Answer("TEM CERTEZA ?", "Sim");
                app.Answer("SEU CADASTRO FOI APAGADO", "Ok");
                Assert.True(app.WaitForExit());
            }
            // This runs after the using block has disposed the run. It expects an empty operator
            // array back, which shows the deletion reached the backend.
            Assert.Equal("[]", loja.Pede("http://parking-api.example/GetAllOperador", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}"));
        }

        [Fact]
        public void Sair_do_programa_ends_the_app_only_when_confirmed()
        {
            var loja = new Loja().Configurada();
            using (var app = Logado(loja))
            {
                app.Send("tap Sair do Programa");
                // Answering no must leave the app on the main page. That page is awaited before
                // the second, confirmed attempt, so the exit can only come from the "Sim" answer.
                app.Answer("Deseja sair do Programa ?", "Não");
                app.WaitFor("[MainPage]");
                app.Send("tap Sair do Programa");
                app.Answer("Deseja sair do Programa ?", "Sim");
                Assert.True(app.WaitForExit());
            }
        }
    }
}
