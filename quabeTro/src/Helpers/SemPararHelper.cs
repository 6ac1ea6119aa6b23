/*
 * Wraps the remote autoriza, recebe and confirma endpoints, plus the app server endpoints that
 * load and save the SemParar settings of the authorized store. GetSemParar stores CLIENTE.Clone()
 * in App.SemParar. The three endpoint calls read App.SemParar for their key, establishment code
 * and hash headers, so GetSemParar must run before them. Those three calls catch exceptions from
 * the request and report a non-success status or an exception by setting dados.codigoRetorno to
 * 123. The settings methods let exceptions reach the caller.
 */
using static quabeTro.ModelSemParar.SemParar;
using quabeTro.Models;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace quabeTro.Helpers
{
    /// <summary>
    /// Holds no fields of its own; the shared state is App.SemParar and App.AUTORIZADO, and each
    /// method builds its own HttpClient and request.
    /// </summary>
    public class SemPararHelper
    {
        /// <summary>
        /// Asks the autoriza endpoint to authorize the plate in _entrada.PLACA, and only the plate
        /// is sent. On a success status the returned object replaces RETORNO entirely, so dados
        /// then comes from the server body rather than the instance built here.
        /// </summary>
        public async Task<SemParar_Retorno_Autorizacao> SolicitarAutorizacao(TAB_ENTRADA _entrada)
        {

            SemParar_Retorno_Autorizacao RETORNO = new SemParar_Retorno_Autorizacao();
            // dados is created up front so the failure paths below can set codigoRetorno without a
            // null reference.
            RETORNO.dados = new RetornoDadosAutoriza();


            string apiUrl = "";

            // App.SemParar is read here, outside the try block, so a null App.SemParar throws to
            // the caller instead of producing codigoRetorno 123; the same holds in Recebe and
            // Confirma.
            if (App.SemParar.PRODUCAO_TESTE == 0)
            {
                apiUrl = "https://homolog.apisemparar.com.br/aucloud/v1/estacione/informatizado/autoriza";
            }
            else
            {
                apiUrl = "https://homolog.apisemparar.com.br/aucloud/v1/estacione/informatizado/autoriza";
            }


            SEMPARAR_PLACA SEMPARAR_PLACA = new SEMPARAR_PLACA();
            SEMPARAR_PLACA.placaVeiculo = _entrada.PLACA;

            try
            {

                HttpClient client = new HttpClient();

                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                // The credentials are taken from App.SemParar on every call and sent as request
                // headers, not in the body.
                client.DefaultRequestHeaders.Add("x-api-key", App.SemParar.x_api_key);
                client.DefaultRequestHeaders.Add("codigoEstabelecimento", App.SemParar.CodigoEstabelecimento);
                client.DefaultRequestHeaders.Add("hash", App.SemParar.Hash);

                // Local time zone handling applies only to DateTime members of the serialized
                // object; Recebe uses Unspecified instead.
                var c7 = new StringContent(JsonConvert.SerializeObject(SEMPARAR_PLACA, Formatting.Indented,
                                         new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");


                HttpResponseMessage response6 = await client.PostAsync(apiUrl, c7);
                if (response6.IsSuccessStatusCode)
                 {
                    var resultado6 = response6.Content.ReadAsStringAsync();

                    // If the body is the JSON literal null, Json.NET returns null, and the caller
                    // receives null instead of an object with dados.
                    RETORNO = JsonConvert.DeserializeObject<SemParar_Retorno_Autorizacao>(resultado6.Result);
                }
                else
                {
                    await response6.Content.ReadAsStringAsync();

                    // The error body read above is discarded, so callers learn of a non-success
                    // status only through codigoRetorno 123.
                    RETORNO.dados.codigoRetorno = 123;
                }

            }
            catch (Exception e2)
            {
                e2.ToString();

                // Exceptions from the post, the body read or JSON parsing of a success body all
                // end here, leaving the pre-built RETORNO with codigoRetorno 123.
                RETORNO.dados.codigoRetorno = 123;
            }

            return RETORNO;
        }

        /// <summary>
        /// Posts the caller's TAB_RECEBE_SEMPARAR unchanged to the recebe endpoint and returns the
        /// parsed RetornoStatusRecebe, with the same header, success and failure rules as
        /// SolicitarAutorizacao.
        /// </summary>
        public async Task<RetornoStatusRecebe> Recebe(TAB_RECEBE_SEMPARAR value)
        {
            RetornoStatusRecebe RETORNO = new RetornoStatusRecebe();
            RETORNO.dados = new StatusRecebe();

            string apiUrl = "";

            if (App.SemParar.PRODUCAO_TESTE == 0)
            {
                apiUrl = "https://homolog.apisemparar.com.br/aucloud/v1/estacione/informatizado/recebe";
            }
            else
            {
                apiUrl = "https://homolog.apisemparar.com.br/aucloud/v1/estacione/informatizado/recebe";
            }


            try
            {

                HttpClient client = new HttpClient();


                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Add("x-api-key", App.SemParar.x_api_key);
                client.DefaultRequestHeaders.Add("codigoEstabelecimento", App.SemParar.CodigoEstabelecimento);
                client.DefaultRequestHeaders.Add("hash", App.SemParar.Hash);

                // Time zone handling here is Unspecified, unlike the Local setting used by
                // SolicitarAutorizacao and Confirma; changing it alters how DateTime members of
                // value are written.
                var c1 = new StringContent(JsonConvert.SerializeObject(value, Formatting.Indented,
                                       new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");


                HttpResponseMessage response7 = await client.PostAsync(apiUrl, c1);

                if (response7.IsSuccessStatusCode)
                {
                    var resultado7 = response7.Content.ReadAsStringAsync();

                    RETORNO = JsonConvert.DeserializeObject<RetornoStatusRecebe>(resultado7.Result);
                }
                else
                {
                    await response7.Content.ReadAsStringAsync().ConfigureAwait(true);

                    RETORNO.dados.codigoRetorno = 123;
                }

            }
            catch (Exception e3)
            {
                e3.ToString();

                RETORNO.dados.codigoRetorno = 123;
            }

            return RETORNO;
        }

        /// <summary>
        /// Sends the confirmation payload to the confirma endpoint, using the same headers, success
        /// replacement and codigoRetorno 123 failure rule as the other two endpoint calls, with
        /// Local time zone handling.
        /// </summary>
        public async Task<RetornoConfirma> Confirma(Semparar_Confirmar value)
        {
            RetornoConfirma RETORNO = new RetornoConfirma();
            RETORNO.dados = new DetalheRetornoConfirma();

            string apiUrl = "";

            if (App.SemParar.PRODUCAO_TESTE == 0)
            {
                apiUrl = "https://homolog.apisemparar.com.br/aucloud/v1/estacione/informatizado/confirma";
            }
            else
            {
                apiUrl = "https://homolog.apisemparar.com.br/aucloud/v1/estacione/informatizado/confirma";
            }


            try
            {
                HttpClient client = new HttpClient();

                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Add("x-api-key", App.SemParar.x_api_key);
                client.DefaultRequestHeaders.Add("codigoEstabelecimento", App.SemParar.CodigoEstabelecimento);
                client.DefaultRequestHeaders.Add("hash", App.SemParar.Hash);

                var c6 = new StringContent(JsonConvert.SerializeObject(value, Formatting.Indented,
                                       new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");


                HttpResponseMessage response2 = await client.PostAsync(apiUrl, c6);


                if (response2.IsSuccessStatusCode)
                {
                    var resultado2 = response2.Content.ReadAsStringAsync();

                    RETORNO = JsonConvert.DeserializeObject<RetornoConfirma>(resultado2.Result);
                }
                else
                {
                    await response2.Content.ReadAsStringAsync().ConfigureAwait(true);

                    RETORNO.dados.codigoRetorno = 123;
                }

            }
            catch (Exception e6)
            {
                e6.ToString();

                RETORNO.dados.codigoRetorno = 123;
            }

            return RETORNO;
        }

        /// <summary>
        /// Loads this store's settings from the app server, keyed by the CPF_CNPJ and NUMERO_LOJA
        /// of App.AUTORIZADO, and publishes them in App.SemParar for the endpoint calls above.
        /// </summary>
        public async Task<TAB_SEMPARAR> GetSemParar()
        {
            var helper = new DatabaseHelper();
            // Every settings method waits on Verifica_Atualizando_Servidor before it makes its
            // server request.
            await helper.Verifica_Atualizando_Servidor();

            string apiUrl = "http://servidor.example/GetSemParar";

            HttpClient client = new HttpClient();

            TAB_SEMPARAR CLIENTE = new TAB_SEMPARAR();

            CLIENTE.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            CLIENTE.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;

            var c = new StringContent(JsonConvert.SerializeObject(CLIENTE, Formatting.Indented,
                                 new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            // There is no try block here, so a network failure propagates to the caller and
            // App.SemParar is left as it was.
            HttpResponseMessage response = await client.PostAsync(apiUrl, c);

            if (response.IsSuccessStatusCode)
            {
                var resultado = response.Content.ReadAsStringAsync();

                // On a success status the server's record replaces the request object.
                CLIENTE = JsonConvert.DeserializeObject<TAB_SEMPARAR>(resultado.Result);

            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            // This runs on both paths. After a non-success status, App.SemParar receives a clone
            // of the request object, which has only IDENTIFICADOR and NUMERO_LOJA set by this
            // method.
            App.SemParar = (TAB_SEMPARAR)CLIENTE.Clone();

            return CLIENTE;
        }

        /// <summary>
        /// Stores a new settings record on the app server after stamping it with the identity of
        /// the authorized store. Returns the server's record on success, or an empty TAB_SEMPARAR
        /// on a non-success status.
        /// </summary>
        public async Task<TAB_SEMPARAR> InsertSemParar(TAB_SEMPARAR SemParar)
        {
            var helper = new DatabaseHelper();
            await helper.Verifica_Atualizando_Servidor();

            string apiUrl = "http://servidor.example/InsertSemParar";

            HttpClient client = new HttpClient();

            SemParar.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            SemParar.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;

            // Null CodigoEstabelecimento, x_api_key and Hash values are sent as empty strings;
            // UpdateSemParar does the same.
            if (SemParar.CodigoEstabelecimento == null)
            {
                SemParar.CodigoEstabelecimento = "";
            }
            if (SemParar.x_api_key == null)
            {
                SemParar.x_api_key = "";
            }
            if (SemParar.Hash == null)
            {
                SemParar.Hash = "";
            }

            // Id is blanked before the insert, while UpdateSemParar keeps it; ERRO is cleared in
            // both.
            SemParar.Id = "";
            SemParar.ERRO = "";

            TAB_SEMPARAR RET = new TAB_SEMPARAR();

            var c = new StringContent(JsonConvert.SerializeObject(SemParar, Formatting.Indented,
             new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(apiUrl, c);

            if (response.IsSuccessStatusCode)
            {
                var resultado = response.Content.ReadAsStringAsync();

                RET = JsonConvert.DeserializeObject<TAB_SEMPARAR>(resultado.Result);

            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Posts the record exactly as given, without stamping identity or clearing fields. Returns
        /// the server's bool, or false when the status is not a success.
        /// </summary>
        public async Task<bool> DeleteSemParar(TAB_SEMPARAR SemParar)
        {
            var helper = new DatabaseHelper();
            await helper.Verifica_Atualizando_Servidor();

            bool result = false;

            string apiUrl = "http://servidor.example/DeleteSemParar";

            HttpClient client = new HttpClient();

            var c = new StringContent(JsonConvert.SerializeObject(SemParar, Formatting.Indented,
             new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(apiUrl, c);

            if (response.IsSuccessStatusCode)
            {
                var resultado = response.Content.ReadAsStringAsync();

                result = JsonConvert.DeserializeObject<bool>(resultado.Result);

            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }

        /// <summary>
        /// Prepares the record the same way as InsertSemParar except that Id is kept. Returns the
        /// server's bool, or false on a non-success status.
        /// </summary>
        public async Task<bool> UpdateSemParar(TAB_SEMPARAR SemParar)
        {
            var helper = new DatabaseHelper();
            await helper.Verifica_Atualizando_Servidor();

            bool result = false;

            string apiUrl = "http://servidor.example/UpdateSemParar";

            HttpClient client = new HttpClient();

            SemParar.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            SemParar.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;


            if (SemParar.CodigoEstabelecimento == null)
            {
                SemParar.CodigoEstabelecimento = "";
            }
            if (SemParar.x_api_key == null)
            {
                SemParar.x_api_key = "";
            }
            if (SemParar.Hash == null)
            {
                SemParar.Hash = "";
            }

            SemParar.ERRO = "";

            var c = new StringContent(JsonConvert.SerializeObject(SemParar, Formatting.Indented,
             new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(apiUrl, c);

            if (response.IsSuccessStatusCode)
            {
                var resultado = response.Content.ReadAsStringAsync();

                result = JsonConvert.DeserializeObject<bool>(resultado.Result);

            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }

        /// <summary>
        /// Builds a record for the current store with fixed CodigoEstabelecimento, x_api_key and
        /// Hash strings and PRODUCAO_TESTE 0. It saves the record through InsertSemParar and
        /// returns what that call returns. App.SemParar is not updated here.
        /// </summary>
        public async Task<TAB_SEMPARAR> CriaPadraoSemParar()
        {
            TAB_SEMPARAR SemParar = new TAB_SEMPARAR();

            SemParar.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            SemParar.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;

            SemParar.CodigoEstabelecimento = "YOUR_ESTABLISHMENT_CODE";
            SemParar.x_api_key = "YOUR_SEMPARAR_API_KEY";
            SemParar.Hash = "YOUR_SEMPARAR_HASH";
            SemParar.PRODUCAO_TESTE = 0;
            SemParar.ERRO = "";

            return await InsertSemParar(SemParar).ConfigureAwait(true);
        }

    }
}
