/*
 * Walks the registration screens under Programação with a granted licence, typing into them as a
 * user would and checking the lists they reload from the backend. Abre grants the licence, opens
 * the entry, and answers the master-password prompt when asked. Faz sends screen commands in
 * order, and Preenche types "label=value" pairs. Rows a test needs are written or removed
 * beforehand through Loja.Grava and Loja.Pede. Values that must not clash with earlier runs are
 * made unique.
 */
using System;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// The registration screens, opened from the Programação list behind the licence gate, as a
    /// user would: each saves through its repository to the servers stand-in and reads it back.
    /// </summary>
    public class ProgramacaoTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _menu;
        private Loja Loja => _menu.Loja;

        public ProgramacaoTests(MenuLogado menu) { _menu = menu; _menu.VoltaAoMenu(); }

        /// <summary>The Programação list as a granted (reseller) licence shows it, then one of its entries.</summary>
        private void Abre(string entrada, string pagina, bool senha = false, bool revenda = false)
        {
            _menu.Licencia();
            // SOU_REVENDA is set on the granted copy that Licencia has just put in place, so
            // VoltaAoMenu later restores the refused record unchanged.
            App.AUTORIZADO.SOU_REVENDA = revenda;
            _menu.AbreAtrasDoPortao(() => new Page_Programacao(), "Page_Programacao");
            Faz("tap " + entrada);
            // The master password answers the prompt that the entry raises.
            if (senha) Faz(App.SENHAS.SENHA_MESTRE);
            _menu.Espera("[" + pagina + "]");
        }

        private void Faz(params string[] linhas)
        {
            foreach (var l in linhas) _menu.Tela.Send(l);
        }

        /// <summary>Types "label=value" pairs.</summary>
        private void Preenche(string[] campos)
        {
            // Every "=" becomes a space, so a value cannot contain "=" itself. For example, "Qte
            // de Vagas=3" types 3 into the field labelled Qte de Vagas.
            foreach (var c in campos) Faz("type " + c.Replace("=", " "));
        }

        /// <summary>Deletes the store's one row of a singleton table (messages, passwords).</summary>
        private void ApagaUnica(string get, string delete) =>
            Loja.Grava(delete, Loja.Pede(get, "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}"));

        /// <summary>
        /// Each row gives, in order: the Programação entry, the list page, the add button, the save
        /// button, the error an empty form gives, the form's fields, the field changed later, and
        /// the list line "code | name" that the saved record shows.
        /// </summary>
        public static TheoryData<string, string, string, string, string, string[], string, string> Listas() => new TheoryData<string, string, string, string, string, string[], string, string>
        {
            { "Cadastra Operadores", "OperadorList", "addw96.png", "Salvar Operador", "Código deve ser maior que Zero.",
              new[] { "Código para este Operador=7", "Nome do Operador=ANA", "Senha do Operador=777" }, "Nome do Operador", "7 | ANA" },
            { "Cadastra Nomes dos Cartões", "CartaoList", "Adicionar", "Salvar Cartão", "Nome não pode ser vazio.",
              new[] { "Código do Cartao=5", "Nome do Cartão=VISA" }, "Nome do Cartão", "5 | VISA" },
            { "Cadastro de Serviços", "ListaServicoView", "Adicionar", "Salvar Serviço", "Código não pode ser zero.",
              new[] { "Código do serviço=3", "Nome do serviço=LAVAGEM", "Valor do serviço=2500" }, "Nome do serviço", "3 | LAVAGEM" },
            { "Cadastra Nomes das Salas", "ListaSalaView", "Adicionar", "Salvar Sala", "Informar qte de Vagas da Sala.",
              new[] { "Número da Sala=10", "Nome da Sala=SALA DEZ", "CPF / CNPJ=52998224725", "Qte de Vagas=3", "Mensalidade da Sala=10000" }, "Nome da Sala", "10 | SALA DEZ" },
            { "Cadastra Eventos", "ListaEventoView", "Adicionar", "Salvar Evento", "Valor não pode ser zerado.",
              new[] { "Código do Evento=1", "Nome do Evento=SHOW", "Valor do Evento=5000" }, "Nome do Evento", "1 | SHOW" },
            { "Cadastra e Altera Fabricantes", "ListaFabricanteView", "Adicionar", "Salvar Fabricante", "Ordem de mostrar não pode ser Zero.",
              new[] { "Nome do Fabricante=GURGEL", "Ordem mostrar=1" }, "Ordem mostrar", "1 | GURGEL" },
        };

        [Theory]
        [MemberData(nameof(Listas))]
        public void A_simple_list_refuses_a_bad_form_and_a_taken_key_and_adds_changes_and_deletes(
            string entrada, string pagina, string adiciona, string salvar, string erro, string[] campos, string muda, string linha)
        {
            Abre(entrada, pagina);
            Faz("tap " + adiciona, "tap " + salvar);
            // Saving the empty form must raise that row's first validation error.
            _menu.Espera(erro);
            Faz("Ok");
            Preenche(campos);
            // The OK closes the save confirmation before the list reloads.
            Faz("tap " + salvar, "OK");
            _menu.Espera(linha);

            Faz("tap " + adiciona);
            Preenche(campos);
            Faz("tap " + salvar);
            // Saving the same key a second time is refused with "já existe", and the screen
            // returns to the list.
            _menu.Espera("já existe");
            Faz("OK");
            _menu.Espera("[" + pagina + "]");

            // The changed value comes back from the backend when the list reloads.
            string novo = muda == "Ordem mostrar" ? "2" : "NOVO NOME";
            // The row is tapped by its name, the second part of its line, and then the chosen
            // field is changed.
            Faz("tap " + linha.Split(" | ")[1], "type " + muda + " " + novo, "tap Atualizar");
            // For makers the changed field is the display order, which is the line's first part,
            // so it becomes 2. For the other lists the name changes and the code stays.
            string mudada = muda == "Ordem mostrar" ? "2 | GURGEL" : linha.Split(" | ")[0] + " | NOVO NOME";
            _menu.Espera(mudada);

            Faz("tap " + mudada.Split(" | ")[1], "tap Apagar", "OK");
            _menu.Espera("[" + pagina + "]");
            // Deleting from the changed row must remove it from the reloaded list.
            Assert.DoesNotContain(mudada, _menu.Tela.Render());
        }

        public static TheoryData<string> ListasComBusca() => new TheoryData<string>
        {
            "ListaConvenioView", "ListaModeloView", "ListaSalaView", "ListaEventoView",
            "ListaMensalistaView", "ListaMeusClientesView", "ListaServicoView", "ListaFabricanteView",
        };

        /// <summary>
        /// The default branch builds the makers list for its own row and for any name not listed.
        /// </summary>
        private static Xamarin.Forms.Page ListaComBusca(string nome)
        {
            switch (nome)
            {
                case "ListaConvenioView": return new Views.Convenios.ListaConvenioView();
                case "ListaModeloView": return new Views.Modelo.ListaModeloView();
                case "ListaSalaView": return new Views.Salas.ListaSalaView();
                case "ListaEventoView": return new Views.Eventos.ListaEventoView();
                case "ListaMensalistaView": return new Views.Mensalista.ListaMensalistaView();
                case "ListaMeusClientesView": return new Views.MeusClientes.ListaMeusClientesView();
                case "ListaServicoView": return new Views.Servicos.ListaServicoView();
                default: return new Views.Fabricante.ListaFabricanteView();
            }
        }

        [Theory]
        [MemberData(nameof(ListasComBusca))]
        public void A_search_typed_while_the_list_still_loads_is_no_error(string pagina)
        {
            // Only the transcript written after this point is checked, so exceptions logged by
            // earlier tests do not count.
            int antes = _menu.Tela.Transcript.Length;
            _menu.AbreAtrasDoPortao(() => ListaComBusca(pagina), pagina);
            // The search is typed right after the push, while the list may still be loading.
            Faz("type procurar x");
            Assert.DoesNotContain("[unhandled exception]", _menu.Tela.Transcript.Substring(antes));
        }

        [Fact]
        public void An_agreement_gets_its_street_from_the_CEP_is_found_by_CPF_CNPJ_and_is_searched_changed_and_deleted()
        {
            Abre("Cadastra e Altera Convênios", "ListaConvenioView");
            Faz("tap Adicionar");
            Preenche(new[] { "Nome do Convênio=LOJA ACME", "Celular / Tel de Contato=11987654321", "CPF CNPJ=11222333000181", "CEP=01001000" });
            // Typing the CEP fills in the street and asks for the number.
            _menu.Espera("Informar NÚMERO");
            Faz("OK");
            _menu.Espera("PRACA DA SE");
            Faz("type Número 100", "tap Salvar Convenio", "OK");
            _menu.Espera("LOJA ACME | CPF/CNPJ:");

            Faz("tap Adicionar");
            Preenche(new[] { "Nome do Convênio=OUTRO NOME", "Celular / Tel de Contato=11987654321", "CPF CNPJ=11222333000181" });
            Faz("tap Salvar Convenio");
            // An agreement with another name but the same CPF CNPJ is refused, so the CPF CNPJ is
            // what must be unique.
            _menu.Espera("já existe");
            Faz("OK", "type procurar acme");
            _menu.Espera("LOJA ACME");
            Faz("type procurar xyz");
            // The search ignores case: "acme" finds the saved name, and "xyz" hides it.
            Assert.DoesNotContain("LOJA ACME", _menu.Tela.Render());

            // A "SELO" agreement with no time discount gets 30 minutes.
            Faz("type procurar", "tap LOJA ACME", "type Nome do Convênio SELO ACME", "tap Atualizar");
            // "type procurar" with no text clears the filter before the row is tapped and renamed
            // with "SELO".
            _menu.Espera("SELO ACME | CPF/CNPJ:");
            Faz("tap SELO ACME");
            // The renamed agreement, with no minutes set, opens showing 30 in the minutes field.
            _menu.Espera("Minutos (deixe 0 se não for)\n  entry = 30");
            Faz("tap Apagar", "OK");
            _menu.Espera("[ListaConvenioView]");
            Assert.DoesNotContain("SELO ACME", _menu.Tela.Render());
        }

        [Fact]
        public void A_model_needs_its_maker_from_the_picker_and_a_name_no_store_has_yet()
        {
            // A random 8-character name keeps the model new to every store on the backend across
            // runs.
            string modelo = "M" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
            // The maker is written directly so the picker has it to offer.
            Loja.Grava("http://parkapi.example/InsertFabricante", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"NOME_FABRICANTE\":\"PUMA\",\"ORDEM_MOSTRAR\":1}");
            Abre("Cadastra e Altera Modelos", "ListaModeloView");
            Faz("tap addw96.png", "type Nome do Modelo " + modelo, "tap Salvar Modelo");
            _menu.Espera("Favor selecionar o Fabricante.");
            Faz("Ok", "pick PICKER PUMA", "tap Salvar Modelo", "OK");
            // Once the maker is picked, the list shows "maker | model".
            _menu.Espera("PUMA | " + modelo);

            Faz("tap addw96.png", "pick PICKER PUMA", "type Nome do Modelo " + modelo, "tap Salvar Modelo");
            _menu.Espera("Este Modelo já existe");
            // Renaming appends X, so the new line differs from the old one.
            Faz("OK", "tap " + modelo, "type Nome do Modelo " + modelo + "X", "tap Atualizar");
            _menu.Espera("PUMA | " + modelo + "X");
            Faz("tap " + modelo + "X", "tap Apagar", "OK");
            _menu.Espera("[ListaModeloView]");
            Assert.DoesNotContain(modelo, _menu.Tela.Render());
        }

        [Fact]
        public void A_monthly_customer_gets_an_address_from_the_CEP_and_cars_of_seven_characters_each_plate_once()
        {
            Loja.Grava("http://parkapi.example/InsertFabricante", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"NOME_FABRICANTE\":\"PUMA\",\"ORDEM_MOSTRAR\":1}");
            Loja.Grava("http://parkapi.example/InsertModelo", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"FABRICANTE\":\"PUMA\",\"MODELO\":\"GTE\"}");
            Abre("Cadastra Mensalistas", "ListaMensalistaView");
            Faz("tap Adicionar", "tap Salvar Mensalista");
            _menu.Espera("Informar número de vagas.");
            Faz("Ok");
            // Kept so the same customer can be typed again for the duplicate check.
            var campos = new[] { "Digite o Nome=MARIA", "Telefone/Celular=11987654321", "CPF / CNPJ=52998224725", "VALOR da Mensalidade=20000", "Vagas=1" };
            Preenche(campos);
            Faz("type CEP 01310100");
            _menu.Espera("Informar NÚMERO");
            Faz("OK");
            _menu.Espera("AVENIDA PAULISTA");
            Faz("tap Salvar Mensalista", "OK");
            _menu.Espera("MARIA");

            Faz("tap Adicionar");
            Preenche(campos);
            Faz("tap Salvar Mensalista");
            _menu.Espera("já existe");
            Faz("OK", "tap MARIA", "tap carrobranco96.png");
            _menu.Espera("[ListaAddCarroMensalistaView]");
            Faz("pick Picker_Fabricante PUMA");
            // Picking the maker loads its models into the model picker.
            _menu.Espera("{GTE}");
            Faz("pick Picker_Modelo GTE", "type Digite a Placa abc1d2", "tap Incluir Placa");
            // A 6-character plate is refused.
            _menu.Espera("Placa deve conter 7 letras / números");
            Faz("Ok", "type Digite a Placa abc1d23", "tap Incluir Placa", "OK");
            // A 7-character plate typed in lower case is listed in upper case.
            _menu.Espera("ABC1D23 | PUMA | GTE");
            Faz("type Digite a Placa ABC1D23", "tap Incluir Placa");
            // The same plate a second time is refused.
            _menu.Espera("Esta PLACA já existe");
            Faz("OK", "tap delete48.png", "OK");
            _menu.Espera("[ListaAddCarroMensalistaView]");
            Assert.DoesNotContain("ABC1D23 |", _menu.Tela.Render());

            // back returns to the customer's form, where the rename is saved with Atualizar.
            Faz("back", "type Digite o Nome MARIA SILVA", "tap Atualizar");
            _menu.Espera("MARIA SILVA");
            Faz("tap MARIA SILVA", "tap Apagar", "OK");
            _menu.Espera("[ListaMensalistaView]");
            Assert.DoesNotContain("MARIA", _menu.Tela.Render());
        }

        [Fact]
        public void Messages_and_passwords_start_from_their_defaults_and_keep_what_is_saved_behind_the_master_password()
        {
            // With no messages or passwords on the backend the screens create the defaults.
            ApagaUnica("http://parking-api.example/GetAllMensagem", "http://parking-api.example/DeleteMensagem");
            ApagaUnica("http://parking-api.example/GetAllSenha", "http://parking-api.example/DeleteSenha");
            Abre("Altera Todas as Mensagens", "DetalheMensagemView");
            Faz("type Mensagem 1 para Cabeçalho PARK SÃO JOÃO", "tap Atualizar");
            _menu.Espera("[Page_Programacao]");
            Faz("tap Altera Todas as Mensagens");
            // The header comes back without its accents, as the reloaded field shows.
            _menu.Espera("Mensagem 1 para Cabeçalho\n  entry = PARK SAO JOAO");

            Faz("back", "tap Cadastra Senha Mestre", App.SENHAS.SENHA_MESTRE);
            // With the passwords row deleted, the form opens on defaults, and the Supervisor 6
            // field shows 6.
            _menu.Espera("Senha Supervisor 6 (0 a 8 dígitos)\n  entry = 6");
            Faz("type Senha Mestre 654321", "tap Supervisor", "tap Atualizar");
            _menu.Espera("[Page_Programacao]");
            Faz("tap Cadastra Senha Mestre", "123456");
            // Once 654321 is saved, the old master password is refused.
            _menu.Espera("Senha INVÁLIDA");
            Faz("OK", "tap Cadastra Senha Mestre", "654321");
            // The new password opens the screen, which keeps Supervisor as the choice for
            // deleting.
            _menu.Espera("Senha para Excluir Veículo / Serviço\n  ( ) Nenhuma Senha\n  (o) Supervisor");
            // The master password is set back to 123456, which App.SENHAS must hold again for the
            // tests that type it, since xUnit does not fix the order of tests.
            Faz("type Senha Mestre 123456", "tap Atualizar");
            _menu.Espera("[Page_Programacao]");
            Assert.Equal("123456", App.SENHAS.SENHA_MESTRE);
        }

        [Fact]
        public void The_download_replaces_the_stores_makers_and_models_with_the_clouds()
        {
            // A maker written beforehand that the download must remove.
            Loja.Grava("http://parkapi.example/InsertFabricante", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"NOME_FABRICANTE\":\"DKW\",\"ORDEM_MOSTRAR\":1}");
            Abre("Download dos Fabricantes e Modelos", "DownloadFabricanteModelo", senha: true);
            // Sim confirms the download, which replaces the store's makers and models with those
            // from the cloud.
            Faz("tap Download Fabricantes e Modelos", "Sim");
            _menu.Espera("[Page_Programacao]");
            Faz("tap Cadastra e Altera Fabricantes");
            _menu.Espera("VOLKSWAGEN");
            Assert.DoesNotContain("DKW", _menu.Tela.Render());
            Faz("back", "tap Cadastra e Altera Modelos", "type procurar gol");
            _menu.Espera("VOLKSWAGEN | GOL");
            // The filtered model list shows only the models that match the search.
            Assert.DoesNotContain("FIAT | UNO", _menu.Tela.Render());
        }

        [Fact]
        public void ConectCar_and_SemParar_users_are_checked_saved_and_dial_their_sales()
        {
            Abre("Cadastra Usuário ConectCar", "DetalheClienteCONECTCARView", senha: true);
            Faz("tap Atualizar");
            // Saving the first user form empty stops at the user-name check.
            _menu.Espera("Nome do Usuário não pode ser vazio.");
            Faz("Ok", "check Usa ConectCar on", "type Nome do USUÁRIO loja1", "type SENHA do USUÁRIO segredo", "type Código do CONVENIADO 123", "tap Atualizar");
            _menu.Espera("[Page_Programacao]");
            Faz("tap Cadastra Usuário ConectCar", App.SENHAS.SENHA_MESTRE, "tap Ligar para ConectCar");
            // Reopening shows the saved user, and the call button dials through the phone.
            _menu.Espera("[phone] dial 1140001334");
            Assert.Contains("entry = loja1", _menu.Tela.Render());

            Faz("back", "tap Cadastra Usuário SemParar", App.SENHAS.SENHA_MESTRE);
            _menu.Espera("entry = YOUR_ESTABLISHMENT_CODE");
            // The second screen opens with a placeholder code, and clearing it makes the save stop
            // at the empty-code check.
            Faz("type Código do Estabelecimento ", "tap Atualizar");
            _menu.Espera("Código do Estabelecimento não pode ser vazio.");
            Faz("Ok", "type Código do Estabelecimento 999", "tap Atualizar");
            _menu.Espera("[Page_Programacao]");
            Faz("tap Cadastra Usuário SemParar", App.SENHAS.SENHA_MESTRE, "tap Ligar para SemParar");
            _menu.Espera("[phone] dial 1155550100");
            Assert.Contains("entry = 999", _menu.Tela.Render());
        }

        [Fact]
        public void The_master_password_prompt_does_not_show_the_default_master_password()
        {
            // The rest of the test types 123456, so it first asserts that this is the master
            // password.
            Assert.Equal("123456", App.SENHAS.SENHA_MESTRE);
            _menu.Licencia();
            _menu.AbreAtrasDoPortao(() => new Page_Programacao(), "Page_Programacao");
            Faz("tap Configurar Série e Número RPS");
            _menu.Espera("[prompt] Digite a SENHA MESTRE para Acesso.");
            // The prompt text must not be followed by the password itself.
            Assert.DoesNotContain("Acesso. 123456", _menu.Tela.Transcript);
            Faz("123456");
            _menu.Espera("[ReprogramarRPSView]");
        }

        [Fact]
        public void The_RPS_series_and_number_are_saved_and_the_series_print_offered()
        {
            Abre("Configurar Série e Número RPS", "ReprogramarRPSView", senha: true);
            // Limpar empties both fields, so Gravar asks for the series and the sequence.
            Faz("tap Limpar", "tap Gravar");
            _menu.Espera("Informar SÉRIE e SEQUENCIAL");
            Faz("OK", "type Série A", "type Sequencial 100", "tap Gravar");
            _menu.Espera("Deseja imprimir o Recibo ?");
            Faz("Não");
            _menu.Espera("[MainPage]");
            Abre("Configurar Série e Número RPS", "ReprogramarRPSView", senha: true);
            // Reopening shows the series and next number that were just saved.
            _menu.Espera("entry (Série) = A\n  Próximo número do RPS\n  entry (Sequencial) = 100");
        }

        [Fact]
        public void A_reseller_lists_searches_and_changes_its_clients_and_the_site_login_service_refuses()
        {
            // A client this reseller unlocked, as the licence server keeps it, with its company data.
            string cliente = Loja.NovoCnpj();
            // A fresh CNPJ makes the client new on every run. The client is written as unlocked by
            // this store's CNPJ, together with its RPS client data and a contact e-mail.
            Loja.Grava("http://cadastro.example/InsertAutorizado", "{\"CPF_CNPJ\":\"" + cliente + "\",\"NUMERO_LOJA\":1,\"SERIAL_APARELHO\":\"S" + cliente +
                "\",\"NOME_LOJA\":\"CLIENTE UM\",\"SOLICITADO_POR\":\"BELTRANO\",\"DESBLOQUEADO_PELO_CNPJ\":\"$CNPJ\"}");
            Loja.Grava("https://api.parking.example/InsertClienteRPS", "{\"IDENTIFICADOR\":\"" + cliente + "\",\"NUMERO_LOJA\":1,\"NOME\":\"CLIENTE UM\",\"CPF_CNPJ\":\"" +
                cliente + "\",\"EMAIL_CONTATO\":\"cliente@example.com\"}");
            // revenda: true sets SOU_REVENDA on the granted licence before the list opens.
            Abre("Gerenciar meus Clientes", "ListaMeusClientesView", senha: true, revenda: true);
            _menu.Espera("CLIENTE UM");
            Faz("type procurar xyz");
            Assert.DoesNotContain("CLIENTE UM", _menu.Tela.Render());
            Faz("type procurar cliente", "tap CLIENTE UM");
            _menu.Espera("cliente@example.com");

            Faz("tap Criar Login");
            _menu.Espera("Informe uma SENHA");
            Faz("OK", "type Senha do Login para o site 1234", "tap Criar Login");
            // A site login is refused until a password is given. With a password, the login
            // service's refusal is shown.
            _menu.Espera("Erro ao cadastrar Login");
            Faz("OK", "tap Bloquear");
            _menu.Espera("Esse EMAIL não existe");
            Faz("OK", "type Nome da Loja que aparecerá LOJA UM", "tap Cadastrar este CNPJ");
            _menu.Espera("Esse EMAIL de LOGIN ainda não existe");
            // The date is picked into SelData before Atualizar saves the client.
            Faz("OK", "date SelData 2027-01-31", "tap Atualizar");
            _menu.Espera("[ListaMeusClientesView]");

            Faz("tap CLIENTE UM", "tap REMOVER DOS MEUS CLIENTES", "OK");
            _menu.Espera("Este Cliente e seus dados foram excluidos.");
            Faz("OK");
            _menu.Espera("[MainPage]");
            // Once the client is removed, the backend lists no client unlocked by this store.
            Assert.Equal("[]", Loja.Pede("http://cadastro.example/GetClientesRevenda", "{\"DESBLOQUEADO_PELO_CNPJ\":\"$CNPJ\"}"));
        }
    }
}
