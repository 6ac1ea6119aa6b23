using Xamarin.Essentials;

namespace quabeTro.Utils
{
    /// <summary>
    /// Prints tickets and receipts on the printer chosen in Programação -> Configura Impressora.
    /// The settings live in Preferences and are loaded by Carrega_Impressora.
    /// </summary>
    public class ImprimeRecibo
    {
        public static string NOME_IMPRESSORA_BLUETOOTH = "";
        public static string LINHAS_RODAPE = "3";
        public static bool USA_WIFI;
        public static string IP_WIFI = "";

        /// <summary>
        /// Reads the printer settings; with no printer named, or "NENHUMA", nothing is printed.
        /// </summary>
        public void Carrega_Impressora()
        {
            NOME_IMPRESSORA_BLUETOOTH = Preferences.Get("NOME_IMPRESSORA_BLUETOOTH", "");
            LINHAS_RODAPE = Preferences.Get("LINHAS_RODAPE", "3");
            USA_WIFI = Preferences.Get("USA_WIFI", false);
            IP_WIFI = Preferences.Get("IP_WIFI", "");
            App.USA_IMPRESSORA = NOME_IMPRESSORA_BLUETOOTH.Length > 0 && NOME_IMPRESSORA_BLUETOOTH != "NENHUMA";
        }
    }
}
