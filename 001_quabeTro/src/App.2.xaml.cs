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
using quabeTro.Services.CTRLSENHAS;
using quabeTro.Services.Autorizado;
using quabeTro.Services.Comunica;
using quabeTro.Services.HistoricoCanhoto;
using quabeTro.Services.CLIENTES;
using quabeTro.Utils;
using quabeTro.Services.Sequencial;
using Acr.UserDialogs;
using quabeTro.Services.GetNr;
using Connectivity = Xamarin.Essentials.Connectivity;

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
        /// Stays null until it is loaded elsewhere. Check_Servidor dereferences it before
        /// reloading.
        /// </summary>
        public static TAB_AUTORIZADO AUTORIZADO = null;
        public static List<TAB_FORMA_PAGTO> LISTA_FP = null;
        public static List<TAB_CATEGORIAS> LISTA_CATEG = null;
        public static TAB_PARAMETROS PARAMETROS;
        public static TAB_IMPRESSORA IMPRESSORA;
        public static Page CURRENT_PAGE;
        public static int BUSY_TIMER_LIBERADO = 60;

        /// <summary>
        /// Every startup begins on LoginView. Any exception from XAML setup is swallowed, which
        /// leaves MainPage unset and nothing shown.
        /// </summary>
        public App()
        {
            try
            {
                InitializeComponent();

                MainPage = new NavigationPage(new LoginView());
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
