/*
 * Opens Programação entries in the shared logged-in app to set up and test printers, then checks
 * what each printer receives. The network printer's output is read from a file under SERVERS_DATA,
 * and the Bluetooth printer's output from "[printer]" lines in the transcript. The first test ends
 * by putting back the Bluetooth printer preferences for the other tests.
 */
using System;
using System.IO;
using System.Threading;
using quabeTro.Models;
using quabeTro.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>Programação 15 and 90 behind the licence gate, and the tickets reaching the printers.</summary>
    public class ImpressoraTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _menu;
        public ImpressoraTests(MenuLogado menu) { _menu = menu; _menu.VoltaAoMenu(); }

        /// <summary>Programação as the gate opens it once the licence is granted, then one of its entries.</summary>
        private void AbreProgramacao(string entrada, string pagina)
        {
            // Marks the licence active before the gate is reached, so Programação opens.
            App.AUTORIZADO.ATIVO = true;
            _menu.AbreAtrasDoPortao(() => new Page_Programacao(), "Page_Programacao");
            _menu.Tela.Send("tap " + entrada);
            _menu.Espera("[" + pagina + "]");
        }

        [Fact]
        public void Printer_settings_are_kept_an_entry_ticket_reaches_the_network_printer_at_the_saved_IP_and_none_prints_nothing()
        {
            AbreProgramacao("Configurar Impressora", "ConfigImpressoraView");
            string tela = _menu.Tela.Render();
            Assert.Contains("PRINTER-BT", tela);
            _menu.Tela.Send("pick Selecione a Impressora Outra Esc/Pos Ethernet");
            _menu.Tela.Send("tap IP Padrão");
            // "300.1.1" has only three parts and one over 255, so saving is refused with the
            // format message.
            _menu.Tela.Send("type \"Informe o IP\" 300.1.1");
            _menu.Tela.Send("tap Salvar");
            _menu.Espera("IP da Impressora está no formato incorreto");
            _menu.Tela.Send("type \"Informe o IP\" 127.0.0.1");
            _menu.Tela.Send("tap Salvar");
            _menu.Espera("[Page_Programacao]");
            Assert.True(App.USA_IMPRESSORA);

            // Reopening the screen must show the saved printer choice and IP.
            _menu.VoltaAoMenu();
            AbreProgramacao("Configurar Impressora", "ConfigImpressoraView");
            tela = _menu.Tela.Render();
            Assert.Contains("= Outra Esc/Pos Ethernet", tela);
            Assert.Contains("entry = 127.0.0.1", tela);

            var entrada = new TAB_ENTRADA { PLACA = "TST1D23", SEQUENCIAL_ENTRADA = 4711, DATA_ENTRADA = DateTime.Now, Id = Guid.NewGuid().ToString() };
            // With the QR code on, the ticket must carry "[qrcode " plus the entry Id.
            App.PARAMETROS.IMPRIME_CODIGO_QRCODE = 1;
            Assert.True(new ImprimeRecibo().Imprime_Entrada(null, entrada, "", null).Result);
            string arquivo = Path.Combine(Environment.GetEnvironmentVariable("SERVERS_DATA"), "printer-net.txt"), impresso = "";
            // Polls up to 50 times with 100 ms between reads, about 5 s, until "[cut]" appears.
            // The file may not exist yet.
            for (int i = 0; i < 50 && !impresso.Contains("[cut]"); i++, Thread.Sleep(100))
                impresso = File.Exists(arquivo) ? File.ReadAllText(arquivo) : "";
            Assert.Contains("TST1D23", impresso);
            Assert.Contains("No 4711", impresso);
            Assert.Contains("[qrcode " + entrada.Id + "]", impresso);
            Assert.EndsWith("[cut]", impresso.TrimEnd());

            _menu.Tela.Send("pick Selecione a Impressora NENHUMA");
            _menu.Tela.Send("tap Salvar");
            _menu.Espera("[Page_Programacao]");
            Assert.False(App.USA_IMPRESSORA);
            // With NENHUMA chosen, printing returns false and USA_IMPRESSORA is off.
            Assert.False(new ImprimeRecibo().Imprime_Entrada(null, entrada, "", null).Result);
            Preferences.Set("USA_WIFI", false);
            Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "PRINTER-BT");
        }

        [Fact]
        public void The_test_page_and_a_photo_print_on_the_Bluetooth_printer()
        {
            AbreProgramacao("Testar Impressora", "PrintPage");
            _menu.Tela.Send("tap Imprimir teste de Impressão");
            // Printing before a printer is picked only brings the selection prompt.
            _menu.Espera("Selecionar Impressora !!!");
            _menu.Tela.Send("OK");
            _menu.Tela.Send("pick Selecione a Impressora PRINTER-BT");
            _menu.Tela.Send("tap Imprimir teste de Impressão");
            _menu.Espera("[printer] Final de Teste :)");
            _menu.Espera("[printer] [cut]");
            string impresso = _menu.Tela.Transcript;
            foreach (var linha in new[] { "TESTE DE impressao -- 32 COLUNAS", "Texto Negrito", "Texto condensado 42 colunas", "Texto alinhado ao centro",
                                          "[qrcode 123456]", "[barcode 123456789]", "[barcode 123456789012]" })
                Assert.Contains("[printer] " + linha, impresso);

            _menu.Tela.Send("photo " + Path.Combine(AppContext.BaseDirectory, "foto.jpg"));
            _menu.Tela.Send("tap Tirar FOTO e imprimir");
            // The photo must print as a 384x225 image.
            _menu.Espera("[printer] [image 384x225]");
        }
    }
}
