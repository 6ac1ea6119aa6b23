/*
 * Wraps a set of remote HTTP endpoints that read and write RPS client records, TAB_MENSALISTAS
 * records and their TAB_CARROS_MENSALISTAS cars. Each server-calling method first awaits
 * Verifica_Atualizando_Servidor, then builds a request object, usually stamped with
 * App.AUTORIZADO.CPF_CNPJ and App.LOJA_SELECIONADA. It serializes that object to JSON, POSTs it to
 * a fixed URL through the shared client field, and deserializes the reply only on a success
 * status. On any other status the body is read and dropped, and the method returns the value
 * prepared before the call: a new object, an empty list, false or 0. A failed call therefore
 * reaches the caller as an ordinary-looking result rather than an exception. CriaPadraoClienteRPS
 * is the one method that makes no request of its own; it builds a default record and hands it to
 * InsertClienteRPS.
 */
using quabeTro.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace quabeTro.Helpers
{
    public partial class DatabaseHelper
    {

        /// <summary>
        /// Fetches the RPS client record for the logged-in identity and the selected store. The
        /// request body carries only IDENTIFICADOR and NUMERO_LOJA, and whatever object the server
        /// returns replaces the local one.
        /// </summary>
        public async Task<TAB_CLIENTE_RPS> GetClienteRPS()
        {
            // This is awaited before any request is built, here and in every other server-calling
            // method, so any wait it imposes happens before the POST.
            await Verifica_Atualizando_Servidor();
            string URL = "https://api.parking.example/GetClienteRPS";
            TAB_CLIENTE_RPS CLIENTE = new TAB_CLIENTE_RPS();
            // These two fields scope the lookup. App.AUTORIZADO must already be set, because
            // reading CPF_CNPJ from a null reference throws before any request is sent.
            CLIENTE.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            CLIENTE.NUMERO_LOJA = App.LOJA_SELECIONADA;
            // Indented formatting only adds whitespace to the body. The settings object affects
            // serialization only; the DeserializeObject calls below run with default settings.
            var Json_en = JsonConvert.SerializeObject(CLIENTE, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            // The body is sent as UTF-8 with an application/json content type, the same in every
            // method here.
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            // Every method here uses the same shared client field, so headers, base settings or
            // timeouts set on it apply to all of these calls.
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                // ReadAsStringAsync starts reading the body and .Result waits for it to finish
                // before parsing. The body is expected to be a single TAB_CLIENTE_RPS JSON object.
                var c2 = response.Content.ReadAsStringAsync();
                CLIENTE = JsonConvert.DeserializeObject<TAB_CLIENTE_RPS>(c2.Result);
            }
            // On a non-success status the body is read and discarded, so CLIENTE is still the
            // request object built above. The caller gets that object back, carrying IDENTIFICADOR
            // and NUMERO_LOJA, with its text fields emptied by the checks below.
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            // The checks below turn null, empty or whitespace-only text into "", so callers can
            // treat these fields as strings without null checks. For example, a cep of "  " comes
            // back as "". They run on both the success and the failure path. Other text fields,
            // such as NOME or complemento, are returned exactly as received.
            if (string.IsNullOrWhiteSpace(CLIENTE.CELULAR))
            {
                CLIENTE.CELULAR = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.numero))
            {
                CLIENTE.numero = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.codigoCidade))
            {
                CLIENTE.codigoCidade = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.codigoCidade))
            {
                CLIENTE.codigoCidade = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.logradouro))
            {
                CLIENTE.logradouro = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.MUNICIPIO))
            {
                CLIENTE.MUNICIPIO = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.estado))
            {
                CLIENTE.estado = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.cep))
            {
                CLIENTE.cep = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.EMAIL_CONTATO))
            {
                CLIENTE.EMAIL_CONTATO = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.EMAIL))
            {
                CLIENTE.EMAIL = string.Empty;
            }




            return CLIENTE;
        }
        /// <summary>
        /// Follows the same request, failure and normalization steps as GetClienteRPS, but posts to
        /// a different endpoint and adds the CNPJ argument to the query string. The JSON body still
        /// carries the logged-in identity and store, not CNPJ.
        /// </summary>
        public async Task<TAB_CLIENTE_RPS> GetEmailClienteRPS(string CNPJ)
        {
            await Verifica_Atualizando_Servidor();
            // CNPJ is appended as given. For example, "12345" produces a query of ?CNPJ=12345, and
            // a null CNPJ leaves the query value empty, because string concatenation treats null
            // as "".
            string URL = "https://api.parking.example/GetEmailClienteRPS?CNPJ=" + CNPJ;
            TAB_CLIENTE_RPS CLIENTE = new TAB_CLIENTE_RPS();
            CLIENTE.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            CLIENTE.NUMERO_LOJA = App.LOJA_SELECIONADA;
            var Json_en = JsonConvert.SerializeObject(CLIENTE, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                // The reply is parsed as one TAB_CLIENTE_RPS, the same shape that GetClienteRPS
                // receives.
                var c2 = response.Content.ReadAsStringAsync();
                CLIENTE = JsonConvert.DeserializeObject<TAB_CLIENTE_RPS>(c2.Result);
            }
            // As in GetClienteRPS, a failed status leaves CLIENTE as the request object, which the
            // pass below then normalizes and returns.
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            // This is the same whitespace-to-empty pass, over the same fields, as in
            // GetClienteRPS.
            if (string.IsNullOrWhiteSpace(CLIENTE.CELULAR))
            {
                CLIENTE.CELULAR = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.numero))
            {
                CLIENTE.numero = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.codigoCidade))
            {
                CLIENTE.codigoCidade = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.codigoCidade))
            {
                CLIENTE.codigoCidade = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.logradouro))
            {
                CLIENTE.logradouro = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.MUNICIPIO))
            {
                CLIENTE.MUNICIPIO = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.estado))
            {
                CLIENTE.estado = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.cep))
            {
                CLIENTE.cep = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.EMAIL_CONTATO))
            {
                CLIENTE.EMAIL_CONTATO = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(CLIENTE.EMAIL))
            {
                CLIENTE.EMAIL = string.Empty;
            }


            return CLIENTE;
        }
        /// <summary>
        /// Sends a new RPS client record and returns what the server sends back. The argument is
        /// changed in place: its identity and store are overwritten and its null text fields become
        /// "". The caller's object therefore shows these changes after the call, whatever status
        /// the server gives.
        /// </summary>
        public async Task<TAB_CLIENTE_RPS> InsertClienteRPS(TAB_CLIENTE_RPS clienterps)
        {
            await Verifica_Atualizando_Servidor();
            string URL = "https://api.parking.example/InsertClienteRPS";
            // Any IDENTIFICADOR or NUMERO_LOJA the caller set is replaced here, so a record is
            // always sent under the current login and store.
            clienterps.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            clienterps.NUMERO_LOJA = App.LOJA_SELECIONADA;
            // Unlike the Get methods, these checks use IsNullOrEmpty, so a whitespace-only value
            // such as " " is sent unchanged. In effect only null values change, since an empty
            // string is already "".
            if (string.IsNullOrEmpty(clienterps.NOME_REVENDA))
            {
                clienterps.NOME_REVENDA = "";
            }
            if (string.IsNullOrEmpty(clienterps.CPF_CNPJ))
            {
                clienterps.CPF_CNPJ = "";
            }
            if (string.IsNullOrEmpty(clienterps.NOME))
            {
                clienterps.NOME = "";
            }
            if (string.IsNullOrEmpty(clienterps.IM))
            {
                clienterps.IM = "";
            }
            if (string.IsNullOrEmpty(clienterps.COD_SERVICO))
            {
                clienterps.COD_SERVICO = "";
            }
            if (string.IsNullOrEmpty(clienterps.DESCRICAO_SERVICO))
            {
                clienterps.DESCRICAO_SERVICO = "";
            }
            if (string.IsNullOrEmpty(clienterps.COD_TRIB_MUNICIPIO))
            {
                clienterps.COD_TRIB_MUNICIPIO = "";
            }
            if (string.IsNullOrEmpty(clienterps.CNAE))
            {
                clienterps.CNAE = "";
            }
            if (string.IsNullOrEmpty(clienterps.MUNICIPIO))
            {
                clienterps.MUNICIPIO = "";
            }
            if (string.IsNullOrEmpty(clienterps.EMAIL))
            {
                clienterps.EMAIL = "";
            }
            if (string.IsNullOrEmpty(clienterps.EMAIL_CONTATO))
            {
                clienterps.EMAIL_CONTATO = "";
            }
            if (string.IsNullOrEmpty(clienterps.CELULAR))
            {
                clienterps.CELULAR = "";
            }
            if (string.IsNullOrEmpty(clienterps.TOKEN_TECNOSPEED))
            {
                clienterps.TOKEN_TECNOSPEED = "";
            }


            // Address fields get the same null-to-empty treatment. This includes complemento and
            // bairro, which the Get methods do not normalize.
            if (string.IsNullOrEmpty(clienterps.logradouro))
            {
                clienterps.logradouro = "";
            }
            if (string.IsNullOrEmpty(clienterps.numero))
            {
                clienterps.numero = "";
            }
            if (string.IsNullOrEmpty(clienterps.complemento))
            {
                clienterps.complemento = "";
            }
            if (string.IsNullOrEmpty(clienterps.bairro))
            {
                clienterps.bairro = "";
            }
            if (string.IsNullOrEmpty(clienterps.codigoCidade))
            {
                clienterps.codigoCidade = "";
            }
            if (string.IsNullOrEmpty(clienterps.estado))
            {
                clienterps.estado = "";
            }
            if (string.IsNullOrEmpty(clienterps.cep))
            {
                clienterps.cep = "";
            }


            // RET is what a non-success status returns. It is a new object, not the argument, so
            // on failure the caller gets none of the values it sent.
            TAB_CLIENTE_RPS RET = new TAB_CLIENTE_RPS();

            var Json_en = JsonConvert.SerializeObject(clienterps, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            // The request is serialized only after the normalization above, so none of the listed
            // text fields are sent as JSON null.
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // On success the server's reply, not clienterps, becomes the result, so the
                // returned object can differ from the one passed in.
                RET = JsonConvert.DeserializeObject<TAB_CLIENTE_RPS>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }
        /// <summary>
        /// Posts the record exactly as given, without stamping the identity or normalizing fields,
        /// and returns the boolean the server sends; a body of true gives true. A non-success
        /// status returns false, the same value as a false from the server.
        /// </summary>
        public async Task<bool> DeleteClienteRPS(TAB_CLIENTE_RPS clienterps)
        {
            await Verifica_Atualizando_Servidor();
            bool result = false;
            string URL = "https://api.parking.example/DeleteClienteRPS";
            var Json_en = JsonConvert.SerializeObject(clienterps, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            // The identity fields sent are whatever the caller's object already holds, for example
            // values read back through GetClienteRPS.
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<bool>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }
        /// <summary>
        /// Applies the same identity stamping and null-to-empty pass as InsertClienteRPS, changing
        /// the argument in place. It then returns the server's boolean answer rather than a record.
        /// False covers both a false from the server and a non-success status.
        /// </summary>
        public async Task<bool> UpdateClienteRPS(TAB_CLIENTE_RPS clienterps)
        {
            await Verifica_Atualizando_Servidor();
            bool result = false;
            string URL = "https://api.parking.example/UpdateClienteRPS";
            clienterps.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            clienterps.NUMERO_LOJA = App.LOJA_SELECIONADA;
            // The same fields as in InsertClienteRPS are normalized here, so an insert and an
            // update of the same input send the same JSON body.
            if (string.IsNullOrEmpty(clienterps.NOME_REVENDA))
            {
                clienterps.NOME_REVENDA = "";
            }
            if (string.IsNullOrEmpty(clienterps.CPF_CNPJ))
            {
                clienterps.CPF_CNPJ = "";
            }
            if (string.IsNullOrEmpty(clienterps.NOME))
            {
                clienterps.NOME = "";
            }
            if (string.IsNullOrEmpty(clienterps.IM))
            {
                clienterps.IM = "";
            }
            if (string.IsNullOrEmpty(clienterps.COD_SERVICO))
            {
                clienterps.COD_SERVICO = "";
            }
            if (string.IsNullOrEmpty(clienterps.DESCRICAO_SERVICO))
            {
                clienterps.DESCRICAO_SERVICO = "";
            }
            if (string.IsNullOrEmpty(clienterps.COD_TRIB_MUNICIPIO))
            {
                clienterps.COD_TRIB_MUNICIPIO = "";
            }
            if (string.IsNullOrEmpty(clienterps.CNAE))
            {
                clienterps.CNAE = "";
            }
            if (string.IsNullOrEmpty(clienterps.MUNICIPIO))
            {
                clienterps.MUNICIPIO = "";
            }
            if (string.IsNullOrEmpty(clienterps.EMAIL))
            {
                clienterps.EMAIL = "";
            }
            if (string.IsNullOrEmpty(clienterps.EMAIL_CONTATO))
            {
                clienterps.EMAIL_CONTATO = "";
            }
            if (string.IsNullOrEmpty(clienterps.CELULAR))
            {
                clienterps.CELULAR = "";
            }
            if (string.IsNullOrEmpty(clienterps.TOKEN_TECNOSPEED))
            {
                clienterps.TOKEN_TECNOSPEED = "";
            }

            if (string.IsNullOrEmpty(clienterps.logradouro))
            {
                clienterps.logradouro = "";
            }
            if (string.IsNullOrEmpty(clienterps.numero))
            {
                clienterps.numero = "";
            }
            if (string.IsNullOrEmpty(clienterps.complemento))
            {
                clienterps.complemento = "";
            }
            if (string.IsNullOrEmpty(clienterps.bairro))
            {
                clienterps.bairro = "";
            }
            if (string.IsNullOrEmpty(clienterps.codigoCidade))
            {
                clienterps.codigoCidade = "";
            }
            if (string.IsNullOrEmpty(clienterps.estado))
            {
                clienterps.estado = "";
            }
            if (string.IsNullOrEmpty(clienterps.cep))
            {
                clienterps.cep = "";
            }



            var Json_en = JsonConvert.SerializeObject(clienterps, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // The body is parsed as a bare JSON boolean, so a reply such as true or false is
                // expected here rather than a record.
                result = JsonConvert.DeserializeObject<bool>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return result;
        }
        /// <summary>
        /// Builds a default RPS client for the current login and store and inserts it through
        /// InsertClienteRPS, returning that call's result. It makes no request itself;
        /// Verifica_Atualizando_Servidor runs inside InsertClienteRPS.
        /// </summary>
        public async Task<TAB_CLIENTE_RPS> CriaPadraoClienteRPS()
        {
            TAB_CLIENTE_RPS clienterps = new TAB_CLIENTE_RPS();

            clienterps.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            clienterps.NUMERO_LOJA = App.LOJA_SELECIONADA;

            clienterps.NOME = "";
            // CPF_CNPJ is seeded with the logged-in identity, so in the default record it equals
            // IDENTIFICADOR.
            clienterps.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
            clienterps.COD_SERVICO = "";
            clienterps.DESCRICAO_SERVICO = "";
            clienterps.COD_TRIB_MUNICIPIO = "";
            clienterps.CNAE = "";
            clienterps.MUNICIPIO = "";
            // All numeric settings start at 0. For example, PRODUCAO_TESTE and REGIME_TRIBUTACAO
            // are sent as 0 until a later UpdateClienteRPS changes them.
            clienterps.COD_IBGE = 0;
            clienterps.IMPOSTO = 0;
            clienterps.ISS_RETIDO = 0;
            clienterps.INCENTIVO_CULTURAL = 0;
            clienterps.REGIME_TRIBUTACAO = 0;
            clienterps.PRODUCAO_TESTE = 0;



            // IM, EMAIL, EMAIL_CONTATO, CELULAR, TOKEN_TECNOSPEED and codigoCidade are not set
            // here. InsertClienteRPS replaces them with "" if they are null or empty.
            clienterps.logradouro = "";
            clienterps.numero = "";
            clienterps.complemento = "";
            clienterps.bairro = "";
            clienterps.estado = "";
            clienterps.cep = "";
            clienterps.NOME_REVENDA = "";




            // On a non-success status this returns the fallback from InsertClienteRPS, a new
            // TAB_CLIENTE_RPS, not the clienterps built here.
            return await InsertClienteRPS(clienterps);

        }

        /// <summary>
        /// Fetches the TAB_MENSALISTAS list for the current login and store and returns it sorted
        /// by NOME.
        /// </summary>
        public async Task<List<TAB_MENSALISTAS>> GetAllMensalista()
        {
            await Verifica_Atualizando_Servidor();
            string URL = "https://api.parking.example/GetAllMensalista";
            // The empty list is the result on a non-success status, so the caller sees a failure
            // the same way as a store with no records.
            List<TAB_MENSALISTAS> LstMensalista = new List<TAB_MENSALISTAS>();
            TAB_MENSALISTAS TAB_MENSALISTAS = new TAB_MENSALISTAS();
            TAB_MENSALISTAS.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            TAB_MENSALISTAS.NUMERO_LOJA = App.LOJA_SELECIONADA;
            var Json_en = JsonConvert.SerializeObject(TAB_MENSALISTAS, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // The reply is parsed as a JSON array of TAB_MENSALISTAS.
                LstMensalista = JsonConvert.DeserializeObject<List<TAB_MENSALISTAS>>(c2.Result);

                // OrderBy is a stable sort using the default string comparer. Records with equal
                // NOME keep the server's order, and a null NOME sorts before any text. Sorting
                // happens only on the success path.
                LstMensalista = LstMensalista.OrderBy(s => s.NOME).ToList();
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return LstMensalista;
        }
        /// <summary>
        /// Looks up one TAB_MENSALISTAS by CPF_CNPJ within the current login and store. On a
        /// non-success status the request object itself is returned, carrying only the identity,
        /// store and CPF_CNPJ set here.
        /// </summary>
        public async Task<TAB_MENSALISTAS> GetMensalista(string CPF_CNPJ)
        {

            await Verifica_Atualizando_Servidor();
            string URL = "https://api.parking.example/GetMensalista";
            TAB_MENSALISTAS MENSALISTA = new TAB_MENSALISTAS();
            MENSALISTA.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            MENSALISTA.NUMERO_LOJA = App.LOJA_SELECIONADA;
            MENSALISTA.CPF_CNPJ = CPF_CNPJ;

            var Json_en = JsonConvert.SerializeObject(MENSALISTA, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // On success the server's object replaces MENSALISTA entirely; none of the request
                // values are merged into it.
                MENSALISTA = JsonConvert.DeserializeObject<TAB_MENSALISTAS>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return MENSALISTA;
        }
        /// <summary>
        /// Stamps the login and store onto the argument and replaces null or empty OBS, RUA,
        /// COMPLEMENTO, CEP, CELULAR, EMAIL and NUMERO with "". Other fields, such as CPF_CNPJ, are
        /// sent as the caller set them. The server's reply is returned, or a new TAB_MENSALISTAS on
        /// a non-success status.
        /// </summary>
        public async Task<TAB_MENSALISTAS> InsertMensalista(TAB_MENSALISTAS mensalista)
        {
            await Verifica_Atualizando_Servidor();
            string URL = "https://api.parking.example/InsertMensalista";
            mensalista.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            mensalista.NUMERO_LOJA = App.LOJA_SELECIONADA;
            if (string.IsNullOrEmpty(mensalista.OBS))
            {
                mensalista.OBS = "";
            }
            if (string.IsNullOrEmpty(mensalista.RUA))
            {
                mensalista.RUA = "";
            }
            if (string.IsNullOrEmpty(mensalista.COMPLEMENTO))
            {
                mensalista.COMPLEMENTO = "";
            }
            if (string.IsNullOrEmpty(mensalista.CEP))
            {
                mensalista.CEP = "";
            }
            if (string.IsNullOrEmpty(mensalista.CELULAR))
            {
                mensalista.CELULAR = "";
            }
            if (string.IsNullOrEmpty(mensalista.EMAIL))
            {
                mensalista.EMAIL = "";
            }
            if (string.IsNullOrEmpty(mensalista.NUMERO))
            {
                mensalista.NUMERO = "";
            }
            // This fresh object is the failure result, so the caller's argument, already changed
            // above, is not what comes back.
            TAB_MENSALISTAS RET = new TAB_MENSALISTAS();

            var Json_en = JsonConvert.SerializeObject(mensalista, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // The server's reply is returned as is, without applying the null-to-empty pass
                // above.
                RET = JsonConvert.DeserializeObject<TAB_MENSALISTAS>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return RET;
        }
        /// <summary>
        /// Sends the argument unchanged, because nothing here stamps IDENTIFICADOR or NUMERO_LOJA;
        /// whatever values the object already carries are used. It returns the server's boolean, or
        /// false on a non-success status.
        /// </summary>
        public async Task<bool> DeleteMensalista(TAB_MENSALISTAS mensalista)
        {
            await Verifica_Atualizando_Servidor();
            bool result = false;
            string URL = "https://api.parking.example/DeleteMensalista";
            var Json_en = JsonConvert.SerializeObject(mensalista, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // The reply is parsed as a bare JSON boolean.
                result = JsonConvert.DeserializeObject<bool>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }
        /// <summary>
        /// Unlike UpdateClienteRPS, this does no stamping or normalization, and it returns a
        /// TAB_MENSALISTAS from the server instead of a boolean. A non-success status returns a new
        /// TAB_MENSALISTAS, not the argument.
        /// </summary>
        public async Task<TAB_MENSALISTAS> UpdateMensalista(TAB_MENSALISTAS mensalista)
        {
            await Verifica_Atualizando_Servidor();
            string URL = "https://api.parking.example/UpdateMensalista";
            TAB_MENSALISTAS result = new TAB_MENSALISTAS();
            var Json_en = JsonConvert.SerializeObject(mensalista, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // On success the result is the server's object, which can differ from the
                // mensalista that was sent.
                result = JsonConvert.DeserializeObject<TAB_MENSALISTAS>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return result;
        }
        /// <summary>
        /// Sends a TAB_CARROS_MENSALISTAS carrying only the login and store, with no
        /// CPF_CNPJ_MENSALISTA, and returns the integer the server answers. For example, a body of
        /// 2 gives 2, and a non-success status gives 0.
        /// </summary>
        public async Task<int> VeExisteCarroMensalistaCadastrado()
        {
            await Verifica_Atualizando_Servidor();
            int result = 0;
            string URL = "https://api.parking.example/VeExisteCarroMensalistaCadastrado";
            TAB_CARROS_MENSALISTAS TAB_MENSALISTAS = new TAB_CARROS_MENSALISTAS();
            TAB_MENSALISTAS.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            TAB_MENSALISTAS.NUMERO_LOJA = App.LOJA_SELECIONADA;
            var Json_en = JsonConvert.SerializeObject(TAB_MENSALISTAS, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // The body must be a bare JSON integer for this parse to succeed.
                result = JsonConvert.DeserializeObject<int>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return result;
        }
        /// <summary>
        /// Sends the same request as VeExisteCarroMensalistaCadastrado plus CPF_CNPJ_MENSALISTA,
        /// and returns the server's integer. A non-success status gives 0, the same value as a 0
        /// from the server.
        /// </summary>
        public async Task<int> GetCountCarroMensalista(string CPF_CNPJ_MENSALISTA)
        {
            await Verifica_Atualizando_Servidor();
            int result = 0;
            string URL = "https://api.parking.example/GetCountCarroMensalista";
            TAB_CARROS_MENSALISTAS TAB_MENSALISTAS = new TAB_CARROS_MENSALISTAS();
            TAB_MENSALISTAS.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            TAB_MENSALISTAS.NUMERO_LOJA = App.LOJA_SELECIONADA;
            TAB_MENSALISTAS.CPF_CNPJ_MENSALISTA = CPF_CNPJ_MENSALISTA;
            var Json_en = JsonConvert.SerializeObject(TAB_MENSALISTAS, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // As above, a body such as 3 parses to 3.
                result = JsonConvert.DeserializeObject<int>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return result;
        }
        /// <summary>
        /// Returns the TAB_CARROS_MENSALISTAS list for the given CPF_CNPJ_MENSALISTA within the
        /// current login and store. Unlike GetAllMensalista, it does not sort, so items stay in the
        /// server's order; a non-success status gives an empty list.
        /// </summary>
        public async Task<List<TAB_CARROS_MENSALISTAS>> GetAllCarroMensalista(string CPF_CNPJ_MENSALISTA)
        {
            await Verifica_Atualizando_Servidor();
            string URL = "https://api.parking.example/GetAllCarroMensalista";
            List<TAB_CARROS_MENSALISTAS> Lst_Carros = new List<TAB_CARROS_MENSALISTAS>();
            TAB_CARROS_MENSALISTAS MENSALISTA = new TAB_CARROS_MENSALISTAS();
            MENSALISTA.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            MENSALISTA.NUMERO_LOJA = App.LOJA_SELECIONADA;
            MENSALISTA.CPF_CNPJ_MENSALISTA = CPF_CNPJ_MENSALISTA;
            var Json_en = JsonConvert.SerializeObject(MENSALISTA, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // The reply is parsed as a JSON array of TAB_CARROS_MENSALISTAS.
                Lst_Carros = JsonConvert.DeserializeObject<List<TAB_CARROS_MENSALISTAS>>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return Lst_Carros;
        }

        /// <summary>
        /// Builds its request from the login, the store and CPF_CNPJ_MENSALISTA rather than taking
        /// a record, so a caller needs only the document number. It returns the server's boolean,
        /// or false on a non-success status.
        /// </summary>
        public async Task<bool> DeleteAllCarroMensalista(string CPF_CNPJ_MENSALISTA)
        {
            await Verifica_Atualizando_Servidor();
            bool ret = false;
            string URL = "https://api.parking.example/DeleteAllCarroMensalista";
            TAB_CARROS_MENSALISTAS MENSALISTA = new TAB_CARROS_MENSALISTAS();
            MENSALISTA.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            MENSALISTA.NUMERO_LOJA = App.LOJA_SELECIONADA;
            MENSALISTA.CPF_CNPJ_MENSALISTA = CPF_CNPJ_MENSALISTA;
            var Json_en = JsonConvert.SerializeObject(MENSALISTA, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });
            var c = new StringContent(Json_en, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(URL, c);

            if (response.IsSuccessStatusCode)
            {
                var c2 = response.Content.ReadAsStringAsync();
                // The body is read as a bare JSON boolean; a false from the server and a failed
                // status both return false.
                ret = JsonConvert.DeserializeObject<bool>(c2.Result);
            }
            if (!response.IsSuccessStatusCode)
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return ret;

        }
    }
}
