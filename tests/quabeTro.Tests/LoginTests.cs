/*
 * Runs the app in separate processes to check start-up and login. A first start on a new store
 * registers the device after one rejected CNPJ, and a second start on that device goes straight to
 * the login screen. With no operator, an empty login reaches the menu after three notices. With an
 * operator, only the right password gets in.
 */
using Xunit;

namespace quabeTro.Tests
{
    public class LoginTests
    {
        [Fact]
        public void First_start_registers_the_device_after_asking_again_for_a_bad_CNPJ_and_the_next_start_skips_it()
        {
            var loja = new Loja();
            using (var app = new AppRun())
            {
                // The wrong CNPJ is given first, so registration must ask again before the login
                // prompt appears.
                loja.Registra(app, cnpjErrado: "11222333000180");
                app.WaitFor("toque no botão 'LOGIN'");
            }
            // Reusing loja.Aparelho makes this a second start of the same device. Neither the CNPJ
            // question nor the video offer may appear.
            using (var app = new AppRun(loja.Aparelho))
            {
                app.WaitFor("[LoginView]");
                Assert.DoesNotContain("Digite o CNPJ", app.Output);
                Assert.DoesNotContain("Deseja ver vídeo", app.Output);
            }
        }

        [Fact]
        public void With_no_operator_an_empty_login_opens_the_main_menu()
        {
            var loja = new Loja().Registrada();
            using (var app = new AppRun(loja.Aparelho))
            {
                app.Answer("[LoginView]", "tap LOGIN");
                app.Answer("Ainda não tem OPERADOR cadastrado", "Entendi");
                app.Answer("Ainda não existe seu CADASTRO", "Entendi");
                app.Answer("Ainda não existe PARÂMETROS", "Entendi");
                var tela = app.WaitFor("[MainPage]");
                Assert.Contains("LOJA TESTE", tela);
            }
        }

        [Fact]
        public void An_operator_gets_in_with_the_right_password_and_not_with_a_wrong_one()
        {
            var loja = new Loja().Registrada();
            loja.GravaOperador("OPERADOR TESTE", "4321");
            using (var app = new AppRun(loja.Aparelho))
            {
                app.WaitFor("[LoginView]");
                app.Send("type Senha 9999");
                app.Send("tap LOGIN");
                // The two missing-data notices come on every attempt, including the failed one,
                // before the login result.
                app.Answer("Ainda não existe seu CADASTRO", "Entendi");
                app.Answer("Ainda não existe PARÂMETROS", "Entendi");
                app.Answer("Não foi possível logar", "Ok");
                app.Send("type Senha 4321");
                app.Send("tap LOGIN");
                app.Answer("Ainda não existe seu CADASTRO", "Entendi");
                app.Answer("Ainda não existe PARÂMETROS", "Entendi");
                app.WaitFor("[MainPage]");
            }
        }
    }
}
