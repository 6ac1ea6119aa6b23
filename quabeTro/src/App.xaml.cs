using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using quabeTro.Services;
using quabeTro.Views;
using quabeTro.Views.Login;
using Rg.Plugins.Popup.Services;
using quabeTro.Services.Entrada;
using quabeTro.Services.AtualizandoServidor;
using quabeTro.Models;
using System.Collections.Generic;
using quabeTro.Services.Parametros;
using quabeTro.Services.Autorizado;
using quabeTro.Utils;
using quabeTro.Services.Sequencial;
using Acr.UserDialogs;
using Connectivity = Xamarin.Essentials.Connectivity;
using quabeTro.ModelConectCar;
using static quabeTro.ModelSemParar.SemParar;

namespace quabeTro
{
    public partial class App : Application
    {
        /// <summary>
        /// Static fields shared app-wide. Pages and view models read and replace them directly, so
        /// their values carry over between screens.
        /// </summary>
        public static string AZURE_BACKEND_URL = "https://backend.example";
        public static string AZURE_BACKEND_URL_WEBSERVERAPI = "https://webapi.example";
        public static bool USE_MOCK_SERVICE = true;
        public static string VERSAO_APP = "Versão: ";
        /// <summary>
        /// Starts as an empty record: Splash fills it in before anything reads it.
        /// </summary>
        public static TAB_AUTORIZADO AUTORIZADO = new TAB_AUTORIZADO();
        public static List<TAB_FORMA_PAGTO> LISTA_FP = null;
        public static List<TAB_CATEGORIAS> LISTA_CATEG = null;
        public static TAB_PARAMETROS PARAMETROS;
        public static TAB_IMPRESSORA IMPRESSORA;
        public static Page CURRENT_PAGE;
        public static int BUSY_TIMER_LIBERADO = 60;

        // Loaded by Splash and the login, then read by every screen.
        public static TAB_CLIENTE_RPS CLIENTERPS;
        public static TAB_SENHAS SENHAS;
        public static TAB_MSG MSG;
        public static TAB_EXTRAS EXTRAS;
        public static TAB_CONECTCAR ConectCar;
        public static TAB_SEMPARAR SemParar;
        public static int COD_OPERADOR;
        public static string NOME_OPERADOR;
        public static int LOJA_SELECIONADA;
        public static string NOME_LOJA_SELECIONADA;
        public static int NUMERO_DE_LOJAS;
        public static int SEQUENCIAL_RZ;
        public static string VERSAO;
        public static string NOME_APP = "iPark";
        public static bool EVITA_ABRIR_SPLASH_2X;
        public static bool SERVIDOR_ON;
        public static bool USA_IMPRESSORA;
        public static bool USA_TEMPOS_BI;
        public static bool USA_ATUALIZACAO_AUTOMATICA;
        /// <summary>
        /// Pause, in milliseconds, that lets a busy indicator show before slow work starts.
        /// </summary>
        public static int DelayIsBusy = 300;
        /// <summary>
        /// NFS-e (PlugNotas) keys sent as x-api-key; a customer without a key of its own gets the
        /// test one.
        /// </summary>
        public static string TOKEN_TECNOSPEED_HOMOLOGACAO = "";
        public static string TOKEN_TECNOSPEED_PRODUCAO = "";
        public static FoxTimeUtils FoxTimeUtils = new FoxTimeUtils();
        public static Database Database = new Database();

        /// <summary>
        /// Cash movement kinds (TAB_CAIXA.TIPO_OPERACAO).
        /// </summary>
        public enum TIPO_OPERACAO
        {
            RECEBIMENTO_MENSALISTA = 33
        }

        /// <summary>
        /// "hh:mm:ss" as a time of day.
        /// </summary>
        public static TimeSpan MyStringToTimeSpan(string hora)
        {
            return TimeSpan.Parse(hora, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Every startup begins on Splash, which registers the device and then pushes LoginView.
        /// Any exception from XAML setup is swallowed, which leaves MainPage unset and nothing
        /// shown.
        /// </summary>
        public App()
        {
            try
            {
                InitializeComponent();

                MainPage = new NavigationPage(new Splash());
            }
            catch (Exception)
            {
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
