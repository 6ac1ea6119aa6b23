using System;
using System.Linq;
using System.Threading;
using System.Text.Json.Nodes;
using quabeTro.Services.Parametros;
using quabeTro.Views.Entrada;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// The entry screen, opened behind the licence gate on a logged-in store whose tables and
    /// parameters are written to the backend as the Programação screens would.
    /// </summary>
    public class EntradaTests : IClassFixture<MenuLogado>
    {
        private static readonly Random Sorteio = new Random();
        private static readonly string[] Dias = { "DOMINGO", "SEGUNDA", "TERCA", "QUARTA", "QUINTA", "SEXTA", "SABADO" };
        private const string DaLoja = "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1";
        private readonly MenuLogado _menu;
        private Loja Loja => _menu.Loja;

        public EntradaTests(MenuLogado menu)
        {
            _menu = menu;
            _menu.VoltaAoMenu();
            if (JsonNode.Parse(Loja.Pede("http://parkapi.example/GetAllTabela", DaLoja + "}")).AsArray().Count == 0)
                foreach (var (n, nome) in new[] { (1, "NORMAL"), (2, "DO DIA"), (3, "NOTURNA") })
                    Loja.Grava("http://parkapi.example/InsertTabela", DaLoja + $",\"TABELA\":{n},\"NOME_TABELA\":\"{nome}\",\"TEMPO_EM_MINUTOS\":60,\"P01_HORA_A\":10}}");
        }

        /// <summary>A plate no other car has (old form, ABC1234).</summary>
        private static string NovaPlaca()
        {
            lock (Sorteio)
                return new string(Enumerable.Range(0, 3).Select(_ => (char)('A' + Sorteio.Next(26))).ToArray()) + Sorteio.Next(1000, 10000);
        }

        /// <summary>
        /// Parameters saved as Programação -> Parâmetros would (every entry option off, table 1 on
        /// every day, then the test's values), and read back as the app's start reads them.
        /// </summary>
        private void Parametros(params (string campo, int valor)[] valores)
        {
            var p = JsonNode.Parse(Loja.Pede("http://parkapi.example/GetAllParametro", DaLoja + "}"));
            foreach (var campo in new[] { "ENTRADA_POR_SEQUENCIAL", "TIRA_FOTO", "PEDE_AVARIA", "CONTROLA_MARCA_MODELO", "PEDE_SO_FABRICANTE", "CONTROLA_VAGA_SALA",
                                          "CONTROLA_SERVICO", "CONTROLA_BOX", "CONTROLA_EVENTO", "PEDE_TAB_ENTRADA", "AVULSOS_SO_SERVICO", "TROCA_TABELA_APOS",
                                          "PERGUNTA_IMPRIME", "EMITE_2_ENTRADAS", "PEDE_DECLARACAO_OBJETOS", "VOLTA_INICIO_ENTRADA", "USA_VOZ_PEDE_PLACA", "EVENTO_COM_AVULSO" })
                p[campo] = 0;
            foreach (var dia in Dias)
                p["USA_TABELA_" + dia] = 1;
            foreach (var (campo, valor) in valores)
                p[campo] = valor;
            Loja.Grava("http://parkapi.example/UpdateParametro", p.ToJsonString());
            App.PARAMETROS = new ParametroRepository().GetAllParametro().Result;
        }

        /// <summary>Opens the entry screen, then waits (an empty line) until its lists are loaded.</summary>
        private void AbreEntrada()
        {
            _menu.AbreAtrasDoPortao(() => new DetalheEntradaView(), "DetalheEntradaView");
            _menu.Tela.Send("");
        }

        /// <summary>The store's cars in the yard with that plate.</summary>
        private JsonObject[] NoPatio(string placa) =>
            JsonNode.Parse(Loja.Pede("http://parking-api.example/GetAllEntrada", DaLoja + ",\"COM_FOTO\":1}")).AsArray()
                .Select(o => o.AsObject()).Where(o => (string)o["PLACA"] == placa).ToArray();

        /// <summary>Waits until the screen shows no loading message.</summary>
        private void EsperaLivre() =>
            Assert.True(SpinWait.SpinUntil(() => !_menu.Tela.Render().Contains("(working...)"), 30000));

        private void Responde(string pergunta, string resposta)
        {
            _menu.Espera(pergunta);
            _menu.Tela.Send(resposta);
        }

        private string Grava(string url, string campos) =>
            Loja.Pede(url, DaLoja + "," + campos + "}");

        private static string Data(int dias) => DateTime.Now.AddDays(dias).ToString("yyyy-MM-ddTHH:mm:ss");

        /// <summary>Types the plate and taps "Gravar Entrada".</summary>
        private void Entra(string placa)
        {
            _menu.Tela.Send("type Digite Placa " + placa);
            _menu.Tela.Send("tap Gravar Entrada");
        }

        /// <summary>The stored car of that plate, once the ticket printed (the screen is then left).</summary>
        private JsonObject Entrou(string placa)
        {
            _menu.Espera("[printer] " + placa);
            _menu.Espera("[MainPage]");
            return Assert.Single(NoPatio(placa));
        }

        [Fact]
        public void By_plate_refuses_a_bad_plate_and_one_in_the_yard_charges_the_day_table_and_prints_the_ticket()
        {
            Parametros(("USA_TABELA_" + Dias[(int)DateTime.Now.DayOfWeek], 2), ("CONTROLA_BOX", 1));
            AbreEntrada();
            foreach (var ruim in new[] { "ABC123", "1BC1234" })
            {
                Entra(ruim);
                Responde("Favor informar a PLACA no formato correto", "OK");
            }

            string placa = NovaPlaca();
            Entra(placa);
            Responde("Favor informar BOX", "OK");
            Assert.Empty(NoPatio(placa));
            _menu.Tela.Send("type Digite o Box 12");
            _menu.Tela.Send("tap Gravar Entrada");
            var carro = Entrou(placa);
            Assert.Equal(("DO DIA", 2, 1, 12), ((string)carro["NOME_TABELA"], (int)carro["COBRA_QUE_TABELA"], (int)carro["ENTROU_COMO"], (int)carro["BOX"]));
            string cupom = _menu.Tela.Transcript;
            Assert.Contains("[printer] Tabela: DO DIA", cupom);
            Assert.Contains("[printer] Box: 12", cupom);
            _menu.AbreAtrasDoPortao(() => new Views.ConsultaPatio.ConsultaPatioView(), "ConsultaPatioView");
            _menu.Tela.Send("");
            Assert.Contains(placa, _menu.Tela.Render());
            _menu.VoltaAoMenu();

            AbreEntrada();
            _menu.Tela.Send("type Digite o Box 13");
            Entra(placa);
            Responde("Veículo JÁ Estacionado.", "OK");
            Assert.Single(NoPatio(placa));
        }
        [Fact]
        public void Sequential_entry_needs_a_photo_keeps_up_to_four_and_Limpar_clears_them()
        {
            Parametros(("ENTRADA_POR_SEQUENCIAL", 1), ("TIRA_FOTO", 1), ("PEDE_AVARIA", 1), ("IMPRIME_FOTO_CUPOM", 1));
            string foto = System.IO.Path.Combine(AppContext.BaseDirectory, "foto.jpg");
            int antes = NoPatio("").Length;
            AbreEntrada();
            _menu.Tela.Send("tap Gravar Entrada");
            Responde("Favor tirar FOTO", "OK");
            _menu.Tela.Send("photo " + foto);
            _menu.Tela.Send("tap Tirar Foto");
            _menu.Tela.Send("tap Limpar");
            _menu.Tela.Send("tap Gravar Entrada");
            Responde("Favor tirar FOTO", "OK");
            Assert.Equal(antes, NoPatio("").Length);

            for (int i = 0; i < 2; i++)
            {
                _menu.Tela.Send("photo " + foto);
                _menu.Tela.Send("tap Tirar Foto");
            }
            _menu.Tela.Send("tap Gravar Entrada");
            _menu.Espera("[MainPage]");
            var carro = NoPatio("").OrderBy(o => (int)o["SEQUENCIAL_ENTRADA"]).Last();
            Assert.Equal(antes + 1, NoPatio("").Length);
            Assert.False(string.IsNullOrEmpty((string)carro["FOTO_1"]));
            Assert.False(string.IsNullOrEmpty((string)carro["FOTO_2"]));
            Assert.True(string.IsNullOrEmpty((string)carro["FOTO_3"]));
            string cupom = _menu.Tela.Transcript;
            int numero = cupom.LastIndexOf("[printer] No " + (int)carro["SEQUENCIAL_ENTRADA"]);
            Assert.True(numero >= 0);
            Assert.Contains("[printer] [image 384x", cupom.Substring(numero));
        }

        [Fact]
        public void Monthly_customers_enter_as_such_only_within_their_hours_spots_and_payment()
        {
            Parametros(("CONTROLA_MARCA_MODELO", 1), ("TIRA_FOTO", 1));
            Grava("http://parkapi.example/InsertFabricante", "\"NOME_FABRICANTE\":\"FIAT\"");
            Grava("http://parkapi.example/InsertModelo", "\"FABRICANTE\":\"FIAT\",\"MODELO\":\"UNO\"");
            var placas = Enumerable.Range(0, 7).Select(_ => NovaPlaca()).ToArray();
            Grava("http://parking-api.example/InsertCarroCliente", $"\"PLACA\":\"{placas[6]}\",\"NOME_FABRICANTE\":\"FORD\",\"NOME_MODELO\":\"KA\"");
            void Mensalista(string cpf, string nome, int vagas, int vence, int horaEntrada, params string[] carros)
            {
                Grava("https://api.parking.example/InsertMensalista",
                    $"\"CPF_CNPJ\":\"{cpf}\",\"NOME\":\"{nome}\",\"VAGAS\":{vagas},\"DATA_VALIDO_ATE\":\"{Data(vence)}\",\"DIAS_TOL_PARA_PAGAR\":5,\"HORA_ENTRADA\":{horaEntrada}");
                foreach (var carro in carros)
                    Grava("http://parking-api.example/InsertCarroMensalista", $"\"CPF_CNPJ_MENSALISTA\":\"{cpf}\",\"PLACA\":\"{carro}\",\"MARCA\":\"VW\",\"MODELO\":\"GOL\"");
            }
            string maria = Loja.NovoCnpj(), jose = Loja.NovoCnpj(), ana = Loja.NovoCnpj();
            Mensalista(maria, "MARIA", 1, 10, 0, placas[1], placas[2]);
            Mensalista(jose, "JOSE", 2, -10, 0, placas[3], placas[4]);
            Mensalista(ana, "ANA", 1, 10, DateTime.Now.Hour + 1, placas[5]);

            AbreEntrada();
            _menu.Tela.Send("photo " + System.IO.Path.Combine(AppContext.BaseDirectory, "foto.jpg"));
            _menu.Tela.Send("tap Tirar Foto");
            EsperaLivre();
            Entra(placas[0]);
            Responde("Favor informar Fabricante e Modelo", "OK");
            Assert.Empty(NoPatio(placas[0]));
            _menu.Tela.Send("pick Selecione Fabricante FIAT");
            _menu.Espera("{UNO}");
            _menu.Tela.Send("pick Selecione Modelo UNO");
            _menu.Tela.Send("tap Gravar Entrada");
            var avulso = Entrou(placas[0]);
            Assert.Equal(("FIAT", "UNO", 1), ((string)avulso["FABRICANTE_CARRO"], (string)avulso["MODELO_CARRO"], (int)avulso["ENTROU_COMO"]));

            JsonObject Mensal(string placa, string pergunta = null, string resposta = null)
            {
                AbreEntrada();
                Entra(placa);
                if (pergunta != null)
                    Responde(pergunta, resposta);
                return Entrou(placa);
            }
            var dentro = Mensal(placas[1]);
            Assert.Equal(("VW", "GOL", 2, maria), ((string)dentro["FABRICANTE_CARRO"], (string)dentro["MODELO_CARRO"], (int)dentro["ENTROU_COMO"], (string)dentro["CPF_CNPJ_MENSALISTA"]));
            Assert.Contains("[printer] Nome: MARIA", _menu.Tela.Transcript);
            Assert.Equal(1, (int)Mensal(placas[2])["ENTROU_COMO"]);
            Assert.Contains("Por falta de vagas", _menu.Tela.Transcript);
            Assert.Equal(1, (int)Mensal(placas[3], "Mensalista em débito", "Não")["ENTROU_COMO"]);
            Assert.Equal(2, (int)Mensal(placas[4], "Mensalista em débito", "Sim")["ENTROU_COMO"]);
            Assert.Equal(1, (int)Mensal(placas[5])["ENTROU_COMO"]);
            Assert.Contains("Fora de horario contratado", _menu.Tela.Transcript);
            var visto = Mensal(placas[6]);
            Assert.Equal(("FORD", "KA", 1), ((string)visto["FABRICANTE_CARRO"], (string)visto["MODELO_CARRO"], (int)visto["ENTROU_COMO"]));
        }

        [Fact]
        public void Maker_only_mode_asks_the_maker_and_a_car_seen_before_brings_its_maker_and_photo_to_the_ticket()
        {
            Parametros(("PEDE_SO_FABRICANTE", 1), ("TIRA_FOTO", 1), ("IMPRIME_FOTO_CUPOM", 1));
            Grava("http://parkapi.example/InsertFabricante", "\"NOME_FABRICANTE\":\"FIAT\"");
            string novo = NovaPlaca(), visto = NovaPlaca();
            string foto = Convert.ToBase64String(System.IO.File.ReadAllBytes(System.IO.Path.Combine(AppContext.BaseDirectory, "foto.jpg")));
            Grava("http://parking-api.example/InsertCarroCliente", $"\"PLACA\":\"{visto}\",\"NOME_FABRICANTE\":\"FORD\",\"NOME_MODELO\":\"KA\",\"FOTO_1\":\"{foto}\"");
            AbreEntrada();
            Entra(novo);
            Responde("Favor informar Fabricante", "OK");
            _menu.Tela.Send("pick Selecione Fabricante FIAT");
            EsperaLivre();
            _menu.Tela.Send("tap Gravar Entrada");
            Assert.Equal("FIAT", (string)Entrou(novo)["FABRICANTE_CARRO"]);

            AbreEntrada();
            Entra(visto);
            var carro = Entrou(visto);
            Assert.Equal(("FORD", foto), ((string)carro["FABRICANTE_CARRO"], (string)carro["FOTO_1"]));
            Assert.True(string.IsNullOrEmpty((string)carro["MODELO_CARRO"]));
            string cupom = _menu.Tela.Transcript;
            Assert.Contains("[printer] [image 384x", cupom.Substring(cupom.LastIndexOf("[printer] " + visto)));
        }

        [Fact]
        public void A_plate_corrected_after_a_car_seen_before_prints_no_photo_of_that_car()
        {
            Parametros(("TIRA_FOTO", 1), ("IMPRIME_FOTO_CUPOM", 1));
            string visto = NovaPlaca(), novo = NovaPlaca();
            string foto = Convert.ToBase64String(System.IO.File.ReadAllBytes(System.IO.Path.Combine(AppContext.BaseDirectory, "foto.jpg")));
            Grava("http://parking-api.example/InsertCarroCliente", $"\"PLACA\":\"{visto}\",\"NOME_FABRICANTE\":\"FORD\",\"NOME_MODELO\":\"KA\",\"FOTO_1\":\"{foto}\"");
            AbreEntrada();
            _menu.Tela.Send("type Digite Placa " + visto);
            EsperaLivre();
            Entra(novo);
            Entrou(novo);
            string cupom = _menu.Tela.Transcript;
            Assert.DoesNotContain("[printer] [image", cupom.Substring(cupom.LastIndexOf("[printer] " + novo)));
        }

        [Fact]
        public void A_damage_photo_taken_after_the_plate_is_typed_keeps_the_plate()
        {
            Parametros(("TIRA_FOTO", 1), ("PEDE_AVARIA", 1));
            string foto = System.IO.Path.Combine(AppContext.BaseDirectory, "foto.jpg"), placa = NovaPlaca();
            AbreEntrada();
            foreach (var passo in new[] { "photo " + foto, "tap Tirar Foto", "type Digite Placa " + placa, "photo " + foto, "tap Tirar Foto" })
            {
                _menu.Tela.Send(passo);
                EsperaLivre();
            }
            _menu.Tela.Send("tap Gravar Entrada");
            Assert.False(string.IsNullOrEmpty((string)Entrou(placa)["FOTO_2"]));
        }

        [Fact]
        public void A_car_after_a_monthly_one_on_the_kept_screen_takes_no_make_or_model_of_it()
        {
            Parametros(("VOLTA_INICIO_ENTRADA", 1));
            string cpf = Loja.NovoCnpj(), mensal = NovaPlaca(), avulso = NovaPlaca();
            Grava("https://api.parking.example/InsertMensalista", $"\"CPF_CNPJ\":\"{cpf}\",\"NOME\":\"MARIA\",\"VAGAS\":1,\"DATA_VALIDO_ATE\":\"{Data(10)}\",\"DIAS_TOL_PARA_PAGAR\":5");
            Grava("http://parking-api.example/InsertCarroMensalista", $"\"CPF_CNPJ_MENSALISTA\":\"{cpf}\",\"PLACA\":\"{mensal}\",\"MARCA\":\"VW\",\"MODELO\":\"GOL\"");
            AbreEntrada();
            foreach (var placa in new[] { mensal, avulso })
            {
                Entra(placa);
                _menu.Espera("[printer] " + placa);
                EsperaLivre();
            }
            Assert.Equal(2, (int)Assert.Single(NoPatio(mensal))["ENTROU_COMO"]);
            var carro = Assert.Single(NoPatio(avulso));
            Assert.Equal(("", "", 1), ((string)carro["FABRICANTE_CARRO"] ?? "", (string)carro["MODELO_CARRO"] ?? "", (int)carro["ENTROU_COMO"]));
        }

        [Fact]
        public void Room_entry_asks_when_the_room_is_full_with_objects_declared_two_copies_asked_and_the_screen_kept()
        {
            Parametros(("CONTROLA_VAGA_SALA", 1), ("PEDE_DECLARACAO_OBJETOS", 1), ("EMITE_2_ENTRADAS", 1), ("PERGUNTA_IMPRIME", 1), ("VOLTA_INICIO_ENTRADA", 1));
            int sala = Sorteio.Next(100, 10000);
            Grava("http://parking-api.example/InsertSala", $"\"NUMERO_SALA\":{sala},\"NOME_SALA\":\"SALA {sala}\",\"VAGAS\":1,\"DATA_VALIDO_ATE\":\"{Data(30)}\"");
            string[] placas = { NovaPlaca(), NovaPlaca(), NovaPlaca() };
            AbreEntrada();
            _menu.Tela.Send($"pick Selecione a Sala SALA {sala}");
            Entra(placas[0]);
            Responde("Declaração de objetos", "GUARDA-CHUVA");
            Responde("Deseja imprimir o Cupom de Entrada", "Sim");
            Responde("Deseja o Segundo Cupom", "Sim");
            _menu.Espera("Objetos declarados");
            var naSala = Assert.Single(NoPatio(placas[0]));
            Assert.Equal((5, sala, "GUARDA-CHUVA"), ((int)naSala["ENTROU_COMO"], (int)naSala["COD_SALA"], (string)naSala["DECLARACAO_OBJETOS"]));
            int copias = 0;
            for (int i = _menu.Tela.Transcript.IndexOf("[printer] " + placas[0]); i >= 0; i = _menu.Tela.Transcript.IndexOf("[printer] " + placas[0], i + 1))
                copias++;
            Assert.Equal(2, copias);
            Assert.Contains("[DetalheEntradaView]", _menu.Tela.Render());

            Entra(placas[1]);
            Responde("Entra como AVULSO ?", "Sim");
            Responde("Declaração de objetos", "");
            Responde("Deseja imprimir o Cupom de Entrada", "Não");
            _menu.Espera("[DetalheEntradaView]");
            Assert.Equal(1, (int)Assert.Single(NoPatio(placas[1]))["ENTROU_COMO"]);
            Assert.DoesNotContain("[printer] " + placas[1], _menu.Tela.Transcript);

            _menu.Tela.Send($"pick Selecione a Sala SALA {sala}");
            Entra(placas[2]);
            Responde("Entra como AVULSO ?", "Não");
            _menu.Espera("[MainPage]");
            Assert.Empty(NoPatio(placas[2]));
        }

        [Fact]
        public void Event_entry_needs_the_event_and_opens_the_exit_screen_where_the_event_price_is_charged()
        {
            Parametros(("CONTROLA_EVENTO", 1));
            int evento = Sorteio.Next(100, 10000);
            Grava("http://parking-api.example/InsertEvento", $"\"COD_EVENTO\":{evento},\"NOME_EVENTO\":\"SHOW {evento}\",\"VALOR_EVENTO\":30");
            string placa = NovaPlaca();
            AbreEntrada();
            Entra(placa);
            Responde("Favor informar o EVENTO", "OK");
            Assert.Empty(NoPatio(placa));
            _menu.Tela.Send($"pick Selecione o Evento SHOW {evento}");
            _menu.Tela.Send("tap Gravar Entrada");
            _menu.Espera("[DetalheSaidaView]");
            _menu.Tela.Send("");
            _menu.Tela.Send("tap Receber");
            _menu.Tela.Send("");
            string saida = _menu.Tela.Render();
            Assert.True(saida.Contains("30,00"), saida);
            var carro = Assert.Single(NoPatio(placa));
            Assert.Equal((4, evento, 30m), ((int)carro["ENTROU_COMO"], (int)carro["COD_EVENTO"], (decimal)carro["VALOR_EVENTO"]));
        }

        [Fact]
        public void Services_at_entry_ask_an_open_price_can_be_removed_and_make_a_services_only_entry()
        {
            Parametros(("CONTROLA_SERVICO", 1));
            Grava("http://parking-api.example/InsertServico", "\"CODIGO_SERVICO\":1,\"DESCRICAO\":\"LAVAGEM\",\"VALOR_SERVICO\":20,\"PRECO_FIXO\":1");
            Grava("http://parking-api.example/InsertServico", "\"CODIGO_SERVICO\":2,\"DESCRICAO\":\"POLIMENTO\",\"VALOR_SERVICO\":0,\"PRECO_FIXO\":0");
            string placa = NovaPlaca();
            AbreEntrada();
            bool foraDaTela = false;   // a service added off the UI thread (Android refuses it)
            Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                ((ViewModels.Entrada.DetalheEntradaViewModel)Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().BindingContext)
                    .ServicosSelecionados.CollectionChanged += (s, e) => foraDaTela |= Xamarin.Forms.Device.IsInvokeRequired).Wait();
            _menu.Tela.Send("check Marque se Somente Serviços on");
            Entra(placa);
            Responde("NÃO existe SERVIÇO lançado", "Ok");
            _menu.Tela.Send("pick Selecione o Serviço LAVAGEM");
            _menu.Tela.Send("pick Selecione o Serviço POLIMENTO");
            Responde("Digite Valor do Serviço", "35");
            _menu.Espera("$ 35,00");
            _menu.Tela.Send("pick Selecione o Serviço LAVAGEM");
            Assert.True(SpinWait.SpinUntil(() => _menu.Tela.Render().Split("$ 20,00").Length == 3, 30000), _menu.Tela.Render());
            _menu.Tela.Send("tap delete48.png");
            Responde("Apaga esta Serviço LAVAGEM", "OK");
            _menu.Tela.Send("tap Gravar Entrada");
            var carro = Entrou(placa);
            Assert.Equal(3, (int)carro["ENTROU_COMO"]);
            var servicos = JsonNode.Parse(Loja.Pede("http://parking-api.example/GetEntradaServico?Id=" + carro["Id"], "{}")).AsArray()
                .Select(o => ((int)o["CODIGO_SERVICO"], (decimal)o["VALOR_SERVICO"]));
            Assert.Equal(new[] { (2, 35m), (1, 20m) }, servicos);
            Assert.Contains("[printer] 2 POLIMENTO", _menu.Tela.Transcript);
            Assert.False(foraDaTela);
        }

        [Fact]
        public void A_ticket_that_fails_to_print_is_retried_once_and_the_home_button_leaves_the_screen()
        {
            Parametros();
            AbreEntrada();
            _menu.Tela.Send("tap backhome96.png");
            _menu.Espera("[MainPage]");
            string placa = NovaPlaca();
            Xamarin.Essentials.Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "DESLIGADA");
            try
            {
                AbreEntrada();
                Entra(placa);
                Responde("Verificar se Impressora está LIGADA", "OK");
                Responde("Deseja tentar de Novo ?", "Sim");
                Responde("Erro de novo !!", "OK");
                _menu.Espera("[MainPage]");
            }
            finally
            {
                Xamarin.Essentials.Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "PRINTER-BT");
            }
            Assert.Single(NoPatio(placa));
            Assert.DoesNotContain("[printer] " + placa, _menu.Tela.Transcript);
        }

        [Fact]
        public void Voice_fills_the_plate_spelled_into_the_microphone()
        {
            Parametros(("USA_VOZ_PEDE_PLACA", 1), ("PEDE_TAB_ENTRADA", 1), ("USA_TABELA_" + Dias[(int)DateTime.Now.DayOfWeek], 2));
            string placa = NovaPlaca();
            AbreEntrada();
            _menu.Tela.Send("tap mic3_48.png");
            _menu.Tela.Send("say abc");
            Responde("Não deu certo, tente novamente", "OK");
            _menu.Tela.Send("tap mic3_48.png");
            _menu.Tela.Send("say " + placa.Substring(0, 3).ToLowerInvariant() + " " + placa.Substring(3));
            _menu.Tela.Send("tap Gravar Entrada");
            Responde("Favor informar qual Tabela cobrar", "OK");
            _menu.Tela.Send("pick Selecione a Tabela de Preço NORMAL");
            _menu.Tela.Send("tap Gravar Entrada");
            Assert.Equal("NORMAL", (string)Entrou(placa)["NOME_TABELA"]);
        }

        [Fact]
        public void ConectCar_marks_a_tag_holder_found_by_the_gateway()
        {
            Parametros(("TROCA_TABELA_APOS", 1), ("QUE_HORA_APOS", 0), ("TABELA_APOS_HORA", 3));
            string comTag = NovaPlaca(), semTag = NovaPlaca();
            Loja.Grava("https://conectcarapigateway-qa.azure-api.net/autorizador/estacionamento/api/v1/clientes", $"{{\"Placa\":\"{comTag}\",\"NomeCliente\":\"CLIENTE TAG\"}}");
            var conectcar = JsonNode.Parse(Loja.Pede("https://api.parking.example/GetConectCar", DaLoja + "}"));
            conectcar["USA_CONECTCAR"] = true;
            conectcar["USUARIO"] = "loja";
            conectcar["SENHA"] = "segredo";
            conectcar["CODIGOCONVENIADO"] = 123;
            Loja.Grava("https://api.parking.example/UpdateConectCar", conectcar.ToJsonString());
            App.ConectCar = new Helpers.ConectCarHelper().GetConectCar().Result;
            try
            {
                foreach (var placa in new[] { comTag, semTag })
                {
                    AbreEntrada();
                    Entra(placa);
                    Entrou(placa);
                }
                Assert.Equal((true, "CLIENTE TAG"), ((bool)NoPatio(comTag)[0]["CONECTCAR_TEM"], (string)NoPatio(comTag)[0]["CONECTCAR_NOME"]));
                Assert.False((bool)NoPatio(semTag)[0]["CONECTCAR_TEM"]);
                Assert.Equal("NOTURNA", (string)NoPatio(semTag)[0]["NOME_TABELA"]);
            }
            finally
            {
                App.ConectCar.USA_CONECTCAR = false;
            }
        }
    }
}
