/*
 * Wraps the server calls for cash entries, vehicle entries (TAB_ENTRADA) and resellers
 * (TAB_REVENDA). Every method follows the same sequence: it awaits Verifica_Atualizando_Servidor,
 * builds or fills a request object, serializes it to indented JSON, POSTs it, and on a success
 * status deserializes the body into the return type. On any other status the body is read and
 * thrown away, and the method returns its starting default: false, 0, an empty list or a freshly
 * constructed object. The cash and entry calls use the shared client field and stamp
 * App.AUTORIZADO.CPF_CNPJ and App.LOJA_SELECIONADA as the store key. The reseller calls use a
 * separate HttpClient on another host and send no store key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeTro.Models;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using System.Net.Http;
using DevExpress.XamarinForms.Core;
using System.Text;

namespace quabeTro.Helpers
{
    public partial class DatabaseHelper
    {
        /// <summary>
        /// Sends a TAB_CONVENIO_DEBITOS that carries only the account and store keys, so nothing
        /// narrower than the current store is selected. Returns the boolean the server sends back,
        /// or false when the status is not a success.
        /// </summary>
        public async Task<bool> ZeraAllConvenioDebito()
        {
            // Every call in this file awaits this before building its request. A new endpoint
            // should do the same so that it runs in the same order as the others.
            await Verifica_Atualizando_Servidor();
            bool RET = false;
            TAB_CONVENIO_DEBITOS CONV = new TAB_CONVENIO_DEBITOS();
            // App.AUTORIZADO is dereferenced here and must be set before any of these calls. If it
            // is null, the call throws before any request is sent.
            CONV.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            CONV.NUMERO_LOJA = App.LOJA_SELECIONADA;

            string url = "http://parking-api.example/ZeraAllConvenioDebito";
            // DateTimeZoneHandling.Local makes Json.NET write DateTime values as local time. The
            // card, room, operator and service calls use Utc instead, so dates from the two groups
            // leave the app in different zones.
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(CONV, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, insertcontent);
            if (response.IsSuccessStatusCode)
            {
                // The read task is not awaited here; .Result waits for the body text. That text is
                // then parsed as a bare JSON boolean, so a body of true or false is expected.
                var contents = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<bool>(contents.Result);
            }
            else
            {
                // The error body is read only to drain it. RET stays false, so the caller sees the
                // same value for a refusal, a server error and a genuine false answer.
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Mutates the caller's object: it stamps the store key and replaces blank fields, then
        /// posts the object. Returns the TAB_CAIXA the server sends back. On a non-success status
        /// it returns a new TAB_CAIXA with default fields, never null.
        /// </summary>
        public async Task<TAB_CAIXA> InsertCaixa(TAB_CAIXA caixa)
        {
            await Verifica_Atualizando_Servidor();
            string url = "http://parking-api.example/InsertCaixa";
            caixa.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            caixa.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // NOME_OPERADOR is the only field that falls back to a real value, App.NOME_OPERADOR.
            // An empty string counts as missing here, just as null does.
            if (String.IsNullOrEmpty(caixa.NOME_OPERADOR))
            { caixa.NOME_OPERADOR = App.NOME_OPERADOR; }
            // The remaining text fields are normalized from null or empty to "", so the JSON
            // always carries a string and never null for them.
            if (String.IsNullOrEmpty(caixa.NOME_CARTAO))
            { caixa.NOME_CARTAO = ""; }
            if (String.IsNullOrEmpty(caixa.COD_CONVENIO))
            { caixa.COD_CONVENIO = ""; }
            if (String.IsNullOrEmpty(caixa.NOME_CONVENIO))
            { caixa.NOME_CONVENIO = ""; }
            if (String.IsNullOrEmpty(caixa.NOME_SALA))
            { caixa.NOME_SALA = ""; }
            if (String.IsNullOrEmpty(caixa.PLACA))
            { caixa.PLACA = ""; }
            if (String.IsNullOrEmpty(caixa.MODELO_CARRO))
            { caixa.MODELO_CARRO = ""; }
            if (String.IsNullOrEmpty(caixa.FABRICANTE_CARRO))
            { caixa.FABRICANTE_CARRO = ""; }
            if (String.IsNullOrEmpty(caixa.COR_CARRO))
            { caixa.COR_CARRO = ""; }
            if (String.IsNullOrEmpty(caixa.NOME_EVENTO))
            { caixa.NOME_EVENTO = ""; }
            if (String.IsNullOrEmpty(caixa.NOME_TABELA))
            { caixa.NOME_TABELA = ""; } 
            if (String.IsNullOrEmpty(caixa.TAG_RF))
            { caixa.TAG_RF = ""; }
            // Missing photos become zero-length arrays. Json.NET writes a byte array as a base64
            // string, so an empty array goes out as "" rather than null. Non-null arrays pass
            // through untouched.
            if (caixa.FOTO_1 == null)
            { caixa.FOTO_1 = new byte[0]; }
            if (caixa.FOTO_2 == null)
            { caixa.FOTO_2 = new byte[0]; }
            if (caixa.FOTO_3 == null)
            { caixa.FOTO_3 = new byte[0]; }
            if (caixa.FOTO_4 == null)
            { caixa.FOTO_4 = new byte[0]; }
            if (String.IsNullOrEmpty(caixa.COD_AUTORIZACAO_CONECTCAR_SEMPARAR))
            { caixa.COD_AUTORIZACAO_CONECTCAR_SEMPARAR = ""; }

            // This empty TAB_CAIXA is what the caller receives on failure. Check a key field on
            // the result rather than testing for null.
            TAB_CAIXA RET = new TAB_CAIXA();
            StringContent insertcontent2 = new StringContent(JsonConvert.SerializeObject(caixa, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response2 = await client.PostAsync(url, insertcontent2);
            if (response2.IsSuccessStatusCode)
            {
                var contents = response2.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<TAB_CAIXA>(contents.Result);
            }
            else
            {
                await response2.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Deletes cash records using a PEDE_REL_CAIXA that holds only the account and store keys.
        /// No date or operator filter is set here, so the request is scoped only by store.
        /// </summary>
        public async Task<bool> DeleteAllCaixa()
        {
            await Verifica_Atualizando_Servidor();
            bool RET = false;
            PEDE_REL_CAIXA ped = new PEDE_REL_CAIXA();

            ped.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            ped.NUMERO_LOJA = App.LOJA_SELECIONADA;

            string url = "http://parking-api.example/DeleteAllCaixa";
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(ped, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, insertcontent);
            if (response.IsSuccessStatusCode)
            {
                var contents = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<bool>(contents.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Returns the count the server reports for the current store. A failure also yields 0,
        /// which the caller cannot tell apart from an empty lot.
        /// </summary>
        public async Task<int> GetCountAllEntrada()
        {
            await Verifica_Atualizando_Servidor();
            string url = "http://parking-api.example/GetCountAllEntrada";
            int ESTACIONADOS = 0;

            PEDE_REL_CAIXA ped = new PEDE_REL_CAIXA();

            ped.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            ped.NUMERO_LOJA = App.LOJA_SELECIONADA;
            // Ordering is forced off here, unlike the list calls below, which follow
            // App.PARAMETROS.ENTRADA_POR_PLACA.
            ped.ORDENAR_PLACA = 0;

            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(ped, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, insertcontent);
            if (response.IsSuccessStatusCode)
            {
                var contents = response.Content.ReadAsStringAsync();
                 // The body must be a bare JSON integer. A JSON object or an empty body makes
                 // DeserializeObject throw, and nothing in this method catches that.
                 ESTACIONADOS = JsonConvert.DeserializeObject<int>(contents.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return ESTACIONADOS;
        }

        /// <summary>
        /// Returns one page of entries for the current store, with the paging values passed
        /// straight through to the server.
        /// </summary>
        public async Task<List<TAB_ENTRADA>> GetAllEntradaPaginada(int OFFSET, int FETCH)
        {
            await Verifica_Atualizando_Servidor();
            string url = "http://parking-api.example/GetAllEntradaPaginada";
            List<TAB_ENTRADA> LstEntrada = new List<TAB_ENTRADA>();

            PEDE_REL_CAIXA ped = new PEDE_REL_CAIXA();

            ped.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            ped.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // No clamping happens here. A call with (40, 20) sends SQL_OFFSET 40 and SQL_FETCH 20,
            // and negative or zero values reach the server unchanged.
            ped.SQL_FETCH = FETCH;
            ped.SQL_OFFSET = OFFSET;

            // Only the exact value 1 turns on plate ordering. For example, ENTRADA_POR_PLACA of 0
            // or 2 both send ORDENAR_PLACA 0. App.PARAMETROS must be loaded before this call.
            if (App.PARAMETROS.ENTRADA_POR_PLACA == 1)
            {
                ped.ORDENAR_PLACA = 1;
            }
            else
            {
                ped.ORDENAR_PLACA = 0;
            }

            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(ped, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, insertcontent);
            if (response.IsSuccessStatusCode)
            {
                var contents = response.Content.ReadAsStringAsync();
                // If the body is the JSON literal null, the list becomes null rather than the
                // empty list created above.
                LstEntrada = JsonConvert.DeserializeObject<List<TAB_ENTRADA>>(contents.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstEntrada;
        }

        /// <summary>
        /// Same request as the paged call but with no SQL_OFFSET or SQL_FETCH. The boolean argument
        /// chooses whether photos are requested.
        /// </summary>
        public async Task<List<TAB_ENTRADA>> GetAllEntrada(bool Com_Sem_Foto)
        {
            await Verifica_Atualizando_Servidor();
            string url = "http://parking-api.example/GetAllEntrada";
            List<TAB_ENTRADA> LstEntrada = new List<TAB_ENTRADA>();

            PEDE_REL_CAIXA ped = new PEDE_REL_CAIXA();

            ped.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            ped.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // The boolean is mapped to the integer flag the request object carries: true sends
            // COM_FOTO 1 and false sends COM_FOTO 0.
            if (Com_Sem_Foto)
            {
                ped.COM_FOTO = 1;
            }
            else
            {
                ped.COM_FOTO = 0;
            }

            if (App.PARAMETROS.ENTRADA_POR_PLACA == 1)
            {
                ped.ORDENAR_PLACA = 1;
            }
            else
            {
                ped.ORDENAR_PLACA = 0;
            }

            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(ped, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, insertcontent);
            if (response.IsSuccessStatusCode)
            {
                var contents = response.Content.ReadAsStringAsync();
                LstEntrada = JsonConvert.DeserializeObject<List<TAB_ENTRADA>>(contents.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstEntrada;
        }

        /// <summary>
        /// Looks up a single entry by ID. The ID travels only in the query string, and unlike the
        /// other entry calls this request carries no store key.
        /// </summary>
        public async Task<TAB_ENTRADA> GetEntrada(string ID)
        {
            await Verifica_Atualizando_Servidor();
            string url = "http://parking-api.example/GetEntrada?ID=" + ID;
            TAB_ENTRADA LstEntrada = new TAB_ENTRADA();
            // Passing null content posts with no body, so the server sees only the query
            // parameter.
            HttpResponseMessage response = await client.PostAsync(url, null);
            if (response.IsSuccessStatusCode)
            {
                var contents = response.Content.ReadAsStringAsync();
                LstEntrada = JsonConvert.DeserializeObject<TAB_ENTRADA>(contents.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstEntrada;
        }

        /// <summary>
        /// Builds a TAB_ENTRADA as the query object and reuses the same variable for the reply. On
        /// a non-success status the caller gets back this probe itself, with PLACA,
        /// SEQUENCIAL_ENTRADA and the store key filled in, rather than an empty object.
        /// </summary>
        public async Task<TAB_ENTRADA> GetEntradaPlacaSequencial(string PLACA, int SEQUENCIAL)
        {
            await Verifica_Atualizando_Servidor();
            string url = "http://parking-api.example/GetEntradaPlacaSequencial";
            TAB_ENTRADA ENTRADA = new TAB_ENTRADA();
            ENTRADA.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            ENTRADA.NUMERO_LOJA = App.LOJA_SELECIONADA;
            ENTRADA.PLACA = PLACA;
            ENTRADA.SEQUENCIAL_ENTRADA = SEQUENCIAL;

            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(ENTRADA, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, insertcontent);
            if (response.IsSuccessStatusCode)
            {
                var contents = response.Content.ReadAsStringAsync();
                ENTRADA = JsonConvert.DeserializeObject<TAB_ENTRADA>(contents.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return ENTRADA;
        }

        /// <summary>
        /// Same pattern as InsertCaixa: it stamps the store key, blanks out nulls, posts the object
        /// and returns the server's TAB_ENTRADA. On failure it returns a new empty TAB_ENTRADA. The
        /// caller's object is modified in place.
        /// </summary>
        public async Task<TAB_ENTRADA> InsertEntrada(TAB_ENTRADA entrada)
        {
            await Verifica_Atualizando_Servidor();
            string url = "http://parking-api.example/InsertEntrada";
            entrada.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            entrada.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // Every text field below is turned from null or empty into "". Unlike InsertCaixa, no
            // field falls back to App.NOME_OPERADOR here.
            if (String.IsNullOrEmpty(entrada.PLACA))
            { entrada.PLACA = ""; }
            if (String.IsNullOrEmpty(entrada.NOME_TABELA))
            { entrada.NOME_TABELA = ""; }
            if (String.IsNullOrEmpty(entrada.MODELO_CARRO))
            { entrada.MODELO_CARRO = ""; }
            if (String.IsNullOrEmpty(entrada.FABRICANTE_CARRO))
            { entrada.FABRICANTE_CARRO = ""; }
            if (String.IsNullOrEmpty(entrada.COR_CARRO))
            { entrada.COR_CARRO = ""; }
            if (String.IsNullOrEmpty(entrada.NOME_SALA))
            { entrada.NOME_SALA = ""; }
            if (String.IsNullOrEmpty(entrada.NOME_EVENTO))
            { entrada.NOME_EVENTO = ""; }
            if (String.IsNullOrEmpty(entrada.CPF_CNPJ_MENSALISTA))
            { entrada.CPF_CNPJ_MENSALISTA = ""; }
            if (String.IsNullOrEmpty(entrada.CPF_CNPJ_CLIENTE))
            { entrada.CPF_CNPJ_CLIENTE = ""; }
            if (String.IsNullOrEmpty(entrada.TAG_RF))
            { entrada.TAG_RF = ""; }
            if (String.IsNullOrEmpty(entrada.DECLARACAO_OBJETOS))
            { entrada.DECLARACAO_OBJETOS = ""; }
            // Null photos become empty arrays, which Json.NET writes as empty base64 strings.
            if (entrada.FOTO_1 == null)
            { entrada.FOTO_1 = new byte[0]; }
            if (entrada.FOTO_2 == null)
            { entrada.FOTO_2 = new byte[0]; }
            if (entrada.FOTO_3 == null)
            { entrada.FOTO_3 = new byte[0]; }
            if (entrada.FOTO_4 == null)
            { entrada.FOTO_4 = new byte[0]; }
            // The two vehicle-tag names get the same empty-string default as the other text
            // fields.
            if (String.IsNullOrEmpty(entrada.CONECTCAR_NOME))
            { entrada.CONECTCAR_NOME = ""; }
            if (String.IsNullOrEmpty(entrada.SEMPARAR_NOME))
            { entrada.SEMPARAR_NOME = ""; }

            TAB_ENTRADA RET = new TAB_ENTRADA();
            StringContent insertcontent2 = new StringContent(JsonConvert.SerializeObject(entrada, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response2 = await client.PostAsync(url, insertcontent2);
            if (response2.IsSuccessStatusCode)
            {
                var contents = response2.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<TAB_ENTRADA>(contents.Result);
            }
            else
            {
                await response2.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Posts the caller's TAB_ENTRADA as given, without stamping the store key. The object must
        /// already carry IDENTIFICADOR and NUMERO_LOJA, typically because it came from one of the
        /// entry lookups.
        /// </summary>
        public async Task<bool> DeleteEntrada(TAB_ENTRADA entrada)
        {
            await Verifica_Atualizando_Servidor();
            bool RET = false;
            string url = "http://parking-api.example/DeleteEntrada";
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(entrada, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, insertcontent);
            if (response.IsSuccessStatusCode)
            {
                var contents = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<bool>(contents.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Returns how many cars the server counts for the given cpf in the current store, or 0 on
        /// failure.
        /// </summary>
        public async Task<int> Pega_Qtos_Carros_Mensalista_Estacionados(string cpf)
        {
            await Verifica_Atualizando_Servidor();
            int RET = 0;

            PEDE_REL_CAIXA ped = new PEDE_REL_CAIXA();

            // Two CPF fields travel together: CPF_CNPJ holds the cpf argument being counted, and
            // IDENTIFICADOR holds the logged-in account.
            ped.CPF_CNPJ = cpf;
            ped.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            ped.NUMERO_LOJA = App.LOJA_SELECIONADA;

            string url = "http://parking-api.example/Pega_Qtos_Carros_Mensalista_Estacionados";
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(ped, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, insertcontent);
            if (response.IsSuccessStatusCode)
            {
                var contents = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<int>(contents.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Sends PLACA in the query string with no body and no store key, and returns the server's
        /// boolean. A failure returns false, the same value as a car that is not parked.
        /// </summary>
        public async Task<bool> VerificaEstacionado(string PLACA)
        {
            await Verifica_Atualizando_Servidor();
            bool RET = false;
            string url = "http://parking-api.example/VerificaEstacionado?PLACA=" + PLACA;
            HttpResponseMessage response = await client.PostAsync(url, null);
            if (response.IsSuccessStatusCode)
            {
                var contents = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<bool>(contents.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Counts cars for one room. The room code goes in COD_SALA next to the store key, and 0 is
        /// returned on failure.
        /// </summary>
        public async Task<int> PegaQteCarrosNaSala(int COD_SALA)
        {
            await Verifica_Atualizando_Servidor();
            int RET = 0;

            PEDE_REL_CAIXA ped = new PEDE_REL_CAIXA();

            ped.COD_SALA = COD_SALA;
            ped.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            ped.NUMERO_LOJA = App.LOJA_SELECIONADA;

            string url = "http://parking-api.example/PegaQteCarrosNaSala";
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(ped, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, insertcontent);
            if (response.IsSuccessStatusCode)
            {
                var contents = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<int>(contents.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Reseller calls go to a different host and create their own HttpClient instead of using
        /// the shared client field. No store key is sent, so the list is not filtered by the
        /// current store.
        /// </summary>
        public async Task<List<TAB_REVENDA>> GetAllRevenda()
        {
            await Verifica_Atualizando_Servidor();
            List<TAB_REVENDA> resultado = new List<TAB_REVENDA>();

            string url = "http://login-api.example/GetAllRevenda";
            // SerializeObject(null) produces the text null, so the request body is the JSON
            // literal null sent as application/json.
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(null, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpClient clientX = new HttpClient();
            // .Result blocks until the response arrives. A send failure surfaces here as an
            // AggregateException, which is raised before the try below and so reaches the caller.
            var response = clientX.PostAsync(url, insertcontent).Result;

            // The try covers only the status check and deserialization. A malformed body ends in
            // the catch, and the method returns the empty list.
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    var conteudo = response.Content.ReadAsStringAsync();
                    resultado = JsonConvert.DeserializeObject<List<TAB_REVENDA>>(conteudo.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    // This early return yields the same empty list the method returns at the end,
                    // so both paths look alike to the caller.
                    return resultado;
                }
            }
            catch (Exception ex)
            {
                string erro = ex.ToString();
            }

            return resultado;
        }

        /// <summary>
        /// Looks up one reseller by CNPJ in the query string, with a null JSON body. On failure or
        /// a bad body it returns a new empty TAB_REVENDA.
        /// </summary>
        public async Task<TAB_REVENDA> GetRevendaByCNPJ(string CNPJ)
        {
            await Verifica_Atualizando_Servidor();
            TAB_REVENDA resultado = new TAB_REVENDA();

            string url = "http://login-api.example/GetRevendaByCNPJ?CNPJ=" + CNPJ;
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(null, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpClient clientX = new HttpClient();
            var response = clientX.PostAsync(url, insertcontent).Result;

            try
            {
                if (response.IsSuccessStatusCode)
                {
                    var conteudo = response.Content.ReadAsStringAsync();
                    resultado = JsonConvert.DeserializeObject<TAB_REVENDA>(conteudo.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    return resultado;
                }
            }
            catch (Exception ex)
            {
                string erro = ex.ToString();
            }

            return resultado;
        }

        /// <summary>
        /// Looks up a reseller by name. NOME_REVENDA is appended to the query string as given, and
        /// the body is again the literal null.
        /// </summary>
        public async Task<TAB_REVENDA> GetRevenda(string NOME_REVENDA)
        {
            await Verifica_Atualizando_Servidor();
            TAB_REVENDA resultado = new TAB_REVENDA();

            string url = "http://login-api.example/GetRevenda?NOME_REVENDA=" + NOME_REVENDA;
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(null, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpClient clientX = new HttpClient();
            var response = clientX.PostAsync(url, insertcontent).Result;

            try
            {
                if (response.IsSuccessStatusCode)
                {
                    var conteudo = response.Content.ReadAsStringAsync();
                    resultado = JsonConvert.DeserializeObject<TAB_REVENDA>(conteudo.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    return resultado;
                }
            }
            catch (Exception ex)
            {
                string erro = ex.ToString();
            }

            return resultado;
        }

        /// <summary>
        /// Posts the caller's TAB_REVENDA unchanged and returns the server's boolean. Send failures
        /// propagate from the .Result call, while a bad reply yields false.
        /// </summary>
        public async Task<bool> IncluirRevenda(TAB_REVENDA revenda)
        {
            await Verifica_Atualizando_Servidor();
            bool resultado = false;

            string url = "http://login-api.example/IncluirRevenda";
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(revenda, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpClient clientX = new HttpClient();
            var response = clientX.PostAsync(url, insertcontent).Result;

            try
            {
                if (response.IsSuccessStatusCode)
                {
                    var conteudo = response.Content.ReadAsStringAsync();
                    resultado = JsonConvert.DeserializeObject<bool>(conteudo.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    return resultado;
                }
            }
            catch (Exception ex)
            {
                string erro = ex.ToString();
            }

            return resultado;
        }

        /// <summary>
        /// Same flow as IncluirRevenda on the update endpoint. The whole object is sent, so every
        /// field the caller leaves unset goes to the server as its default value.
        /// </summary>
        public async Task<bool> UpdateRevenda(TAB_REVENDA revenda)
        {
            await Verifica_Atualizando_Servidor();
            bool resultado = false;

            string url = "http://login-api.example/UpdateRevenda";
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(revenda, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpClient clientX = new HttpClient();
            var response = clientX.PostAsync(url, insertcontent).Result;

            try
            {
                if (response.IsSuccessStatusCode)
                {
                    var conteudo = response.Content.ReadAsStringAsync();
                    resultado = JsonConvert.DeserializeObject<bool>(conteudo.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    return resultado;
                }
            }
            catch (Exception ex)
            {
                string erro = ex.ToString();
            }

            return resultado;
        }

        /// <summary>
        /// Posts the full TAB_REVENDA to the delete endpoint. A non-success status and an
        /// unreadable body both return false.
        /// </summary>
        public async Task<bool> DeleteRevenda(TAB_REVENDA revenda)
        {
            await Verifica_Atualizando_Servidor();
            bool resultado = false;

            string url = "http://login-api.example/DeleteRevenda";
            StringContent insertcontent = new StringContent(JsonConvert.SerializeObject(revenda, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local }), Encoding.UTF8, "application/json");
            HttpClient clientX = new HttpClient();
            var response = clientX.PostAsync(url, insertcontent).Result;

            try
            {
                if (response.IsSuccessStatusCode)
                {
                    var conteudo = response.Content.ReadAsStringAsync();
                    resultado = JsonConvert.DeserializeObject<bool>(conteudo.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    return resultado;
                }
            }
            catch (Exception ex)
            {
                string erro = ex.ToString();
            }

            return resultado;
        }

    }
}
