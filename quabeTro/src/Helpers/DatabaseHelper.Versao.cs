using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace quabeTro.Helpers
{
    /// <summary>
    /// Data version, import of the store's data file, open cash movements and notices.
    /// </summary>
    public partial class DatabaseHelper
    {
        /// <summary>
        /// Version of the app's data on the server (VERSAO_IPARK without its dot, "1.2" gives
        /// 12); -1 when the server gives none, -2 when it cannot be asked.
        /// </summary>
        public async Task<int> Atualiza_Versao_BaseDados()
        {
            try
            {
                TAB_VERSOES versoes = await GetVersoes().ConfigureAwait(true);
                if (versoes == null || string.IsNullOrEmpty(versoes.VERSAO_IPARK))
                    return -1;
                string digitos = new string(versoes.VERSAO_IPARK.Where(char.IsDigit).ToArray());
                return digitos.Length == 0 ? -1 : Convert.ToInt32(digitos, CultureInfo.InvariantCulture);
            }
            catch
            {
                return -2;
            }
        }

        /// <summary>
        /// Optional steps after a new data version: every table lives on the backend, so there is
        /// nothing on the device to convert.
        /// </summary>
        public void Opcional()
        {
        }

        /// <summary>
        /// Downloads the store's data file into the app's data folder, replacing the one there
        /// when substituir is true.
        /// </summary>
        public void Importa(string url, bool substituir)
        {
            string destino = Path.Combine(MobileServiceClient.DefaultDatabasePath, App.NOME_APP);
            if (File.Exists(destino) && !substituir)
                return;
            var response = client.GetAsync(url).Result;
            if (response.IsSuccessStatusCode)
            {
                Directory.CreateDirectory(MobileServiceClient.DefaultDatabasePath);
                File.WriteAllBytes(destino, response.Content.ReadAsByteArrayAsync().Result);
            }
        }

        /// <summary>
        /// Pedido de relatório da loja (I/L do aparelho) para o intervalo e código dados.
        /// </summary>
        protected PEDE_REL_CAIXA Pedido(int COD_PROG, DateTime DATA_INICIO, DateTime DATA_FINAL, string PLACA)
        {
            return new PEDE_REL_CAIXA
            {
                IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA,
                COD_PROG = COD_PROG,
                DIA_PER = 0,
                EXECUTAR_FECHAMENTO = 0,
                DATA_INICIO = DATA_INICIO,
                DATA_FINAL = DATA_FINAL,
                PLACA = PLACA
            };
        }

        protected async Task<string> Posta(string url, PEDE_REL_CAIXA rel)
        {
            await Verifica_Atualizando_Servidor();

            var content = new StringContent(JsonConvert.SerializeObject(rel, Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            HttpClient httpClient = new HttpClient();
            HttpResponseMessage response = await httpClient.PostAsync(url, content).ConfigureAwait(true);
            string resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            return response.IsSuccessStatusCode ? resposta : null;
        }

        /// <summary>
        /// Movimentos do caixa do intervalo (com PLACA, só os dessa placa).
        /// </summary>
        public async Task<List<TAB_CAIXA>> Lista_Movimentos(int COD_PROG, DateTime DATA_INICIO, DateTime DATA_FINAL, string PLACA)
        {
            string resposta = await Posta("https://api-servidor.example/ListaCaixa", Pedido(COD_PROG, DATA_INICIO, DATA_FINAL, PLACA)).ConfigureAwait(true);
            if (resposta == null)
                return new List<TAB_CAIXA>();
            return JsonConvert.DeserializeObject<List<TAB_CAIXA>>(resposta);
        }

        /// <summary>
        /// Today's cash movements not yet closed, or null when there are none.
        /// </summary>
        public async Task<List<TAB_CAIXA>> ChecaTabCaixa()
        {
            List<TAB_CAIXA> lista = await Lista_Movimentos(1, DateTime.Now.Date, DateTime.Now.Date, null).ConfigureAwait(true);
            return lista != null && lista.Count > 0 ? lista : null;
        }

        /// <summary>
        /// Stores the notice; the server keeps one row per message, so the same notice sent
        /// again replaces the earlier one.
        /// </summary>
        public async Task<bool> InsertWithConflictAvisos(TAB_AVISOS aviso)
        {
            await Verifica_Atualizando_Servidor();

            aviso.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            aviso.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var content = new StringContent(JsonConvert.SerializeObject(aviso, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");
            var response = await client.PostAsync("http://parking-api.example/InsertWithConflictAvisos", content);
            if (!response.IsSuccessStatusCode)
                return false;
            return JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
        }
    }
}
