/*
 * Binds a MainViewModel to the page and, on every appearance, sets the title from App-wide state
 * and shows an offline banner while there is no network. The connectivity handler is attached in
 * OnAppearing and detached in OnDisappearing, so the banner only tracks changes while the page is
 * visible.
 */
using Plugin.Connectivity;
using System;
using Xamarin.Forms;

using quabeTro.ViewModels.Main;


namespace quabeTro
{
    public partial class MainPage : ContentPage
    {
        private MainViewModel vm;


        public MainPage()
        {
            InitializeComponent();

            // The view model gets this page's Navigation and also serves as the binding context.
            BindingContext = vm = new MainViewModel(Navigation);
        }

        #region [ MÉTODO SOBRESCRITO ]
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // With no client, the title is app name plus version; with more than one store, the
            // selected store; otherwise, the authorized store.
            if (App.CLIENTERPS == null)
            {
                Title = App.NOME_APP + App.VERSAO;
            }
            else
            {
                if (App.NUMERO_DE_LOJAS > 1)
                {
                    Title = App.NOME_LOJA_SELECIONADA;
                }
                else
                {
                    Title = App.AUTORIZADO.NOME_LOJA;
                }
            }

            // Paired with removal in OnDisappearing, so repeated appearances never attach the
            // handler twice.
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;

            // Sets the initial state, since the event only reports later changes.
            OfflineStack.IsVisible = !CrossConnectivity.Current.IsConnected;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }
        #endregion

        #region [ MÉTODOS ]
        private void ConnecitvityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // The event may arrive off the UI thread, so the view update is marshalled to the main
            // thread.
            Device.BeginInvokeOnMainThread(delegate
            {
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }
       #endregion


        #region [ EVENTOS ]

        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            bool answer = await Application.Current.MainPage.DisplayAlert("Fechar!!", "Deseja sair do Programa ?", "Sim", "Não");

            if (answer == true)
            {
                // Ends the process at once, skipping the normal app shutdown.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }

        }

        #endregion

    }
}
