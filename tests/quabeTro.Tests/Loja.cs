using System;
using System.Net.Http;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;

namespace quabeTro.Tests
{
    /// <summary>
    /// A store for a test: a CNPJ of its own, a phone registered to it, and rows put on the backend
    /// the way the app's own screens would.
    /// </summary>
    public sealed class Loja
    {
        private static readonly Random Sorteio = new Random();
        private static readonly HttpClient Http = new HttpClient();

        public string Cnpj { get; } = NovoCnpj();
        public string Aparelho { get; private set; }

        /// <summary>A valid CNPJ (both check digits right) that no other test uses.</summary>
        public static string NovoCnpj()
        {
            int[] d = new int[14];
            lock (Sorteio)
                for (int i = 0; i < 8; i++) d[i] = Sorteio.Next(10);
            d[11] = 1;
            d[12] = Digito(d, new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
            d[13] = Digito(d, new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
            return string.Concat(d);
        }

        private static int Digito(int[] d, int[] pesos)
        {
            int soma = 0;
            for (int i = 0; i < pesos.Length; i++) soma += d[i] * pesos[i];
            return soma % 11 < 2 ? 0 : 11 - soma % 11;
        }

        /// <summary>First start of a new phone: answers Splash's registration up to the login.</summary>
        public Loja Registra(AppRun app, string cnpjErrado = null)
        {
            app.Answer("Deseja ver vídeo", "Não");
            if (cnpjErrado != null)
            {
                app.Answer("Digite o CNPJ", cnpjErrado);
                app.Answer("CNPJ INVÁLIDO", "Sim");
            }
            app.Answer("Digite o CNPJ", Cnpj);
            app.Answer("Número desta Loja", "1");
            app.Answer("Nome da Loja", "LOJA TESTE");
            app.Answer("Responsável", "FULANO");
            app.Answer("Preparando tudo", "Ok");
            app.WaitFor("[LoginView]");
            Aparelho = app.DataDir;
            return this;
        }

        public Loja Registrada()
        {
            using (var app = new AppRun())
                Registra(app);
            return this;
        }

        /// <summary>Posts to the backend for this store (store 1) and gives the answer.</summary>
        public string Pede(string url, string json)
        {
            var corpo = json.Replace("$CNPJ", Cnpj);
            var resposta = Http.PostAsync(url, new StringContent(corpo, Encoding.UTF8, "application/json")).Result;
            resposta.EnsureSuccessStatusCode();
            return resposta.Content.ReadAsStringAsync().Result;
        }

        public void Grava(string url, string json) => Pede(url, json);

        /// <summary>
        /// What the Programação screens would leave: an operator, the customer record, the
        /// parameters saved once (with RPS and photos on), and a printer chosen on the phone.
        /// </summary>
        public Loja Configurada()
        {
            Registrada();
            GravaOperador("OPERADOR TESTE", "4321");
            Grava("https://api.parking.example/InsertClienteRPS",
                "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"NOME_REVENDA\":\"REVENDA\",\"NOME\":\"LOJA TESTE LTDA\",\"CPF_CNPJ\":\"$CNPJ\",\"CELULAR\":\"11999999999\",\"EMAIL_CONTATO\":\"loja@example.com\"}");
            var parametros = JsonNode.Parse(Pede("http://parkapi.example/GetAllParametro", "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1}"));
            parametros["INX"] = 0;
            parametros["GERA_RPS"] = 1;
            parametros["TIRA_FOTO"] = 1;
            Grava("http://parkapi.example/UpdateParametro", parametros.ToJsonString());
            var arquivo = Path.Combine(Aparelho, "preferences.json");
            var preferencias = JsonNode.Parse(File.ReadAllText(arquivo));
            preferencias["NOME_IMPRESSORA_BLUETOOTH"] = "PRINTER-BT";
            File.WriteAllText(arquivo, preferencias.ToJsonString());
            return this;
        }

        public void GravaOperador(string nome, string senha) =>
            Grava("http://parking-api.example/InsertOperador",
                "{\"IDENTIFICADOR\":\"$CNPJ\",\"NUMERO_LOJA\":1,\"CODIGO_OPERADOR\":1,\"NOME_OPERADOR\":\"" + nome + "\",\"SENHA_OPERADOR\":\"" + senha + "\"}");
    }
}
