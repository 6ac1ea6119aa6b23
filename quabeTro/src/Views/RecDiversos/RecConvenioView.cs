/*
 * Builds a Xamarin.Forms page in code for receiving payment on agreement debits: a searchable
 * agreement list, plus a payment panel that shows once an agreement is selected, with cash, card
 * and Pix amounts, change, and actions. Every control binds to the view model created in the
 * constructor.
 */
using quabeTro.ViewModels.PagRecDiversos;
using quabeTro.Views.Convenios;
using Xamarin.Forms;

namespace quabeTro.Views.RecDiversos
{
    public partial class RecConvenioView : ContentPage
    {
        private ListView ConvenioDebitoListView;
        private Button DINH;
        private Button CRT;
        private Picker Picker_Cartao;
        private Button CHQ;
        private StackLayout OfflineStack;
        private RecConvenioViewModel vm;

        public RecConvenioView()
        {
            InitializeComponent();
            // The view model receives this page's Navigation, and the bindings built above resolve
            // once it becomes the BindingContext.
            BindingContext = vm = new RecConvenioViewModel(Navigation);
        }

        /// <summary>
        /// Pull-to-refresh is off, so the cards and agreements are loaded when the page shows.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.CarregaViewsCommand.Execute(null);
        }

        /// <summary>
        /// Builds the page in code; bindings resolve against the BindingContext view model.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Débitos de Convênio";
            BackgroundColor = Color.FromRgb(213, 231, 250);

            Resources.Add("InverterBooleanConverter", new DOWNLOADER_BOOL());
            Resources.Add("decimalConverter", new decimalConverter());

            var inverterBooleanConverter = (IValueConverter)Resources["InverterBooleanConverter"];
            var decimalValueConverter = (IValueConverter)Resources["decimalConverter"];

            var backHomeItem = new ToolbarItem { Order = ToolbarItemOrder.Primary, IconImageSource = "backhome96.png" };
            backHomeItem.SetBinding(MenuItem.CommandProperty, "BACKTOHOME");
            ToolbarItems.Add(backHomeItem);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainGrid = new Grid { RowSpacing = 0 };
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Search and list of agreements
            var listStack = new StackLayout { Padding = new Thickness(5), Spacing = 5 };
            Grid.SetRow(listStack, 0);

            var listGrid = new Grid();
            listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var searchBar = new SearchBar { Placeholder = "procurar" };
            Grid.SetRow(searchBar, 0);
            searchBar.SetBinding(SearchBar.TextProperty, "SearchText");
            listGrid.Children.Add(searchBar);

            ConvenioDebitoListView = new ListView
            {
                HasUnevenRows = true,
                SeparatorColor = Color.Black,
                IsPullToRefreshEnabled = false
            };
            Grid.SetRow(ConvenioDebitoListView, 1);
            ConvenioDebitoListView.SetBinding(ListView.ItemsSourceProperty, "ConvenioList");
            ConvenioDebitoListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
            ConvenioDebitoListView.SetBinding(ListView.RefreshCommandProperty, "CarregaViewsCommand");
            ConvenioDebitoListView.SetBinding(ListView.SelectedItemProperty, "SelectedConvenioItem");
            ConvenioDebitoListView.ItemTemplate = new DataTemplate(LoadConvenioItemTemplate);
            listGrid.Children.Add(ConvenioDebitoListView);

            listStack.Children.Add(listGrid);
            mainGrid.Children.Add(listStack);

            // Payment panel for the selected agreement
            var paymentStack = new StackLayout
            {
                BackgroundColor = Color.LightYellow,
                Padding = new Thickness(5),
                Spacing = 0
            };
            Grid.SetRow(paymentStack, 1);
            paymentStack.SetBinding(VisualElement.IsVisibleProperty, "CONVENIO_SELECIONADO");

            var paymentGrid = new Grid();
            for (int i = 0; i < 6; i++)
            {
                paymentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            paymentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            paymentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            paymentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            paymentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var receberLabel = new Label
            {
                BackgroundColor = Color.Blue,
                TextColor = Color.Yellow,
                FontSize = 24,
                FontAttributes = FontAttributes.Bold,
                Text = "Receber",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(receberLabel, 0);
            Grid.SetColumn(receberLabel, 0);
            Grid.SetColumnSpan(receberLabel, 2);
            paymentGrid.Children.Add(receberLabel);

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
            totalLabel.SetBinding(Label.TextProperty, new Binding("TOTAL_DA_CONTA", converter: decimalValueConverter));
            paymentGrid.Children.Add(totalLabel);

            var dinheiroEntry = new Entry
            {
                Placeholder = "Dinheiro",
                MaxLength = 10,
                Keyboard = Keyboard.Numeric,
                TextColor = Color.Blue,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(dinheiroEntry, 1);
            Grid.SetColumn(dinheiroEntry, 0);
            Grid.SetColumnSpan(dinheiroEntry, 2);
            dinheiroEntry.SetBinding(Entry.TextProperty, new Binding("DINHEIRO", converter: decimalValueConverter));
            dinheiroEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverterBooleanConverter));
            paymentGrid.Children.Add(dinheiroEntry);

            DINH = new Button
            {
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
            DINH.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverterBooleanConverter));
            paymentGrid.Children.Add(DINH);

            var cartaoStack = new StackLayout();
            Grid.SetRow(cartaoStack, 2);
            Grid.SetColumnSpan(cartaoStack, 4);
            cartaoStack.SetBinding(VisualElement.IsVisibleProperty, "TEM_CARTAO");

            var cartaoGrid = new Grid();
            cartaoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cartaoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cartaoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cartaoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cartaoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cartaoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var cartaoEntry = new Entry
            {
                Placeholder = "Cartão",
                MaxLength = 10,
                Keyboard = Keyboard.Numeric,
                TextColor = Color.Blue,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(cartaoEntry, 0);
            Grid.SetColumn(cartaoEntry, 0);
            Grid.SetColumnSpan(cartaoEntry, 2);
            cartaoEntry.SetBinding(Entry.TextProperty, new Binding("CARTAO", converter: decimalValueConverter));
            cartaoEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverterBooleanConverter));
            cartaoGrid.Children.Add(cartaoEntry);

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
            CRT.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverterBooleanConverter));
            cartaoGrid.Children.Add(CRT);

            Picker_Cartao = new Picker
            {
                Title = "Selecione Cartão",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Picker)),
                TextColor = Color.Blue
            };
            Grid.SetRow(Picker_Cartao, 1);
            Grid.SetColumnSpan(Picker_Cartao, 3);
            Picker_Cartao.SetBinding(Picker.ItemsSourceProperty, "CartaoList");
            Picker_Cartao.ItemDisplayBinding = new Binding("NOME_CARTAO");
            Picker_Cartao.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedCartao", BindingMode.TwoWay));
            Picker_Cartao.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverterBooleanConverter));
            cartaoGrid.Children.Add(Picker_Cartao);

            cartaoStack.Children.Add(cartaoGrid);
            paymentGrid.Children.Add(cartaoStack);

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
            chequeEntry.SetBinding(Entry.TextProperty, new Binding("CHEQUE", converter: decimalValueConverter));
            chequeEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverterBooleanConverter));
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
            CHQ.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverterBooleanConverter));
            paymentGrid.Children.Add(CHQ);

            var trocoLabel = new Label
            {
                Text = "Troco",
                TextColor = Color.Red,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(trocoLabel, 4);
            Grid.SetColumn(trocoLabel, 0);
            paymentGrid.Children.Add(trocoLabel);

            var trocoValueLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.Red,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(trocoValueLabel, 4);
            Grid.SetColumnSpan(trocoValueLabel, 2);
            Grid.SetColumn(trocoValueLabel, 1);
            trocoValueLabel.SetBinding(Label.TextProperty, new Binding("TROCO", converter: decimalValueConverter));
            paymentGrid.Children.Add(trocoValueLabel);

            var actionsStack = new StackLayout();
            Grid.SetRow(actionsStack, 5);
            Grid.SetColumnSpan(actionsStack, 4);

            var actionsGrid = new Grid();
            actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var debitosButton = new Button
            {
                Text = "Débitos",
                CornerRadius = 8,
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                TextColor = Color.White,
                BackgroundColor = Color.Maroon
            };
            Grid.SetRow(debitosButton, 0);
            Grid.SetColumn(debitosButton, 0);
            debitosButton.SetBinding(Button.CommandProperty, "PRINT_DEBITOS_COMMAND");
            debitosButton.SetBinding(VisualElement.IsVisibleProperty, "TEM_DEBITO");
            debitosButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverterBooleanConverter));
            actionsGrid.Children.Add(debitosButton);

            var limparButton = new Button
            {
                Text = "Limpar",
                CornerRadius = 8,
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                TextColor = Color.White,
                BackgroundColor = Color.Orange
            };
            Grid.SetRow(limparButton, 0);
            Grid.SetColumn(limparButton, 1);
            limparButton.SetBinding(Button.CommandProperty, "LIMPARCOMMAND");
            limparButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverterBooleanConverter));
            actionsGrid.Children.Add(limparButton);

            var finalizarButton = new Button
            {
                Text = "Finalizar",
                CornerRadius = 8,
                Margin = new Thickness(0, 5, 0, 0),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                BackgroundColor = Color.Green
            };
            Grid.SetRow(finalizarButton, 0);
            Grid.SetColumn(finalizarButton, 2);
            finalizarButton.SetBinding(Button.CommandProperty, "FINALIZARCOMMAND");
            finalizarButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverterBooleanConverter));
            actionsGrid.Children.Add(finalizarButton);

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

            // Busy indicator
            var busyStack = new StackLayout { Padding = new Thickness(32) };
            busyStack.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutFlags(busyStack, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(busyStack, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            var busyIndicator = new ActivityIndicator { Color = Color.FromRgb(235, 140, 52) };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyStack.Children.Add(busyIndicator);
            rootLayout.Children.Add(busyStack);

            Content = rootLayout;
        }
    }
}
