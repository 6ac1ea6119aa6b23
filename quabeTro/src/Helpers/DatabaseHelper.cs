/*
 * Wraps remote HTTP endpoints as async methods that post a request, parse the JSON reply with
 * Newtonsoft.Json and hand back a model object, a list or a bool. Most methods first await
 * Verifica_Atualizando_Servidor, which polls a repository once per second while the server reports
 * an update in progress and shows a loading dialog meanwhile, so their own request goes out only
 * after that loop ends. Several requests are stamped with the current user's document from
 * App.AUTORIZADO.CPF_CNPJ and the store number from App.LOJA_SELECIONADA, and model bodies are
 * serialized with UTC date handling. On a non-success status each method falls back to a fixed
 * value, which depends on the method: the object it built or received, an empty instance, null,
 * false or a shifted local time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using quabeTro.Models;
using quabeTro.ModelsRelatorios;
using quabeTro.Utils;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Diagnostics.Contracts;
using quabeTro.Services.AtualizandoServidor;
using Acr.UserDialogs;

namespace quabeTro.Helpers
{
    /// <summary>
    /// Classe responsável tratar as possíveis ações do banco de dados
    /// </summary>

    public partial class DatabaseHelper
    {
        /// <summary>
        /// Asks the server for its clock and returns it as a DateTime, falling back to a local
        /// value so the caller always receives some time.
        /// </summary>
        public async Task<DateTime> PegaHoraLocal()
        {
            string url = string.Empty;
            url = "https://cobranca.example/PegaHoraLocal";

            // new DateTime() is DateTime.MinValue, and that is what the caller gets if the try
            // block throws before RESP is reassigned.
            var RESP = new DateTime();

            var JSONBODY = new StringContent(JsonConvert.SerializeObject(Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");
            var httpClient = new HttpClient();
            try
            {
                // Blocks on .Result until the response arrives; the await further down runs only
                // on the non-success path.
                HttpResponseMessage response = httpClient.PostAsync(url, JSONBODY).Result;
                if (response.IsSuccessStatusCode)
                {
                    var uri = response.Content.ReadAsStringAsync();
                    RESP = JsonConvert.DeserializeObject<DateTime>(uri.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    // On a non-success status the result is the device's current local time moved
                    // back one day, for example 10:00 today becomes 10:00 yesterday, so callers
                    // cannot tell it apart from a server value by type alone.
                    RESP = DateTime.Now.AddDays(-1);
                }

            }
            catch (Exception r)
            {

                // The exception is caught here and not rethrown, so any network or parse error
                // ends with RESP still holding its initial value.
                r.ToString();
            }

            return RESP;
        }

        /// <summary>
        /// Fetches the version record; returns the parsed TAB_VERSOES on success, null on a
        /// non-success status, and the empty instance created below if an exception is caught.
        /// </summary>
        public async Task<TAB_VERSOES> GetVersoes()
        {
            string url = string.Empty;
            url = "http://atualizacao.example/GetVersoes";

            TAB_VERSOES RESP = new TAB_VERSOES();

            var JSONBODY = new StringContent(JsonConvert.SerializeObject(Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");
            var httpClient = new HttpClient();
            try
            {
                HttpResponseMessage response = httpClient.PostAsync(url, JSONBODY).Result;
                if (response.IsSuccessStatusCode)
                {
                    var uri = response.Content.ReadAsStringAsync();
                    RESP = JsonConvert.DeserializeObject<TAB_VERSOES>(uri.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    // Callers must check for null here, which differs from the exception path
                    // where an empty object is returned.
                    RESP = null;
                }

            }
            catch (Exception r)
            {

                r.ToString();
            }

            return RESP;
        }


        /// <summary>
        /// Gets the price table for the given application name, sent as a query-string value with
        /// no request body.
        /// </summary>
        public async Task<TAB_PRECOS> GetPrecos(string APLICATIVO)
        {
            string url = string.Empty;
            // Yields for 10 ms before building the request; the rest of the method then runs as in
            // the other calls.
            await Task.Delay(10);
            // APLICATIVO is concatenated as is, so it is not URL-encoded by this code.
            url = "http://cobranca.example/GetPrecos?APLICATIVO=" + APLICATIVO;
            TAB_PRECOS REL = new TAB_PRECOS();

            HttpClient httpClient = new HttpClient();
            // No try/catch here, so network failures propagate to the caller as exceptions instead
            // of becoming a null result.
            HttpResponseMessage response = httpClient.PostAsync(url, null).Result;
            if (response.IsSuccessStatusCode)
            {
                REL = JsonConvert.DeserializeObject<TAB_PRECOS>(response.Content.ReadAsStringAsync().Result);
            }
            else
            {
                response.Content.ReadAsStringAsync().ConfigureAwait(true);
                // A non-success status yields null rather than the empty TAB_PRECOS created above.
                REL = null;
            }

            return REL;
        }
        /// <summary>
        /// Synchronous variant that reads the server's update-status record; it returns the record
        /// only when the response succeeds and its erro field equals the literal checked below, and
        /// null in every other case.
        /// </summary>
        public TAB_ATUALIZAR Get_Atualizando()
        {
            string url = string.Empty;
            url = "http://atualizacao.example/Get";
            TAB_ATUALIZAR REL = new TAB_ATUALIZAR();

            var JSONBODY = new StringContent(JsonConvert.SerializeObject(Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");


            HttpClient httpClient = new HttpClient();
            HttpResponseMessage response = httpClient.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                REL = JsonConvert.DeserializeObject<TAB_ATUALIZAR>(response.Content.ReadAsStringAsync().Result);
                // Any erro value other than this exact, case-sensitive literal discards the parsed
                // record and makes the method return null.
                if (REL.erro != "lordafen")
                    REL = null;
            }
            else
            {
                response.Content.ReadAsStringAsync().ConfigureAwait(true);
                REL = null;
            }
            return REL;
        }

        /// <summary>
        /// Waits until the server stops reporting an update, polling through IAtualizandoRepository
        /// rather than through Get_Atualizando in this class.
        /// </summary>
        public async Task Verifica_Atualizando_Servidor()
        {
            IAtualizandoRepository ATX = new AtualizandoRepository();
            var ATUALIZAR_SERVIDOR = new TAB_ATUALIZAR();
            // Guards the dialog so it is shown once per call even though the loop may run many
            // times.
            var mostrei_aviso = false;
            ATUALIZAR_SERVIDOR = await ATX.Get_Atualizando().ConfigureAwait(true);
            // ATUALIZAR_IEST equal to 1 keeps the loop going; any other value, including 0, ends
            // it immediately.
            while (ATUALIZAR_SERVIDOR.ATUALIZAR_IEST == 1)
            {
                if (!mostrei_aviso)
                {
                    mostrei_aviso = true;
                    UserDialogs.Instance.ShowLoading("Um momento, Servidor Nuvem sendo atualizado");
                }
                // One-second pause between polls; a ten-second update costs about ten extra
                // repository calls.
                await Task.Delay(1000).ConfigureAwait(true);
                ATUALIZAR_SERVIDOR = await ATX.Get_Atualizando().ConfigureAwait(true);
            }
            // Called on every exit, including when the loop never ran and no dialog was shown.
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// Looks up postal-code data for CEP after the server is free, returning an empty TAB_CEP
        /// when the status is not successful.
        /// </summary>
        public async Task<TAB_CEP> BuscaCEP(string CEP)
        {

            await Verifica_Atualizando_Servidor();
            TAB_CEP result = new TAB_CEP();

            var httpClient = new HttpClient();
            // The value passed on is the result of formatar_string.retira_so_numericos, not the
            // raw input, so callers may pass a masked code.
            var clearCEP = Utils.formatar_string.retira_so_numericos(CEP);
            var url = String.Format("http://cadastro.example/GetCEP?CEP={0}", clearCEP);
            //Invocar a URL(endpoint)
            HttpResponseMessage response = httpClient.PostAsync(url, null).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<TAB_CEP>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);

            }
            return result;

        }

        /// <summary>
        /// Searches the IBGE code table using the caller's object as the filter and returns the
        /// server's match, or the prepared filter object on a non-success status.
        /// </summary>
        public async Task<TAB_IBGE> ProcuraCodigoIbge(TAB_IBGE value)
        {
            await Verifica_Atualizando_Servidor();

            var url = "http://notas.example/ProcuraCodigoIbge";
            TAB_IBGE Ibge = new TAB_IBGE();
            Ibge = value;
            // Unlike GetIbge, this search clears Id and CODIGO before sending, so only the other
            // fields of value plus the stamped owner fields reach the server as criteria.
            Ibge.Id = string.Empty;
            Ibge.CODIGO = 0;
            // Both stamps come from static App state, so App.AUTORIZADO must be set before any
            // IBGE call or this line fails.
            Ibge.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            Ibge.NUMERO_LOJA = App.LOJA_SELECIONADA;
            var JSONBODY = new StringContent(JsonConvert.SerializeObject(Ibge, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");

            // Uses the class-level client instead of creating a new HttpClient as the first
            // methods do.
            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                Ibge = JsonConvert.DeserializeObject<TAB_IBGE>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return Ibge;

        }
        /// <summary>
        /// Fetches an IBGE record; same flow as ProcuraCodigoIbge but Id and CODIGO are sent as
        /// given.
        /// </summary>
        public async Task<TAB_IBGE> GetIbge(TAB_IBGE value)
        {
            await Verifica_Atualizando_Servidor();
            var url = "http://notas.example/GetIbge";
            TAB_IBGE Ibge = new TAB_IBGE();
            Ibge = value;
            Ibge.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            Ibge.NUMERO_LOJA = App.LOJA_SELECIONADA;
            var JSONBODY = new StringContent(JsonConvert.SerializeObject(Ibge, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                Ibge = JsonConvert.DeserializeObject<TAB_IBGE>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return Ibge;

        }

        /// <summary>
        /// Posts an IBGE record for insertion and returns what the server sends back, typically the
        /// stored record; on failure it returns the object that was sent.
        /// </summary>
        public async Task<TAB_IBGE> InsertIbge(TAB_IBGE value)
        {
            await Verifica_Atualizando_Servidor();
            var url = "http://notas.example/InsertIbge";
            TAB_IBGE Ibge = new TAB_IBGE();
            Ibge = value;
            Ibge.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            Ibge.NUMERO_LOJA = App.LOJA_SELECIONADA;
            var JSONBODY = new StringContent(JsonConvert.SerializeObject(Ibge, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                Ibge = JsonConvert.DeserializeObject<TAB_IBGE>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return Ibge;

        }

        /// <summary>
        /// Asks the server to delete IBGE records matching value and the current owner; the result
        /// is false unless the call succeeds and the body parses to true.
        /// </summary>
        public async Task<bool> DeleteAllIbge(TAB_IBGE value)
        {
            await Verifica_Atualizando_Servidor();
            bool retorno = false;

            var url = "http://notas.example/DeleteAllIbge";

            // These assignments write directly into the argument, so the caller's value carries
            // the stamped owner fields after the call.
            value.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            value.NUMERO_LOJA = App.LOJA_SELECIONADA;
            var JSONBODY = new StringContent(JsonConvert.SerializeObject(value, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return retorno;

        }
        /// <summary>
        /// Lists the branches for the given CNPJ, which is sent in place of
        /// App.AUTORIZADO.CPF_CNPJ; returns an empty list on a non-success status.
        /// </summary>
        public async Task<List<TAB_AUTORIZADO>> GetFiliais(string CNPJ)
        {


            await Verifica_Atualizando_Servidor();
            var url = "http://cadastro.example/GetFiliais";

            List<TAB_AUTORIZADO> AUTORIZADOS = new List<TAB_AUTORIZADO>();
            // Only CPF_CNPJ and NUMERO_LOJA carry request data; the remaining fields are filled
            // with fixed placeholder values so every property is present in the JSON.
            var JSONBODY = new StringContent(JsonConvert.SerializeObject(new TAB_AUTORIZADO
            {
                CPF_CNPJ = CNPJ,
                NUMERO_LOJA = App.LOJA_SELECIONADA,
                ATIVO = false,
                BLOQUEADO_PAGAMENTO = false,
                DATA_INCLUIDO = DateTime.Now,
                DATA_ULTIMO_ACESSO = DateTime.Now,
                DATA_VALIDADE = DateTime.Now,
                LOJA_SELECIONADA = 1,
                NOME_LOJA = "",
                PERMITE_VER_LOJAS = 1,
                SERIAL_APARELHO = "",
                SOLICITADO_POR = "",
                SOU_REVENDA = true
            }, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");


            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                AUTORIZADOS = JsonConvert.DeserializeObject<List<TAB_AUTORIZADO>>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return AUTORIZADOS;

        }

        /// <summary>
        /// Carrega os dados do autorizado na grid
        /// </summary>
        /// <param name="SERIAL_APARELHO">Serial do aparelho</param>
        /// <param name="ATIVADO">Somente se está ATIVO</param>
        /// <returns></returns>
        public async Task<TAB_AUTORIZADO> GetAutorizado(string SERIAL_APARELHO, bool ATIVADO)
        {
            await Verifica_Atualizando_Servidor();
            var url = "http://cadastro.example/GetAutorizado";

            // REL doubles as the request body and the fallback result, so a non-success status
            // returns this placeholder-filled object rather than null.
            TAB_AUTORIZADO REL = new TAB_AUTORIZADO();
            REL.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
            REL.NUMERO_LOJA = App.LOJA_SELECIONADA;
            REL.ATIVO = ATIVADO;
            REL.BLOQUEADO_PAGAMENTO = false;
            // All dates are set to the local time of the call and all unlock fields to empty
            // strings; only CPF_CNPJ, NUMERO_LOJA, ATIVO and SERIAL_APARELHO come from real state.
            REL.DATA_INCLUIDO = DateTime.Now;
            REL.DATA_ULTIMO_ACESSO = DateTime.Now;
            REL.DATA_VALIDADE = DateTime.Now;
            REL.LOJA_SELECIONADA = 1;
            REL.NOME_LOJA = "";
            REL.PERMITE_VER_LOJAS = 1;
            REL.SERIAL_APARELHO = SERIAL_APARELHO;
            REL.SOLICITADO_POR = "";
            REL.SOU_REVENDA = true;
            REL.DESBLOQUEADO_PELO_CNPJ = "";
            REL.DESBLOQUEADO_PELO_NOME = "";
            REL.DESBLOQUEADO_PELO_SERIAL = "";
            REL.NOME_REVENDA_DESBLOQUEOU = "";
            REL.DATA_DESBLOQUEADO = DateTime.Now;

            var JSONBODY = new StringContent(JsonConvert.SerializeObject(REL, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");


            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                REL = JsonConvert.DeserializeObject<TAB_AUTORIZADO>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return REL;
        }



        /// <summary>
        /// Registers an authorization record, overwriting its unlock fields, app name and both
        /// version fields before posting.
        /// </summary>
        public async Task<TAB_AUTORIZADO> InsertAutorizado(TAB_AUTORIZADO autorizado)
        {
            await Verifica_Atualizando_Servidor();
            var url = "http://cadastro.example/InsertAutorizado";

            var REL = new TAB_AUTORIZADO();
            REL = autorizado;
            REL.DESBLOQUEADO_PELO_CNPJ = "";
            REL.DESBLOQUEADO_PELO_NOME = "";
            REL.DESBLOQUEADO_PELO_SERIAL = "";
            REL.NOME_REVENDA_DESBLOQUEOU = "";
            REL.NOME_APP = "iPark";
            REL.DATA_DESBLOQUEADO = DateTime.Now;
            // VERSAOAPP and VERSAOATUAL both take App.VERSAO, so a fresh record starts with
            // matching version values.
            REL.VERSAOAPP = App.VERSAO;
            REL.VERSAOATUAL = App.VERSAO;

            var JSONBODY = new StringContent(JsonConvert.SerializeObject(REL, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");



            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                REL = JsonConvert.DeserializeObject<TAB_AUTORIZADO>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }


            return REL;
        }

        /// <summary>
        /// Sends an authorization record to the delete endpoint and returns the server's bool, or
        /// false on a non-success status.
        /// </summary>
        public async Task<bool> DeleteAutorizado(TAB_AUTORIZADO autorizado)
        {
            await Verifica_Atualizando_Servidor();

            bool ret = false;
            var url = "http://cadastro.example/DeleteAutorizado";
            TAB_AUTORIZADO REL = new TAB_AUTORIZADO();
            REL = autorizado;
            // Each null unlock string is replaced by an empty string, so the JSON always carries a
            // string for these fields.
            if (String.IsNullOrEmpty(REL.DESBLOQUEADO_PELO_CNPJ))
            {
                REL.DESBLOQUEADO_PELO_CNPJ = "";
            }
            if (String.IsNullOrEmpty(REL.DESBLOQUEADO_PELO_NOME))
            {
                REL.DESBLOQUEADO_PELO_NOME = "";
            }
            if (String.IsNullOrEmpty(REL.DESBLOQUEADO_PELO_SERIAL))
            {
                REL.DESBLOQUEADO_PELO_SERIAL = "";
            }
            if (String.IsNullOrEmpty(REL.NOME_REVENDA_DESBLOQUEOU))
            {
                REL.NOME_REVENDA_DESBLOQUEOU = "";
            }
            // An unset DateTime has Year 1, which falls below this cutoff and is replaced by the
            // current local time; dates at or after the cutoff are sent unchanged.
            if (REL.DATA_DESBLOQUEADO.Year < 2019)
            {
                REL.DATA_DESBLOQUEADO = DateTime.Now;
            }
            var JSONBODY = new StringContent(JsonConvert.SerializeObject(REL, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");


            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                ret = JsonConvert.DeserializeObject<bool>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return ret;

        }

        /// <summary>
        /// Normalizes and versions an authorization record, posts it for update and returns the
        /// server's copy, or the normalized input on a non-success status.
        /// </summary>
        public async Task<TAB_AUTORIZADO> UpdateAutorizado(TAB_AUTORIZADO autorizado)
        {
            await Verifica_Atualizando_Servidor();
            var url = "http://cadastro.example/UpdateAutorizado";

            TAB_AUTORIZADO REL = new TAB_AUTORIZADO();
            REL = autorizado;
            if (String.IsNullOrEmpty(REL.DESBLOQUEADO_PELO_CNPJ))
            {
                REL.DESBLOQUEADO_PELO_CNPJ = "";
            }
            if (String.IsNullOrEmpty(REL.DESBLOQUEADO_PELO_NOME))
            {
                REL.DESBLOQUEADO_PELO_NOME = "";
            }
            if (String.IsNullOrEmpty(REL.DESBLOQUEADO_PELO_SERIAL))
            {
                REL.DESBLOQUEADO_PELO_SERIAL = "";
            }
            if (String.IsNullOrEmpty(REL.NOME_REVENDA_DESBLOQUEOU))
            {
                REL.NOME_REVENDA_DESBLOQUEOU = "";
            }
            if (REL.DATA_DESBLOQUEADO.Year < 2019)
            {
                REL.DATA_DESBLOQUEADO = DateTime.Now;
            }
            // VERSAOAPP is always overwritten with the running version, while VERSAOATUAL keeps
            // any existing value and is only defaulted to empty.
            REL.VERSAOAPP = App.VERSAO;
            if (String.IsNullOrEmpty(REL.VERSAOATUAL))
            {
                REL.VERSAOATUAL = "";
            }
            // Runs after the null check on DESBLOQUEADO_PELO_CNPJ, so
            // formatar_string.retira_so_numericos always receives a string, at least an empty one.
            REL.DESBLOQUEADO_PELO_CNPJ = formatar_string.retira_so_numericos(REL.DESBLOQUEADO_PELO_CNPJ);
            var JSONBODY = new StringContent(JsonConvert.SerializeObject(REL, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");


            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                REL = JsonConvert.DeserializeObject<TAB_AUTORIZADO>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return REL;
        }
        /// <summary>
        /// Same normalization as DeleteAutorizado but posts to a different endpoint and returns a
        /// TAB_AUTORIZADO instead of a bool.
        /// </summary>
        public async Task<TAB_AUTORIZADO> ExcluirAutorizado(TAB_AUTORIZADO autorizado)
        {
            await Verifica_Atualizando_Servidor();
            var url = "http://cadastro.example/ExcluirAutorizado";

            TAB_AUTORIZADO REL = new TAB_AUTORIZADO();
            REL = autorizado;
            if (String.IsNullOrEmpty(REL.DESBLOQUEADO_PELO_CNPJ))
            {
                REL.DESBLOQUEADO_PELO_CNPJ = "";
            }
            if (String.IsNullOrEmpty(REL.DESBLOQUEADO_PELO_NOME))
            {
                REL.DESBLOQUEADO_PELO_NOME = "";
            }
            if (String.IsNullOrEmpty(REL.DESBLOQUEADO_PELO_SERIAL))
            {
                REL.DESBLOQUEADO_PELO_SERIAL = "";
            }
            if (String.IsNullOrEmpty(REL.NOME_REVENDA_DESBLOQUEOU))
            {
                REL.NOME_REVENDA_DESBLOQUEOU = "";
            }
            if (REL.DATA_DESBLOQUEADO.Year < 2019)
            {
                REL.DATA_DESBLOQUEADO = DateTime.Now;
            }

            var JSONBODY = new StringContent(JsonConvert.SerializeObject(REL, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");


            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                REL = JsonConvert.DeserializeObject<TAB_AUTORIZADO>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return REL;
        }

        /// <summary>
        /// Lists the client records tied to the current user, matched through
        /// DESBLOQUEADO_PELO_CNPJ.
        /// </summary>
        public async Task<List<TAB_AUTORIZADO>> GetClientesRevenda()
        {
            await Verifica_Atualizando_Servidor();
            var url = "http://cadastro.example/GetClientesRevenda";

            List<TAB_AUTORIZADO> AUTORIZADOS = new List<TAB_AUTORIZADO>();
            // Only DESBLOQUEADO_PELO_CNPJ is set; every other field is serialized with its default
            // value.
            var JSONBODY = new StringContent(JsonConvert.SerializeObject(new TAB_AUTORIZADO
            {
                DESBLOQUEADO_PELO_CNPJ = App.AUTORIZADO.CPF_CNPJ
            }, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = client.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                AUTORIZADOS = JsonConvert.DeserializeObject<List<TAB_AUTORIZADO>>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return AUTORIZADOS;

        }

        /// <summary>
        /// Posts the record exactly as received, without waiting on Verifica_Atualizando_Servidor
        /// and with its own HttpClient instead of the class-level client.
        /// </summary>
        public async Task<TAB_AUTORIZADO> UpdateMensagemLordafenAutorizado(TAB_AUTORIZADO autorizado)
        {
            var httpClient = new HttpClient();
            var url = "http://cadastro.example/UpdateMensagemLordafenAutorizado";
            TAB_AUTORIZADO RET = new TAB_AUTORIZADO();


            var JSONBODY = new StringContent(JsonConvert.SerializeObject(autorizado, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }), Encoding.UTF8, "application/json");


            HttpResponseMessage response = httpClient.PostAsync(url, JSONBODY).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<TAB_AUTORIZADO>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);

            }
            // On a non-success status this is the empty TAB_AUTORIZADO created above, not the
            // input record.
            return RET;
        }

        /// <summary>
        /// Looks up a client car by plate, appended to the query string as given, and returns an
        /// empty TAB_CARROS_CLIENTES when the status is not successful.
        /// </summary>
        public async Task<TAB_CARROS_CLIENTES> GetCarroCliente(string PLACA)
        {
            await Verifica_Atualizando_Servidor();
            var url = "http://cadastro.example/GetCarroCliente?PLACA=" + PLACA;

            TAB_CARROS_CLIENTES CARRO = new TAB_CARROS_CLIENTES();

            HttpResponseMessage response = client.PostAsync(url, null).Result;
            if (response.IsSuccessStatusCode)
            {
                var uri = response.Content.ReadAsStringAsync();
                CARRO = JsonConvert.DeserializeObject<TAB_CARROS_CLIENTES>(uri.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return CARRO;
        }
    }
}
