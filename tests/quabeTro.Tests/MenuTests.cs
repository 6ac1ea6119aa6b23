/*
 * Drives the app's main menu through a text-rendered screen and checks what a refused licence lets
 * through. MenuLogado starts the app once for each test class, logs in, and is shared by every
 * test of that class. Each test's constructor first calls VoltaAoMenu, so every test begins at
 * MainPage with the refused record in App.AUTORIZADO. Gated pages are reached in one of two ways:
 * AbreAtrasDoPortao pushes them straight onto the main navigation, and Licencia puts a granted
 * copy of the licence in place until VoltaAoMenu swaps the refused record back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using quabeTro.Droid;
using quabeTro.Stubs;
using Xamarin.Forms;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// A configured store logged in once, in this process, through the app's own start; the
    /// licence server refuses its licence.
    /// </summary>
    public sealed class MenuLogado : IDisposable
    {
        public Loja Loja { get; } = new Loja().Configurada();
        public TextScreen Tela { get; }

        public MenuLogado()
        {
            // Set before the app is started, so the value is already in place when the started app
            // looks it up.
            Environment.SetEnvironmentVariable("QUABETRO_DATA", Loja.Aparelho);
            App.EVITA_ABRIR_SPLASH_2X = false;   // a new start, as in a new process
            Tela = TextScreen.Start(typeof(MainActivity));
            // Each wait asserts, so a login screen that never shows fails the fixture, and with it
            // every test of the class, rather than hanging.
            Espera("[LoginView]");
            Tela.Send("type Senha 4321");
            Tela.Send("tap LOGIN");
            Espera("[MainPage]");
        }

        /// <summary>
        /// Polls TextScreen.WaitFor for up to sixty seconds by default. On timeout the assertion
        /// message carries the whole transcript, so the screen that was showing can be read from
        /// the test output.
        /// </summary>
        public void Espera(string texto, int segundos = 60) =>
            Assert.True(Tela.WaitFor(texto, TimeSpan.FromSeconds(segundos)), $"'{texto}' not shown:\n{Tela.Transcript}");

        /// <summary>Opens a page as its gate would once passed, and waits for it.</summary>
        public void AbreAtrasDoPortao(Func<Page> pagina, string nome, bool modal = false)
        {
            var nav = Application.Current.MainPage.Navigation;
            // Both the push and the page factory run inside the UI-thread lambda, so the page is
            // built on that thread too. Wait blocks the test thread until the navigation task has
            // finished.
            Device.InvokeOnMainThreadAsync(() => modal ? nav.PushModalAsync(pagina()) : nav.PushAsync(pagina())).Wait();
            // A modal push is waited for as "[name, modal]" and an ordinary push as "[name]".
            Espera("[" + nome + (modal ? ", modal]" : "]"));
        }

        /// <summary>
        /// Holds the refused licence while a granted copy sits in App.AUTORIZADO. Null means there
        /// is nothing to put back.
        /// </summary>
        private Models.TAB_AUTORIZADO _recusado;

        /// <summary>
        /// Leaves App.AUTORIZADO as a granted licence would (active, paid, valid for a month) until
        /// the next VoltaAoMenu puts the server's refused record back.
        /// </summary>
        public void Licencia() => Device.InvokeOnMainThreadAsync(() =>
        {
            // ??= keeps only the first record. A second Licencia call before VoltaAoMenu would
            // otherwise store the granted copy as the record to restore.
            _recusado ??= App.AUTORIZADO;
            // The changes go to a clone, so the record kept in _recusado stays as the server sent
            // it.
            var licenca = (Models.TAB_AUTORIZADO)_recusado.Clone();
            licenca.ATIVO = true;
            licenca.BLOQUEADO_PAGAMENTO = false;
            licenca.DATA_VALIDADE = DateTime.Now.AddDays(30);
            App.AUTORIZADO = licenca;
        }).Wait();

        /// <summary>Opens Programação behind the licence gate, then one of its entries.</summary>
        public void AbreNaProgramacao(string entrada, string pagina)
        {
            Licencia();
            AbreAtrasDoPortao(() => new Page_Programacao(), "Page_Programacao");
            Tela.Send("tap " + entrada);
            Espera("[" + pagina + "]");
        }

        /// <summary>
        /// Back to the main menu, answering what the pages ask on the way, also when a page's
        /// loading answers late.
        /// </summary>
        public void VoltaAoMenu()
        {
            // At most twelve rounds of 700 ms, about 8.4 s in all. Each round answers an open
            // alert with "y", otherwise goes back one page, and stops once MainPage shows. The
            // pause before each render gives a late-loading page time to raise its alert first.
            for (int i = 0; i < 12; i++)
            {
                Thread.Sleep(700);
                string tela = Tela.Render();
                if (tela.Contains("[alert]"))
                    Tela.Send("y");
                else if (!tela.Contains("[MainPage]"))
                    Tela.Send("back");
                else
                    break;
            }
            // Asserts arrival even when twelve rounds were not enough, waiting up to the default
            // sixty seconds.
            Espera("[MainPage]");
            // The refused record goes back only after MainPage shows, and on the UI thread, as in
            // Licencia.
            if (_recusado != null)
                Device.InvokeOnMainThreadAsync(() => { App.AUTORIZADO = _recusado; _recusado = null; }).Wait();
        }

        public void Dispose() => Tela.Stop();
    }

    /// <summary>
    /// IClassFixture shares one logged-in app among all tests here. xUnit builds a new MenuTests
    /// for each test, so the constructor's VoltaAoMenu resets the screen before every test.
    /// </summary>
    public class MenuTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _menu;
        public MenuTests(MenuLogado menu) { _menu = menu; _menu.VoltaAoMenu(); }

        private const string NaoAtivado = "[toast] Celular não ativado";

        /// <summary>
        /// Each row gives the menu command to tap, the toast it must raise, and the page that must
        /// not open.
        /// </summary>
        public static IEnumerable<object[]> Comandos() => new[]
        {
            new object[] { "carro_entrada.png", NaoAtivado, "DetalheEntradaView" },
            new object[] { "carro_saida.png", NaoAtivado, "DetalheSaidaView" },
            new object[] { "carro_patio.png", NaoAtivado, "ConsultaPatioView" },
            new object[] { "Relatórios e Zeramentos", NaoAtivado, "Page_Relatorio" },
            new object[] { "Recebimentos Diversos", NaoAtivado, "Page_Recebimentos" },
            new object[] { "Pagamentos (sangria)", NaoAtivado, "PagamentosView" },
            new object[] { "Emissão de RPS Avulso", NaoAtivado, "EmiteRPSView" },
            new object[] { "Avaria de não estacionado", NaoAtivado, "AvariaView" },
        };

        /// <summary>
        /// Builds a new page for a name from Comandos. The default branch serves the AvariaView row
        /// and any name not listed.
        /// </summary>
        private static Page Pagina(string nome)
        {
            switch (nome)
            {
                case "DetalheEntradaView": return new Views.Entrada.DetalheEntradaView();
                case "DetalheSaidaView": return new Views.Saida.DetalheSaidaView(null);
                case "ConsultaPatioView": return new Views.ConsultaPatio.ConsultaPatioView();
                case "Page_Relatorio": return new Page_Relatorio();
                case "Page_Recebimentos": return new Page_Recebimentos();
                case "PagamentosView": return new Views.PagRecDiversos.PagamentosView();
                case "EmiteRPSView": return new Views.RPS.EmiteRPSView();
                default: return new Views.Avaria.AvariaView(null);
            }
        }

        [Theory]
        [MemberData(nameof(Comandos))]
        public void Each_gated_command_is_refused_and_its_page_opens_behind_the_gate(string comando, string recusa, string pagina)
        {
            _menu.Tela.Send("tap " + comando);
            _menu.Espera(recusa);
            _menu.VoltaAoMenu();
            // Checked against the transcript rather than the current render, so a page that showed
            // only briefly before the way back still fails the row.
            Assert.DoesNotContain("[" + pagina + "]", _menu.Tela.Transcript);

            // Pushed directly, the same page opens. This shows the refusal comes from the menu's
            // gate and not from a page that cannot be built.
            _menu.AbreAtrasDoPortao(() => Pagina(pagina), pagina);
        }

        [Fact]
        public void Programacao_lists_only_the_registration_and_licence_entries_while_the_licence_is_refused()
        {
            _menu.Tela.Send("tap Programação");
            _menu.Espera("[Page_Programacao]");
            string tela = _menu.Tela.Render();
            Assert.Contains("Cadastra Usuário NFSe/RPS", tela);
            Assert.Contains("Ver detalhes do LICENCIAMENTO", tela);
            // While the licence is refused, none of the price-table entries may be listed.
            Assert.DoesNotContain("Tabela", tela);
        }

        [Fact]
        public void Toolbar_icons_tap_behind_the_gate_add_an_operator_and_go_home()
        {
            _menu.AbreNaProgramacao("Cadastra Operadores e Senhas", "OperadorList");
            // The toolbar icon renders as a bracketed item. Checking it first makes a missing
            // toolbar fail here rather than as a timeout.
            Assert.Contains("[ addw96.png ]", _menu.Tela.Render());
            _menu.Tela.Send("tap addw96.png");
            _menu.Espera("[AddOperador]");
            _menu.Tela.Send("tap backhome96.png");
            _menu.Espera("[MainPage]");
        }

        [Fact]
        public void Amounts_show_in_the_phones_pt_BR_locale_on_the_price_table_form()
        {
            _menu.AbreNaProgramacao("Cadastro das Tabelas de Preços", "ListaTabelaView");
            _menu.Tela.Send("tap Nova Tabela Hora");
            _menu.Espera("[AddTabelaView]");
            string tela = _menu.Tela.Render();
            Assert.Contains("R$ 0,00", tela);
            // "¤" is the currency sign .NET prints under the invariant culture, so its absence
            // shows the pt-BR culture was applied to the amount.
            Assert.DoesNotContain("¤", tela);
        }

        [Fact]
        public void Ajuda_opens_videos_in_the_browser_and_mails_the_message()
        {
            _menu.Tela.Send("tap Contato e Vídeos de Ajuda");
            _menu.Espera("[AjudaView]");
            // The second row of the help list opens a video link in the browser.
            _menu.Tela.Send("row 2");
            _menu.Espera("[browser] open https://youtu.be/");
            // A fresh GUID makes the message unique, so finding it in mail.txt cannot match mail
            // left by an earlier run.
            string mensagem = "Ajuda pedida " + Guid.NewGuid().ToString("N");
            _menu.Tela.Send("type Digite sua mensagem aqui " + mensagem);
            _menu.Tela.Send("tap Enviar E-mail");
            _menu.Espera("Email enviado");
            // SERVERS_DATA names the folder holding mail.txt, where the sent mail is expected to
            // appear.
            string correio = Path.Combine(Environment.GetEnvironmentVariable("SERVERS_DATA"), "mail.txt");
            Assert.Contains(mensagem, File.ReadAllText(correio));
        }

        [Fact]
        public void Novidades_opens_the_news_page()
        {
            _menu.Tela.Send("tap Quer ver se tem Novidades");
            _menu.Espera("[browser] open https://www.parking.example/atualizacoesApp_ipark.html");
        }
    }
}
