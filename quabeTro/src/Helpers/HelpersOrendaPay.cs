/*
 * Talks to the charging REST API using Basic authentication built from the static ORENDA_ID and
 * ORENDA_TOKEN. These must be set before any call, because every request builds a new HttpClient
 * from them. Creating a charge posts the order as JSON, querying is a GET and cancelling is a PUT;
 * the last two put the charge code, escaped, into the path. None of the calls throws: a failure
 * comes back as a blank or error-filled result object that the caller must inspect.
 */
using quabeTro.ModelsOrendapay;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace quabeTro.Helpers
{
    /// <summary>
    /// Cliente da API REST OrendaPay (cobrança por cartão ou Pix) usado na renovação da licença.
    /// A autenticação é o ID e o Token de integração da conta.
    /// </summary>
    public class HelpersOrendaPay
    {
        /// <summary>
        /// Static, so a value set once applies to every instance and every later request.
        /// </summary>
        public static string ORENDA_ID = "";
        public static string ORENDA_TOKEN = "";

        /// <summary>
        /// Base of every path: charges are posted to cobranca, and a single charge is reached under
        /// cobranca/ followed by its code.
        /// </summary>
        const string URL_API = "https://www.orendapay.com.br/api/v1/";

        /// <summary>
        /// Each call gets its own client that accepts JSON and carries the Basic header from the
        /// current ID and token, so a change to them takes effect on the next request.
        /// </summary>
        HttpClient Cria_Cliente()
        {
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The credential is the Base64 of the UTF-8 bytes of ID, a colon and token, as the
            // Basic scheme expects.
            string credencial = Convert.ToBase64String(Encoding.UTF8.GetBytes(ORENDA_ID + ":" + ORENDA_TOKEN));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credencial);
            return client;
        }

        /// <summary>
        /// Gera a cobrança. A resposta traz a lista "cobrancas"; a primeira é a desta cobrança.
        /// Sem resposta válida, devolve uma cobrança vazia (codigo nulo).
        /// </summary>
        public async Task<RetornoCobranca> ORENDA_EnviaPedido(TAB_COBRANCA_ORENDA value)
        {
            RetornoCobranca RETORNO = new RetornoCobranca();
            try
            {
                // The whole order is serialized as indented UTF-8 JSON.
                var content = new StringContent(JsonConvert.SerializeObject(value, Formatting.Indented), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await Cria_Cliente().PostAsync(URL_API + "cobranca", content).ConfigureAwait(true);

                // The body is read before the status check, but it is only used when the request
                // succeeded.
                string resultado = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    // An answer without a non-empty cobrancas list leaves the blank result, the
                    // same as an HTTP error does.
                    Root ROOT = JsonConvert.DeserializeObject<Root>(resultado);
                    if (ROOT != null && ROOT.cobrancas != null && ROOT.cobrancas.Count > 0)
                        RETORNO = ROOT.cobrancas[0];
                }
            }
            catch (Exception ex)
            {
                // The exception is discarded, so the caller only sees the blank result with a null
                // codigo.
                ex.ToString();
            }
            return RETORNO;
        }

        /// <summary>
        /// Cancela (estorna) a cobrança pelo código devolvido na geração.
        /// </summary>
        public async Task<TAB_RETORNO_ESTORNO> ORENDA_Estornar(string MP_IDPAGAMENTO)
        {
            TAB_RETORNO_ESTORNO RETORNO = new TAB_RETORNO_ESTORNO();
            try
            {
                // The cancel request carries an empty JSON body; the code in the path identifies
                // the charge.
                var content = new StringContent("", Encoding.UTF8, "application/json");
                HttpResponseMessage response = await Cria_Cliente().PutAsync(URL_API + "cobranca/" + Uri.EscapeDataString(MP_IDPAGAMENTO) + "/cancela", content).ConfigureAwait(true);

                string resultado = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                    RETORNO = JsonConvert.DeserializeObject<TAB_RETORNO_ESTORNO>(resultado);
                else
                {
                    // On an HTTP error, the numeric status goes into code (404 becomes "404") and
                    // the raw body goes into msg.
                    RETORNO.code = ((int)response.StatusCode).ToString();
                    RETORNO.msg = resultado;
                }
            }
            catch (Exception ex)
            {
                // A network or parsing failure leaves code unset and puts the exception message in
                // msg.
                RETORNO.msg = ex.Message;
            }
            return RETORNO;
        }

        /// <summary>
        /// Consulta a situação da cobrança pelo código.
        /// </summary>
        public async Task<RetornoCobranca> ORENDA_Consulta(string MP_IDPAGAMENTO)
        {
            RetornoCobranca RETORNO = new RetornoCobranca();
            try
            {
                // Parsed the same way as in ORENDA_EnviaPedido: the first entry of cobrancas, or a
                // blank result on any failure.
                HttpResponseMessage response = await Cria_Cliente().GetAsync(URL_API + "cobranca/" + Uri.EscapeDataString(MP_IDPAGAMENTO)).ConfigureAwait(true);

                string resultado = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    Root ROOT = JsonConvert.DeserializeObject<Root>(resultado);
                    if (ROOT != null && ROOT.cobrancas != null && ROOT.cobrancas.Count > 0)
                        RETORNO = ROOT.cobrancas[0];
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return RETORNO;
        }
    }
}
