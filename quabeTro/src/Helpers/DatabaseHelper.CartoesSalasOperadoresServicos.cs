/*
 * Create, read, update and delete wrappers for customer cars, cards, rooms, operators and
 * services, all sent to the same server through the shared client field. Each call first awaits
 * Verifica_Atualizando_Servidor. It then either builds a probe object holding the store key
 * (App.AUTORIZADO.CPF_CNPJ and App.LOJA_SELECIONADA) plus any lookup code, or stamps that key onto
 * the caller's object. The object is serialized with DateTimeZoneHandling.Utc and POSTed, and the
 * reply is deserialized on a success status. Otherwise the error body is discarded and a default
 * is returned. Insert calls stamp the key themselves, while update and delete calls post the
 * caller's object as is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Threading.Tasks;
using quabeTro.Models;

namespace quabeTro.Helpers
{
    public partial class DatabaseHelper
    {
        #region CARROS CLIENTES
        /// <summary>
        /// Stamps the store key onto the caller's TAB_CARROS_CLIENTES, blanks out null text fields,
        /// and returns the record the server sends back. On a non-success status it returns a new
        /// empty TAB_CARROS_CLIENTES.
        /// </summary>
        public async Task<TAB_CARROS_CLIENTES> InsertCarroCliente(TAB_CARROS_CLIENTES cliente)
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/InsertCarroCliente";
            cliente.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            cliente.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // CPF_CNPJ_CLIENTE, PLACA, NOME_MODELO and NOME_FABRICANTE go out as "" when null or
            // empty. Every other field passes through unchanged.
            if (string.IsNullOrEmpty(cliente.CPF_CNPJ_CLIENTE))
            {
                cliente.CPF_CNPJ_CLIENTE = "";
            }
            if (string.IsNullOrEmpty(cliente.PLACA))
            {
                cliente.PLACA = "";
            }
            if (string.IsNullOrEmpty(cliente.NOME_MODELO))
            {
                cliente.NOME_MODELO = "";
            }
            if (string.IsNullOrEmpty(cliente.NOME_FABRICANTE))
            {
                cliente.NOME_FABRICANTE = "";
            }

            TAB_CARROS_CLIENTES RETORNO = new TAB_CARROS_CLIENTES();
            // Utc here makes Json.NET convert DateTime values to UTC before writing them. The cash
            // and entry calls use Local for the same kind of field.
            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(cliente, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                // The read task is not awaited; .Result waits for the text, which is then parsed
                // as a single JSON object.
                RETORNO = JsonConvert.DeserializeObject<TAB_CARROS_CLIENTES>(responseString.Result);
            }
            else
            {
                // The error body is read only to drain it. RETORNO keeps its empty default, so
                // callers should check a key field on the result rather than testing for null.
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RETORNO;
        }

        #endregion

        #region CARTOES 
        /// <summary>
        /// Lists the cards for the current store. The request is a TAB_CARTOES probe that carries
        /// only the store key.
        /// </summary>
        public async Task<List<TAB_CARTOES>> GetAllCartao()
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/GetAllCartao";
            TAB_CARTOES CARTAO = new TAB_CARTOES();
            List<TAB_CARTOES> LstCartao = new List<TAB_CARTOES>();

            CARTAO.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            CARTAO.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(CARTAO, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                // If the body is the JSON literal null, LstCartao becomes null instead of the
                // empty list created above. The list comes back in server order, with no sorting
                // here.
                LstCartao = JsonConvert.DeserializeObject<List<TAB_CARTOES>>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstCartao;
        }
        /// <summary>
        /// Fetches one card by COD_CARTAO. The same variable is both the probe and the result, so
        /// on a non-success status the caller gets back the probe holding only the store key and
        /// the requested code.
        /// </summary>
        public async Task<TAB_CARTOES> GetCartao(int COD_CARTAO)
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/GetCartao";
            TAB_CARTOES CARTAO = new TAB_CARTOES();

            CARTAO.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            CARTAO.NUMERO_LOJA = App.LOJA_SELECIONADA;
            CARTAO.COD_CARTAO = COD_CARTAO;
            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(CARTAO, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);


            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                // On success the probe is replaced entirely by the server's object. No field from
                // the request is carried over.
                CARTAO = JsonConvert.DeserializeObject<TAB_CARTOES>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return CARTAO;
        }
        /// <summary>
        /// Stamps the store key onto the caller's card, fills the acquirer fields, and returns the
        /// server's stored card. On failure it returns a new empty TAB_CARTOES.
        /// </summary>
        public async Task<TAB_CARTOES> InsertCartao(TAB_CARTOES cartao)
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/InsertCartao";
            TAB_CARTOES RETORNO = new TAB_CARTOES();

            cartao.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            cartao.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // Only the two acquirer fields are defaulted. A null CNPJ_CREDENCIADORA or
            // NOME_CREDENCIADORA goes out as "".
            if (string.IsNullOrEmpty(cartao.CNPJ_CREDENCIADORA))
            {
                cartao.CNPJ_CREDENCIADORA = "";
            }
            if (string.IsNullOrEmpty(cartao.NOME_CREDENCIADORA))
            {
                cartao.NOME_CREDENCIADORA = "";
            }

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(cartao, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                RETORNO = JsonConvert.DeserializeObject<TAB_CARTOES>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RETORNO;
        }
        /// <summary>
        /// Posts the caller's card without stamping the store key, so it must already carry
        /// IDENTIFICADOR and NUMERO_LOJA. Returns the server's boolean, or false on a non-success
        /// status.
        /// </summary>
        public async Task<bool> DeleteCartao(TAB_CARTOES cartao)
        {
            await Verifica_Atualizando_Servidor();
            bool retorno = false;

            string _baseUri = "http://parking-api.example/DeleteCartao";
            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(cartao, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return retorno;
        }
        /// <summary>
        /// Like the delete, it posts the card as given with no key stamping and no blank-field
        /// defaults. The result is only a boolean, so the caller keeps its own copy of the card.
        /// </summary>
        public async Task<bool> UpdateCartao(TAB_CARTOES cartao)
        {
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string _baseUri = "http://parking-api.example/UpdateCartao";

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(cartao, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                // The body must be a bare JSON boolean. Anything else makes DeserializeObject
                // throw, and nothing here catches it.
                retorno = JsonConvert.DeserializeObject<bool>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return retorno;
        }
        #endregion

        #region SALAS
        /// <summary>
        /// Lists rooms for the current store using a probe that holds only the store key, then
        /// sorts them locally by name.
        /// </summary>
        public async Task<List<TAB_SALAS>> GetAllSala()
        {
            await Verifica_Atualizando_Servidor();

            List<TAB_SALAS> LstSalas = new List<TAB_SALAS>();
            TAB_SALAS SALA = new TAB_SALAS();

            SALA.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            SALA.NUMERO_LOJA = App.LOJA_SELECIONADA;

            string _baseUri = "http://parking-api.example/GetAllSala";

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(SALA, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                LstSalas = JsonConvert.DeserializeObject<List<TAB_SALAS>>(responseString.Result);

                // OrderBy uses the default string comparer, which compares by culture, and it is
                // stable, so rooms with equal names keep the server's order. A body of JSON null
                // would leave LstSalas null, and OrderBy throws on a null source.
                LstSalas = LstSalas.OrderBy(s => s.NOME_SALA).ToList();
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstSalas;
        }
        /// <summary>
        /// Fetches one room by NUMERO_SALA. On failure the caller receives the probe itself,
        /// holding the store key and that number.
        /// </summary>
        public async Task<TAB_SALAS> GetSala(int NUMERO_SALA)
        {
            await Verifica_Atualizando_Servidor();

            TAB_SALAS SALA = new TAB_SALAS();

            SALA.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            SALA.NUMERO_LOJA = App.LOJA_SELECIONADA;
            SALA.NUMERO_SALA = NUMERO_SALA;

            string _baseUri = "http://parking-api.example/GetSala";

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(SALA, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                SALA = JsonConvert.DeserializeObject<TAB_SALAS>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return SALA;
        }
        /// <summary>
        /// Stamps the store key and posts the room as given. Unlike the card and car inserts, no
        /// text field is defaulted to "", so nulls reach the server as null. On failure it returns
        /// a new empty TAB_SALAS.
        /// </summary>
        public async Task<TAB_SALAS> InsertSala(TAB_SALAS sala)
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/InsertSala";

            sala.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            sala.NUMERO_LOJA = App.LOJA_SELECIONADA;

            TAB_SALAS RETORNO = new TAB_SALAS();
            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(sala, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                RETORNO = JsonConvert.DeserializeObject<TAB_SALAS>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RETORNO;
        }
        /// <summary>
        /// Posts the caller's room without adding the store key and returns the server's boolean.
        /// Any failing status gives false.
        /// </summary>
        public async Task<bool> DeleteSala(TAB_SALAS sala)
        {
            await Verifica_Atualizando_Servidor();

            bool retorno = false;
            string _baseUri = "http://parking-api.example/DeleteSala";

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };
            var content = new StringContent(JsonConvert.SerializeObject(sala, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return retorno;
        }
        /// <summary>
        /// Sends the full TAB_SALAS with no key stamping. The caller must pass an object that
        /// already holds the store key and room number.
        /// </summary>
        public async Task<bool> UpdateSala(TAB_SALAS sala)
        {
            await Verifica_Atualizando_Servidor();

            bool retorno = false;
            string _baseUri = "http://parking-api.example/UpdateSala";

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(sala, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return retorno;
        }
        #endregion
        #region OPERADORES
        /// <summary>
        /// Lists operators for the current store. The result is neither sorted nor filtered here,
        /// and a failure returns an empty list.
        /// </summary>
        public async Task<List<TAB_OPERADORES>> GetAllOperador()
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/GetAllOperador";
            List<TAB_OPERADORES> LstOper = new List<TAB_OPERADORES>();

            TAB_OPERADORES OPER = new TAB_OPERADORES();
            OPER.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            OPER.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(OPER, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                LstOper = JsonConvert.DeserializeObject<List<TAB_OPERADORES>>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstOper;
        }
        /// <summary>
        /// Looks up an operator by password within the current store. The password travels in the
        /// JSON body beside the store key, not in the URL.
        /// </summary>
        public async Task<TAB_OPERADORES> GetOperadorPelaSenha(string SENHA_OPERADOR)
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/GetOperadorPelaSenha";
            TAB_OPERADORES OPER = new TAB_OPERADORES();

            OPER.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            OPER.NUMERO_LOJA = App.LOJA_SELECIONADA;
            OPER.SENHA_OPERADOR = SENHA_OPERADOR;

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(OPER, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                // A successful call with no match depends on what the server sends: a body of JSON
                // null makes OPER null here. A failing status instead returns the probe, which
                // still holds the password that was sent.
                OPER = JsonConvert.DeserializeObject<TAB_OPERADORES>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return OPER;
        }
        /// <summary>
        /// Fetches one operator by CODIGO_OPERADOR. On failure it returns the probe holding the
        /// store key and that code instead of null.
        /// </summary>
        public async Task<TAB_OPERADORES> GetOperador(int CODIGO_OPERADOR)
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/GetOperador";
            TAB_OPERADORES OPER = new TAB_OPERADORES();

            OPER.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            OPER.NUMERO_LOJA = App.LOJA_SELECIONADA;
            OPER.CODIGO_OPERADOR = CODIGO_OPERADOR;

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(OPER, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                OPER = JsonConvert.DeserializeObject<TAB_OPERADORES>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return OPER;
        }
        /// <summary>
        /// Stamps the store key onto the caller's operator and posts it without defaulting any
        /// fields. Returns the server's operator, or a new empty TAB_OPERADORES on failure.
        /// </summary>
        public async Task<TAB_OPERADORES> InsertOperador(TAB_OPERADORES operador)
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/InsertOperador";

            operador.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            operador.NUMERO_LOJA = App.LOJA_SELECIONADA;

            TAB_OPERADORES RETORNO = new TAB_OPERADORES();

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(operador, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                RETORNO = JsonConvert.DeserializeObject<TAB_OPERADORES>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RETORNO;
        }
        /// <summary>
        /// Posts the caller's operator unchanged and returns the server's boolean. The store key
        /// must already be on the object.
        /// </summary>
        public async Task<bool> DeleteOperador(TAB_OPERADORES operador)
        {
            await Verifica_Atualizando_Servidor();

            bool retorno = false;
            string _baseUri = "http://parking-api.example/DeleteOperador";

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };
            var content = new StringContent(JsonConvert.SerializeObject(operador, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return retorno;
        }
        /// <summary>
        /// Same flow as the delete on the update endpoint. A false result covers both a refusal and
        /// any non-success status.
        /// </summary>
        public async Task<bool> UpdateOperador(TAB_OPERADORES operador)
        {
            await Verifica_Atualizando_Servidor();

            bool retorno = false;
            string _baseUri = "http://parking-api.example/UpdateOperador";
            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };
            var content = new StringContent(JsonConvert.SerializeObject(operador, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return retorno;
        }
        #endregion

        #region SERVICOS 
        /// <summary>
        /// Lists services for the current store and sorts them locally in ascending CODIGO_SERVICO
        /// order.
        /// </summary>
        public async Task<List<TAB_SERVICOS>> GetAllServico()
        {
            await Verifica_Atualizando_Servidor();
            string _baseUri = "http://parking-api.example/GetAllServico";
            List<TAB_SERVICOS> LstServicos = new List<TAB_SERVICOS>();
            TAB_SERVICOS SERV = new TAB_SERVICOS();

            SERV.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            SERV.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };
            var content = new StringContent(JsonConvert.SerializeObject(SERV, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                LstServicos = JsonConvert.DeserializeObject<List<TAB_SERVICOS>>(responseString.Result);

                // The sort is stable, so services with equal codes keep the server's order. As
                // with rooms, a JSON null body would make OrderBy throw.
                LstServicos = LstServicos.OrderBy(s => s.CODIGO_SERVICO).ToList();
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return LstServicos;
        }
        /// <summary>
        /// Fetches one service by CODIGO_SERVICO. On failure the probe comes back with the store
        /// key and that code.
        /// </summary>
        public async Task<TAB_SERVICOS> GetServico(int CODIGO_SERVICO)
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/GetServico";
            TAB_SERVICOS SERV = new TAB_SERVICOS();

            SERV.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            SERV.NUMERO_LOJA = App.LOJA_SELECIONADA;
            SERV.CODIGO_SERVICO = CODIGO_SERVICO;

            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(SERV, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                SERV = JsonConvert.DeserializeObject<TAB_SERVICOS>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return SERV;
        }
        /// <summary>
        /// Stamps the store key onto the caller's service, defaults the two municipal code fields,
        /// and returns the server's stored service. On failure it returns a new empty TAB_SERVICOS.
        /// </summary>
        public async Task<TAB_SERVICOS> InsertServico(TAB_SERVICOS servico)
        {
            await Verifica_Atualizando_Servidor();

            string _baseUri = "http://parking-api.example/InsertServico";
            servico.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            servico.NUMERO_LOJA = App.LOJA_SELECIONADA;
            
            // Both municipal code fields go out as "" when null or empty. Other text fields are
            // sent as they are.
            if (string.IsNullOrEmpty(servico.CODIGO_EXTRA_PREFEITURA))
            {
                servico.CODIGO_EXTRA_PREFEITURA = "";
            }

            if (string.IsNullOrEmpty(servico.CODIGO_SERVICO_PREFEITURA))
            {
                servico.CODIGO_SERVICO_PREFEITURA = "";
            }

            TAB_SERVICOS RETORNO = new TAB_SERVICOS();
            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(servico, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                RETORNO = JsonConvert.DeserializeObject<TAB_SERVICOS>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RETORNO;
        }
        /// <summary>
        /// Posts the caller's service as given and returns the server's boolean. No store key is
        /// added, and a failing status yields false.
        /// </summary>
        public async Task<bool> DeleteServico(TAB_SERVICOS servico)
        {
            await Verifica_Atualizando_Servidor();
            bool retorno = false;

            string _baseUri = "http://parking-api.example/DeleteServico";
            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            var content = new StringContent(JsonConvert.SerializeObject(servico, Formatting.Indented, settings), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseString = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(responseString.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return retorno;
        }
        #endregion
    }
}
