/*
 * Wraps two HTTP back ends for a parking app. Four async methods call a remote plate-payment API:
 * customer lookup, authorization request, capture and the daily transaction list. Five more
 * methods read and write a per-store settings record of type TAB_CONECTCAR on a separate server.
 * Every call builds its own HttpClient, serializes its request with Newtonsoft.Json and
 * deserializes the body only on a success status. The payment methods read the mode, agreement
 * code and header credentials from App.ConectCar and the store identifier from App.AUTORIZADO, so
 * both must be loaded before any call. The four methods that contact the settings server first
 * await DatabaseHelper.Verifica_Atualizando_Servidor.
 */
using quabeTro.Models;
using quabeTro.ModelConectCar;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using quabeTro.Services;
using Xamarin.Forms;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace quabeTro.Helpers
{
    /// <summary>
    /// Holds no state of its own; each call reads the shared App settings at the moment it runs, so
    /// changing App.ConectCar between calls switches the mode and credentials used by the next
    /// request.
    /// </summary>
    public class ConectCarHelper
    {
        #region Cliente
        /// <summary>
        /// Consulta Cliente
        /// </summary>
        /// <param name="PLACA"></param>
        /// <returns></returns>
        public async Task<ConectCar_Retorno> ConsultarCliente(string PLACA)
        {
            // Starts as the failure result: if the request throws, this object is returned with
            // Sucesso at its default false and with Dados and Notificacoes null.
            ConectCar_Retorno RETORNO = new ConectCar_Retorno();

            string urlApi = "";
            // PRODUCAO_TESTE false selects the test gateway and true the production one; both
            // bases end in the API version path, so the resource name can be appended directly.
            if (App.ConectCar.PRODUCAO_TESTE == false)
                urlApi = "https://conectcarapigateway-qa.azure-api.net/autorizador/estacionamento/api/v1/";         //TESTE
            else
                urlApi = "https://gateway.ConectCar.com/estacionamento/api/v1/";          //PRODUCAO

            // Plate, agreement code and CPF_CNPJ are concatenated without URL encoding, so each
            // must already be URL-safe; a plate such as ABC1D23 is sent exactly as given.
            string retirada = "clientes?Placa=" + PLACA + "&codigoConveniado=" + App.ConectCar.CODIGOCONVENIADO.ToString() + "&identificador=" + App.AUTORIZADO.CPF_CNPJ;

            urlApi = urlApi + retirada;

            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // Credentials go as custom request headers named Usuario and Senha on every
                // payment API call, not as an Authorization header.
                client.DefaultRequestHeaders.Add("Usuario", App.ConectCar.USUARIO);
                client.DefaultRequestHeaders.Add("Senha", App.ConectCar.SENHA);

                //Execuata RESTCLIENT
                var response = await client.GetAsync(urlApi);

                if (response.IsSuccessStatusCode)
                {
                    // Success path: the body is deserialized straight into ConectCar_Retorno, so
                    // Sucesso, Dados and Notificacoes all come from the server's JSON, not from
                    // this method.
                    var responseBody = response.Content.ReadAsStringAsync();

                    RETORNO = JsonConvert.DeserializeObject<ConectCar_Retorno>(responseBody.Result);
                    return RETORNO;
                }
                else
                {
                    // On a non-success status the raw response text becomes the single entry of
                    // Notificacoes and Sucesso is set false, so callers can show the server's own
                    // message.
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    try
                    {
                        RETORNO.Sucesso = false;
                        RETORNO.Notificacoes = new List<string> { text };
                        return RETORNO;

                    }
                    catch
                    {
                        return RETORNO;
                    }
                };


            }
            catch (Exception ex)
            {
                string erro = ex.ToString();
                // Any exception, including a network failure or malformed JSON on the success
                // path, ends here and yields the default RETORNO built at the start.
                return RETORNO;
            }

        }
        #endregion

        #region Autorizacao

        /// <summary>
        /// Solicitar Autorização - PAGAR NA SAIDA
        /// </summary>
        /// <param name="_entrada"></param>
        /// <param name="TOKEN_CLIENTE"></param>
        /// <returns></returns>
        public async Task<ConectCar_Retorno_Autorizacao> SolicitarAutorizacao(TAB_ENTRADA _entrada, int TOKEN_CLIENTE)
        {
            ConectCar_Retorno_Autorizacao RETORNO = new ConectCar_Retorno_Autorizacao();

            string urlApi = "";
            if (App.ConectCar.PRODUCAO_TESTE == false)
                urlApi = "https://conectcarapigateway-qa.azure-api.net/autorizador/estacionamento/api/v1/pagamentosPorPlaca/solicitarAutorizacao";         //TESTE
            else
                urlApi = "https://gateway.ConectCar.com/estacionamento/api/v1/pagamentosPorPlaca/solicitarAutorizacao";          //PRODUCAO


            // Request body built from the parking entry: plate, entry time, amounts and stay time
            // come from _entrada; agreement code and identifier come from the App settings.
            ConectCar_Pede_Autorizacao solicita = new ConectCar_Pede_Autorizacao();

            solicita.PLACA = _entrada.PLACA;
            solicita.CodigoConveniado = App.ConectCar.CODIGOCONVENIADO.ToString();
            solicita.DataHoraEntrada = _entrada.DATA_ENTRADA;
            // The exit time is the moment this request is made, not a value stored in the entry.
            solicita.DataHoraSaida = DateTime.Now;
            // Charged value is stay plus services; for example TOTAL_ESTADIA 10.00 and
            // TOTAL_SERVICO 2.50 send ValorCobrado 12.50, with a discount of zero.
            solicita.ValorCobrado = _entrada.TOTAL_ESTADIA + _entrada.TOTAL_SERVICO;
            solicita.ValorDeDesconto = 0;
            solicita.MotivoDesconto = 0;                   //Nehum
            solicita.TempoDePermanencia = _entrada.TOTAL_TEMPO_UTILIZADO;
            solicita.MotivoDesconto = 0;                  //1-demora no sistema
            // Ticket is the entry's SEQUENCIAL_ENTRADA as text; CapturarTransacao sends the same
            // value, which ties the capture to this same ticket.
            solicita.Ticket = _entrada.SEQUENCIAL_ENTRADA.ToString();
            // Every request from this method goes out as non-monthly; MotivoAtrasoNaTransmissao is
            // not set and therefore serializes as 0.
            solicita.EhMensalista = false;
            solicita.Token = TOKEN_CLIENTE.ToString();
            solicita.Identificador = App.AUTORIZADO.CPF_CNPJ;

            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                client.DefaultRequestHeaders.Add("Usuario", App.ConectCar.USUARIO);
                client.DefaultRequestHeaders.Add("Senha", App.ConectCar.SENHA);


                // DateTimeZoneHandling.Local makes Newtonsoft write both DateTime fields as local
                // time, so an entry time held as UTC is converted before it is sent.
                var content = new StringContent(JsonConvert.SerializeObject(solicita, Formatting.Indented,
                    new JsonSerializerSettings
                    {
                        DateTimeZoneHandling = DateTimeZoneHandling.Local
                    }), System.Text.Encoding.UTF8, "application/json");

                //Executar RESTCLIENT
                var response = await client.PostAsync(urlApi, content);

                if (response.IsSuccessStatusCode)
                {
                    var responseBody = response.Content.ReadAsStringAsync();

                    RETORNO = JsonConvert.DeserializeObject<ConectCar_Retorno_Autorizacao>(responseBody.Result);
                    return RETORNO;
                }
                else
                {
                    // Same failure handling as ConsultarCliente: Sucesso false and the raw body as
                    // the only notification; an exception instead returns the default object with
                    // Dados null.
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    RETORNO.Sucesso = false;
                    RETORNO.Notificacoes = new List<string> { text };
                    return RETORNO;
                };


            }
            catch (Exception ex)
            {
                string erro = ex.ToString();
                return RETORNO;
            }
        }

        #endregion

        #region Transações
        /// <summary>
        /// Captura Transação
        /// </summary>
        /// <param name="_entrada"></param>
        /// <param name="CODIGOAUTORIZACAO"></param>
        /// <returns></returns>
        public async Task<ConectCarRetornoCapturarTransacao> CapturarTransacao(TAB_ENTRADA _entrada, string CODIGOAUTORIZACAO)
        {
            ConectCarRetornoCapturarTransacao RETORNO = new ConectCarRetornoCapturarTransacao();

            string urlApi = "";
            if (App.ConectCar.PRODUCAO_TESTE == false)
                urlApi = "https://conectcarapigateway-qa.azure-api.net/autorizador/estacionamento/api/v1/";         //TESTE
            else
                urlApi = "https://gateway.ConectCar.com/estacionamento/api/v1/";          //PRODUCAO

            // The authorization code becomes a path segment, so code 123 gives
            // pagamentosPorPlaca/123/Capturar after the base. This line runs before the try, so a
            // null CODIGOAUTORIZACAO throws to the caller instead of returning RETORNO.
            urlApi = urlApi + "pagamentosPorPlaca/" + CODIGOAUTORIZACAO.ToString() + "/Capturar";

            // Capture body identifies the entry again by plate and ticket, together with the
            // agreement code and store identifier.
            var capturarTransacao = new ConectCar_Capturar_Transacao();
            capturarTransacao.CodigoConveniado = App.ConectCar.CODIGOCONVENIADO.ToString();
            capturarTransacao.Placa = _entrada.PLACA;
            capturarTransacao.Ticket = _entrada.SEQUENCIAL_ENTRADA.ToString();
            capturarTransacao.Identificador = App.AUTORIZADO.CPF_CNPJ;

            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                client.DefaultRequestHeaders.Add("Usuario", App.ConectCar.USUARIO);
                client.DefaultRequestHeaders.Add("Senha", App.ConectCar.SENHA);

                var content = new StringContent(JsonConvert.SerializeObject(capturarTransacao, Formatting.Indented,
                    new JsonSerializerSettings
                    {
                        DateTimeZoneHandling = DateTimeZoneHandling.Local
                    }), System.Text.Encoding.UTF8, "application/json");

                //Executar RESTCLIENT
                var response = await client.PutAsync(urlApi, content);

                // The capture uses PUT, while the authorization request uses POST; the result
                // handling is the same in both.
                if (response.IsSuccessStatusCode)
                {
                    var responseBody = response.Content.ReadAsStringAsync();

                    RETORNO = JsonConvert.DeserializeObject<ConectCarRetornoCapturarTransacao>(responseBody.Result);
                    return RETORNO;
                }
                else
                {
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    RETORNO.Sucesso = false;
                    RETORNO.Notificacoes = new List<string> { text };
                    return RETORNO;
                };


            }
            catch (Exception ex)
            {
                string erro = ex.ToString();
                return RETORNO;
            }
        }

        /// <summary>
        /// Consulta Transações
        /// </summary>
        /// <param name="_data"></param>
        /// <returns></returns>
        public async Task<ConectCar_Transacoes> ConsultarTransacoes(DateTime _data)
        {
            // On a non-success status or an exception this empty object is returned with Dados
            // null and, unlike the other payment calls, no notification text.
            ConectCar_Transacoes RETORNO = new ConectCar_Transacoes();

            string urlApi = "";
            if (App.ConectCar.PRODUCAO_TESTE == false)
                urlApi = "https://conectcarapigateway-qa.azure-api.net/autorizador/estacionamento/api/v1/";         //TESTE
            else
                urlApi = "https://gateway.ConectCar.com/estacionamento/api/v1/";          //PRODUCAO

            // The date is formatted as day, month and four-digit year; only the date part of _data
            // is sent and its time of day is dropped.
            urlApi = urlApi + "pagamentosPorPlaca?data=" + string.Format("{0:dd/MM/yyyy}", _data) + "&Identificador=" + App.AUTORIZADO.CPF_CNPJ + "&codigoConveniado=" +App.ConectCar.CODIGOCONVENIADO.ToString();

            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                client.DefaultRequestHeaders.Add("Usuario", App.ConectCar.USUARIO);
                client.DefaultRequestHeaders.Add("Senha", App.ConectCar.SENHA);

                //Execuata RESTCLIENT
                var response = await client.GetAsync(urlApi);

                if (response.IsSuccessStatusCode)
                {
                    var responseBody = response.Content.ReadAsStringAsync();

                    // Each listed authorization's CodigoAutorizacao is read as a long, so a
                    // non-numeric code makes deserialization throw and the catch returns the empty
                    // RETORNO.
                    RETORNO = JsonConvert.DeserializeObject<ConectCar_Transacoes>(responseBody.Result);
                    return RETORNO;
                }
                else
                {
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    return RETORNO;
                };


            }
            catch (Exception ex)
            {
                string erro = ex.ToString();
                return RETORNO;
            }
        }

        #endregion

        #region CRUD

        /// <summary>
        /// Fetches the settings row for the current store by sending a TAB_CONECTCAR that carries
        /// only IDENTIFICADOR and NUMERO_LOJA as the key, then replacing it with the server's copy
        /// on success.
        /// </summary>
        public async Task<TAB_CONECTCAR> GetConectCar()
        {

            DatabaseHelper _databaseHelper = new DatabaseHelper();
            // Awaited before any request to the settings server, here and in InsertConectCar,
            // DeleteConectCar and UpdateConectCar.
            await _databaseHelper.Verifica_Atualizando_Servidor();

            string urlApi = "https://api.parking.example/GetConectCar";
            HttpClient client = new HttpClient();

            TAB_CONECTCAR CLIENTE = new TAB_CONECTCAR();

            CLIENTE.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            CLIENTE.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;

            var content = new StringContent(JsonConvert.SerializeObject(CLIENTE, Formatting.Indented,
                    new JsonSerializerSettings
                    {
                        DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                    }), System.Text.Encoding.UTF8, "application/json");

            //Executata RESTCLIENT
            var response = await client.PostAsync(urlApi, content);

            if (response.IsSuccessStatusCode)
            {
                var responseBody = response.Content.ReadAsStringAsync();

                CLIENTE = JsonConvert.DeserializeObject<TAB_CONECTCAR>(responseBody.Result);
            }
            else
            {
                string text = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            };

            // On a non-success status the probe object comes back, with only the two key fields
            // set and every other field at its default; a success body of JSON null returns null.
            // Network errors are not caught and propagate to the caller.
            return CLIENTE;
        }

        /// <summary>
        /// Inserts settings and returns the server's stored copy. The argument is changed in place:
        /// its key fields are stamped from App.AUTORIZADO, and a null USUARIO or SENHA is replaced
        /// by an empty string before sending.
        /// </summary>
        public async Task<TAB_CONECTCAR> InsertConectCar(TAB_CONECTCAR ConectCar)
        {
            DatabaseHelper _databaseHelper = new DatabaseHelper();
            await _databaseHelper.Verifica_Atualizando_Servidor();

            string urlApi = "https://api.parking.example/InsertConectCar";
            HttpClient client = new HttpClient();

            ConectCar.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            ConectCar.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;

            //trata string nulas
            if (ConectCar.USUARIO == null)
                ConectCar.USUARIO = "";
            if (ConectCar.SENHA == null)
                ConectCar.SENHA = "";

            // Returned unchanged, with Id null and every field at its default, when the server
            // answers with a non-success status.
            TAB_CONECTCAR RET = new TAB_CONECTCAR();

            var content = new StringContent(JsonConvert.SerializeObject(ConectCar, Formatting.Indented,
                    new JsonSerializerSettings
                    {
                        DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                    }), System.Text.Encoding.UTF8, "application/json");

            //Executata RESTCLIENT
            var response = await client.PostAsync(urlApi, content);

            if (response.IsSuccessStatusCode)
            {
                var responseBody = response.Content.ReadAsStringAsync();

                RET = JsonConvert.DeserializeObject<TAB_CONECTCAR>(responseBody.Result);
            }
            else
            {
                string text = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            };

            return RET;
        }

        /// <summary>
        /// Sends the record exactly as passed, without stamping the store key, so it must already
        /// carry what the server needs to find the row. Returns the server's boolean, or false on a
        /// non-success status.
        /// </summary>
        public async Task<bool> DeleteConectCar(TAB_CONECTCAR ConectCar)
        {
            DatabaseHelper _databaseHelper = new DatabaseHelper();
            await _databaseHelper.Verifica_Atualizando_Servidor();

            bool result = false;

            string urlApi = "https://api.parking.example/DeleteConectCar";
            HttpClient client = new HttpClient();

            var content = new StringContent(JsonConvert.SerializeObject(ConectCar, Formatting.Indented,
                    new JsonSerializerSettings
                    {
                        DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                    }), System.Text.Encoding.UTF8, "application/json");

            //Executar RESTCLIENT
            var response = await client.PostAsync(urlApi, content);

            if (response.IsSuccessStatusCode)
            {
                var responseBody = response.Content.ReadAsStringAsync();

                // A success body must be a bare JSON true or false; anything else throws, and this
                // method has no catch.
                result = JsonConvert.DeserializeObject<bool>(responseBody.Result);
            }
            else
            {
                string text = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            };

            return result;

        }

        /// <summary>
        /// Same preparation as InsertConectCar, including the in-place changes to the argument, but
        /// the server answers with a boolean instead of the stored record; a non-success status
        /// returns false.
        /// </summary>
        public async Task<bool> UpdateConectCar(TAB_CONECTCAR ConectCar)
        {
            DatabaseHelper _databaseHelper = new DatabaseHelper();
            await _databaseHelper.Verifica_Atualizando_Servidor();

            bool result = false;

            string urlApi = "https://api.parking.example/UpdateConectCar";
            HttpClient client = new HttpClient();

            ConectCar.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            ConectCar.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;

            //trata string nulas
            if (ConectCar.USUARIO == null)
                ConectCar.USUARIO = "";
            if (ConectCar.SENHA == null)
                ConectCar.SENHA = "";


            var content = new StringContent(JsonConvert.SerializeObject(ConectCar, Formatting.Indented,
                    new JsonSerializerSettings
                    {
                        DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
                    }), System.Text.Encoding.UTF8, "application/json");

            //Executar RESTCLIENT
            var response = await client.PostAsync(urlApi, content);

            if (response.IsSuccessStatusCode)
            {
                var responseBody = response.Content.ReadAsStringAsync();

                result = JsonConvert.DeserializeObject<bool>(responseBody.Result);
            }
            else
            {
                string text = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            };

            return result;

        }

        /// <summary>
        /// Builds and inserts a default settings row for the current store: integration off, test
        /// mode, agreement code 0 and empty credentials. It returns whatever InsertConectCar
        /// returns, including its blank object on a non-success status.
        /// </summary>
        public async Task<TAB_CONECTCAR> CriaPadraoConectCar()
        {
            TAB_CONECTCAR conectCar = new TAB_CONECTCAR();

            conectCar.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            conectCar.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
            conectCar.USUARIO = "";
            conectCar.SENHA = "";
            conectCar.CODIGOCONVENIADO = 0;
            conectCar.USA_CONECTCAR = false;
            conectCar.PRODUCAO_TESTE = false;
            conectCar.ERRO = "";

            TAB_CONECTCAR RET;

            RET = await this.InsertConectCar(conectCar).ConfigureAwait(true); ;

            return RET;
        }

        #endregion
    }
}
