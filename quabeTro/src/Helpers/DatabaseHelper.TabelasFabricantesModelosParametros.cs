/*
 * Wraps remote endpoints for price tables, services, manufacturers, models and system parameters
 * as async methods of DatabaseHelper. Every method takes the same path: await
 * Verifica_Atualizando_Servidor, build or take a model object, serialize it to indented JSON with
 * DateTime values converted to local time, POST it through the shared client to a fixed endpoint,
 * and, on a success status, deserialize the body into the return type. Reads, inserts and the
 * store-wide calls stamp IDENTIFICADOR from App.AUTORIZADO.CPF_CNPJ and NUMERO_LOJA from
 * App.LOJA_SELECIONADA, so both must be set before those calls, while updates and deletes send the
 * caller's object as it is. A non-success status never throws here; the method returns its
 * starting value instead, while exceptions from PostAsync or JsonConvert reach the caller.
 */
using Acr.UserDialogs;
using quabeTro.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using static quabeTro.Models.TAB_PRECOS_ESTADIA;

namespace quabeTro.Helpers
{
    public partial class DatabaseHelper
    {
        /// <summary>
        /// Posts the caller's TAB_SERVICOS exactly as filled and returns the boolean the server
        /// writes in the body.
        /// </summary>
        public async Task<bool> UpdateServico(TAB_SERVICOS servico)
        {
            // Awaited before anything else in every method of this file, so the request is built
            // and sent only after this call completes; new endpoints added here should keep it
            // first.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/UpdateServico";

            // Local handling converts DateTime values to local time before writing them, so a UTC
            // value goes out with the device's offset; Indented only adds whitespace and does not
            // change what the server reads.
            var data = JsonConvert.SerializeObject(servico, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            // Only 2xx statuses reach deserialization; any other status leaves retorno at its
            // initial false, so a server refusal and an HTTP error both come back to the caller as
            // false.
            if (response.IsSuccessStatusCode)
            {
                // The task's Result is read on the next line, which waits for the whole body to be
                // read before JsonConvert parses it.
                var resposta = response.Content.ReadAsStringAsync();
                // A body of true or false maps straight to the result; a body that is not a JSON
                // boolean makes DeserializeObject throw out of this method.
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                // On this branch the method's result stays false, whatever the error body says.
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // SELECIONA A TABELA DE PRECOS E HORAS ADICIONAIS
        public async Task<List<TAB_PRECOS_ESTADIA>> GetAllTabela()
        {
            // Fetches every price table for the current account and store; the request body is an
            // otherwise default TAB_PRECOS_ESTADIA that carries only the two scoping fields.
            await Verifica_Atualizando_Servidor();
            string path = "http://parkapi.example/GetAllTabela";
            // Starts as an empty list so that a non-success status returns an empty list rather
            // than null.
            List<TAB_PRECOS_ESTADIA> LstPrecos = new List<TAB_PRECOS_ESTADIA>();

            TAB_PRECOS_ESTADIA PRC = new TAB_PRECOS_ESTADIA();
            // Scoping values come from the App session, so they must be set before this runs; with
            // them unset, the request goes out with whatever defaults they hold.
            PRC.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            PRC.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var data = JsonConvert.SerializeObject(PRC, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                // The server's list replaces the empty one; if the body is the JSON literal null,
                // DeserializeObject yields null here, so callers that iterate the result can
                // receive either an empty list or null.
                LstPrecos = JsonConvert.DeserializeObject<List<TAB_PRECOS_ESTADIA>>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return LstPrecos;
        }
        // SELECIONA A TABELA DE PRECOS E HORAS ADICIONAIS
        public async Task<TAB_PRECOS_ESTADIA> GetTabela(int TABELA)
        {
            // Looks up a single price table by its number within the current account and store.
            await Verifica_Atualizando_Servidor();
            string path = "http://parkapi.example/GetTabela";

            TAB_PRECOS_ESTADIA PRC = new TAB_PRECOS_ESTADIA();
            PRC.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            PRC.NUMERO_LOJA = App.LOJA_SELECIONADA;
            // TABELA is the only key the caller supplies; for example, GetTabela(2) posts a body
            // with TABELA set to 2 plus the account and store fields, everything else at defaults.
            PRC.TABELA = TABELA;

            var data = JsonConvert.SerializeObject(PRC, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                // On success PRC is replaced by the server's object, so the result is whatever the
                // server sent, not the request.
                PRC = JsonConvert.DeserializeObject<TAB_PRECOS_ESTADIA>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            // On a non-success status PRC is still the request object, so the caller gets back its
            // own TABELA number with the account and store fields and every other field at its
            // default, not null and not an empty object.
            return PRC;
        }
        // INSERE A TABELA DE PRECOS E HORAS ADICIONAIS
        public async Task<TAB_PRECOS_ESTADIA> InsertTabela(TAB_PRECOS_ESTADIA tabela)
        {
            // Inserts a price table and returns the record the server sends back, rather than a
            // boolean.
            await Verifica_Atualizando_Servidor();
            string path = "http://parkapi.example/InsertTabela";

            // Writes into the caller's own object, so after the call its IDENTIFICADOR and
            // NUMERO_LOJA hold the current session values even when the POST fails.
            tabela.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            tabela.NUMERO_LOJA = App.LOJA_SELECIONADA;

            // Returned untouched when the status is not a success, so callers receive a fresh
            // object with default fields rather than null or their own argument.
            TAB_PRECOS_ESTADIA RETORNO = new TAB_PRECOS_ESTADIA();

            var data = JsonConvert.SerializeObject(tabela, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                // The server's reply replaces the placeholder; the argument passed in is not
                // updated from the reply, so callers that need server-assigned values must use the
                // returned object.
                RETORNO = JsonConvert.DeserializeObject<TAB_PRECOS_ESTADIA>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return RETORNO;
        }
        // DELETE A TABELA DE PRECOS E HORAS ADICIONAIS
        public async Task<bool> DeleteTabela(TAB_PRECOS_ESTADIA tabela)
        {
            // Sends the caller's table exactly as filled; nothing here sets IDENTIFICADOR or
            // NUMERO_LOJA, so the object must already carry them for the server to locate the row.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/DeleteTabela";

            var data = JsonConvert.SerializeObject(tabela, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                // The server's boolean is the only result; false covers both a server-side refusal
                // and any non-success status.
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // ATUALIZA A TABELA DE PRECOS E HORAS ADICIONAIS
        public async Task<bool> UpdateTabela(TAB_PRECOS_ESTADIA tabela)
        {
            // Posts the caller's edited table as is and returns the server's boolean; like the
            // delete, it adds no scoping fields of its own.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/UpdateTabela";

            var data = JsonConvert.SerializeObject(tabela, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                // A success status with a body of false still returns false, so callers should
                // check the value and not only that no exception was thrown.
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // SELECIONA TODOS OS FABRICANTES
        public async Task<List<TAB_FABRICANTES>> GetAllFabricante()
        {
            // Fetches every manufacturer for the current account and store, sending an otherwise
            // default TAB_FABRICANTES that holds only the scoping fields.
            await Verifica_Atualizando_Servidor();
            string path = "http://parkapi.example/GetAllFabricante";
            // Starts empty so a non-success status returns an empty list; a JSON null body on
            // success would make the result null.
            List<TAB_FABRICANTES> LstFabricantes = new List<TAB_FABRICANTES>();

            TAB_FABRICANTES FAB = new TAB_FABRICANTES();
            FAB.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            FAB.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var data = JsonConvert.SerializeObject(FAB, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                LstFabricantes = JsonConvert.DeserializeObject<List<TAB_FABRICANTES>>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return LstFabricantes;
        }
        // SELECIONA FABRICANTE POR NOME
        public async Task<bool> GetFabricantePorNome(string NOME_FABRICANTE)
        {
            // Posts the given name along with the account and store, and returns only the server's
            // boolean answer; no manufacturer record comes back.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/GetFabricantePorNome";

            TAB_FABRICANTES FAB = new TAB_FABRICANTES();
            FAB.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            FAB.NUMERO_LOJA = App.LOJA_SELECIONADA;
            // The name is passed through unchanged, with no trimming or case folding, so any
            // spacing or casing the caller sends reaches the server as is.
            FAB.NOME_FABRICANTE = NOME_FABRICANTE;

            var data = JsonConvert.SerializeObject(FAB, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // INSERE NOVO FABRICANTE
        public async Task<bool> InsertFabricante(TAB_FABRICANTES fabricante)
        {
            // Inserts a manufacturer and returns the server's boolean; unlike InsertTabela, no
            // record comes back.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/InsertFabricante";

            // Writes the session's scoping values into the caller's object, overwriting anything
            // it held, before it is serialized.
            fabricante.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            fabricante.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var data = JsonConvert.SerializeObject(fabricante, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // DELETE FABRICANTE
        public async Task<bool> DeleteFabricante(TAB_FABRICANTES fabricante)
        {
            // Sends the caller's manufacturer as filled; the scoping fields are not set here, so
            // the object must already have them.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/DeleteFabricante";

            var data = JsonConvert.SerializeObject(fabricante, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // DELETE FABRICANTE
        public async Task<bool> DeleteAllFabricante()
        {
            // Posts only the account and store, with no manufacturer fields, so nothing in the
            // request narrows it below that scope.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/DeleteAllFabricante";

            // A fresh TAB_FABRICANTES is built here instead of taking an argument, which keeps
            // every other field at its default in the JSON sent.
            TAB_FABRICANTES FAB = new TAB_FABRICANTES();
            FAB.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            FAB.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var data = JsonConvert.SerializeObject(FAB, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // UPDATE FABRICANTE
        public async Task<bool> UpdateFabricante(TAB_FABRICANTES fabricante)
        {
            // Posts the caller's edited manufacturer as is and returns the server's boolean; false
            // also covers any non-success status.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/UpdateFabricante";

            var data = JsonConvert.SerializeObject(fabricante, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // SELECIONA TODOS OS MODELOS
        public async Task<List<TAB_MODELO>> GetAllModelo()
        {
            // Fetches every model for the current account and store, sending a default TAB_MODELO
            // with only the scoping fields set.
            await Verifica_Atualizando_Servidor();
            string path = "http://parkapi.example/GetAllModelo";
            // Starts empty so a failed status returns an empty list rather than null.
            List<TAB_MODELO> LstModelos = new List<TAB_MODELO>();

            TAB_MODELO MODEL = new TAB_MODELO();
            MODEL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            MODEL.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var data = JsonConvert.SerializeObject(MODEL, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                LstModelos = JsonConvert.DeserializeObject<List<TAB_MODELO>>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return LstModelos;
        }
        // SELECIONA TODOS OS MODELOS DO FABRICANTE ESPECIFICO
        public async Task<List<TAB_MODELO>> GetAllModelosDoFabricante(string FABRICANTE)
        {
            // Same request as GetAllModelo plus one filter: the FABRICANTE string passed in, so
            // the server receives account, store and manufacturer together.
            await Verifica_Atualizando_Servidor();
            string path = "http://parkapi.example/GetAllModelosDoFabricante";
            List<TAB_MODELO> LstModelos = new List<TAB_MODELO>();

            TAB_MODELO MODEL = new TAB_MODELO();
            MODEL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            MODEL.NUMERO_LOJA = App.LOJA_SELECIONADA;
            // FABRICANTE is sent as the given string; an empty or null value still goes out, and
            // the server's answer for it decides the list returned.
            MODEL.FABRICANTE = FABRICANTE;

            var data = JsonConvert.SerializeObject(MODEL, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                LstModelos = JsonConvert.DeserializeObject<List<TAB_MODELO>>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return LstModelos;
        }
        // INSERE NOVO MODELO
        public async Task<bool> InsertModelo(TAB_MODELO modelo)
        {
            // Inserts a model and returns the server's boolean, writing the session's scoping
            // fields into the caller's object first.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/InsertModelo";

            // These assignments change the caller's object, so its IDENTIFICADOR and NUMERO_LOJA
            // reflect the session after the call whether or not the POST succeeds.
            modelo.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            modelo.NUMERO_LOJA = App.LOJA_SELECIONADA;
            TAB_MODELO RET = new TAB_MODELO();

            var data = JsonConvert.SerializeObject(modelo, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // DELETE MODELO
        public async Task<bool> DeleteModelo(TAB_MODELO modelo)
        {
            // Sends the caller's model exactly as filled; the scoping fields must already be
            // present, since nothing here sets them.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/DeleteModelo";

            var data = JsonConvert.SerializeObject(modelo, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // DELETE MODELO
        public async Task<bool> DeleteAllModelo()
        {
            // Builds a TAB_MODELO carrying only the account and store and posts it, returning the
            // server's boolean.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/DeleteModelo";

            // No model fields are set, so the JSON body holds defaults for everything but the two
            // scoping fields.
            TAB_MODELO MODEL = new TAB_MODELO();
            MODEL.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            MODEL.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var data = JsonConvert.SerializeObject(MODEL, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // UPDATE MODELO
        public async Task<bool> UpdateModelo(TAB_MODELO modelo)
        {
            // Posts the caller's edited model as is; the result is the server's boolean, or false
            // on any non-success status.
            await Verifica_Atualizando_Servidor();
            bool retorno = false;
            string path = "http://parkapi.example/UpdateModelo";

            var data = JsonConvert.SerializeObject(modelo, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                retorno = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return retorno;
        }
        // SELECIONA O MODELO POR NOME
        public async Task<TAB_MODELO> GetModeloPorNome(TAB_MODELO modelo)
        {
            // Returns the model the server finds for the posted object, or a fresh default
            // TAB_MODELO when the status is not a success.
            await Verifica_Atualizando_Servidor();
            string path = "http://parkapi.example/GetModeloPorNome";
            TAB_MODELO RET = new TAB_MODELO();

            // The caller's model is posted unchanged, so the name and the scoping fields must all
            // be filled by the caller before calling.
            var data = JsonConvert.SerializeObject(modelo, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                // A JSON null body on success makes RET null, so the result can be null, a default
                // object, or the server's model.
                RET = JsonConvert.DeserializeObject<TAB_MODELO>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return RET;
        }
        // API RETORNA TODOS OS FABRICANTES E MODELOS E VERIFICA SE É VALIDO A CONEXÃO
        public async Task<bool> ApiGetFabricanteModelo()
        {
            // Posts only the account and store, wrapped in a TAB_FABRICANTES, and returns the
            // server's boolean; false also results from any non-success status, while a network
            // failure throws from PostAsync.
            await Verifica_Atualizando_Servidor();
            bool result = false;
            string path = "http://parkapi.example/ApiGetFabricanteModelo";

            TAB_FABRICANTES FABMOD = new TAB_FABRICANTES();
            FABMOD.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            FABMOD.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var data = JsonConvert.SerializeObject(FABMOD, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return result;
        }
        // SELECIONA O PARAMETRO DO SISTEMA
        public async Task<TAB_PARAMETROS> GetAllParametro()
        {
            // Reads the system parameters for the current account and store, returning a default
            // TAB_PARAMETROS when the status is not a success.
            await Verifica_Atualizando_Servidor();
            string path = "http://parkapi.example/GetAllParametro";
            TAB_PARAMETROS PARAM = new TAB_PARAMETROS();

            // The request body is a PEDE_REL_CAIXA rather than a TAB_PARAMETROS, with only its
            // IDENTIFICADOR and NUMERO_LOJA set.
            PEDE_REL_CAIXA PED = new PEDE_REL_CAIXA();
            PED.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            PED.NUMERO_LOJA = App.LOJA_SELECIONADA;

            var data = JsonConvert.SerializeObject(PED, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                // The server's parameters replace the default object created above.
                PARAM = JsonConvert.DeserializeObject<TAB_PARAMETROS>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            // Runs after both branches, so every TAB_PARAMETROS returned from here has GERA_NFSE
            // set to 0, whatever value the server sent.
            PARAM.GERA_NFSE = 0;
            return PARAM;
        }
        // INSERE O PARAMETRO DO SISTEMA
        public async Task<TAB_PARAMETROS> InsertParametro(TAB_PARAMETROS parametro)
        {
            // Inserts the system parameters and returns the object the server sends back, or a
            // fresh default when the status fails.
            await Verifica_Atualizando_Servidor();
            string path = "http://parkapi.example/InsertParametro";
            // Writes the session's scoping values into the caller's object, so they are present in
            // the JSON and remain on the argument after the call.
            parametro.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            parametro.NUMERO_LOJA = App.LOJA_SELECIONADA;

            TAB_PARAMETROS RET = new TAB_PARAMETROS();

            var data = JsonConvert.SerializeObject(parametro, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                // The argument is not refreshed from the reply; use the returned TAB_PARAMETROS
                // for any values the server filled in.
                RET = JsonConvert.DeserializeObject<TAB_PARAMETROS>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return RET;
        }
        // DELETA O PARAMETRO DO SISTEMA
        public async Task<bool> DeleteParametro(TAB_PARAMETROS parametro)
        {
            // Sends the caller's parameters as filled and returns the server's boolean; the
            // scoping fields must already be set on the object.
            await Verifica_Atualizando_Servidor();
            string path = "http://parkapi.example/DeleteParametro";
            bool result = false;

            var data = JsonConvert.SerializeObject(parametro, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return result;
        }
        // ATUALIZA O PARAMETRO DO SISTEMA
        public async Task<bool> UpdateParametro(TAB_PARAMETROS parametro)
        {
            // Posts the caller's edited parameters unchanged and returns the server's boolean,
            // false on any non-success status.
            await Verifica_Atualizando_Servidor();
            bool result = false;
            string path = "http://parkapi.example/UpdateParametro";

            var data = JsonConvert.SerializeObject(parametro, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var content = new StringContent(data, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(path, content);

            if (response.IsSuccessStatusCode)
            {
                var resposta = response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<bool>(resposta.Result);
            }
            else
            {
                var resposta = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            return result;
        }
    }
}
