/*
 * Shows a monthly customer's list of cars and lets the user register a new one. The constructor
 * keeps the customer's CPF/CNPJ and binds a view model built with it. Each time the page appears
 * it refreshes its connectivity subscription, shows or hides the offline banner and runs the view
 * model's load command. The add handler checks the plate, maker and model, asks the repository
 * whether the plate already exists, then inserts the car and repeats the appearing steps so the
 * list reloads.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using quabeTro.ViewModels.Mensalista;
using quabeTro.Models;
using quabeTro.Services.Mensalista;
using quabeTro.ViewModels;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace quabeTro.Views.Mensalista
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaAddCarroMensalistaView : ContentPage
    {
        ListaAddCarroMensalistaViewModel vm;
        string CPF_CNPJ_MENS;

        public ListaAddCarroMensalistaView(string CPF_CNPJ)
        {
            CPF_CNPJ_MENS = "";
            CPF_CNPJ_MENS = CPF_CNPJ;
            InitializeComponent();
            BindingContext = vm = new ListaAddCarroMensalistaViewModel(Navigation, CPF_CNPJ);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // connectivity
            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;

            if (CrossConnectivity.Current.IsConnected)
                OfflineStack.IsVisible = false;
            else
                OfflineStack.IsVisible = true;

            vm.LoadCarroMensalistaCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        // connectivity
        void ConnecitvityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Connectivity events may arrive off the UI thread, so the banner is changed on the
            // main thread.
            Device.BeginInvokeOnMainThread(() => {
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }

        /// <summary>
        /// The whole new text must be letters or digits: "abc1" becomes "ABC1", while "ab-1" clears
        /// the field. Setting Text fires this handler again, but the uppercased text matches and
        /// stops there.
        /// </summary>
        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // campo só aceita letras e números, sem caracteres especiais
            var x = Regex.IsMatch(e.NewTextValue, @"^[a-zA-Z0-9]*$");
            if (x)
                (sender as Entry).Text = e.NewTextValue.ToUpperInvariant().Replace(".", "").Replace(",", "");
            else
                (sender as Entry).Text = string.Empty;
        }

        async Task Incluir_Carro_Click(object sender, EventArgs e)
        {
            String PLACA = PLACA_NOVA_INCLUIR.Text;
            TAB_FABRICANTES FABR = (TAB_FABRICANTES)Picker_Fabricante.SelectedItem;
            TAB_MODELO MODELO = (TAB_MODELO)Picker_Modelo.SelectedItem;

            // Only null is caught here; an empty plate reaches the length check and fails it.
            if (PLACA == null)
            {
                await DisplayAlert("Aviso", "É necessário informar a PLACA", "OK").ConfigureAwait(true);
                return;
            }
            if (FABR == null)
            {
                await DisplayAlert("Aviso", "É necessário selecionar um FABRICANTE", "OK").ConfigureAwait(true);
                return;
            }
            if (MODELO == null)
            {
                await DisplayAlert("Aviso", "É necessário selecionar um MODELO", "OK").ConfigureAwait(true);
                return;
            }

            // A six-character plate such as "ABC123" clears only the plate field and keeps both
            // picker selections.
            if (PLACA.Length != 7)
            {
                await DisplayAlert("Aviso", "Placa não contém 7 letras/números", "OK").ConfigureAwait(true);
                PLACA_NOVA_INCLUIR.Text = string.Empty;
            }
            else
            {
                TAB_CARROS_MENSALISTAS novo_carro_incluir = new TAB_CARROS_MENSALISTAS();

                IMensalistaRepository MENS = new MensalistaRepository();
                // A non-null result means the plate is already registered, so nothing is inserted,
                // but the inputs below are still reset.
                if (await MENS.GetCarroMensalistaPlacaExiste(PLACA).ConfigureAwait(true) != null)
                {
                    await DisplayAlert("Aviso", "Esta PLACA já está cadastrada.", "OK").ConfigureAwait(true);
                }
                else
                {
                    novo_carro_incluir.CPF_CNPJ_MENSALISTA = CPF_CNPJ_MENS;
                    novo_carro_incluir.PLACA = PLACA;
                    novo_carro_incluir.MARCA = FABR.NOME_FABRICANTE;
                    novo_carro_incluir.MODELO = MODELO.MODELO;

                    await MENS.InsertCarroMensalista(novo_carro_incluir).ConfigureAwait(true);

                    // Rerunning the appearing steps executes the load command so the new car shows
                    // in the list.
                    OnAppearing();
                }

                PLACA_NOVA_INCLUIR.Text = string.Empty;
                Picker_Fabricante.SelectedIndex = -1;
                Picker_Modelo.SelectedIndex = -1;
            }
        }
    }
}
