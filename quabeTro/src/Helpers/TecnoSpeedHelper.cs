/*
 * Sends a service invoice request to the remote nfse API and queries how it was processed. Both
 * methods choose the API key and the host from App.CLIENTERPS.PRODUCAO_TESTE: 0 selects the
 * homologation token and the sandbox host, and any other value selects the production pair.
 * EnviarRPS fills the provider, service and tax fields from App.CLIENTERPS, so that object must be
 * loaded first. ConsultarRPS takes the id to look up.
 */
using static quabeTro.ModelSemParar.SemParar;
using quabeTro.ModelTecnoSpeed;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace quabeTro.Helpers
{
    public class TecnoSpeedHelper
    {
        /// <summary>
        /// Sends one RPS for the given taker document and amount. Returns null when building the
        /// model fails, the parsed reply on a success status, and otherwise a RETORNO whose
        /// erro_webservice holds the error body.
        /// </summary>
        public async Task<TECNO_RETORNO_CONSULTA_RPS> EnviarRPS(string CPFCNPJ_tomador, decimal VALOR)
        {
            TECNO_RETORNO_CONSULTA_RPS RETORNO = new TECNO_RETORNO_CONSULTA_RPS();

            RETORNO.erro_webservice = "";

            // Each nested object is created before filling so the assignments below cannot hit a
            // null child.
            TECNO_GERA_RPS MODEL = new TECNO_GERA_RPS();
            MODEL.prestador = new prestador();
            MODEL.prestador.config = new config();
            MODEL.prestador.endereco = new endereco();
            MODEL.servico = new servico();
            MODEL.servico.valor = new valor();
            MODEL.tomador = new tomador();
            MODEL.servico.iss = new iss();


            // producao is true whatever PRODUCAO_TESTE holds; the environment is chosen only
            // through the key and host below.
            MODEL.prestador.config.producao = true;
            // Any exception while copying from App.CLIENTERPS makes the method return null, for
            // example a null App.CLIENTERPS or a null string field reaching Trim.
            try
            {

                MODEL.prestador.razaoSocial = App.CLIENTERPS.NOME;
                MODEL.prestador.cpfCnpj = App.CLIENTERPS.CPF_CNPJ;
                MODEL.prestador.inscricaoMunicipal = App.CLIENTERPS.IM;
                // The stored regime is shifted by one before sending: a REGIME_TRIBUTACAO of 0
                // goes out as 1.
                MODEL.prestador.regimeTributario = App.CLIENTERPS.REGIME_TRIBUTACAO + 1;
                MODEL.prestador.regimeTributarioEspecial = App.CLIENTERPS.REGIME_TRIBUTACAO_ESPECIAL;
                MODEL.prestador.endereco.logradouro = App.CLIENTERPS.logradouro.Trim();
                MODEL.prestador.endereco.numero = App.CLIENTERPS.numero.Trim();
                MODEL.prestador.endereco.bairro = App.CLIENTERPS.bairro.Trim();
                MODEL.prestador.endereco.codigoCidade = App.CLIENTERPS.codigoCidade.Trim();
                MODEL.prestador.endereco.complemento = App.CLIENTERPS.complemento.Trim();
                MODEL.prestador.endereco.descricaoCidade = App.CLIENTERPS.MUNICIPIO.Trim();
                MODEL.prestador.endereco.estado = App.CLIENTERPS.estado.Trim();
                MODEL.prestador.endereco.cep = App.CLIENTERPS.cep.Trim();
                MODEL.tomador.cpfCnpj = CPFCNPJ_tomador;
                MODEL.servico.id = "";
                MODEL.servico.codigo = App.CLIENTERPS.COD_TRIB_MUNICIPIO;
                MODEL.servico.discriminacao = App.CLIENTERPS.DESCRICAO_SERVICO.Trim();
                MODEL.servico.valor.servico = VALOR;
                MODEL.servico.iss.aliquota = App.CLIENTERPS.IMPOSTO;
                // Apart from aliquota, the ISS fields are fixed: tipoTributacao 0, exigibilidade 1
                // and nothing retained.
                MODEL.servico.iss.tipoTributacao = 0;
                MODEL.servico.iss.exigibilidade = 1;
                MODEL.servico.iss.valorRetido = decimal.Zero;
                MODEL.servico.iss.retido = false;

            }
            catch (Exception x)
            {
                x.ToString();
                return null;
            }

            HttpClient client = new HttpClient();

            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            if (App.CLIENTERPS.PRODUCAO_TESTE == 0)
            {
                client.DefaultRequestHeaders.Add("x-api-key", App.TOKEN_TECNOSPEED_HOMOLOGACAO);
            }
            else
            {
                client.DefaultRequestHeaders.Add("x-api-key", App.TOKEN_TECNOSPEED_PRODUCAO);
            }




            string apiUrl = "";

            if (App.CLIENTERPS.PRODUCAO_TESTE == 0)
            {
                apiUrl = "https://api.sandbox.plugnotas.com.br/nfse";
            }
            else
            {
                apiUrl = "https://api.plugnotas.com.br/nfse";
            }

            // The body is a JSON array that holds this single RPS.
            List<TECNO_GERA_RPS> RPSS = new List<TECNO_GERA_RPS>();
            RPSS.Add(MODEL);

            var c7 = new StringContent(JsonConvert.SerializeObject(RPSS, Formatting.Indented,
                                         new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified }), Encoding.UTF8, "application/json");

            try
            {
                HttpResponseMessage response7 = await client.PostAsync(apiUrl, c7);

                if (response7.IsSuccessStatusCode)
                {
                    var resultado7 = response7.Content.ReadAsStringAsync();

                    // A successful reply replaces RETORNO wholesale, including erro_webservice.
                    RETORNO = JsonConvert.DeserializeObject<TECNO_RETORNO_CONSULTA_RPS>(resultado7.Result);
                }
                else
                {
                    string ERRO = await response7.Content.ReadAsStringAsync().ConfigureAwait(true);

                    RETORNO.erro_webservice = ERRO;
                }
            }
            catch (Exception e)
            {
                // An exception from the post, the body read or parsing is swallowed, so RETORNO
                // comes back as initialised with an empty erro_webservice.
                e.ToString();
            }

            return RETORNO;
        }

        /// <summary>
        /// Looks up the processing result for an id with a GET that appends ID to the consult path.
        /// Returns the parsed list on success and an empty list on a non-success status. Exceptions
        /// propagate to the caller.
        /// </summary>
        public async Task<List<TECNO_PROCESSADO>> ConsultarRPS(string ID)
        {
            List<TECNO_PROCESSADO> RETORNO = new List<TECNO_PROCESSADO>();

            HttpClient client = new HttpClient();

            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            if (App.CLIENTERPS.PRODUCAO_TESTE == 0)
            {
                client.DefaultRequestHeaders.Add("x-api-key", App.TOKEN_TECNOSPEED_HOMOLOGACAO);
            }
            else
            {
                client.DefaultRequestHeaders.Add("x-api-key", App.TOKEN_TECNOSPEED_PRODUCAO);
            }


            string apiUrl = "";

            if (App.CLIENTERPS.PRODUCAO_TESTE == 0)
            {
                apiUrl = "https://api.sandbox.plugnotas.com.br/nfse/consultar/" + ID;
            }
            else
            {
                apiUrl = "https://api.plugnotas.com.br/nfse/consultar/" + ID;
            }

            HttpResponseMessage response = await client.GetAsync(apiUrl);

            if (response.IsSuccessStatusCode)
            {
                var resultado = response.Content.ReadAsStringAsync();

                RETORNO = JsonConvert.DeserializeObject<List<TECNO_PROCESSADO>>(resultado.Result);
            }
            else
            {
                await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }

            return RETORNO;
        }
    }
}
