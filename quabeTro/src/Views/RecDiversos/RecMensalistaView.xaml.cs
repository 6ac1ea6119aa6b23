/*
 * Builds the monthly-customer receipt page in code and binds its controls to
 * RecMensalistaViewModel, which holds the list, amounts, totals and commands. Data reloads through
 * CarregaViewsCommand each time the page appears.
 */
using quabeTro.Services;
using quabeTro.ViewModels;
using quabeTro.ViewModels.PagRecDiversos;
using Rg.Plugins.Popup.Extensions;
using System.Linq;
using Xamarin.Forms;

namespace quabeTro.Views.RecDiversos
{
    public partial class RecMensalistaView : ContentPage
    {
        private ListView MensalistaListView;
        private Button DINH;
        private Button CRT;
        private Picker Picker_Cartao;
        private Button CHQ;
        private StackLayout OfflineStack;

        private RecMensalistaViewModel vm;

        public RecMensalistaView()
        {
            InitializeComponent();
            BindingContext = vm = new RecMensalistaViewModel(Navigation);
        }

        /// <summary>
        /// Pull-to-refresh is off, so the cards and members are loaded when the page shows.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.CarregaViewsCommand.Execute(null);
        }

        /// <summary>
        /// The payment panel shows only while MENSALISTA_SELECIONADO is true, and most entries and
        /// buttons are disabled while IsBusy is true through the inverting converter.
        /// </summary>
        private void InitializeComponent()
        {
            var inverterBooleanConverter = new DOWNLOADER_BOOL();
            var toDecimalConverter = new decimalConverter();
            var dateToStringConverter = new dataConverter();
            var overdueColorConverter = new MudaCorDataVencida();

            Title = "Recebe Mensalista";
            BackgroundColor = Color.FromHex("#D5E7FA");

            Resources.Add("InverterBooleanConverter", inverterBooleanConverter);
            Resources.Add("decimalConverter", toDecimalConverter);
            Resources.Add("Converter_Data_para_string", dateToStringConverter);
            Resources.Add("MudaCorDataVencida", overdueColorConverter);

            Binding NotBusy() => new Binding("IsBusy", converter: inverterBooleanConverter);

            var backHomeItem = new ToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
                IconImageSource = "backhome96.png"
            };
            backHomeItem.SetBinding(MenuItem.CommandProperty, "BACKTOHOME");
            ToolbarItems.Add(backHomeItem);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));

            // Search and list of monthly customers
            var listStack = new StackLayout { Padding = new Thickness(5), Spacing = 5 };
            Grid.SetRow(listStack, 0);

            var listGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var searchBar = new SearchBar { Placeholder = "procurar" };
            Grid.SetRow(searchBar, 0);
            searchBar.SetBinding(SearchBar.TextProperty, "SearchText");
            listGrid.Children.Add(searchBar);

            MensalistaListView = new ListView
            {
                HasUnevenRows = true,
                SeparatorColor = Color.Black,
                IsPullToRefreshEnabled = false
            };
            Grid.SetRow(MensalistaListView, 1);
            MensalistaListView.SetBinding(ListView.ItemsSourceProperty, "MensalistaList");
            MensalistaListView.SetBinding(ListView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);
            MensalistaListView.SetBinding(ListView.RefreshCommandProperty, "CarregaViewsCommand");
            MensalistaListView.SetBinding(ListView.SelectedItemProperty, "SelectedMensalistaItem");
            var itemTemplate = new MensalistaItemTemplate { root = this };
            MensalistaListView.ItemTemplate = new DataTemplate(itemTemplate.LoadDataTemplate);
            listGrid.Children.Add(MensalistaListView);

            listStack.Children.Add(listGrid);
            mainGrid.Children.Add(listStack);

            // Payment panel for the selected customer
            var paymentStack = new StackLayout
            {
                BackgroundColor = Color.LightYellow,
                Padding = new Thickness(5),
                Spacing = 0
            };
            Grid.SetRow(paymentStack, 1);
            paymentStack.SetBinding(IsVisibleProperty, "MENSALISTA_SELECIONADO");

            var paymentGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var receiveLabel = new Label
            {
                BackgroundColor = Color.Blue,
                TextColor = Color.Yellow,
                FontSize = 24,
                FontAttributes = FontAttributes.Bold,
                Text = "Receber",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(receiveLabel, 0);
            Grid.SetColumn(receiveLabel, 0);
            Grid.SetColumnSpan(receiveLabel, 2);
            paymentGrid.Children.Add(receiveLabel);

            var totalLabel = new Label
            {
                BackgroundColor = Color.Blue,
                TextColor = Color.Yellow,
                FontSize = 24,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(totalLabel, 0);
            Grid.SetColumn(totalLabel, 2);
            Grid.SetColumnSpan(totalLabel, 2);
            totalLabel.SetBinding(Label.TextProperty, new Binding("TOTAL_DA_CONTA", converter: toDecimalConverter));
            paymentGrid.Children.Add(totalLabel);

            var cashEntry = new Entry
            {
                Placeholder = "Dinheiro",
                MaxLength = 10,
                Keyboard = Keyboard.Numeric,
                TextColor = Color.Blue,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(cashEntry, 1);
            Grid.SetColumn(cashEntry, 0);
            Grid.SetColumnSpan(cashEntry, 2);
            cashEntry.SetBinding(Entry.TextProperty, new Binding("DINHEIRO", converter: toDecimalConverter));
            cashEntry.SetBinding(IsEnabledProperty, NotBusy());
            paymentGrid.Children.Add(cashEntry);

            DINH = new Button
            {
                Visual = VisualMarker.Material,
                Text = "Dinheiro",
                CornerRadius = 8,
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                BackgroundColor = Color.SeaGreen
            };
            Grid.SetRow(DINH, 1);
            Grid.SetColumn(DINH, 2);
            Grid.SetColumnSpan(DINH, 2);
            DINH.SetBinding(Button.CommandProperty, "REPETE_DINHEIRO");
            DINH.SetBinding(IsEnabledProperty, NotBusy());
            paymentGrid.Children.Add(DINH);

            var cardStack = new StackLayout();
            Grid.SetRow(cardStack, 2);
            Grid.SetColumnSpan(cardStack, 4);
            cardStack.SetBinding(IsVisibleProperty, "TEM_CARTAO");

            var cardGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var cardEntry = new Entry
            {
                Placeholder = "Cartão",
                MaxLength = 10,
                Keyboard = Keyboard.Numeric,
                TextColor = Color.Blue,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(cardEntry, 0);
            Grid.SetColumn(cardEntry, 0);
            Grid.SetColumnSpan(cardEntry, 2);
            cardEntry.SetBinding(Entry.TextProperty, new Binding("CARTAO", converter: toDecimalConverter));
            cardEntry.SetBinding(IsEnabledProperty, NotBusy());
            cardGrid.Children.Add(cardEntry);

            CRT = new Button
            {
                Text = "Cartão",
                CornerRadius = 8,
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                BackgroundColor = Color.DarkRed
            };
            Grid.SetRow(CRT, 0);
            Grid.SetColumn(CRT, 2);
            Grid.SetColumnSpan(CRT, 2);
            CRT.SetBinding(Button.CommandProperty, "REPETE_CARTAO");
            CRT.SetBinding(IsEnabledProperty, NotBusy());
            cardGrid.Children.Add(CRT);

            Picker_Cartao = new Picker
            {
                Title = "Selecione Cartão",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Picker)),
                ItemDisplayBinding = new Binding("NOME_CARTAO"),
                TextColor = Color.Blue
            };
            Grid.SetRow(Picker_Cartao, 1);
            Grid.SetColumnSpan(Picker_Cartao, 3);
            Picker_Cartao.SetBinding(Picker.ItemsSourceProperty, "CartaoList");
            Picker_Cartao.SetBinding(Picker.SelectedItemProperty, "SelectedCartao", BindingMode.TwoWay);
            Picker_Cartao.SetBinding(IsEnabledProperty, NotBusy());
            cardGrid.Children.Add(Picker_Cartao);

            cardStack.Children.Add(cardGrid);
            paymentGrid.Children.Add(cardStack);

            var chequeEntry = new Entry
            {
                Placeholder = "Pix",
                MaxLength = 10,
                Keyboard = Keyboard.Numeric,
                TextColor = Color.Blue,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(chequeEntry, 3);
            Grid.SetColumn(chequeEntry, 0);
            Grid.SetColumnSpan(chequeEntry, 2);
            chequeEntry.SetBinding(Entry.TextProperty, new Binding("CHEQUE", converter: toDecimalConverter));
            chequeEntry.SetBinding(IsEnabledProperty, NotBusy());
            paymentGrid.Children.Add(chequeEntry);

            CHQ = new Button
            {
                Text = "Pix",
                CornerRadius = 8,
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                BackgroundColor = Color.DarkGoldenrod
            };
            Grid.SetRow(CHQ, 3);
            Grid.SetColumn(CHQ, 2);
            Grid.SetColumnSpan(CHQ, 2);
            CHQ.SetBinding(Button.CommandProperty, "REPETE_CHEQUE");
            CHQ.SetBinding(IsEnabledProperty, NotBusy());
            paymentGrid.Children.Add(CHQ);

            var changeCaptionLabel = new Label
            {
                Text = "Troco",
                TextColor = Color.Red,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(changeCaptionLabel, 4);
            Grid.SetColumn(changeCaptionLabel, 0);
            paymentGrid.Children.Add(changeCaptionLabel);

            var changeLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(changeLabel, 4);
            Grid.SetColumn(changeLabel, 1);
            Grid.SetColumnSpan(changeLabel, 2);
            changeLabel.SetBinding(Label.TextProperty, new Binding("TROCO", converter: toDecimalConverter));
            paymentGrid.Children.Add(changeLabel);

            var actionsStack = new StackLayout();
            Grid.SetRow(actionsStack, 5);
            Grid.SetColumnSpan(actionsStack, 4);

            var actionsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var debtsButton = new Button
            {
                Text = "Débitos",
                CornerRadius = 8,
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                TextColor = Color.White,
                BackgroundColor = Color.Maroon
            };
            Grid.SetRow(debtsButton, 0);
            Grid.SetColumn(debtsButton, 0);
            debtsButton.SetBinding(Button.CommandProperty, "PRINT_DEBITOS_COMMAND");
            debtsButton.SetBinding(IsVisibleProperty, "TEM_DEBITO");
            debtsButton.SetBinding(IsEnabledProperty, NotBusy());
            actionsGrid.Children.Add(debtsButton);

            var clearButton = new Button
            {
                Text = "Limpar",
                CornerRadius = 8,
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                TextColor = Color.White,
                BackgroundColor = Color.Orange
            };
            Grid.SetRow(clearButton, 0);
            Grid.SetColumn(clearButton, 1);
            clearButton.SetBinding(Button.CommandProperty, "LIMPARCOMMAND");
            clearButton.SetBinding(IsEnabledProperty, NotBusy());
            actionsGrid.Children.Add(clearButton);

            var finishButton = new Button
            {
                Text = "Finalizar",
                CornerRadius = 8,
                Margin = new Thickness(0, 5, 0, 0),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                BackgroundColor = Color.Green
            };
            Grid.SetRow(finishButton, 0);
            Grid.SetColumn(finishButton, 2);
            finishButton.SetBinding(Button.CommandProperty, "FINALIZARCOMMAND");
            finishButton.SetBinding(IsEnabledProperty, NotBusy());
            actionsGrid.Children.Add(finishButton);

            actionsStack.Children.Add(actionsGrid);
            paymentGrid.Children.Add(actionsStack);

            OfflineStack = new StackLayout
            {
                Padding = new Thickness(8),
                IsVisible = false,
                BackgroundColor = Color.Red
            };
            Grid.SetRow(OfflineStack, 6);
            OfflineStack.Children.Add(new Label
            {
                TextColor = Color.White,
                Text = "Sem Internet - Modo Offlinee",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });
            paymentGrid.Children.Add(OfflineStack);

            paymentStack.Children.Add(paymentGrid);
            mainGrid.Children.Add(paymentStack);
            rootLayout.Children.Add(mainGrid);

            // Busy indicator overlay
            var busyStack = new StackLayout { Padding = new Thickness(32) };
            busyStack.SetBinding(IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutFlags(busyStack, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(busyStack, new Rectangle(0.5, 0.5, -1, -1));

            var busyIndicator = new ActivityIndicator { Color = Color.FromHex("#EB8C34") };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyStack.Children.Add(busyIndicator);
            rootLayout.Children.Add(busyStack);

            Content = rootLayout;
        }
    }
}
