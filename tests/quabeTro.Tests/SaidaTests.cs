using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using quabeTro.Services.Parametros;
using quabeTro.Services.Senhas;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// Exit and payment behind the licence gate: cars put in the yard as the entry screen leaves
    /// them, found on the exit screen and let out through the payment screen.
    /// </summary>
    public class SaidaTests : IClassFixture<MenuLogado>
    {
        private const string DaLoja = "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1";
        private readonly MenuLogado _menu;
        private Loja Loja => _menu.Loja;
        private static int _placas;
        private static readonly HttpClient Http = new HttpClient();

        public SaidaTests(MenuLogado menu)
        {
            _menu = menu;
            _menu.VoltaAoMenu();
            if (Lista("http://parkapi.example/GetAllTabela").Count == 0)
            {
                Loja.Grava("http://parkapi.example/InsertTabela", DaLoja + ",\"TABELA\":1,\"NOME_TABELA\":\"NORMAL\",\"TEMPO_EM_MINUTOS\":60,\"P01_HORA_A\":10,\"P02_HORA_A\":5,\"P03_HORA_A\":5}");
                Loja.Grava("http://parkapi.example/InsertTabela", DaLoja + ",\"TABELA\":2,\"NOME_TABELA\":\"DOBRO\",\"TEMPO_EM_MINUTOS\":60,\"P01_HORA_A\":20,\"P02_HORA_A\":10,\"P03_HORA_A\":10}");
            }
            // What Programação -> Parâmetros and Senhas would leave; each test changes what it tries.
            Parametros(p => { p["TOLERANCIA_ENTRADA"] = 0; p["TOLERANCIA_MINUTOS_SAIDA"] = 0; p["EMITE_RECIBO"] = 1; p["PERMITE_DAR_DESCONTO_ACRESCIMO"] = 1; p["PERMITE_DAR_CORTESIA"] = 1; });
            Grava("http://parking-api.example", "Senha", s => { s["SENHA_SUPERVISOR_1"] = "777"; s["SENHA_MESTRE"] = "999"; s["SENHA_TECLA_EXCLUI"] = 1; s["SENHA_TECLA_CORTESIA"] = 2; });
            App.SENHAS = new SenhaRepository().GetAllSenha().Result;
        }

        private JsonArray Lista(string url) => JsonNode.Parse(Loja.Pede(url, DaLoja + "}")).AsArray();

        /// <summary>The store's one row of a settings family, changed and saved.</summary>
        private void Grava(string host, string nome, Action<JsonNode> muda)
        {
            var row = JsonNode.Parse(Loja.Pede(host + "/GetAll" + nome, DaLoja + "}"));
            row["IDENTIFICADOR"] = Loja.Cnpj;
            row["NUMERO_LOJA"] = 1;
            muda(row);
            Loja.Grava(host + (row["Id"] == null ? "/Insert" : "/Update") + nome, row.ToJsonString());
        }

        /// <summary>Changes the store's parameters as the Parâmetros screen saves them.</summary>
        private void Parametros(Action<JsonNode> muda)
        {
            Grava("http://parkapi.example", "Parametro", muda);
            App.PARAMETROS = new ParametroRepository().GetAllParametro().Result;
        }

        /// <summary>A car entered <paramref name="minutos"/> minutes ago, as the entry screen saves it; its row.</summary>
        private JsonNode Entra(int minutos, string extra = "", int como = 1)
        {
            int n = System.Threading.Interlocked.Increment(ref _placas);
            var data = DateTime.Now.AddMinutes(-minutos).ToString("yyyy-MM-ddTHH:mm:ss");
            return JsonNode.Parse(Loja.Pede("http://parking-api.example/InsertEntrada", DaLoja +
                ",\"NUMERO_TERMINAL\":1,\"SEQUENCIAL_ENTRADA\":" + (100 + n) + ",\"PLACA\":\"TST" + (1000 + n) +
                "\",\"ENTROU_COMO\":" + como + ",\"COBRA_QUE_TABELA\":1,\"DATA_ENTRADA\":\"" + data + "\",\"DATA_HORA_VALIDADO\":\"" + data +
                "\",\"CPF_CNPJ_CLIENTE\":\"\",\"DECLARACAO_OBJETOS\":\"\"" + extra + "}"));
        }

        /// <summary>The exit screen as the menu's exit command opens it once its gate lets the licence through.</summary>
        private void AbreSaida()
        {
            _menu.Licencia();
            _menu.AbreAtrasDoPortao(() => new Views.Saida.DetalheSaidaView(null), "DetalheSaidaView");
        }

        private void Localiza(JsonNode carro)
        {
            AbreSaida();
            _menu.Tela.Send("type Digite Placa " + (string)carro["PLACA"]);
            _menu.Tela.Send("tap Localizar");
            _menu.Espera("Periodos");
        }

        /// <summary>The car found and its payment screen open, showing the bill.</summary>
        private void Recebe(JsonNode carro, string conta)
        {
            Localiza(carro);
            _menu.Espera(conta);
            _menu.Tela.Send("tap Receber");
            _menu.Espera("[RecebimentoView]");
            _menu.Espera(conta);
        }

        private void Responde(string pergunta, string resposta)
        {
            _menu.Espera(pergunta);
            _menu.Tela.Send(resposta);
        }

        /// <summary>After Finalizar: no receipt (unless answered already), no RPS, back on the menu; the till row.</summary>
        private JsonNode Conclui(JsonNode carro, bool recibo = true)
        {
            if (recibo)
                Responde("Deseja imprimir o Recibo ?", "Não");
            Responde("Deseja emitir RPS ?", "Não");
            _menu.Espera("[MainPage]");
            Assert.False(NoPatio(carro));
            return Caixa(carro);
        }

        private JsonNode Caixa(JsonNode carro) =>
            Lista("http://parking-api.example/GetAllCaixa").Last(c => (int)c["SEQUENCIAL"] == (int)carro["SEQUENCIAL_ENTRADA"]);

        private bool NoPatio(JsonNode carro) =>
            JsonNode.Parse(Loja.Pede("http://parking-api.example/GetEntradaPlacaSequencial", DaLoja + ",\"PLACA\":\"" + (string)carro["PLACA"] + "\"}"))["Id"] != null;

        private static void Valores(JsonNode linha, params (string campo, decimal valor)[] esperados)
        {
            foreach (var (campo, valor) in esperados)
                Assert.True(valor == (decimal)linha[campo], campo + " = " + linha[campo] + ", expected " + valor);
        }

        [Fact]
        public void A_car_found_by_plate_leaves_paid_in_cash_with_change_two_receipts_and_its_make_kept()
        {
            Parametros(p => { p["EMITE_2_RECIBOS"] = 1; p["ENTRADA_POR_PLACA"] = 1; p["CONTROLA_MARCA_MODELO"] = 1; });
            var carro = Entra(90, ",\"FABRICANTE_CARRO\":\"FIAT\",\"MODELO_CARRO\":\"UNO\"");
            Recebe(carro, "15,00");
            _menu.Tela.Send("type Valor em Dinheiro 20");
            _menu.Tela.Send("tap Dinheiro");
            _menu.Espera("5,00");
            _menu.Tela.Send("tap Finalizar");
            Responde("Deseja imprimir o Recibo ?", "Sim");
            _menu.Espera("[printer] Troco");
            Responde("Deseja o segundo Recibo ?", "Sim");
            _menu.Espera("[printer] Troco");
            Valores(Conclui(carro, recibo: false), ("A_RECEBER", 15), ("DINHEIRO", 20), ("TROCO", 5));
            var historico = JsonNode.Parse(Loja.Pede("http://cadastro.example/GetCarroCliente?PLACA=" + (string)carro["PLACA"], "{}"));
            Assert.Equal("UNO", (string)historico["NOME_MODELO"]);
        }

        [Fact]
        public void A_car_is_found_by_the_tickets_code_and_the_screen_is_cleared_or_says_when_none_is_parked()
        {
            var carro = Entra(90);
            AbreSaida();
            _menu.Tela.Send("tap Ler QR Code");
            _menu.Tela.Send("scan " + Guid.NewGuid());
            Responde("Veículo não localizado", "Ok");
            _menu.Tela.Send("tap Ler QR Code");
            _menu.Tela.Send("scan " + ((int)carro["SEQUENCIAL_ENTRADA"]).ToString("D9"));
            _menu.Espera("15,00");
            _menu.Tela.Send("tap Limpar");
            Assert.DoesNotContain((string)carro["PLACA"], _menu.Tela.Render());
            var antigo = Entra(1500);
            _menu.Tela.Send("type Digite Placa " + (string)antigo["PLACA"]);
            _menu.Tela.Send("tap Localizar");
            _menu.Espera("25:00");
            _menu.Tela.Send("tap Limpar");
            _menu.Tela.Send("tap Ler QR Code");
            _menu.Tela.Send("scan " + (string)carro["Id"]);
            _menu.Espera("15,00");
            _menu.Tela.Send("tap Receber");
            _menu.Espera("[RecebimentoView]");
            _menu.Tela.Send("tap Dinheiro");
            _menu.Tela.Send("tap Finalizar");
            Valores(Conclui(carro), ("DINHEIRO", 15), ("TROCO", 0));
        }

        [Fact]
        public void Services_are_added_and_removed_behind_the_password_and_another_table_is_chosen()
        {
            Parametros(p => { p["CONTROLA_SERVICO"] = 1; p["USA_RECALCULO"] = 1; });
            if (Lista("http://parking-api.example/GetAllServico").Count == 0)
                foreach (var (cod, nome, valor) in new[] { (1, "LAVAGEM", 20), (2, "CERA", 8) })
                    Loja.Grava("http://parking-api.example/InsertServico", DaLoja + $",\"CODIGO_SERVICO\":{cod},\"DESCRICAO\":\"{nome}\",\"VALOR_SERVICO\":{valor},\"PRECO_FIXO\":1}}");
            var carro = Entra(90);
            Localiza(carro);
            bool foraDaTela = false;   // the services list changed off the UI thread (Android refuses it)
            Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                ((System.ComponentModel.INotifyPropertyChanged)Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last().BindingContext)
                    .PropertyChanged += (s, e) => foraDaTela |= e.PropertyName == "EntradaServicosList" && Xamarin.Forms.Device.IsInvokeRequired).Wait();
            _menu.Tela.Send("pick Selecione o Serviço LAVAGEM");
            _menu.Espera("35,00");
            _menu.Tela.Send("pick Selecione o Serviço CERA");
            _menu.Espera("43,00");
            _menu.Tela.Send("pick Selecione o Serviço LAVAGEM");
            _menu.Espera("63,00");
            _menu.Tela.Send("tap delete48.png");
            Responde("Apaga este Serviço LAVAGEM", "OK");
            Responde("Digite a Senha de Supervisor", "123");
            Responde("Senha INVÁLIDA", "OK");
            Assert.Contains("63,00", _menu.Tela.Render());
            _menu.Tela.Send("tap delete48.png");
            Responde("Apaga este Serviço LAVAGEM", "OK");
            Responde("Digite a Senha de Supervisor", "777");
            _menu.Espera("43,00");
            _menu.Tela.Send("pick Selecione a Tabela de Preço DOBRO");
            _menu.Espera("58,00");
            _menu.Tela.Send("tap Receber");
            _menu.Espera("[RecebimentoView]");
            _menu.Espera("58,00");
            _menu.Tela.Send("tap Dinheiro");
            _menu.Tela.Send("tap Finalizar");
            Valores(Conclui(carro), ("ESTADIA", 30), ("SERVICOS", 28), ("TABELA_COBRADA", 2));
            var vendidos = Lista("http://parkapi.example/GetAllServicoVendido").Where(s => (int)s["SEQUENCIAL"] == (int)carro["SEQUENCIAL_ENTRADA"]);
            Assert.Equal(new[] { "CERA", "LAVAGEM" }, vendidos.Select(s => (string)s["DESCRICAO_SERVICO"]).OrderBy(d => d));
            Assert.False(foraDaTela);
        }

        [Fact]
        public void Tolerance_room_and_monthly_customer_exits_are_booked_at_once_and_the_customers_stay_becomes_a_debt()
        {
            Parametros(p => p["TOLERANCIA_ENTRADA"] = 15);
            int hora = (DateTime.Now.Hour + 3) % 24;
            Loja.Grava("https://api.parking.example/InsertMensalista", DaLoja + ",\"CPF_CNPJ\":\"11144477735\",\"NOME\":\"MENSAL\",\"HORA_ENTRADA\":" + hora +
                ",\"HORA_SAIDA\":" + Math.Min(hora + 1, 23) + ",\"TOL_ENTRADA_SAIDA\":0,\"SERVICO_E_EXCED_PAGA_MENS\":1}");
            foreach (var (carro, tipo) in new[] { (Entra(5), 7), (Entra(90, ",\"COD_SALA\":3,\"NOME_SALA\":\"SALA 3\"", 5), 5),
                                                  (Entra(90, ",\"CPF_CNPJ_MENSALISTA\":\"11144477735\"", 2), 2) })
            {
                Localiza(carro);
                Responde("Deseja imprimir o Recibo ?", "Não");
                _menu.Espera("[MainPage]");
                Assert.False(NoPatio(carro));
                Valores(Caixa(carro), ("TIPO_OPERACAO", tipo), ("DINHEIRO", 0));
            }
            var debito = JsonNode.Parse(Loja.Pede("http://parkapi.example/GetAllMensalistaDebito", DaLoja + ",\"CPF_CNPJ_MENSALISTA\":\"11144477735\"}")).AsArray().Single();
            Valores(debito, ("VALOR_ESTADIA", 15));
        }

        [Fact]
        public void An_event_entry_pays_the_event_price()
        {
            var carro = Entra(90, ",\"COD_EVENTO\":4,\"NOME_EVENTO\":\"SHOW\",\"VALOR_EVENTO\":25", 4);
            Localiza(carro);
            _menu.Tela.Send("tap Receber");
            _menu.Espera("[RecebimentoView]");
            _menu.Espera("25,00");
            _menu.Tela.Send("type Valor em Dinheiro 30");
            _menu.Tela.Send("tap Finalizar");
            Valores(Conclui(carro), ("EVENTO", 25), ("A_RECEBER", 25), ("DINHEIRO", 30), ("TROCO", 5));
        }

        [Fact]
        public void A_short_payment_is_refused_and_cleared_then_cash_pix_and_card_together_pay_the_bill()
        {
            if (Lista("http://parking-api.example/GetAllCartao").Count == 0)
                Loja.Grava("http://parking-api.example/InsertCartao", DaLoja + ",\"COD_CARTAO\":3,\"NOME_CARTAO\":\"VISA\"}");
            var carro = Entra(90);
            Recebe(carro, "15,00");
            _menu.Tela.Send("type Valor em Dinheiro 12");
            _menu.Tela.Send("tap Finalizar");
            Responde("Valor INCOMPLETO", "OK");
            Assert.True(NoPatio(carro));
            _menu.Tela.Send("tap Limpar");
            _menu.Espera("entry (Valor em Dinheiro) = 0");
            _menu.Tela.Send("type Valor em Dinheiro 5");
            _menu.Tela.Send("type Valor em Pix 4");
            _menu.Tela.Send("tap Cartão");
            _menu.Tela.Send("tap Finalizar");
            Responde("Selecionar QUAL CARTÃO", "OK");
            _menu.Tela.Send("pick Selecione o Cartão VISA");
            _menu.Tela.Send("tap Finalizar");
            Valores(Conclui(carro), ("DINHEIRO", 5), ("CHEQUE", 4), ("CARTAO", 6), ("COD_CARTAO", 3));
        }

        [Fact]
        public void Discount_and_surcharge_apply_before_any_payment()
        {
            var carro = Entra(90);
            Recebe(carro, "15,00");
            _menu.Tela.Send("type Valor em Dinheiro 20");
            _menu.Tela.Send("type % Desconto 10");
            _menu.Tela.Send("tap Desconto");
            Responde("O DESCONTO deve ser aplicado ANTES", "OK");
            _menu.Espera("13,50");
            _menu.Tela.Send("type Valor Acréscimo 2");
            _menu.Tela.Send("tap Acréscimo");
            _menu.Espera("15,50");
            _menu.Tela.Send("tap Dinheiro");
            _menu.Tela.Send("tap Finalizar");
            Responde("Deseja imprimir o Recibo ?", "Sim");
            _menu.Espera("[printer] TOTAL");
            string recibo = _menu.Tela.Transcript;
            Assert.Matches(@"\[printer\] TOTAL +15,50", recibo.Substring(recibo.LastIndexOf("[printer] Acrescimo")));
            Valores(Conclui(carro, recibo: false), ("DINHEIRO", 15.5m), ("DESCONTO", 1.5m), ("ACRESCIMO", 2));
        }

        [Fact]
        public void A_courtesy_needs_the_master_password_and_covers_the_whole_bill()
        {
            var carro = Entra(90);
            Recebe(carro, "15,00");
            _menu.Tela.Send("tap Cortesia");
            Responde("Digite a Senha Mestre", "777");
            Responde("Senha INVÁLIDA", "OK");
            _menu.Tela.Send("tap Cortesia");
            Responde("Digite a Senha Mestre", "999");
            _menu.Tela.Send("tap Finalizar");
            Valores(Conclui(carro), ("CORTESIA", 15), ("DINHEIRO", 0), ("TIPO_OPERACAO", 6));
        }
            [Fact]
        public void Each_kind_of_agreement_takes_its_share_of_the_bill_and_keeps_its_debt()
        {
            var casos = new (string convenio, string pergunta, string resposta, decimal parte, decimal debito)[]
            {
                ("\"NOME\":\"TEMPO\",\"DESCONTO_TEMPO\":60", null, null, 5, 5),
                ("\"NOME\":\"PERCENTUAL\",\"DESCONTO_PERC\":20,\"CONVENIO_FAZ_REEMBOLSO\":1,\"CONVENIO_REEMBOLSO\":2", null, null, 3, 2),
                ("\"NOME\":\"VALOR\",\"DESCONTO_VALOR\":4,\"VALOR_COMPRA\":50", "Digite o Valor da Compra", "60", 4, 4),
                ("\"NOME\":\"PAGA TUDO\",\"CONVENIO_PAGA_TUDO\":1", null, null, 15, 15),
                ("\"NOME\":\"ISENTO\",\"HORA_INICIAL_ISENTA\":0,\"HORA_FINAL_ISENTA\":23", null, null, 15, 15),
                ("\"NOME\":\"SELO LOJA\",\"DESCONTO_TEMPO\":30", "Digite a Qte de SELOS", "2", 5, 5),
            };
            if (Lista("http://parking-api.example/GetAllConvenio").Count == 0)
                for (int i = 0; i < casos.Length; i++)
                    Loja.Grava("http://parking-api.example/InsertConvenio", DaLoja + ",\"CPF_CNPJ\":\"" + (i + 1) + "\"," + casos[i].convenio + "}");
            foreach (var caso in casos)
            {
                var carro = Entra(90);
                Recebe(carro, "15,00");
                _menu.Tela.Send("pick Selecione o Convênio " + caso.convenio.Split('"')[3]);
                if (caso.pergunta != null)
                    Responde(caso.pergunta, caso.resposta);
                if (caso.parte < 15)
                {
                    _menu.Espera((15 - caso.parte).ToString("N2", new System.Globalization.CultureInfo("pt-BR")));
                    _menu.Tela.Send("tap Dinheiro");
                    _menu.Tela.Send("tap Finalizar");
                }
                Valores(Conclui(carro), ("CONVENIO", caso.parte), ("DINHEIRO", 15 - caso.parte), ("TIPO_OPERACAO", 8));
                var debito = Lista("http://parkapi.example/GetAllConvenioDebito").Single(d => (int)d["SEQUENCIAL"] == (int)carro["SEQUENCIAL_ENTRADA"]);
                Valores(debito, ("VALOR_DEBITO", caso.debito));
            }
        }
            /// <summary>A call to the SemParar service as another terminal of the store (establishment 42) makes it.</summary>
        private static JsonNode SemParar(string caminho, string json)
        {
            var pedido = new HttpRequestMessage(HttpMethod.Post, "https://homolog.apisemparar.com.br/aucloud/v1/estacione/informatizado/" + caminho)
            { Content = new StringContent(json, Encoding.UTF8, "application/json") };
            pedido.Headers.Add("codigoEstabelecimento", "42");
            return JsonNode.Parse(Http.Send(pedido).Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void SemParar_refuses_a_plate_without_tag_and_pays_by_the_tag_with_a_new_NSU_when_one_is_repeated()
        {
            Parametros(p => p["USA_SEMPARAR"] = 1);
            Grava("http://servidor.example", "SemParar", s => { s["USA_SEMPARAR"] = 1; s["CodigoEstabelecimento"] = "42"; s["x_api_key"] = "CHAVE"; s["Hash"] = "HASH"; });
            new Helpers.SemPararHelper().GetSemParar().Wait();
            Grava("http://parking-api.example", "Sequencial", s => s["SEQUENCIAL_EXTRA_3"] = 500);
            var carro = Entra(90);
            string placa = (string)carro["PLACA"];
            Recebe(carro, "15,00");
            _menu.Tela.Send("tap Sem Parar");
            Responde("Placa sem TAG SemParar", "OK");

            SemParar("tag", "{\"placaVeiculo\":\"" + placa + "\",\"sticker\":\"SP00000001\",\"cpfCliente\":\"12345678909\",\"saldo\":100}");
            var token = (string)SemParar("autoriza", "{\"placaVeiculo\":\"" + placa + "\"}")["dados"]["token"];
            var outro = SemParar("recebe", "{\"cdNSU\":\"000421000500\",\"token\":\"" + token + "\",\"placaVeiculo\":\"" + placa + "\",\"sticker\":\"SP00000001\",\"valorTransacao\":1}");
            Assert.Equal(0, (int)outro["dados"]["codigoRetorno"]);
            _menu.Tela.Send("tap Sem Parar");
            Responde("Pagamento AUTORIZADO. Confirma ?", "Sim");
            _menu.Espera("[ Limpar ] (disabled)\n  [ Finalizar ]\n");
            _menu.Tela.Send("tap Finalizar");
            var caixa = Conclui(carro);
            Valores(caixa, ("SEM_PARAR", 15), ("DINHEIRO", 0));
            Assert.Equal(12, ((string)caixa["COD_AUTORIZACAO_CONECTCAR_SEMPARAR"]).Length);
            Valores(JsonNode.Parse(Loja.Pede("http://parking-api.example/GetAllSequencial", DaLoja + "}")), ("SEQUENCIAL_EXTRA_3", 502));
        }
            [Fact]
        public void ConectCar_refuses_a_wrong_token_and_captures_the_bill_with_the_holders_token()
        {
            Grava("https://api.parking.example", "ConectCar", c => { c["USA_CONECTCAR"] = true; c["USUARIO"] = "LOJA"; c["SENHA"] = "SEGREDO"; c["CODIGOCONVENIADO"] = 77; });
            App.ConectCar = new Helpers.ConectCarHelper().GetConectCar().Result;
            var carro = Entra(90, ",\"CONECTCAR_TEM\":true,\"CONECTCAR_NOME\":\"CLIENTE TAG\"");
            Loja.Grava("https://conectcarapigateway-qa.azure-api.net/autorizador/estacionamento/api/v1/clientes",
                "{\"Placa\":\"" + (string)carro["PLACA"] + "\",\"NomeCliente\":\"CLIENTE TAG\",\"Token\":\"4321\"}");
            Recebe(carro, "15,00");
            _menu.Tela.Send("tap ConectCar");
            Responde("Digite TOKEN do Veículo", "1111");
            Responde("Recusado", "OK");
            _menu.Tela.Send("tap ConectCar");
            Responde("Digite TOKEN do Veículo", "4321");
            _menu.Espera("[ ConectCar ]\n  15,00");
            _menu.Tela.Send("tap Finalizar");
            var caixa = Conclui(carro);
            Valores(caixa, ("CONECT_CAR", 15), ("DINHEIRO", 0));
            Assert.False(string.IsNullOrEmpty((string)caixa["COD_AUTORIZACAO_CONECTCAR_SEMPARAR"]));
        }
    }
}
