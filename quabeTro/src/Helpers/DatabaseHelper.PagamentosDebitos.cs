/*
 * Sends payment, debit, RPS and service records to a remote HTTP API, with one method per
 * endpoint, and every method follows the same path. It awaits Verifica_Atualizando_Servidor,
 * builds a request object, serializes it to indented JSON, POSTs it through the shared client
 * field, then deserializes the response body into the return type. Each request carries
 * App.AUTORIZADO.CPF_CNPJ as IDENTIFICADOR and App.LOJA_SELECIONADA as NUMERO_LOJA, so a null
 * App.AUTORIZADO throws before anything is sent. Insert methods write those values onto the
 * caller's object and replace blank text fields before posting. A non-success status never throws;
 * the method returns its preset default instead, while transport failures from PostAsync propagate
 * to the caller.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using quabeTro.Models;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Net.Http.Headers;

namespace quabeTro.Helpers
{
    public partial class DatabaseHelper
    {
        /// <summary>
        /// Asks the server to delete the given record and returns the bool it answers with. The
        /// object is serialized as given: unlike the insert methods, IDENTIFICADOR and NUMERO_LOJA
        /// are not filled from App here, so the server sees whatever values the caller set.
        /// </summary>
        public async Task<bool> DeleteMensalidadePaga(TAB_MENSALIDADE_PAGA menspaga)
        {
            // Awaited before anything else, as in every method here, so no request is built or
            // sent until it completes.
            await Verifica_Atualizando_Servidor();

            #region RETORNO

            // Default result, which stays false whenever the server answers with a non-success
            // status.
            bool RET = false;

            #endregion

            // Website URL to POST data

            string strWeb = "http://parkapi.example/DeleteMensalidadePaga";

            #region PARAMETROS

            // DateTimeZoneHandling.Unspecified makes Json.NET write DateTime values without
            // converting them or adding a UTC or offset suffix, so the server receives the
            // wall-clock value held in the object; Formatting.Indented only adds whitespace to the
            // payload.
            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(menspaga,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            // Network or DNS failures surface as exceptions from PostAsync and are not caught
            // here; only the HTTP status is handled below.
            var response = await client.PostAsync(strWeb, Conteudo);

            // IsSuccessStatusCode is true for status codes 200 to 299, and only then is the body
            // parsed as the result.
            if (response.IsSuccessStatusCode)
            {
                // jsonString holds the read task itself; .Result on the next line waits
                // synchronously for the body text before it is deserialized.
                var jsonString = response.Content.ReadAsStringAsync();
                // The body is expected to be the JSON literal true or false; text that Json.NET
                // cannot convert to bool makes DeserializeObject throw.
                RET = JsonConvert.DeserializeObject<bool>(jsonString.Result);
            }
            else
            {
                // The error body is read and awaited but its text is not kept, so the method falls
                // through and returns false; ConfigureAwait(true) resumes on the captured context,
                // the same as a plain await.
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Sends a date range built from the six integer parts to the Pega_Mensalidade_Paga
        /// endpoint and returns the list of TAB_MENSALIDADE_PAGA the server answers with; which
        /// records fall in the range is decided by the server.
        /// </summary>
        public async Task<List<TAB_MENSALIDADE_PAGA>> Pega_Mensalidade_Paga(int ANO_ATUAL, int MES_ATUAL, int DIA_ATUAL, int ANO_ANTECIPADO, int MES_VENCIMENTO_ANTECIPADO, int DIA_VENCIMENTO_CADASTRADO)
        {
            await Verifica_Atualizando_Servidor();

            #region DATA

            // Parts are joined year first with slashes and no zero padding, so month 3 and day 7
            // give "<year>/3/7".
            String atual = ANO_ATUAL.ToString() + "/" + MES_ATUAL.ToString() + "/" + DIA_ATUAL.ToString();
            // The second date combines the advance year and month with the registered due day; if
            // that day does not exist in that month, such as day 31 with month 4, the parse below
            // throws.
            String ultima = ANO_ANTECIPADO.ToString() + "/" + MES_VENCIMENTO_ANTECIPADO.ToString() + "/" + DIA_VENCIMENTO_CADASTRADO.ToString();

            // Convert.ToDateTime parses with the current culture, and an invalid combination
            // throws FormatException here, before any request is sent.
            DateTime DATA_ATUAL = Convert.ToDateTime(atual);
            DateTime DATA_ANTECIPADO = Convert.ToDateTime(ultima);

            #endregion

            // Website URL to POST data

            string strWeb = "http://parkapi.example/Pega_Mensalidade_Paga";

            #region RETORNO

            // Returned empty when the status is not a success.
            List<TAB_MENSALIDADE_PAGA> LstPagos = new List<TAB_MENSALIDADE_PAGA>();

            #endregion

            #region IDENTIFICADOR

            // PEDE_REL_CAIXA serves as the request envelope: only identity, store and the two
            // dates are set, and its remaining fields are serialized at their defaults.
            PEDE_REL_CAIXA rel = new PEDE_REL_CAIXA()
            {
                IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                NUMERO_LOJA = App.LOJA_SELECIONADA,
                DATA_INICIO = DATA_ATUAL,
                DATA_FINAL = DATA_ANTECIPADO,
            };

            #endregion

            // Serialized with the same settings as every other request, so DATA_INICIO and
            // DATA_FINAL go out without zone conversion, keeping the values parsed above.
            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(rel,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                // A JSON null body makes DeserializeObject return null, so callers can receive
                // null here instead of an empty list.
                LstPagos = JsonConvert.DeserializeObject<List<TAB_MENSALIDADE_PAGA>>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstPagos;

        }

        /// <summary>
        /// Returns the debits the server lists for one CPF_CNPJ_MENSALISTA, sending a
        /// TAB_MENSALISTAS_DEBITOS that carries only identity, store and that key.
        /// </summary>
        public async Task<List<TAB_MENSALISTAS_DEBITOS>> GetAllMensalistaDebito(string CPF_CNPJ_MENSALISTA)
        {
            await Verifica_Atualizando_Servidor();

            // Website URL to POST data

            string strWeb = "http://parkapi.example/GetAllMensalistaDebito";

            #region RETORNO

            List<TAB_MENSALISTAS_DEBITOS> LstDebitos = new List<TAB_MENSALISTAS_DEBITOS>();

            #endregion

            #region IDENTIFICADOR

            // A fresh object is used as the query, so the parameter passes through as given; a
            // null CPF_CNPJ_MENSALISTA is serialized as JSON null, because no empty-string
            // fallback is applied here as in the insert methods.
            TAB_MENSALISTAS_DEBITOS mensdebito = new TAB_MENSALISTAS_DEBITOS()
            {
                IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                NUMERO_LOJA = App.LOJA_SELECIONADA,
                CPF_CNPJ_MENSALISTA = CPF_CNPJ_MENSALISTA
            };

            #endregion

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(mensdebito,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                LstDebitos = JsonConvert.DeserializeObject<List<TAB_MENSALISTAS_DEBITOS>>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstDebitos;
        }

        /// <summary>
        /// Writes the current identity and store onto the caller's debit, fills blank text fields,
        /// posts it, and returns the object the server sends back. The caller's instance is
        /// modified in place before sending, even if the request then fails.
        /// </summary>
        public async Task<TAB_MENSALISTAS_DEBITOS> InsertMensalistaDebito(TAB_MENSALISTAS_DEBITOS mensdebito)
        {
            await Verifica_Atualizando_Servidor();

            // Website URL to POST data

            string strWeb = "http://parkapi.example/InsertMensalistaDebito";

            #region IDENTIFICADOR

            // Overwrites whatever IDENTIFICADOR and NUMERO_LOJA the caller set.
            mensdebito.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            mensdebito.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // Each null text field becomes "" so the JSON carries an empty string instead of null;
            // an existing "" also matches IsNullOrEmpty, and reassigning it changes nothing.
            if (String.IsNullOrEmpty(mensdebito.CPF_CNPJ_MENSALISTA))
            {
                mensdebito.CPF_CNPJ_MENSALISTA = "";
            }

            if (String.IsNullOrEmpty(mensdebito.NOME))
            {
                mensdebito.NOME = "";
            }

            if (String.IsNullOrEmpty(mensdebito.PLACA))
            {
                mensdebito.PLACA = "";
            }

            if (String.IsNullOrEmpty(mensdebito.DESCRICAO_SERVICO))
            {
                mensdebito.DESCRICAO_SERVICO = "";
            }

            #endregion

            #region RETORNO

            // On a non-success status this blank object is returned, not the caller's instance.
            TAB_MENSALISTAS_DEBITOS RET = new TAB_MENSALISTAS_DEBITOS();

            #endregion

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(mensdebito,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                // The result is a new instance parsed from the response, not the object passed in.
                RET = JsonConvert.DeserializeObject<TAB_MENSALISTAS_DEBITOS>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Posts a new TAB_MENSALISTAS_DEBITOS holding only identity, store and CPF_DO_MENSALISTA,
        /// and returns the server's bool, or false on a non-success status.
        /// </summary>
        public async Task<bool> DeleteMensalistaDebito(string CPF_DO_MENSALISTA)
        {
            await Verifica_Atualizando_Servidor();

            #region RETORNO

            bool RET = false;

            #endregion

            // Website URL to POST data

            string strWeb = "http://parkapi.example/DeleteMensalistaDebito";

            #region PARAMETROS

            // The parameter is copied into CPF_CNPJ_MENSALISTA, the same field
            // GetAllMensalistaDebito sends its key in.
            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(new TAB_MENSALISTAS_DEBITOS { IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ, NUMERO_LOJA = App.LOJA_SELECIONADA, CPF_CNPJ_MENSALISTA = CPF_DO_MENSALISTA },
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<bool>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Same flow as InsertMensalistaDebito for TAB_MENSAL_SALA_PAGA. Identity and store are
        /// written onto the caller's object, NOME_OPERADOR and NOME_SALA fall back to "", and the
        /// server's copy or a blank object is returned.
        /// </summary>
        public async Task<TAB_MENSAL_SALA_PAGA> InsertMensalSalaPaga(TAB_MENSAL_SALA_PAGA salapaga)
        {
            await Verifica_Atualizando_Servidor();

            // Website URL to POST data

            string strWeb = "http://parkapi.example/InsertMensalSalaPaga";

            #region IDENTIFICADOR

            salapaga.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            salapaga.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // Unlike InsertConvenioPago, a blank NOME_OPERADOR here becomes "" rather than
            // App.NOME_OPERADOR.
            if (String.IsNullOrEmpty(salapaga.NOME_OPERADOR))
            {
                salapaga.NOME_OPERADOR = "";
            }

            if (String.IsNullOrEmpty(salapaga.NOME_SALA))
            {
                salapaga.NOME_SALA = "";
            }

            #endregion

            #region RETORNO

            TAB_MENSAL_SALA_PAGA RET = new TAB_MENSAL_SALA_PAGA();

            #endregion

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(salapaga,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<TAB_MENSAL_SALA_PAGA>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Posts the caller's TAB_MENSAL_SALA_PAGA unchanged and returns the server's bool;
        /// identity and store are not filled here, so they are sent as the caller set them.
        /// </summary>
        public async Task<bool> DeleteAllMensalSalaPaga(TAB_MENSAL_SALA_PAGA salapaga)
        {
            await Verifica_Atualizando_Servidor();

            #region RETORNO

            bool RET = false;

            #endregion

            // Website URL to POST data

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(salapaga,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");


            // The content is built before the URL here, the reverse of the other methods; the
            // order has no effect, since neither step depends on the other.
            string strWeb = "http://parkapi.example/DeleteAllMensalSalaPaga";

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<bool>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;

        }

        /// <summary>
        /// Mirrors Pega_Mensalidade_Paga step for step, with the same date building and parsing,
        /// but posts to its own endpoint and deserializes TAB_MENSAL_SALA_PAGA items. A change to
        /// the date rules has to be made in both methods to keep them matching.
        /// </summary>
        public async Task<List<TAB_MENSAL_SALA_PAGA>> Pega_Mensalidade_Sala_Paga(int ANO_ATUAL, int MES_ATUAL, int DIA_ATUAL, int ANO_ANTECIPADO, int MES_VENCIMENTO_ANTECIPADO, int DIA_VENCIMENTO_CADASTRADO)
        {
            await Verifica_Atualizando_Servidor();

            #region DATA

            String atual = ANO_ATUAL.ToString() + "/" + MES_ATUAL.ToString() + "/" + DIA_ATUAL.ToString();
            String ultima = ANO_ANTECIPADO.ToString() + "/" + MES_VENCIMENTO_ANTECIPADO.ToString() + "/" + DIA_VENCIMENTO_CADASTRADO.ToString();

            // Same FormatException rule as in Pega_Mensalidade_Paga: a day that does not exist in
            // the given month stops the call before the POST.
            DateTime DATA_ATUAL = Convert.ToDateTime(atual);
            DateTime DATA_ANTECIPADO = Convert.ToDateTime(ultima);

            #endregion

            // Website URL to POST data

            string strWeb = "http://parkapi.example/Pega_Mensalidade_Sala_Paga";

            #region RETORNO

            List<TAB_MENSAL_SALA_PAGA> LstPagos = new List<TAB_MENSAL_SALA_PAGA>();

            #endregion

            #region IDENTIFICADOR

            PEDE_REL_CAIXA rel = new PEDE_REL_CAIXA()
            {
                IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                NUMERO_LOJA = App.LOJA_SELECIONADA,
                DATA_INICIO = DATA_ATUAL,
                DATA_FINAL = DATA_ANTECIPADO,
            };

            #endregion

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(rel,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                // A JSON null body yields null here, as in Pega_Mensalidade_Paga.
                LstPagos = JsonConvert.DeserializeObject<List<TAB_MENSAL_SALA_PAGA>>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstPagos;

        }

        /// <summary>
        /// Writes identity and store onto the caller's TAB_RPS and replaces each blank text field
        /// among SERIE, CPF_CNPJ, NOME, END, AUTORIZACAO, LINK_PDF and LINK_XML with "". It then
        /// posts the record and returns the server's copy, or a blank TAB_RPS on a non-success
        /// status.
        /// </summary>
        public async Task<TAB_RPS> InsertRPS(TAB_RPS rps)
        {
            await Verifica_Atualizando_Servidor();

            // Website URL to POST data

            string strWeb = "http://parkapi.example/InsertRPS";

            #region IDENTIFICADOR

            rps.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            rps.NUMERO_LOJA = App.LOJA_SELECIONADA;

            if (String.IsNullOrEmpty(rps.SERIE))
            {
                rps.SERIE = "";
            }
            
            // rps.CPF_CNPJ is the record's own field, separate from the App.AUTORIZADO.CPF_CNPJ
            // written into IDENTIFICADOR above.
            if (String.IsNullOrEmpty(rps.CPF_CNPJ))
            {
                rps.CPF_CNPJ = "";
            }

            if (String.IsNullOrEmpty(rps.NOME))
            {
                rps.NOME = "";
            }

            if (String.IsNullOrEmpty(rps.END))
            {
                rps.END = "";
            }
            
            if (String.IsNullOrEmpty(rps.AUTORIZACAO))
            {
                rps.AUTORIZACAO = "";
            }
            
            if (String.IsNullOrEmpty(rps.LINK_PDF))
            {
                rps.LINK_PDF = "";
            }

            if (String.IsNullOrEmpty(rps.LINK_XML))
            {
                rps.LINK_XML = "";
            }
            
            #endregion

            #region RETORNO

            TAB_RPS RET = new TAB_RPS();

            #endregion

            #region PARAMETROS

            // Any field not handled above goes out exactly as the caller set it.
            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(rps,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<TAB_RPS>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Same insert flow for TAB_SERVICOS_VENDIDOS; only DESCRICAO_SERVICO gets the empty-string
        /// fallback, so any other null text field is sent as JSON null.
        /// </summary>
        public async Task<TAB_SERVICOS_VENDIDOS> InsertServicoVendido(TAB_SERVICOS_VENDIDOS servvendido)
        {
            await Verifica_Atualizando_Servidor();

            // Website URL to POST data

            string strWeb = "http://parkapi.example/InsertServicoVendido";

            #region IDENTIFICADOR

            servvendido.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            servvendido.NUMERO_LOJA = App.LOJA_SELECIONADA;

            if (String.IsNullOrEmpty(servvendido.DESCRICAO_SERVICO))
            {
                servvendido.DESCRICAO_SERVICO = "";
            }

            #endregion

            #region RETORNO

            TAB_SERVICOS_VENDIDOS RET = new TAB_SERVICOS_VENDIDOS();

            #endregion

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(servvendido,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<TAB_SERVICOS_VENDIDOS>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Takes no arguments: the request holds only identity and store, so nothing but the
        /// current App.AUTORIZADO and App.LOJA_SELECIONADA values is sent to select what the server
        /// deletes.
        /// </summary>
        public async Task<bool> DeleteAllServicoVendido()
        {
            await Verifica_Atualizando_Servidor();

            #region RETORNO

            bool RET = false;

            #endregion

            // Website URL to POST data

            string strWeb = "http://parkapi.example/DeleteAllServicoVendido";

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(new TAB_SERVICOS_VENDIDOS { IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ, NUMERO_LOJA = App.LOJA_SELECIONADA },
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<bool>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Lists TAB_CONVENIO_PAGO records for the current identity and store; the query object
        /// carries no other filter.
        /// </summary>
        public async Task<List<TAB_CONVENIO_PAGO>> GetAllConvenioPago()
        {
            await Verifica_Atualizando_Servidor();

            // Website URL to POST data

            string strWeb = "http://parkapi.example/GetAllConvenioPago";

            #region RETORNO

            List<TAB_CONVENIO_PAGO> LstConvPago = new List<TAB_CONVENIO_PAGO>();

            #endregion

            #region IDENTIFICADOR

            TAB_CONVENIO_PAGO convpago = new TAB_CONVENIO_PAGO()
            {
                IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                NUMERO_LOJA = App.LOJA_SELECIONADA,
            };

            #endregion

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(convpago,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                // A JSON null body leaves LstConvPago null rather than empty.
                LstConvPago = JsonConvert.DeserializeObject<List<TAB_CONVENIO_PAGO>>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstConvPago;

        }

        /// <summary>
        /// Unlike the other inserts, this one has no separate result variable. The parameter is
        /// reassigned with the server's copy on success, and on a non-success status the caller's
        /// own instance, already updated and filled, is returned rather than a blank one.
        /// </summary>
        public async Task<TAB_CONVENIO_PAGO> InsertConvenioPago(TAB_CONVENIO_PAGO convpago)
        {
            await Verifica_Atualizando_Servidor();

            // Website URL to POST data

            string strWeb = "http://parkapi.example/InsertConvenioPago";

            #region IDENTIFICADOR

            convpago.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            convpago.NUMERO_LOJA = App.LOJA_SELECIONADA;

            if (String.IsNullOrEmpty(convpago.CPF_CNPJ_CONVENIO))
            {
                convpago.CPF_CNPJ_CONVENIO = "";
            }

            if (String.IsNullOrEmpty(convpago.NOME))
            {
                convpago.NOME = "";
            }

            // The only fallback in this part that uses a value other than "": a blank
            // NOME_OPERADOR takes App.NOME_OPERADOR, and if that is null the field is still sent
            // as null.
            if (String.IsNullOrEmpty(convpago.NOME_OPERADOR))
            {
                convpago.NOME_OPERADOR = App.NOME_OPERADOR;
            }

            #endregion

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(convpago,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                // After this line convpago refers to the deserialized instance; the caller's
                // reference still points to the original, which was updated above.
                convpago = JsonConvert.DeserializeObject<TAB_CONVENIO_PAGO>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return convpago;
        }

        /// <summary>
        /// Posts the caller's TAB_CONVENIO_PAGO as given, like DeleteAllMensalSalaPaga, and returns
        /// the server's bool; identity and store are not filled in here.
        /// </summary>
        public async Task<bool> DeleteAllConvenioPago(TAB_CONVENIO_PAGO convpago)
        {
            await Verifica_Atualizando_Servidor();

            #region RETORNO

            bool RET = false;

            #endregion

            // Website URL to POST data

            string strWeb = "http://parkapi.example/DeleteAllConvenioPago";

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(convpago,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<bool>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Lists TAB_CONVENIO_DEBITOS for one code, sent in the CPF_CNPJ field of a PEDE_REL_CAIXA;
        /// DATA_INICIO and DATA_FINAL are left unset in this request, unlike in
        /// Pega_Mensalidade_Paga.
        /// </summary>
        public async Task<List<TAB_CONVENIO_DEBITOS>> GetAllConvenioDebitoCPFCNPJ(string CPF_CNPJ_CODIGO_CONV)
        {
            await Verifica_Atualizando_Servidor();

            // Website URL to POST data

            string strWeb = "http://parkapi.example/GetAllConvenioDebitoCPFCNPJ";

            #region RETORNO

            List<TAB_CONVENIO_DEBITOS> LstConvDeb = new List<TAB_CONVENIO_DEBITOS>();

            #endregion

            #region IDENTIFICADOR

            // The code travels in PEDE_REL_CAIXA.CPF_CNPJ here, while InsertConvenioDebito and
            // DeleteAllConvenioDebito carry it in TAB_CONVENIO_DEBITOS.CPF_CNPJ_CODIGO_CONV.
            PEDE_REL_CAIXA rel = new PEDE_REL_CAIXA()
            {
                IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                NUMERO_LOJA = App.LOJA_SELECIONADA,
                CPF_CNPJ = CPF_CNPJ_CODIGO_CONV
            };

            #endregion

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(rel,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                LstConvDeb = JsonConvert.DeserializeObject<List<TAB_CONVENIO_DEBITOS>>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstConvDeb;
        }

        /// <summary>
        /// Same as GetAllConvenioDebitoCPFCNPJ without the code filter, and it sends a
        /// TAB_CONVENIO_DEBITOS instead of a PEDE_REL_CAIXA.
        /// </summary>
        public async Task<List<TAB_CONVENIO_DEBITOS>> GetAllConvenioDebito()
        {
            await Verifica_Atualizando_Servidor();

            // Website URL to POST data

            string strWeb = "http://parkapi.example/GetAllConvenioDebito";

            #region RETORNO

            List<TAB_CONVENIO_DEBITOS> LstConvDeb = new List<TAB_CONVENIO_DEBITOS>();

            #endregion

            #region IDENTIFICADOR

            TAB_CONVENIO_DEBITOS convdeb = new TAB_CONVENIO_DEBITOS()
            {
                IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ,
                NUMERO_LOJA = App.LOJA_SELECIONADA,
            };

            #endregion

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(convdeb,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                LstConvDeb = JsonConvert.DeserializeObject<List<TAB_CONVENIO_DEBITOS>>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstConvDeb;
        }

        /// <summary>
        /// Insert flow for TAB_CONVENIO_DEBITOS. Four text fields get the empty-string fallback,
        /// the caller's object is modified in place, and a blank object is returned on a
        /// non-success status.
        /// </summary>
        public async Task<TAB_CONVENIO_DEBITOS> InsertConvenioDebito(TAB_CONVENIO_DEBITOS convdebito)
        {
            await Verifica_Atualizando_Servidor();

            // Website URL to POST data

            string strWeb = "http://parkapi.example/InsertConvenioDebito";

            #region IDENTIFICADOR

            convdebito.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            convdebito.NUMERO_LOJA = App.LOJA_SELECIONADA;

            if (String.IsNullOrEmpty(convdebito.CPF_CNPJ_CODIGO_CONV))
            {
                convdebito.CPF_CNPJ_CODIGO_CONV = "";
            }

            if (String.IsNullOrEmpty(convdebito.NOME))
            {
                convdebito.NOME = "";
            }

            // ID_TAB_ENTRADA is a string in this model, so it takes the same "" fallback as the
            // name fields.
            if (String.IsNullOrEmpty(convdebito.ID_TAB_ENTRADA))
            {
                convdebito.ID_TAB_ENTRADA = "";
            }

            if (String.IsNullOrEmpty(convdebito.PLACA))
            {
                convdebito.PLACA = "";
            }

            #endregion

            #region RETORNO

            TAB_CONVENIO_DEBITOS RET = new TAB_CONVENIO_DEBITOS();

            #endregion

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(convdebito,
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<TAB_CONVENIO_DEBITOS>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;
        }

        /// <summary>
        /// Posts a new TAB_CONVENIO_DEBITOS holding identity, store and the parameter in
        /// CPF_CNPJ_CODIGO_CONV, the field InsertConvenioDebito fills, and returns the server's
        /// bool, or false on a non-success status.
        /// </summary>
        public async Task<bool> DeleteAllConvenioDebito(string CPF_CNPJ_CONVENIO)
        {
            await Verifica_Atualizando_Servidor();

            #region RETORNO

            bool RET = false;

            #endregion

            // Website URL to POST data

            string strWeb = "http://parkapi.example/DeleteAllConvenioDebito";

            #region PARAMETROS

            var Conteudo = new StringContent(
            JsonConvert.SerializeObject(new TAB_CONVENIO_DEBITOS { IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ, NUMERO_LOJA = App.LOJA_SELECIONADA, CPF_CNPJ_CODIGO_CONV = CPF_CNPJ_CONVENIO},
                Formatting.Indented,
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            #endregion

            var response = await client.PostAsync(strWeb, Conteudo);

            if (response.IsSuccessStatusCode)
            {
                var jsonString = response.Content.ReadAsStringAsync();
                RET = JsonConvert.DeserializeObject<bool>(jsonString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RET;

        }

    }
}
