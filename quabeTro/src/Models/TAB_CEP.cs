/*
 * A plain record of six address strings; unlike the table rows beside it, it has no Id or
 * AzureVersion member.
 */
using Microsoft.WindowsAzure.MobileServices;

namespace quabeTro.Models
{
    public class TAB_CEP
    {
        public string CEP { get; set; }
        public string ENDERECO { get; set; }
        public string COMPLEMENTO { get; set; }
        public string BAIRRO { get; set; }
        public string CIDADE { get; set; }
        public string UF { get; set; }
    }
}
