/*
 * Wraps a remote HTTP API for monthly-customer cars, extras, sequence counters, occurrences,
 * service entries and paid monthly fees, one POST per operation. Every call first awaits
 * Verifica_Atualizando_Servidor, then serializes the payload as indented JSON and posts it through
 * the shared client field. On a success status it deserializes the reply; otherwise it reads and
 * discards the body and returns a fallback: a fresh object, the object it sent, or false. Most
 * inserts and lookups stamp App.AUTORIZADO.CPF_CNPJ and App.LOJA_SELECIONADA onto the payload, so
 * both must be set before use. The CriaPadrao methods build a default record and hand it to the
 * matching Insert method.
 */
using quabeTro.Views;
using quabeTro.Models;
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace quabeTro.Helpers
{
    public partial class DatabaseHelper
    {

        #region Carro Mensalista
        /// <summary>
        /// Sends the plate twice: in the query string and in the JSON body, alongside the account
        /// id and store number. It returns the server's record on success. On a non-success status
        /// it returns the probe it built, so callers still get a non-null object. For PLACA
        /// "ABC1234", the URL ends in ?PLACA=ABC1234 and the body carries PLACA "ABC1234" with
        /// IDENTIFICADOR and NUMERO_LOJA filled in.
        /// </summary>
        public async Task<TAB_CARROS_MENSALISTAS> GetCarroMensalistaPlacaExiste(string PLACA)
        {

            // Every method here awaits this before building its request, so no POST leaves until
            // it completes. Anything it throws reaches the caller.
            await Verifica_Atualizando_Servidor();

            // The plate is concatenated into the query string exactly as given, with no encoding
            // step here.
            string _url = "http://parking-api.example/GetCarroMensalistaPlacaExiste?PLACA=" + PLACA;

            // This probe is also the failure result. After a non-success status the caller
            // receives it with only IDENTIFICADOR, NUMERO_LOJA and PLACA set.
            TAB_CARROS_MENSALISTAS CARRO = new TAB_CARROS_MENSALISTAS();
            CARRO.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            CARRO.NUMERO_LOJA = App.LOJA_SELECIONADA;
            CARRO.PLACA = PLACA;

            // Every method in this class serializes with the same settings: indented output and
            // DateTimeZoneHandling.Unspecified. Change them together so all endpoints see dates
            // the same way.
            var content = new StringContent(JsonConvert.SerializeObject(CARRO, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            // No try/catch surrounds the call. A transport failure from PostAsync propagates to
            // the caller instead of producing the fallback value.
            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                // Reading Result waits for the body read started just above. If the server replies
                // with the JSON literal null, CARRO becomes null rather than the probe.
                CARRO = JsonConvert.DeserializeObject<TAB_CARROS_MENSALISTAS>(responseString.Result);
            }
            else
            {
                // The error body is read and dropped. Nothing is thrown or logged, so a failure
                // shows only through the value returned.
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return CARRO;
        }
        /// <summary>
        /// Changes the caller's object in place before posting. It stamps the account and store,
        /// turns a null or empty COR and TAG_RF into "", and replaces a null FOTO_1 with an empty
        /// array. The caller's object keeps these changes whether or not the request succeeds. The
        /// server's reply is returned on success; otherwise the result is a new, empty record.
        /// </summary>
        public async Task<TAB_CARROS_MENSALISTAS> InsertCarroMensalista(TAB_CARROS_MENSALISTAS mensalista)
        {
            await Verifica_Atualizando_Servidor();

            string _url = "http://parking-api.example/InsertCarroMensalista";
            mensalista.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            mensalista.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // IsNullOrEmpty is true for both null and "", so the only real effect is that null is
            // sent as "" instead of a JSON null.
            if (String.IsNullOrEmpty(mensalista.COR))
            {
                mensalista.COR = "";
            }

            if (String.IsNullOrEmpty(mensalista.TAG_RF))
            {
                mensalista.TAG_RF = "";
            }

            // Json.NET writes byte arrays as base64 strings, so an empty array goes out as ""
            // where a null array would go out as null.
            if (mensalista.FOTO_1 == null)
            {
                mensalista.FOTO_1 = new byte[0];
            }


            // The failure result is a separate empty record, not the argument that was sent.
            TAB_CARROS_MENSALISTAS retorno = new TAB_CARROS_MENSALISTAS();

            var content = new StringContent(JsonConvert.SerializeObject(mensalista, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<TAB_CARROS_MENSALISTAS>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return retorno;
        }
        /// <summary>
        /// Unlike the insert, this does not stamp IDENTIFICADOR or NUMERO_LOJA. The server receives
        /// whatever values the caller's object already holds. The result is the boolean the server
        /// returns, and false after any non-success status.
        /// </summary>
        public async Task<bool> DeleteCarroMensalista(TAB_CARROS_MENSALISTAS carromensalista)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;
            string _url = "http://parking-api.example/DeleteCarroMensalista";

            var content = new StringContent(JsonConvert.SerializeObject(carromensalista, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                // The success body is expected to be a bare JSON true or false.
                result = JsonConvert.DeserializeObject<bool>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return result;
        }
        /// <summary>
        /// Posts the caller's object unchanged, without stamping the account or store. It returns
        /// the server's boolean, or false when the status is not a success.
        /// </summary>
        public async Task<bool> UpdateCarroMensalista(TAB_CARROS_MENSALISTAS carromensalista)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;
            string _url = "http://parking-api.example/UpdateCarroMensalista";

            var content = new StringContent(JsonConvert.SerializeObject(carromensalista, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<bool>(responseString.Result);

            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return result;


        }
        #endregion

        #region Extra
        /// <summary>
        /// Returns a single TAB_EXTRAS, not a list. The query object carries only the account and
        /// store. On a non-success status that same query object comes back with every other field
        /// at its default.
        /// </summary>
        public async Task<TAB_EXTRAS> GetAllExtra()
        {
            await Verifica_Atualizando_Servidor();

            string _url = "http://parking-api.example/GetAllExtra";

            TAB_EXTRAS EXTRA = new TAB_EXTRAS();

            // These two fields are the only ones set on the request, so they are what the lookup
            // can be keyed on.
            EXTRA.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            EXTRA.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var content = new StringContent(JsonConvert.SerializeObject(EXTRA, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                EXTRA = JsonConvert.DeserializeObject<TAB_EXTRAS>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return EXTRA;
        }
        /// <summary>
        /// Stamps the account and store onto the caller's object and normalizes its nine string
        /// fields, then posts it. On success it returns the server's record; otherwise it returns a
        /// new empty TAB_EXTRAS.
        /// </summary>
        public async Task<TAB_EXTRAS> InsertExtra(TAB_EXTRAS extra)
        {
            await Verifica_Atualizando_Servidor();

                string _url = "http://parking-api.example/InsertExtra";
                extra.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                extra.NUMERO_LOJA = App.LOJA_SELECIONADA;

                // Only EXTRA_S1 to EXTRA_S9 are normalized. The numeric EXTRA_D and EXTRA_I fields
                // and the EXTRA_DT dates are sent exactly as the caller left them.
                if (String.IsNullOrEmpty(extra.EXTRA_S1))
                {
                    extra.EXTRA_S1 = "";
                }
                if (String.IsNullOrEmpty(extra.EXTRA_S2))
                {
                    extra.EXTRA_S2 = "";
                }
                if (String.IsNullOrEmpty(extra.EXTRA_S3))
                {
                    extra.EXTRA_S3 = "";
                }
                if (String.IsNullOrEmpty(extra.EXTRA_S4))
                {
                    extra.EXTRA_S4 = "";
                }
                if (String.IsNullOrEmpty(extra.EXTRA_S5))
                {
                    extra.EXTRA_S5 = "";
                }
                if (String.IsNullOrEmpty(extra.EXTRA_S6))
                {
                    extra.EXTRA_S6 = "";
                }
                if (String.IsNullOrEmpty(extra.EXTRA_S7))
                {
                    extra.EXTRA_S7 = "";
                }
                if (String.IsNullOrEmpty(extra.EXTRA_S8))
                {
                    extra.EXTRA_S8 = "";
                }
                if (String.IsNullOrEmpty(extra.EXTRA_S9))
                {
                    extra.EXTRA_S9 = "";
                }



                // This empty record is what the caller gets after a non-success status.
                TAB_EXTRAS retorno = new TAB_EXTRAS();

                var content = new StringContent(JsonConvert.SerializeObject(extra, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
                {
                    DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                }), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(_url, content);
                if (response.IsSuccessStatusCode)
                {
                    Task<string> responseString = response.Content.ReadAsStringAsync();
                    retorno = JsonConvert.DeserializeObject<TAB_EXTRAS>(responseString.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
                }

                return retorno;
        }
        /// <summary>
        /// Sends the record as given, with no stamping or normalization. It returns the server's
        /// boolean, or false when the status is not a success.
        /// </summary>
        public async Task<bool> DeleteExtra(TAB_EXTRAS extra)
        {

            await Verifica_Atualizando_Servidor();

                bool result = false;
                string _url = "http://parking-api.example/DeleteExtra";

                var content = new StringContent(JsonConvert.SerializeObject(extra, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
                {
                    DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                }), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(_url, content);
                if (response.IsSuccessStatusCode)
                {
                    Task<string> responseString = response.Content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<bool>(responseString.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
                }

                return result;
        }
        /// <summary>
        /// Posts the caller's record unchanged and reports the server's boolean answer. A
        /// non-success status yields false.
        /// </summary>
        public async Task<bool> UpdateExtra(TAB_EXTRAS extra)
        {

            await Verifica_Atualizando_Servidor();

                bool result = false;
                string _url = "http://parking-api.example/UpdateExtra";

                var content = new StringContent(JsonConvert.SerializeObject(extra, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
                {
                    DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                }), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(_url, content);
                if (response.IsSuccessStatusCode)
                {
                    Task<string> responseString = response.Content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<bool>(responseString.Result);

                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
                }

                return result;
        }
        /// <summary>
        /// Builds a fully populated default extras record for the current account and store, then
        /// inserts it through InsertExtra. It does not await Verifica_Atualizando_Servidor itself,
        /// because InsertExtra does. The result is whatever InsertExtra returns, so a failed insert
        /// yields an empty TAB_EXTRAS, not the defaults built here.
        /// </summary>
        public async Task<TAB_EXTRAS> CriaPadraoExtras()
        {
            TAB_EXTRAS extra = new TAB_EXTRAS();

            extra.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            extra.NUMERO_LOJA = App.LOJA_SELECIONADA;
            // INX starts at 1 in the default record.
            extra.INX = 1;
            // DIA_MOVIMENTO is set from the local clock's day of the month, so it ranges from 1 to
            // 31. On the 15th it becomes 15, and DIA further down gets the same value.
            extra.DIA_MOVIMENTO = DateTime.Now.Day;
            extra.EXTRA_D1 = 0;
            extra.EXTRA_D2 = 0;
            extra.EXTRA_D3 = 0;
            extra.EXTRA_D4 = 0;
            extra.EXTRA_D5 = 0;
            extra.EXTRA_D6 = 0;
            extra.EXTRA_D7 = 0;
            extra.EXTRA_D8 = 0;
            extra.EXTRA_D9 = 0;
            // All five date slots start at the current local time rather than DateTime's default
            // value.
            extra.EXTRA_DT1 = DateTime.Now;
            extra.EXTRA_DT2 = DateTime.Now;
            extra.EXTRA_DT3 = DateTime.Now;
            extra.EXTRA_DT4 = DateTime.Now;
            extra.EXTRA_DT5 = DateTime.Now;
            extra.EXTRA_I1 = 0;
            extra.EXTRA_I2 = 0;
            extra.EXTRA_I3 = 0;
            extra.EXTRA_I4 = 0;
            extra.EXTRA_I5 = 0;
            extra.EXTRA_I6 = 0;
            extra.EXTRA_I7 = 0;
            extra.EXTRA_I8 = 0;
            extra.EXTRA_I9 = 0;
            // These start as "", so the string normalization in InsertExtra changes nothing for a
            // default record.
            extra.EXTRA_S1 = "";
            extra.EXTRA_S2 = "";
            extra.EXTRA_S3 = "";
            extra.EXTRA_S4 = "";
            extra.EXTRA_S5 = "";
            extra.EXTRA_S6 = "";
            extra.EXTRA_S7 = "";
            extra.EXTRA_S8 = "";
            extra.EXTRA_S9 = "";
            extra.DIA = DateTime.Now.Day;
            // CARROS starts at zero in the default record.
            extra.CARROS = 0;

            // ConfigureAwait(true) resumes on the captured context, which is the same behavior as
            // a plain await.
            return await InsertExtra(extra).ConfigureAwait(true);
        }
        #endregion

        #region Sequencial
        /// <summary>
        /// Looks up the sequence record for the current account and store and returns a single
        /// TAB_SEQUENCIAL. On a non-success status it returns the query object, which holds only
        /// those two fields.
        /// </summary>
        public async Task<TAB_SEQUENCIAL> GetAllSequencial()
        {
            await Verifica_Atualizando_Servidor();

            string _url = "http://parking-api.example/GetAllSequencial";

            TAB_SEQUENCIAL SEQ = new TAB_SEQUENCIAL();

            SEQ.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            SEQ.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var content = new StringContent(JsonConvert.SerializeObject(SEQ, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                SEQ = JsonConvert.DeserializeObject<TAB_SEQUENCIAL>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return SEQ;
        }
        /// <summary>
        /// Stamps the account and store onto the caller's record and posts it, with no string
        /// normalization. A null SERIE_RPS is therefore sent as JSON null. The server's record is
        /// returned on success; otherwise the result is a new, empty TAB_SEQUENCIAL.
        /// </summary>
        public async Task<TAB_SEQUENCIAL> InsertSequencial(TAB_SEQUENCIAL sequencial)
        {
            await Verifica_Atualizando_Servidor();

                string _url = "http://parking-api.example/InsertSequencial";
                sequencial.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                sequencial.NUMERO_LOJA = App.LOJA_SELECIONADA;

                TAB_SEQUENCIAL retorno = new TAB_SEQUENCIAL();

                var content = new StringContent(JsonConvert.SerializeObject(sequencial, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
                {
                    DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                }), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(_url, content);
                if (response.IsSuccessStatusCode)
                {
                    Task<string> responseString = response.Content.ReadAsStringAsync();
                    retorno = JsonConvert.DeserializeObject<TAB_SEQUENCIAL>(responseString.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
                }

                return retorno;
        }
        /// <summary>
        /// Posts the caller's record as given, without stamping the account or store. It returns
        /// the server's boolean, or false when the status is not a success.
        /// </summary>
        public async Task<bool> UpdateSequencial(TAB_SEQUENCIAL sequencial)
        {
            await Verifica_Atualizando_Servidor();

                bool result = false;
                string _url = "http://parking-api.example/UpdateSequencial";
                var content = new StringContent(JsonConvert.SerializeObject(sequencial, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
                {
                    DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                }), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(_url, content);
                if (response.IsSuccessStatusCode)
                {
                    Task<string> responseString = response.Content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<bool>(responseString.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
                }

                return result;
        }
        /// <summary>
        /// Creates the starting sequence record and inserts it through InsertSequencial, returning
        /// that method's result. In the defaults, SEQUENCIAL, SEQUENCIAL_ABERTURA,
        /// SEQUENCIAL_FUNDO, SEQUENCIAL_RELATORIOS, SEQUENCIAL_RPS, SEQUENCIAL_RZ and
        /// SEQUENCIAL_SANGRIA all start at 1, while SEQUENCIAL_ZERA_TOTAL starts at 0.
        /// </summary>
        public async Task<TAB_SEQUENCIAL> CriaPadraoSequencial()
        {
            TAB_SEQUENCIAL sequencial = new TAB_SEQUENCIAL();

            sequencial.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            sequencial.NUMERO_LOJA = App.LOJA_SELECIONADA;
            sequencial.INX = 1;
            sequencial.SEQUENCIAL = 1;
            sequencial.SEQUENCIAL_ABERTURA = 1;
            sequencial.SEQUENCIAL_EXTRA_1 = 0;
            sequencial.SEQUENCIAL_EXTRA_1 = 0;
            sequencial.SEQUENCIAL_EXTRA_3 = 0;
            sequencial.SEQUENCIAL_ZERA_TOTAL = 0;
            sequencial.SEQUENCIAL_FUNDO = 1;
            sequencial.SEQUENCIAL_RELATORIOS = 1;
            sequencial.SEQUENCIAL_RPS = 1;
            sequencial.SEQUENCIAL_RZ = 1;
            sequencial.SEQUENCIAL_SANGRIA = 1;
            // SERIE_RPS is the only string field in the default record, and it gets the literal
            // "E".
            sequencial.SERIE_RPS = "E";
            return await InsertSequencial(sequencial).ConfigureAwait(true);
        }
        #endregion

        #region TAB_OCORRENCIAS
        /// <summary>
        /// Posts the caller's object as the lookup key without stamping it, so the caller must fill
        /// any fields the server matches on. On success it returns the server's record; otherwise
        /// it returns a new, empty TAB_OCORRENCIAS.
        /// </summary>
        public async Task<TAB_OCORRENCIAS> GetOcorrencia(TAB_OCORRENCIAS ocorrencia)
        {
            await Verifica_Atualizando_Servidor();

            string _url = "http://parking-api.example/GetOcorrencia";

            TAB_OCORRENCIAS retorno = new TAB_OCORRENCIAS();


            var content = new StringContent(JsonConvert.SerializeObject(ocorrencia, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<TAB_OCORRENCIAS>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return retorno;
        }
        /// <summary>
        /// Stamps the account and store onto the caller's object and posts it, with no
        /// normalization of other fields. On success it returns the server's record; otherwise it
        /// returns a new, empty one.
        /// </summary>
        public async Task<TAB_OCORRENCIAS> InsertOcorrencia(TAB_OCORRENCIAS ocorrencia)
        {
            await Verifica_Atualizando_Servidor();

                string _url = "http://parking-api.example/InsertOcorrencia";

                ocorrencia.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                ocorrencia.NUMERO_LOJA = App.LOJA_SELECIONADA;


                TAB_OCORRENCIAS retorno = new TAB_OCORRENCIAS();

                var content = new StringContent(JsonConvert.SerializeObject(ocorrencia, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
                {
                    DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                }), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(_url, content);
                if (response.IsSuccessStatusCode)
                {
                    Task<string> responseString = response.Content.ReadAsStringAsync();
                    retorno = JsonConvert.DeserializeObject<TAB_OCORRENCIAS>(responseString.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
                }

                return retorno;
        }
        /// <summary>
        /// Posts the caller's record unchanged, with no stamping. The parameter is overwritten with
        /// the server's reply on success. After a non-success status the method returns the very
        /// object it was given, not an empty record.
        /// </summary>
        public async Task<TAB_OCORRENCIAS> UpdateOcorrencia(TAB_OCORRENCIAS ocorrencia)
        {
            await Verifica_Atualizando_Servidor();

            string _url = "http://parking-api.example/UpdateOcorrencia";

            TAB_OCORRENCIAS retorno = new TAB_OCORRENCIAS();

            var content = new StringContent(JsonConvert.SerializeObject(ocorrencia, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                // The reply replaces the local parameter variable only. The caller's own reference
                // still points to the object that was sent.
                ocorrencia = JsonConvert.DeserializeObject<TAB_OCORRENCIAS>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return ocorrencia;
        }
        /// <summary>
        /// Builds a payload that holds nothing but the current account and store, so those two
        /// values are the only scope the request carries. It returns the server's boolean, or false
        /// when the status is not a success.
        /// </summary>
        public async Task<bool> DeleteAllOcorrencia()
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;
            string _url = "http://parking-api.example/DeleteAllOcorrencia";

           
            TAB_OCORRENCIAS ocorr = new TAB_OCORRENCIAS();
            ocorr.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            ocorr.NUMERO_LOJA = App.LOJA_SELECIONADA;




            var content = new StringContent(JsonConvert.SerializeObject(ocorr, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<bool>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return result;
        }
        #endregion

        #region TAB_ENTRADA_SERVICOS
        public async Task<List<TAB_ENTRADA_SERVICOS>> GetEntradaServico(string Id)
        {
            await Verifica_Atualizando_Servidor();

            // The id travels only in the query string, concatenated as given.
            string _url = "http://parking-api.example/GetEntradaServico?Id="+ Id;

            List<TAB_ENTRADA_SERVICOS> LstServ = new List<TAB_ENTRADA_SERVICOS>();



            // The POST is sent with no body, which is the only place in this class where content
            // is null.
            HttpResponseMessage response = await client.PostAsync(_url, null);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                // A success reply is expected to be a JSON array. If the status is not a success,
                // the caller gets the empty, non-null list created above.
                LstServ = JsonConvert.DeserializeObject<List<TAB_ENTRADA_SERVICOS>>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return LstServ;
        }
        /// <summary>
        /// Stamps the account and store, turns a null ID_TAB_ENTRADA or DESCRICAO_SERVICO into "",
        /// and posts the caller's object. On success it returns the server's record; otherwise it
        /// returns a new, empty TAB_ENTRADA_SERVICOS.
        /// </summary>
        public async Task<TAB_ENTRADA_SERVICOS> InsertEntradaServico(TAB_ENTRADA_SERVICOS entradaservico)
        {
            await Verifica_Atualizando_Servidor();

                string _url = "http://parking-api.example/InsertEntradaServico";


                entradaservico.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
                entradaservico.NUMERO_LOJA = App.LOJA_SELECIONADA;

                if (String.IsNullOrEmpty(entradaservico.ID_TAB_ENTRADA))
                {
                    entradaservico.ID_TAB_ENTRADA = "";
                }
                if (String.IsNullOrEmpty(entradaservico.DESCRICAO_SERVICO))
                {
                    entradaservico.DESCRICAO_SERVICO = "";
                }

                TAB_ENTRADA_SERVICOS retorno = new TAB_ENTRADA_SERVICOS();

                var content = new StringContent(JsonConvert.SerializeObject(entradaservico, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
                {
                    DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                }), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(_url, content);
                if (response.IsSuccessStatusCode)
                {
                    Task<string> responseString = response.Content.ReadAsStringAsync();
                    retorno = JsonConvert.DeserializeObject<TAB_ENTRADA_SERVICOS>(responseString.Result);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
                }

                return retorno;
        }
        /// <summary>
        /// Sends the given entry unchanged, with no stamping. It returns the server's boolean, or
        /// false when the status is not a success.
        /// </summary>
        public async Task<bool> DeleteEntradaServico(TAB_ENTRADA_SERVICOS value)
        {
            await Verifica_Atualizando_Servidor();

            bool result = false;
            string _url = "http://parking-api.example/DeleteEntradaServico";

            var content = new StringContent(JsonConvert.SerializeObject(value, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<bool>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return result;
        }
        #endregion

        #region TAB_MENSALIDADE_PAGA

        /// <summary>
        /// Stamps the account and store, normalizes CPF_CNPJ_MENSALISTA, NOME and NOME_OPERADOR
        /// from null to "", and posts the record. Unlike the other inserts here, it has no separate
        /// fallback object. After a non-success status it returns the argument itself, already
        /// stamped and normalized.
        /// </summary>
        public async Task<TAB_MENSALIDADE_PAGA> InsertMensalidadePaga(TAB_MENSALIDADE_PAGA menspaga)
        {
            await Verifica_Atualizando_Servidor();

            string _url = "http://parking-api.example/InsertMensalidadePaga";
            menspaga.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            menspaga.NUMERO_LOJA = App.LOJA_SELECIONADA;

            if (String.IsNullOrEmpty(menspaga.CPF_CNPJ_MENSALISTA))
            {
                menspaga.CPF_CNPJ_MENSALISTA = "";
            }
            if (String.IsNullOrEmpty(menspaga.NOME))
            {
                menspaga.NOME = "";
            }
            if (String.IsNullOrEmpty(menspaga.NOME_OPERADOR))
            {
                menspaga.NOME_OPERADOR = "";
            }
            var content = new StringContent(JsonConvert.SerializeObject(menspaga, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await client.PostAsync(_url, content);
            if (response.IsSuccessStatusCode)
            {
                Task<string> responseString = response.Content.ReadAsStringAsync();
                // On success only the local parameter is replaced by the server's record. The
                // caller's reference keeps the stamped and normalized object that was sent.
                menspaga = JsonConvert.DeserializeObject<TAB_MENSALIDADE_PAGA>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: true);
            }

            return menspaga;
        }

        #endregion


    }
}
