/*
 * Wraps a remote HTTP API that keeps agreement (TAB_CONVENIO), event (TAB_EVENTOS), message
 * (TAB_MSG) and password (TAB_SENHAS) records for each client identifier and selected store, and
 * seeds default parameter, message and password records. Each remote call first awaits
 * Verifica_Atualizando_Servidor, then serializes a request object to indented JSON with UTC date
 * handling, posts it through the shared client field, and on a success status deserializes the
 * reply body. Get and Insert calls stamp the request with App.AUTORIZADO.CPF_CNPJ and
 * App.LOJA_SELECIONADA, read at call time, so both must be set before those methods run. A
 * non-success status never throws here: each method falls back to an empty list, an empty or
 * request object, or false. The CriaPadrao methods fill a new record with defaults and return what
 * the matching insert returns.
 */
using quabeTro.Models;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Helpers
{
    public partial class DatabaseHelper
    {
        /// <summary>
        /// Builds a TAB_PARAMETROS with default settings for the current identifier and store and
        /// returns whatever InsertParametro returns for it, so callers get the insert's result
        /// rather than this local object. The integer settings below are each set to 0 or 1, and
        /// INX is 1.
        /// </summary>
        public async Task<TAB_PARAMETROS> CriaPadrao()
        {
            TAB_PARAMETROS Param = new TAB_PARAMETROS();

            // The key fields are read from App when this runs, so the record belongs to whichever
            // store is selected at that moment.
            Param.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            Param.NUMERO_LOJA = App.LOJA_SELECIONADA;
            Param.INX = 1;
            Param.EMITE_2_ENTRADAS = 0;
            Param.EMITE_RECIBO = 1;
            Param.EMITE_2_RECIBOS = 0;
            Param.EMITE_RECIBO_DIRETO = 1;
            Param.EMITE_RECIBO_CONTA_ZERADA = 1;
            Param.IMPRIME_MSG = 1;
            Param.USA_PROMOCAO = 0;
            Param.TEMPO_PROMOCAO = 0;
            Param.VALOR_DESCONTO_PROMOCAO = 0;
            Param.PERMITE_DAR_DESCONTO_ACRESCIMO = 0;
            Param.PERMITE_DAR_CORTESIA = 0;
            Param.TOLERANCIA_MINUTOS_SAIDA = 0;
            // All seven USA_TABELA_* day entries start at 1, so every day of the week gets the
            // same default; a per-day default would be changed in this block.
            Param.USA_TABELA_SEGUNDA = 1;
            Param.USA_TABELA_TERCA = 1;
            Param.USA_TABELA_QUARTA = 1;
            Param.USA_TABELA_QUINTA = 1;
            Param.USA_TABELA_SEXTA = 1;
            Param.USA_TABELA_SABADO = 1;
            Param.USA_TABELA_DOMINGO = 1;
            Param.TOLERANCIA_ENTRADA = 0;
            Param.GERA_RPS = 0;
            Param.GERA_NFSE = 0;
            // SERVICO_RPS is the only string setting given a value here, and it is sent even
            // though GERA_RPS and GERA_NFSE both start at 0.
            Param.SERVICO_RPS = "Servicos de Estacionamento";
            Param.CONTROLA_MARCA_MODELO = 0;
            Param.CONTROLA_COR = 0;
            Param.CONTROLA_VAGA_SALA = 0;
            Param.CONTROLA_SERVICO = 0;
            Param.CONTROLA_BOX = 0;
            Param.CONTROLA_EVENTO = 0;
            Param.PEDE_TAB_ENTRADA = 0;
            Param.PEGA_DADOS_CLIENTE = 0;
            Param.AVULSOS_SO_SERVICO = 0;
            Param.IMPRIME_CODIGO_BARRAS = 0;
            Param.IMPRIME_CODIGO_QRCODE = 0;
            Param.EVENTO_COM_AVULSO = 0;
            Param.PEDE_DECLARACAO_OBJETOS = 0;
            Param.PERGUNTA_IMPRIME = 0;
            Param.IMPRIME_CUPOM_ABERTURA = 0;
            // Of the two entry settings, only ENTRADA_POR_SEQUENCIAL starts at 1;
            // ENTRADA_POR_PLACA starts at 0.
            Param.ENTRADA_POR_SEQUENCIAL = 1;
            Param.ENTRADA_POR_PLACA = 0;
            // The M suffix makes this a decimal literal, so 5.00 is held exactly and is not
            // rounded as a binary floating value would be.
            Param.IMPOSTO_TOTAL = 5.00M;
            Param.PEDE_SO_FABRICANTE = 0;
            Param.PEDE_AVARIA = 0;
            Param.TROCA_TABELA_APOS = 0;
            Param.TABELA_APOS_HORA = 0;
            Param.QUE_HORA_APOS = 0;
            Param.ZERA_SEQ_ENTRADA = 0;
            Param.TIRA_FOTO = 0;

            // ConfigureAwait(true) behaves the same as a plain await: the continuation resumes on
            // the captured context.
            return await InsertParametro(Param).ConfigureAwait(true);
        }

        /// <summary>
        /// Fetches every agreement for the current identifier and store, sorted by NOME. The
        /// request carries only IDENTIFICADOR and NUMERO_LOJA. On a non-success status the empty
        /// list created below is returned, so an empty result alone does not show whether the store
        /// has no agreements or the call failed.
        /// </summary>
        public async Task<List<TAB_CONVENIO>> GetAllConvenio()
        {
            // Awaited first so that whatever it does has finished before App.AUTORIZADO and
            // App.LOJA_SELECIONADA are read and the request is sent.
            await Verifica_Atualizando_Servidor();

            // Each method in this file posts to an endpoint named the same as the method itself.
            string URL_WS = "http://parking-api.example/GetAllConvenio";
            List<TAB_CONVENIO> LstConvenio = new List<TAB_CONVENIO>();

            TAB_CONVENIO CONV = new TAB_CONVENIO();

            CONV.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            CONV.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // Indented formatting only adds whitespace. DateTimeZoneHandling.Utc converts any
            // DateTime values to UTC before writing them, and every call in this file uses the
            // same settings.
            var _Convenio = JsonConvert.SerializeObject(CONV, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Convenio, Encoding.UTF8, "application/json");

            // client is the instance field used by every call in this file; reads are POSTs with a
            // JSON body, the same as writes.
            var response = await client.PostAsync(URL_WS, content).ConfigureAwait(true);

            // IsSuccessStatusCode is true only for 2xx status codes; any other code leaves
            // LstConvenio as the empty list.
            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();

                // Result waits for the body string that ReadAsStringAsync started reading on the
                // line above.
                string jsonString = result.Result;
                LstConvenio = JsonConvert.DeserializeObject<List<TAB_CONVENIO>>(jsonString);

                // OrderBy is a stable sort using the default string comparer, so agreements with
                // equal NOME keep the order the server sent; for example, names B1, A, B2 where B1
                // and B2 share the name B come back as A, B1, B2.
                LstConvenio = LstConvenio.OrderBy(s => s.NOME).ToList();
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstConvenio;
        }

        /// <summary>
        /// Looks up one agreement by the CPF_CNPJ value passed in NOME. On success the server's
        /// reply replaces CONV. On a non-success status the probe object itself is returned,
        /// holding only IDENTIFICADOR, NUMERO_LOJA and CPF_CNPJ, so a non-null result does not by
        /// itself mean a record was found.
        /// </summary>
        public async Task<TAB_CONVENIO> GetConvenio(string NOME)
        {
            await Verifica_Atualizando_Servidor();

            string URL_WS = "http://parking-api.example/GetConvenio";

            TAB_CONVENIO CONV = new TAB_CONVENIO();

            CONV.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            CONV.NUMERO_LOJA = App.LOJA_SELECIONADA;
            // The one caller (AddConvenioViewModel) looks an agreement up by its CPF/CNPJ.
            CONV.CPF_CNPJ = NOME;

            var _Convenio = JsonConvert.SerializeObject(CONV, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Convenio, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();

                string jsonString = result.Result;
                // If the body is the JSON literal null, DeserializeObject returns null, so callers
                // can receive null as well as the probe object.
                CONV = JsonConvert.DeserializeObject<TAB_CONVENIO>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return CONV;
        }

        /// <summary>
        /// Creates an agreement on the server and returns the server's copy. The passed object is
        /// changed in place: its key fields are overwritten with the current identifier and store,
        /// and its null or empty address and phone fields become empty strings. On a non-success
        /// status a new, empty TAB_CONVENIO is returned, not the argument.
        /// </summary>
        public async Task<TAB_CONVENIO> InsertConvenio(TAB_CONVENIO convenio)
        {
            await Verifica_Atualizando_Servidor();

            string URL_WS = "http://parking-api.example/InsertConvenio";

            convenio.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            convenio.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // Turning null into an empty string makes these five fields serialize as "" instead of
            // JSON null; values that are already empty stay as they are. Fields outside these
            // five, such as NOME, are sent exactly as given.
            if (string.IsNullOrEmpty(convenio.RUA)) { convenio.RUA = ""; }
            if (string.IsNullOrEmpty(convenio.NUMERO)) { convenio.NUMERO = ""; }
            if (string.IsNullOrEmpty(convenio.COMPLEMENTO)) { convenio.COMPLEMENTO = ""; }
            if (string.IsNullOrEmpty(convenio.TELEFONE)) { convenio.TELEFONE = ""; }
            if (string.IsNullOrEmpty(convenio.CEP)) { convenio.CEP = ""; }

            TAB_CONVENIO RET = new TAB_CONVENIO();

            var _Convenio = JsonConvert.SerializeObject(convenio, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Convenio, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();

                string jsonString = result.Result;
                // RET is the deserialized reply and a separate object from convenio, so any values
                // the server fills in show up only in the returned object, not in the caller's
                // argument.
                RET = JsonConvert.DeserializeObject<TAB_CONVENIO>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Sends the object exactly as passed. Unlike InsertConvenio it does not stamp
        /// IDENTIFICADOR or NUMERO_LOJA, so the values already on the object are what the server
        /// receives; an object from GetAllConvenio or InsertConvenio carries them. Returns the
        /// server's boolean reply, or false on a non-success status.
        /// </summary>
        public async Task<bool> DeleteConvenio(TAB_CONVENIO convenio)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;

            string URL_WS = "http://parking-api.example/DeleteConvenio";

            var _Convenio = JsonConvert.SerializeObject(convenio, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Convenio, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var Json = response.Content.ReadAsStringAsync();

                string jsonString = Json.Result;
                // The body is read as a JSON boolean; false is returned both when the server
                // replies false and when the status is not a success, so the two cases look the
                // same to callers.
                result = JsonConvert.DeserializeObject<bool>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }

        /// <summary>
        /// Same flow as DeleteConvenio with a different endpoint: the whole object is sent
        /// unchanged, without stamping key fields, and the server's boolean comes back, or false on
        /// a non-success status.
        /// </summary>
        public async Task<bool> UpdateConvenio(TAB_CONVENIO convenio)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;

            string URL_WS = "http://parking-api.example/UpdateConvenio";

            var _Convenio = JsonConvert.SerializeObject(convenio, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Convenio, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var Json = response.Content.ReadAsStringAsync();

                string jsonString = Json.Result;
                result = JsonConvert.DeserializeObject<bool>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }

        /// <summary>
        /// Fetches every event for the current identifier and store, sorted by COD_EVENTO in
        /// ascending order; for example, codes 7, 2, 5 come back as 2, 5, 7. A non-success status
        /// yields an empty list.
        /// </summary>
        public async Task<List<TAB_EVENTOS>> GetAllEvento()
        {
            await Verifica_Atualizando_Servidor();

            string URL_WS = "http://parking-api.example/GetAllEvento";
            List<TAB_EVENTOS> LstEvento = new List<TAB_EVENTOS>();

            TAB_EVENTOS EVENTO = new TAB_EVENTOS();

            EVENTO.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            EVENTO.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var _Eventos = JsonConvert.SerializeObject(EVENTO, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Eventos, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();

                string jsonString = result.Result;
                LstEvento = JsonConvert.DeserializeObject<List<TAB_EVENTOS>>(jsonString);

                LstEvento = LstEvento.OrderBy(s => s.COD_EVENTO).ToList();
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstEvento;
        }

        /// <summary>
        /// Fetches one event by COD_EVENTO. As with GetConvenio, a non-success status returns the
        /// request object, holding only the three key fields set below, instead of a server record.
        /// </summary>
        public async Task<TAB_EVENTOS> GetEvento(int COD_EVENTO)
        {
            await Verifica_Atualizando_Servidor();

            string URL_WS = "http://parking-api.example/GetEvento";

            TAB_EVENTOS EVENTO = new TAB_EVENTOS();

            EVENTO.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            EVENTO.NUMERO_LOJA = App.LOJA_SELECIONADA;
            EVENTO.COD_EVENTO = COD_EVENTO;

            var _Evento = JsonConvert.SerializeObject(EVENTO, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Evento, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();

                string jsonString = result.Result;
                EVENTO = JsonConvert.DeserializeObject<TAB_EVENTOS>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return EVENTO;
        }

        /// <summary>
        /// Stamps the caller's event with the current identifier and store, posts it, and returns
        /// the server's copy; on a non-success status a new, empty TAB_EVENTOS is returned. Unlike
        /// InsertConvenio, no fields are normalized, so any null strings are sent as JSON null.
        /// </summary>
        public async Task<TAB_EVENTOS> InsertEvento(TAB_EVENTOS evento)
        {
            await Verifica_Atualizando_Servidor();

            string URL_WS = "http://parking-api.example/InsertEvento";

            evento.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            evento.NUMERO_LOJA = App.LOJA_SELECIONADA;

            TAB_EVENTOS RET = new TAB_EVENTOS();

            var _Evento = JsonConvert.SerializeObject(evento, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Evento, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();

                string jsonString = result.Result;
                RET = JsonConvert.DeserializeObject<TAB_EVENTOS>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Posts the event unchanged and returns the server's boolean, or false on a non-success
        /// status. Key fields are not stamped, so the values already on the object are sent.
        /// </summary>
        public async Task<bool> DeleteEvento(TAB_EVENTOS evento)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;

            string URL_WS = "http://parking-api.example/DeleteEvento";

            var _Evento = JsonConvert.SerializeObject(evento, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Evento, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var Json = response.Content.ReadAsStringAsync();

                string jsonString = Json.Result;
                result = JsonConvert.DeserializeObject<bool>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }

        /// <summary>
        /// Posts the whole event unchanged, with no key-field stamping, and returns the server's
        /// boolean; false covers both a refusal by the server and a non-success status.
        /// </summary>
        public async Task<bool> UpdateEvento(TAB_EVENTOS evento)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;

            string URL_WS = "http://parking-api.example/UpdateEvento";

            var _Evento = JsonConvert.SerializeObject(evento, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Evento, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var Json = response.Content.ReadAsStringAsync();

                string jsonString = Json.Result;
                result = JsonConvert.DeserializeObject<bool>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }

        /// <summary>
        /// Returns one TAB_MSG for the current identifier and store, not a list. On a non-success
        /// status the request object comes back with only IDENTIFICADOR and NUMERO_LOJA set, and
        /// its message fields keep whatever a new TAB_MSG holds.
        /// </summary>
        public async Task<TAB_MSG> GetAllMensagem()
        {
            await Verifica_Atualizando_Servidor();

            string URL_WS = "http://parking-api.example/GetAllMensagem";

            TAB_MSG MSG = new TAB_MSG();

            MSG.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            MSG.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var _Mensagens = JsonConvert.SerializeObject(MSG, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Mensagens, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();

                string jsonString = result.Result;
                MSG = JsonConvert.DeserializeObject<TAB_MSG>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return MSG;
        }

        /// <summary>
        /// Stamps the caller's message record with the current identifier and store, posts it, and
        /// returns the server's copy. CriaPadraoMSG uses it to seed a store's record. A non-success
        /// status yields a new, empty TAB_MSG instead of the argument.
        /// </summary>
        public async Task<TAB_MSG> InsertMensagem(TAB_MSG mensagem)
        {
            await Verifica_Atualizando_Servidor();

            string URL_WS = "http://parking-api.example/InsertMensagem";

            mensagem.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            mensagem.NUMERO_LOJA = App.LOJA_SELECIONADA;

            TAB_MSG RET = new TAB_MSG();

            var _Mensagem = JsonConvert.SerializeObject(mensagem, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Mensagem, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();

                string jsonString = result.Result;
                RET = JsonConvert.DeserializeObject<TAB_MSG>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Posts the message record unchanged, without stamping key fields, and returns the
        /// server's boolean, or false on a non-success status.
        /// </summary>
        public async Task<bool> DeleteMensagem(TAB_MSG mensagem)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;

            string URL_WS = "http://parking-api.example/DeleteMensagem";

            var _Mensagem = JsonConvert.SerializeObject(mensagem, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Mensagem, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var Json = response.Content.ReadAsStringAsync();

                string jsonString = Json.Result;
                result = JsonConvert.DeserializeObject<bool>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }

        /// <summary>
        /// Posts the whole message record unchanged and returns the server's boolean; key fields
        /// are not stamped, and a non-success status gives false.
        /// </summary>
        public async Task<bool> UpdateMensagem(TAB_MSG mensagem)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;

            string URL_WS = "http://parking-api.example/UpdateMensagem";

            var _Mensagem = JsonConvert.SerializeObject(mensagem, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Mensagem, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var Json = response.Content.ReadAsStringAsync();

                string jsonString = Json.Result;
                result = JsonConvert.DeserializeObject<bool>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }

        /// <summary>
        /// Seeds a message record for the current store with INX 1 and every message, warning,
        /// header, footer and RPS text empty, then returns what InsertMensagem returns.
        /// InsertMensagem stamps the two key fields again with the same App values, so setting them
        /// here does not change the request that is sent.
        /// </summary>
        public async Task<TAB_MSG> CriaPadraoMSG()
        {
            TAB_MSG MENS = new TAB_MSG();

            MENS.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            MENS.NUMERO_LOJA = App.LOJA_SELECIONADA;
            MENS.INX = 1;
            // Empty strings instead of null make each of the 25 text fields serialize as "", so
            // the server receives a value for every one of them.
            MENS.MENSAGEM_1 = "";
            MENS.MENSAGEM_2 = "";
            MENS.MENSAGEM_3 = "";
            MENS.MENSAGEM_4 = "";
            MENS.MENSAGEM_5 = "";
            MENS.MENSAGEM_6 = "";
            MENS.MENSAGEM_7 = "";
            MENS.MENSAGEM_8 = "";
            MENS.MENSAGEM_AVISO_1 = "";
            MENS.MENSAGEM_AVISO_2 = "";
            MENS.MENSAGEM_AVISO_3 = "";
            MENS.MENSAGEM_AVISO_4 = "";
            MENS.MENSAGEM_AVISO_5 = "";
            MENS.MENSAGEM_AVISO_6 = "";
            MENS.MENSAGEM_AVISO_7 = "";
            MENS.MENSAGEM_AVISO_8 = "";
            MENS.MENSAGEM_AVISO_9 = "";
            MENS.MENSAGEM_AVISO_10 = "";
            MENS.MENSAGEM_CABECALHO = "";
            MENS.MENSAGEM_RODAPE = "";
            MENS.MSG_RPS1 = "";
            MENS.MSG_RPS2 = "";
            MENS.MSG_RPS3 = "";
            MENS.MSG_RPS4 = "";
            MENS.MSG_RPS5 = "";

            return await InsertMensagem(MENS).ConfigureAwait(true);
        }
        
        /// <summary>
        /// Returns one TAB_SENHAS for the current identifier and store. As with GetAllMensagem, a
        /// non-success status returns the request object holding only the two key fields.
        /// </summary>
        public async Task<TAB_SENHAS> GetAllSenha()
        {
            await Verifica_Atualizando_Servidor();

            string URL_WS = "https://parking-api.example/GetAllSenha";

            TAB_SENHAS SENHA = new TAB_SENHAS();

            SENHA.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            SENHA.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var _Senha = JsonConvert.SerializeObject(SENHA, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Senha, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();

                string jsonString = result.Result;
                SENHA = JsonConvert.DeserializeObject<TAB_SENHAS>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return SENHA;
        }

        /// <summary>
        /// Stamps the caller's password record with the current identifier and store, posts it, and
        /// returns the server's copy. CriaPadraoSenha seeds a store through it. A non-success
        /// status yields a new, empty TAB_SENHAS.
        /// </summary>
        public async Task<TAB_SENHAS> InsertSenha(TAB_SENHAS senha)
        {
            await Verifica_Atualizando_Servidor();

            string URL_WS = "https://parking-api.example/InsertSenha";

            senha.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            senha.NUMERO_LOJA = App.LOJA_SELECIONADA;

            TAB_SENHAS RET = new TAB_SENHAS();

            var _Senha = JsonConvert.SerializeObject(senha, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Senha, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();

                string jsonString = result.Result;
                RET = JsonConvert.DeserializeObject<TAB_SENHAS>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Posts the password record unchanged, without stamping key fields, and returns the
        /// server's boolean, or false on a non-success status.
        /// </summary>
        public async Task<bool> DeleteSenha(TAB_SENHAS senha)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;

            string URL_WS = "https://parking-api.example/DeleteSenha";

            var _Senha = JsonConvert.SerializeObject(senha, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Senha, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var Json = response.Content.ReadAsStringAsync();

                string jsonString = Json.Result;
                result = JsonConvert.DeserializeObject<bool>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }

        /// <summary>
        /// Posts the whole password record unchanged and returns the server's boolean; false covers
        /// both a refusal by the server and a non-success status.
        /// </summary>
        public async Task<bool> UpdateSenha(TAB_SENHAS senha)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;

            string URL_WS = "https://parking-api.example/UpdateSenha";

            var _Senha = JsonConvert.SerializeObject(senha, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });

            var content = new StringContent(_Senha, Encoding.UTF8, "application/json");

            var response = await client.PostAsync(URL_WS, content);

            if (response.IsSuccessStatusCode)
            {
                var Json = response.Content.ReadAsStringAsync();

                string jsonString = Json.Result;
                result = JsonConvert.DeserializeObject<bool>(jsonString);
            }
            else
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return result;
        }

        /// <summary>
        /// Seeds a password record for the current store with INX 1, fixed string values for
        /// SENHA_MESTRE and the six supervisor fields, and 0 for each numeric setting, then returns
        /// what InsertSenha returns. InsertSenha stamps the two key fields again with the same
        /// values.
        /// </summary>
        public async Task<TAB_SENHAS> CriaPadraoSenha()
        {
            TAB_SENHAS SENHA = new TAB_SENHAS();

            SENHA.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            SENHA.NUMERO_LOJA = App.LOJA_SELECIONADA;
            SENHA.INX = 1;
            SENHA.SENHA_MESTRE = "123456";
            SENHA.SENHA_SUPERVISOR_1 = "1";
            SENHA.SENHA_SUPERVISOR_2 = "2";
            SENHA.SENHA_SUPERVISOR_3 = "3";
            SENHA.SENHA_SUPERVISOR_4 = "4";
            SENHA.SENHA_SUPERVISOR_5 = "5";
            SENHA.SENHA_SUPERVISOR_6 = "6";
            // The eleven numeric settings from here to SENHA_FECHAMENTO are all set to 0.
            SENHA.SENHA_RELATORIOS = 0;
            SENHA.SENHA_TECLA_CADMENS = 0;
            SENHA.SENHA_TECLA_CAN = 0;
            SENHA.SENHA_TECLA_CORTESIA = 0;
            SENHA.SENHA_TECLA_EXCLUI = 0;
            SENHA.SENHA_TECLA_PAG = 0;
            SENHA.SENHA_TECLA_PENDURA = 0;
            SENHA.SENHA_TECLA_PROG = 0;
            SENHA.SENHA_TECLA_RECEBE = 0;
            SENHA.SENHA_RPS = 0;
            SENHA.SENHA_FECHAMENTO = 0;

            return await InsertSenha(SENHA).ConfigureAwait(true);
        }
    }
}
