using quabeTro.ModelsMercadopago;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace quabeTro.Helpers
{
    /// <summary>
    /// Cliente da API do MercadoPago (Checkout Pro) usado na renovação da licença.
    /// </summary>
    public class HelpersMercadopago
    {
        /// <summary>
        /// Chaves de acesso (Access Token) da conta que recebe as mensalidades; revendas pagam no
        /// modo teste.
        /// </summary>
        public static string MP_ACCESS_TOKEN_PRODUCAO = "";
        public static string MP_ACCESS_TOKEN_TESTE = "";

        const string URL_PREFERENCES = "https://api.mercadopago.com/checkout/preferences";

        /// <summary>
        /// Cria o pedido de pagamento. Com erro, devolve um retorno vazio (notification_url nula),
        /// que o chamador trata como falha na geração do link.
        /// </summary>
        public async Task<MP_PREFERENCES_RETURN> MP_EnviaPedido(MP_PREFERENCES PEDIDO)
        {
            MP_PREFERENCES_RETURN RETORNO = new MP_PREFERENCES_RETURN();

            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                string TOKEN = App.AUTORIZADO.SOU_REVENDA ? MP_ACCESS_TOKEN_TESTE : MP_ACCESS_TOKEN_PRODUCAO;
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TOKEN);

                var content = new StringContent(JsonConvert.SerializeObject(PEDIDO, Formatting.Indented), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(URL_PREFERENCES, content).ConfigureAwait(true);

                if (response.IsSuccessStatusCode)
                {
                    string resultado = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                    RETORNO = JsonConvert.DeserializeObject<MP_PREFERENCES_RETURN>(resultado);
                }
                else
                {
                    await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

            return RETORNO;
        }
    }
}
