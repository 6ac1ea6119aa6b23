/*
 * Works the yard-query and damage-photo screens on cars written straight into the entry
 * repository. Before each test the constructor sets entry by plate with photos and makes sure
 * price table 1 exists. Each car gets a new plate from a static counter. The day's occurrence
 * record is read before and after an action to show what that action booked. Repositories are
 * called synchronously through Result and Wait.
 */
using System;
using quabeTro.Models;
using quabeTro.Services.Ocorrencia;
using quabeTro.Services.Parametros;
using quabeTro.Services.Tabelas;
using quabeTro.Services.Senhas;
using Xamarin.Forms;
using Xunit;

namespace quabeTro.Tests
{
    /// <summary>
    /// The yard query and the damage photos behind the licence gate, on cars stored as the entry
    /// screen leaves them; the store has a Bluetooth printer (Loja.Configurada).
    /// </summary>
    public class PatioTests : IClassFixture<MenuLogado>
    {
        private readonly MenuLogado _m;
        /// <summary>
        /// Static, so plates stay unique across every test in the process. The first car gets
        /// PTO7001, a 7-character plate.
        /// </summary>
        private static int _seq = 7000;
        public PatioTests(MenuLogado m)
        {
            _m = m;
            _m.VoltaAoMenu();
            // What Programação would leave: entry by plate with photos, a 60-minute table 1.
            var parametros = new ParametroRepository().GetAllParametro().Result;
            parametros.ENTRADA_POR_SEQUENCIAL = 0;
            parametros.TIRA_FOTO = 1;
            new ParametroRepository().UpdateParametro(parametros).Wait();
            // The updated record is also put in App.PARAMETROS, so the running app uses it at
            // once.
            App.PARAMETROS = parametros;
            var tabelas = new TabelaRepository();
            // ?. makes a missing table compare as not 1, so table 1 is inserted only when it is
            // absent.
            if (tabelas.GetTabela(1).Result?.TABELA != 1)
                tabelas.InsertTabela(new TAB_PRECOS_ESTADIA { TABELA = 1, NOME_TABELA = "NORMAL", TEMPO_EM_MINUTOS = 60, P01_HORA_A = 10, P02_HORA_A = 5 }).Wait();
        }

        /// <summary>A car entered (as the entry screen stores it) the given minutes ago, with a photo.</summary>
        private static TAB_ENTRADA Entra(int minutos)
        {
            // The counter is incremented once and used for both the plate and the sequence number.
            // The car carries a small non-empty photo.
            var e = new TAB_ENTRADA { PLACA = "PTO" + (++_seq), SEQUENCIAL_ENTRADA = _seq, ENTROU_COMO = 1, COBRA_QUE_TABELA = 1,
                                      DATA_ENTRADA = DateTime.Now.AddMinutes(-minutos), FOTO_1 = new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 } };
            // Returns the record as InsertEntrada stored it, including the Id the tests later look
            // up.
            return new Services.Entrada.EntradaRepository().InsertEntrada(e).Result;
        }

        /// <summary>The yard open behind the gate, searched for the car's plate.</summary>
        private void Procura(TAB_ENTRADA carro)
        {
            _m.AbreAtrasDoPortao(() => new Views.ConsultaPatio.ConsultaPatioView(), "ConsultaPatioView");
            // Waiting for the plate first means the list has loaded before the filter is typed.
            _m.Espera(carro.PLACA);
            _m.Tela.Send("type Procurar Placa " + carro.PLACA);
        }

        private void Responde(string pergunta, string resposta)
        {
            _m.Espera(pergunta);
            _m.Tela.Send(resposta);
        }

        /// <summary>
        /// Today's occurrence record for the store, read fresh on every call.
        /// </summary>
        private static TAB_OCORRENCIAS Ocorrencias() =>
            new OcorrenciaRepository().GetOcorrencia(new TAB_OCORRENCIAS
                { IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ, NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA, DATA_OCORRENCIA = DateTime.Now }).Result;

        [Fact]
        public void The_yard_lists_the_cars_filters_by_plate_and_a_row_opens_its_exit()
        {
            var um = Entra(30);
            var outro = Entra(10);
            Procura(um);
            string tela = _m.Tela.Render();
            Assert.Contains(um.PLACA, tela);
            // Filtering by one plate hides the other car.
            Assert.DoesNotContain(outro.PLACA, tela);
            _m.Tela.Send("row 1");
            _m.Espera("[DetalheSaidaView]");
            _m.Espera("= " + um.PLACA);
        }

        [Fact]
        public void A_lost_ticket_prints_the_term_or_a_copy_of_the_ticket()
        {
            var carro = Entra(20);
            int perdidos = Ocorrencias().N_CUPOM_PERDIDO;
            Procura(carro);
            _m.Tela.Send("tap lost48.png");
            Responde("Imprime termo de Responsabilidade Placa: " + carro.PLACA, "Sim");
            _m.Espera("[printer] PERDA DE CUPOM");
            // Waits up to 40 × 250 ms, 10 s in all, for the lost-ticket count to rise, since the
            // count may be booked after the printout shows.
            for (int i = 0; i < 40 && Ocorrencias().N_CUPOM_PERDIDO == perdidos; i++)
                System.Threading.Thread.Sleep(250);
            Assert.Equal(perdidos + 1, Ocorrencias().N_CUPOM_PERDIDO);

            _m.Tela.Send("tap lost48.png");
            // Refusing the term leads to the offer of a copy of the entry ticket, and that copy
            // prints the plate.
            Responde("Imprime termo de Responsabilidade", "Não");
            Responde("Imprime Cópia do Cupom de Entrada ?", "Sim");
            _m.Espera("[printer] " + carro.PLACA);
        }

        [Fact]
        public void A_car_is_deleted_only_with_the_password_priced_booked_as_occurrence_9_and_its_receipt_printed()
        {
            var senhas = new SenhaRepository().GetAllSenha().Result;
            senhas.SENHA_TECLA_EXCLUI = 2;
            senhas.SENHA_MESTRE = "9090";
            // SENHA_TECLA_EXCLUI is set to 2 and the master password to 9090 in App.SENHAS on the
            // UI thread. The shown code saves neither to the repository.
            Device.InvokeOnMainThreadAsync(() => App.SENHAS = senhas).Wait();
            // Entered 90 minutes ago against a 60-minute table, so the stay has a price and
            // cancelling it adds a value.
            var carro = Entra(90);
            var antes = Ocorrencias();
            Procura(carro);

            _m.Tela.Send("tap delete48.png");
            Responde("Excluir esta Placa " + carro.PLACA, "Sim");
            Responde("Digite a Senha Mestre", "1111");
            Responde("Senha INVÁLIDA", "OK");
            // A wrong password leaves the car stored.
            Assert.NotNull(new Services.Entrada.EntradaRepository().GetEntrada(carro.Id).Result?.Id);

            _m.Tela.Send("tap delete48.png");
            Responde("Excluir esta Placa " + carro.PLACA, "Sim");
            Responde("Digite a Senha Mestre", "9090");
            Responde("Deseja imprimir o Recibo ?", "Sim");
            _m.Espera("[printer] CARRO EXCLUIDO");
            _m.Espera("Carros Estacionados");
            Assert.DoesNotContain("PLACA " + carro.PLACA, _m.Tela.Render());
            Assert.Null(new Services.Entrada.EntradaRepository().GetEntrada(carro.Id).Result?.Id);
            var depois = Ocorrencias();
            // The deleted car counts as one more cancelled bill, and its price raises the
            // cancelled total.
            Assert.Equal(antes.N_CONTA_CANCELADA + 1, depois.N_CONTA_CANCELADA);
            Assert.True(depois.VALOR_CONTA_CANCELADA > antes.VALOR_CONTA_CANCELADA);
        }
    
        [Fact]
        public void Damage_photos_show_the_cars_own_from_the_yard_and_the_history_by_plate_and_date()
        {
            var carro = Entra(15);
            Procura(carro);
            _m.Tela.Send("tap carcrash48.png");
            _m.Espera("[AvariaView]");
            string tela = _m.Tela.Render();
            // Opened from the yard, the view shows the car's own photo and offers no choice of
            // date.
            Assert.Contains("(StreamImageSource)", tela);
            Assert.DoesNotContain("Selecione a Data desejada", tela);
            _m.VoltaAoMenu();

            // From the menu: the photos kept with the till records of that plate on that day.
            new Services.Caixa.CaixaRepository().InsertCaixa(new TAB_CAIXA { IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ, NUMERO_LOJA = 1, PLACA = carro.PLACA,
                TIPO_OPERACAO = 1, DATA_MOVIMENTO = DateTime.Now, DATA_ENTRADA = carro.DATA_ENTRADA, FOTO_1 = carro.FOTO_1 }).Wait();
            // The till record inserted above carries the same plate, date and photo. Opened from
            // the menu, the view starts empty and finds the photos by plate and date.
            _m.AbreAtrasDoPortao(() => new Views.Avaria.AvariaView(null), "AvariaView");
            Assert.DoesNotContain("(StreamImageSource)", _m.Tela.Render());
            // A plate shorter than 7 characters is refused before any search runs.
            _m.Tela.Send("type Digite a Placa PTO1");
            _m.Tela.Send("tap Pesquisar");
            Responde("Favor informar a PLACA com 7 Letras/Números", "OK");
            _m.Tela.Send("type Digite a Placa ZZZ9999");
            _m.Tela.Send("tap Pesquisar");
            Responde("Não existem dados para mostrar", "Ok");
            // The plate is still found when searched in lower case.
            _m.Tela.Send("type Digite a Placa " + carro.PLACA.ToLower());
            _m.Tela.Send("tap Pesquisar");
            _m.Espera("(StreamImageSource)");
            _m.Tela.Send("tap Limpar");
            Assert.DoesNotContain("(StreamImageSource)", _m.Tela.Render());
        }
    }
}
