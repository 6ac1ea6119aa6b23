/*
 * Shows a list of numbered reports plus start and end date pickers, and opens a RelatorioView for
 * the tapped report code with the chosen dates. The constructor fills an ObservableCollection of
 * CodRelatorios entries, binds it to lista_relatorios, and sets a RelatoriosViewModel built from
 * the default dates as the binding context. Tapping an entry requires internet access; otherwise
 * an alert appears and BackToHome navigates away. OnAppearing and OnDisappearing pair a
 * subscription to connectivity changes that toggles the OfflineStack banner, so the handler is
 * attached only while the page is visible.
 */
using quabeTro.Models;
using quabeTro.Utils;
using quabeTro.Views;
using quabeTro.ViewModels.Relatorios;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_Relatorio : ContentPage , INotifyPropertyChanged
    {
        /// <summary>
        /// One row of the report list; CODIGO is what gets passed to RelatorioView, while the
        /// colour and font fields are plain strings set per entry in the constructor and not read
        /// anywhere else in this class.
        /// </summary>
        public class CodRelatorios
        {
            public int CODIGO { get; set; }
            public string DESCRICAO { get; set; }
            public string TextColorCodigo { get; set; }
            public string TextColorDescricao { get; set; }
            public string FontAttributes { get; set; }

        }

        /// <summary>
        /// Backing collection for lista_relatorios, filled once in the constructor in display
        /// order.
        /// </summary>
        private ObservableCollection<CodRelatorios> list = new ObservableCollection<CodRelatorios>();

        /// <summary>
        /// Defaults give a range from midnight on the first of the current month to midnight today;
        /// for example, on the 17th the range is the 1st at 00:00 to the 17th at 00:00.
        /// </summary>
        public DateTime DINICIO = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1, 0, 0, 0);
        public DateTime DFIM = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

        private string loadingMessage;

        /// <summary>
        /// The setter raises PropertyChanged with the name "LoadingMessage" through
        /// CallerMemberName, so bound views refresh.
        /// </summary>
        public string LoadingMessage
        {
            get { return loadingMessage; }
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged();
            }
        }

        bool isbusy = false;

        /// <summary>
        /// The setter raises PropertyChanged with the name "IsBusy" on every assignment, even when
        /// the value is unchanged.
        /// </summary>
        public bool IsBusy
        {
            get { return isbusy; }
            set { isbusy = value; NotifyPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name. With no
        /// subscribers the null check makes the call do nothing.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Stores the picker's new date, but OnItemSelected rereads INICIO.Date before navigating,
        /// so the value read from the control at tap time is what is used.
        /// </summary>
        void OnDateSelected_INICIO(object sender, DateChangedEventArgs e)
        {
            DINICIO = e.NewDate;
        }

        /// <summary>
        /// Same as the start handler; OnItemSelected overwrites DFIM from FINAL.Date before use.
        /// </summary>
        void OnDateSelected_FINAL(object sender, DateChangedEventArgs e)
        {
            DFIM = e.NewDate;
        }

        public Page_Relatorio()
        {
            
            InitializeComponent();
            // The view model receives the dates as they are at construction; DateTime is a value
            // type, so later changes to DINICIO or DFIM do not reach it.
            BindingContext = new RelatoriosViewModel
            (
               Navigation,
               0,
               DINICIO,
               DFIM
            );
            Title = "Relatórios";
            // Entries appear in insertion order, not sorted by code, so 90 is listed first. Codes
            // 1 to 10 cover a single day, 21 to 29 a period, 40 to 61 an interval, and 70 and 96
            // to 99 are deletion entries highlighted in Crimson and Bold.
            list.Add(new CodRelatorios() { CODIGO = 90, DESCRICAO = "Fechamento do Dia", TextColorCodigo = "Red", TextColorDescricao = "Crimson", FontAttributes = "Bold" });
            list.Add(new CodRelatorios() { CODIGO = 01, DESCRICAO = "Movimento do caixa do Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 02, DESCRICAO = "Serviços executados no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 03, DESCRICAO = "Faturamento do operador no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 04, DESCRICAO = "Faturamento por cada tabela no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 05, DESCRICAO = "Relação das NFSe/RPS no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 06, DESCRICAO = "Faturamento em Cartão no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 07, DESCRICAO = "Faturamento em Convênio no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 08, DESCRICAO = "Ocorrências do Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 09, DESCRICAO = "Carros nos Eventos no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 10, DESCRICAO = "Autorizações ConectCar na Data Inicial", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = "None" });
            // Period entries use Maroon descriptions to set them apart from the single-day entries
            // above.
            list.Add(new CodRelatorios() { CODIGO = 21, DESCRICAO = "Movimento do caixa do período", TextColorCodigo = "Red", TextColorDescricao = "Maroon", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 22, DESCRICAO = "Serviços executados no período", TextColorCodigo = "Red", TextColorDescricao = "Maroon", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 23, DESCRICAO = "Faturamento do operador no período", TextColorCodigo = "Red", TextColorDescricao = "Maroon", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 24, DESCRICAO = "Faturamento por cada tabela no período", TextColorCodigo = "Red", TextColorDescricao = "Maroon", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 25, DESCRICAO = "Relação das NFSe/RPS no período", TextColorCodigo = "Red", TextColorDescricao = "Maroon", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 26, DESCRICAO = "Faturamento em Cartão no período", TextColorCodigo = "Red", TextColorDescricao = "Maroon", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 27, DESCRICAO = "Faturamento em Convênio no período", TextColorCodigo = "Red", TextColorDescricao = "Maroon", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 28, DESCRICAO = "Ocorrências do período", TextColorCodigo = "Red", TextColorDescricao = "Maroon", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 29, DESCRICAO = "Carros nos Eventos no período", TextColorCodigo = "Red", TextColorDescricao = "Maroon", FontAttributes = "None" });
            // Interval and outstanding-balance entries use ForestGreen descriptions.
            list.Add(new CodRelatorios() { CODIGO = 40, DESCRICAO = "Histórico de uma placa no intervalo", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 41, DESCRICAO = "Histórico dos carros no intervalo", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 42, DESCRICAO = "Placas identificadas pela Foto", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 43, DESCRICAO = "Pagamentos de UM Mensalista no intervalo", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 44, DESCRICAO = "Pagamentos dos Mensalistas no intervalo", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 45, DESCRICAO = "Pagamentos de UMA Sala no intervalo", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 46, DESCRICAO = "Pagamentos das Salas no intervalo", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 47, DESCRICAO = "Pagamentos dos Convênios no intervalo", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 50, DESCRICAO = "Mensalistas com Mensalidade em Atraso", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 51, DESCRICAO = "Salas com Mensalidade em Atraso", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 52, DESCRICAO = "Débitos dos Convênios", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            list.Add(new CodRelatorios() { CODIGO = 61, DESCRICAO = "Recupera NFSe/RPS, desmarca p/ gerar XML/RPS novamente no intervalo", TextColorCodigo = "Red", TextColorDescricao = "ForestGreen", FontAttributes = "None" });
            // From here on, entries delete data; the description text and bold Crimson styling are
            // the only distinction made on this page, as the tap handler treats them like any
            // other code.
            list.Add(new CodRelatorios() { CODIGO = 70, DESCRICAO = "Apaga todos os Débitos dos Convênios. (CUIDADO !!!)", TextColorCodigo = "Red", TextColorDescricao = "Crimson", FontAttributes = "Bold" });
            list.Add(new CodRelatorios() { CODIGO = 96, DESCRICAO = "Apaga TODAS as OCORRÊNCIAS INCLUSIVE O ZERAMENTO TOTAL.  (CUIDADO !!!)", TextColorCodigo = "Red", TextColorDescricao = "Crimson", FontAttributes = "Bold" });
            list.Add(new CodRelatorios() { CODIGO = 97, DESCRICAO = "Apaga Movimentos com MAIS de 6 Meses.  (CUIDADO !!!)", TextColorCodigo = "Red", TextColorDescricao = "Crimson", FontAttributes = "Bold" });
            list.Add(new CodRelatorios() { CODIGO = 98, DESCRICAO = "Apaga TODOS os Movimentos SEM LISTAR. (CUIDADO !!!)", TextColorCodigo = "Red", TextColorDescricao = "Crimson", FontAttributes = "Bold" });
            list.Add(new CodRelatorios() { CODIGO = 99, DESCRICAO = "Apaga TUDO (Movimento, Cadastros, TUDO) (CUIDADO !!!)", TextColorCodigo = "Red", TextColorDescricao = "Crimson", FontAttributes = "Bold" });


            // Assigned once; because the source is an ObservableCollection, later additions to
            // list would show up without reassigning it.
            lista_relatorios.ItemsSource = list;
        }

        /// <summary>
        /// Handles a tap on a list item; async void, so the caller does not wait for the alert or
        /// navigation.
        /// </summary>
        private async void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            // Uses Xamarin.Essentials for this check, while the offline banner below relies on
            // Plugin.Connectivity; the two are queried independently.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await Application.Current.MainPage.DisplayAlert("Ops !", "Precisa ter Internet, tente mais tarde...", "OK").ConfigureAwait(true);
                // After the alert is dismissed, BackToHome takes over navigation and the handler
                // stops without opening any report.
                BackToHome.VoltarNome(Navigation);
                return;
            }
            ListView lview = sender as ListView;
            // Takes the selected item from the sending ListView rather than from the event
            // arguments.
            CodRelatorios OBJ = lview?.SelectedItem as CodRelatorios;

            // Reading both pickers here makes the report use whatever dates are on screen at tap
            // time.
            DINICIO = INICIO.Date;
            DFIM = FINAL.Date;

            // PushAsync is not awaited, so the handler returns while the report page is still
            // being pushed.
            Navigation.PushAsync(new RelatorioView(OBJ.CODIGO, DINICIO, DFIM));

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed on every appearance and removed in OnDisappearing, which keeps a single
            // subscription while the page is shown.
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;

            // Sets the banner's initial state, because ConnectivityChanged fires only when
            // connectivity changes later.
            OfflineStack.IsVisible = !CrossConnectivity.Current.IsConnected;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Without this removal, each new appearance would add another handler, and the page
            // would keep receiving events after leaving the screen.
            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        private void ConnecitvityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // The event can arrive off the UI thread, so the visibility change is marshalled to
            // the main thread before touching the view.
            Device.BeginInvokeOnMainThread(() =>
            {
                OfflineStack.IsVisible = !e.IsConnected;
            });
        }
    }
}
