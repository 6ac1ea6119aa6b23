/*
 * Sends login records and authorized-CNPJ records to a remote web service as JSON POST requests,
 * and turns the replies into model objects or booleans. Every method takes the same path: it
 * serializes the argument as indented JSON with dates converted to UTC, posts it to a fixed
 * endpoint, and deserializes the reply body only when the status code is a success. On a
 * non-success status, each method reads the body and then returns its starting default, which is
 * an empty new model or false. The methods share no state with one another, so they can be called
 * in any order.
 */
using System;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using ZXing.Common;
using Newtonsoft.Json;
using quabeTro.Models;
using System.Net.Mail;
using DevExpress.XamarinForms.Grid;

namespace quabeTro.Helpers
{
    public partial class DatabaseHelper
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Asks the service whether the given login exists. It returns the TAB_LOGIN the server
        /// sends on success and an empty TAB_LOGIN otherwise; a JSON body of null makes it return
        /// null.
        /// </summary>
        public async Task<TAB_LOGIN> LoginExiste(TAB_LOGIN login)
        {
            TAB_LOGIN LST = new TAB_LOGIN();
            string uri = string.Empty;
            uri = "https://webservice.example/LoginExiste";

            // DateTimeZoneHandling.Utc converts DateTime values to UTC before writing them, so a
            // local time of 10:00 at UTC-3 is sent as 13:00 with a Z suffix.
            var jsonString = JsonConvert.SerializeObject(login, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            });

            var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            HttpClient client = new HttpClient();
            // The request is sent outside the try block, so network failures and timeouts reach
            // the caller instead of producing the empty default.
            var response = await client.PostAsync(uri, stringContent);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync();
                    // Result blocks until the body has been read, and the catch below turns
                    // malformed JSON into the empty default.
                    LST = JsonConvert.DeserializeObject<TAB_LOGIN>(result.Result);
                    return LST;
                }
                else
                {
                    // The error body is read but neither returned nor logged, so the caller sees
                    // only the empty default.
                    var Mens = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    return LST;
                }
            }
            catch {
                return LST;
            }
        }

        /// <summary>
        /// Follows the same flow as LoginExiste against the insert endpoint; the object returned is
        /// whatever the service sends back, not the argument passed in.
        /// </summary>
        public async Task<TAB_LOGIN> InsertLogin(TAB_LOGIN login)
        {
            TAB_LOGIN LST = new TAB_LOGIN();
            string uri = string.Empty;
            uri = "https://webservice.example/InsertLogin";

            var jsonString = JsonConvert.SerializeObject(login, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            });

            var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            HttpClient client = new HttpClient();
            var response = await client.PostAsync(uri, stringContent);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync();
                    LST = JsonConvert.DeserializeObject<TAB_LOGIN>(result.Result);
                    return LST;
                }
                else
                {
                    var Mens = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    return LST;
                }
            }
            catch
            {
                return LST;
            }
        }

        /// <summary>
        /// Returns true only when the call succeeds and the body deserializes to true; any other
        /// status, or a body that cannot be parsed, gives false.
        /// </summary>
        public async Task<bool> UpdateLogin(TAB_LOGIN login)
        {
            bool resultado = false;
            string uri = string.Empty;

            uri = "https://webservice.example/UpdateLogin";

            var jsonString = JsonConvert.SerializeObject(login, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            });

            var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            HttpClient client = new HttpClient();
            var response = await client.PostAsync(uri, stringContent);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync();
                    resultado = JsonConvert.DeserializeObject<bool>(result.Result);
                    return resultado;
                }
                else
                {
                    var Mens = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    return resultado;
                }
            }
            catch
            {
                return resultado;
            }
        }

        /// <summary>
        /// Unlike LoginExiste, InsertLogin and UpdateLogin, this method and InsertCnpjAutorizados
        /// have no try block, so a body that is not valid boolean JSON throws to the caller.
        /// </summary>
        public async Task<bool> ExisteCnpjAutorizados(TAB_CNPJ_AUTORIZADOS value)
        {
            string uri = string.Empty;
            bool ret = false;
            uri = "https://webservice.example/ExisteCnpjAutorizados";

            var jsonString = JsonConvert.SerializeObject(value, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            });

            var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            HttpClient client = new HttpClient();
            var response = await client.PostAsync(uri, stringContent);
            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();
                ret = JsonConvert.DeserializeObject<bool>(result.Result);
            }
            else
            {
                var Mens = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Returns the service's version of the record on success and an empty TAB_CNPJ_AUTORIZADOS
        /// when the status code is a failure.
        /// </summary>
        public async Task<TAB_CNPJ_AUTORIZADOS> InsertCnpjAutorizados(TAB_CNPJ_AUTORIZADOS value)
        {
            string uri = string.Empty;
            TAB_CNPJ_AUTORIZADOS AUT = new TAB_CNPJ_AUTORIZADOS();
            uri = "https://webservice.example/InsertCnpjAutorizados";

            var jsonString = JsonConvert.SerializeObject(value, Formatting.Indented, new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            });

            var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            HttpClient client = new HttpClient();
            var response = await client.PostAsync(uri, stringContent);
            if (response.IsSuccessStatusCode)
            {
                var result = response.Content.ReadAsStringAsync();
                // A JSON null body sets AUT to null rather than keeping the empty default created
                // above.
                AUT = JsonConvert.DeserializeObject<TAB_CNPJ_AUTORIZADOS>(result.Result);
            }
            else
            {
                var Mens = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                return AUT;
            }

            return AUT;
        }
    }
}
