using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// The two entries the Programação list keeps while the licence is refused: the company data
    /// (18) and the licence details (19), as a user reaches them from the main menu.
    /// </summary>
    public class LicencaTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _menu;
        private Loja Loja => _menu.Loja;
        private const string Loja1 = "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}";

        public LicencaTests(MenuLogado menu) { _menu = menu; _menu.VoltaAoMenu(); }

        private void Faz(params string[] linhas)
        {
            foreach (var l in linhas) _menu.Tela.Send(l);
        }

        private void Abre(string entrada, string pagina)
        {
            _menu.VoltaAoMenu();
            Faz("tap Programação", "tap " + entrada, App.SENHAS.SENHA_MESTRE);
            _menu.Espera("[" + pagina + "]");
        }

        private JsonNode Cliente() => JsonNode.Parse(Loja.Pede("https://api.parking.example/GetClienteRPS", Loja1));

        [Fact]
        public void Company_data_is_created_checked_and_saved_and_the_licence_screen_asks_the_reseller_updates_and_deletes()
        {
            // A store with no company data yet: the screen creates it.
            Loja.Grava("https://api.parking.example/DeleteClienteRPS", Cliente().ToJsonString());
            Abre("Cadastra Usuário NFSe/RPS", "DetalheClienteRPSView");
            Faz("tap Atualizar");
            _menu.Espera("Celular para contato não pode ser vazio.");
            Faz("Ok", "type Nome do estabelecimento LOJA TESTE LTDA", "type Celular para contato 11999999999",
                "type Email para Contato loja@example.com", "type CEP: 01001000");
            _menu.Espera("Informar NÚMERO");
            Faz("OK");
            _menu.Espera("Código IBGE (importante p/ gerar NFSe/RPS corretamente):\n  entry = 3550308");
            Faz("type Número: 10", "tap Verificar se a Prefeitura é atendida");
            _menu.Espera("[browser] open https://atendimento.tecnospeed.com.br/");
            Faz("tap Atualizar");
            _menu.Espera("[Page_Programacao]");
            var cliente = Cliente();
            Assert.Equal("LOJA TESTE LTDA", (string)cliente["NOME"]);
            Assert.Equal("3550308", (string)cliente["codigoCidade"]);

            // Saving ran the licence update; the licence server still refuses it.
            _menu.VoltaAoMenu();
            Faz("tap Programação");
            _menu.Espera("Ver detalhes do LICENCIAMENTO");
            Assert.DoesNotContain("Tabela", _menu.Tela.Render());

            // The reseller's e-mail as the company record keeps it ("name|e-mail").
            cliente["NOME_REVENDA"] = "REVENDA X|revenda@example.com";
            Loja.Grava("https://api.parking.example/UpdateClienteRPS", cliente.ToJsonString());
            Abre("Cadastra Usuário NFSe/RPS", "DetalheClienteRPSView");
            Faz("tap Atualizar");
            _menu.Espera("[Page_Programacao]");

            // The reseller the company data saved (the maker's) is looked up on opening and named.
            Abre("Ver detalhes do LICENCIAMENTO", "DetalheAutorizadoView");
            _menu.Espera("Nome de quem te atende:\n  LORDAFEN");
            Assert.DoesNotContain("Este CNPJ não é de uma Revenda nossa.", _menu.Tela.Transcript);
            Faz("tap Pedir Liberação à Revenda");
            _menu.Espera("Email enviado");
            string correio = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("SERVERS_DATA"), "mail.txt"));
            Assert.Contains("revenda@example.com", correio);
            Assert.Contains("SERIAL APARELHO:" + App.AUTORIZADO.SERIAL_APARELHO, correio);

            // A store number the company does not have is warned about first.
            Faz("OK", "type Número da Loja 2", "tap Atualizar", "OK");
            _menu.Espera("NÃO PODE ALTERAR PARA ESTA LOJA");
            Faz("OK", "Cancelar", "type Número da Loja 1", "type Nome da Loja LOJA NOVA", "tap Atualizar", "OK");
            _menu.Espera("[Page_Programacao]");
            string serial = "{\"CPF_CNPJ\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"SERIAL_APARELHO\":\"" + App.AUTORIZADO.SERIAL_APARELHO + "\"}";
            var gravado = JsonNode.Parse(Loja.Pede("http://cadastro.example/GetAutorizado", serial));
            Assert.Equal("LOJA NOVA", (string)gravado["NOME_LOJA"]);
            Assert.Equal("11222333000181", (string)gravado["DESBLOQUEADO_PELO_CNPJ"]);
            Assert.Equal("LORDAFEN", (string)gravado["NOME_REVENDA_DESBLOQUEOU"]);

            Faz("tap Ver detalhes do LICENCIAMENTO", App.SENHAS.SENHA_MESTRE, "tap backhome96.png");
            _menu.Espera("[MainPage]");
            Abre("Ver detalhes do LICENCIAMENTO", "DetalheAutorizadoView");
            _menu.Espera("Nome de quem te atende:\n  LORDAFEN");
            // A valid CNPJ that is no reseller is refused.
            Faz("type Digite Cnpj da Revenda 11444777000161");
            _menu.Espera("Este CNPJ não é de uma Revenda nossa.");
            Faz("OK", "tap Apagar Cadastro deste Celular", "OK");
            _menu.Espera("[Page_Programacao]");
            Assert.Null(JsonNode.Parse(Loja.Pede("http://cadastro.example/GetAutorizado", serial))["CPF_CNPJ"]);
        }
    }
}
