/*
 * Builds a vehicle entry form entirely in code, with no XAML markup. Each control binds by
 * property name to whatever BindingContext the host assigns, and most inputs bind IsEnabled to
 * IsBusy through a converter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Entrada
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseEntradaView : ContentView
    {
        /// <summary>
        /// Holds ten rows in two columns: nine Auto rows for the form sections and a final star row
        /// for the service list.
        /// </summary>
        private Grid INICIO_GRID;
        private Entry BOX;
        private Picker Picker_Sala;
        private Picker Picker_Evento;
        private Picker Picker_Tabela;
        private Picker Picker_Servico;
        private ListView EntradaServicosListView;

        public BaseEntradaView()
        {
            // Calls the hand-written builder below, which registers converters in Resources before
            // building the controls that use them.
            InitializeComponent();
        }

        /// <summary>
        /// Writes upper-cased text back, so TextChanged fires again; the second pass sees equal
        /// text, ending the cycle.
        /// </summary>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            (sender as Entry).Text = e.NewTextValue?.ToUpperInvariant();
        }

        /// <summary>
        /// Builds the whole layout in code and places INICIO_GRID inside a ScrollView.
        /// </summary>
        private void InitializeComponent()
        {
            var inverterBooleanConverter = new DOWNLOADER_BOOL();
            var inverterBoolConverter = new InverterBoolConverter();
            var byteToImage = new ByteArrayToImageSourceConverter();
            Resources.Add("InverterBooleanConverter", inverterBooleanConverter);
            Resources.Add("InverterBoolConverter", inverterBoolConverter);
            Resources.Add("ByteToImage", byteToImage);

            INICIO_GRID = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            INICIO_GRID.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            INICIO_GRID.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            INICIO_GRID.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            INICIO_GRID.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            INICIO_GRID.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            INICIO_GRID.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            INICIO_GRID.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            INICIO_GRID.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            INICIO_GRID.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            INICIO_GRID.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            INICIO_GRID.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            INICIO_GRID.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Fotos
            var fotosLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(fotosLayout, 0);
            Grid.SetColumnSpan(fotosLayout, 2);
            fotosLayout.SetBinding(IsVisibleProperty, "TIRA_FOTO");

            var umaFotoLayout = new StackLayout { Spacing = 3 };
            Grid.SetColumnSpan(umaFotoLayout, 2);
            umaFotoLayout.SetBinding(IsVisibleProperty, "TIRA_UMA_FOTO");
            var fotoUnica = new Image
            {
                HeightRequest = 180,
                WidthRequest = 180,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.LightGray
            };
            Grid.SetColumn(fotoUnica, 0);
            Grid.SetRow(fotoUnica, 0);
            fotoUnica.SetBinding(Image.SourceProperty, "FOTO_1", converter: byteToImage);
            umaFotoLayout.Children.Add(fotoUnica);
            fotosLayout.Children.Add(umaFotoLayout);

            var tresFotosGrid = new Grid
            {
                ColumnSpacing = 3,
                RowSpacing = 3,
                HorizontalOptions = LayoutOptions.Center
            };
            tresFotosGrid.SetBinding(IsVisibleProperty, "TIRA_TRES_FOTO");
            tresFotosGrid.RowDefinitions.Add(new RowDefinition { Height = 150 });
            tresFotosGrid.RowDefinitions.Add(new RowDefinition { Height = 150 });
            tresFotosGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 150 });
            tresFotosGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 150 });

            var foto1 = new Image { HeightRequest = 100, WidthRequest = 100, Aspect = Aspect.AspectFit, BackgroundColor = Color.LightGray };
            foto1.SetBinding(Image.SourceProperty, "FOTO_1", converter: byteToImage);
            tresFotosGrid.Children.Add(foto1, 0, 0);
            var foto2 = new Image { HeightRequest = 100, WidthRequest = 100, Aspect = Aspect.AspectFit, BackgroundColor = Color.LightGray };
            foto2.SetBinding(Image.SourceProperty, "FOTO_2", converter: byteToImage);
            tresFotosGrid.Children.Add(foto2, 1, 0);
            var foto3 = new Image { HeightRequest = 100, WidthRequest = 100, Aspect = Aspect.AspectFit, BackgroundColor = Color.LightGray };
            foto3.SetBinding(Image.SourceProperty, "FOTO_3", converter: byteToImage);
            tresFotosGrid.Children.Add(foto3, 0, 1);
            var foto4 = new Image { HeightRequest = 100, WidthRequest = 100, Aspect = Aspect.AspectFit, BackgroundColor = Color.LightGray };
            foto4.SetBinding(Image.SourceProperty, "FOTO_4", converter: byteToImage);
            tresFotosGrid.Children.Add(foto4, 1, 1);
            fotosLayout.Children.Add(tresFotosGrid);
            INICIO_GRID.Children.Add(fotosLayout);

            // Placa e Box
            var placaLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(placaLayout, 1);
            Grid.SetColumn(placaLayout, 0);
            Grid.SetColumnSpan(placaLayout, 2);
            placaLayout.SetBinding(IsVisibleProperty, "PEDE_PLACA");

            var placaGrid = new Grid { RowSpacing = -40 };
            placaGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            placaGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            placaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            placaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            placaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var placaLabel = new Label
            {
                Text = "Placa:",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            Grid.SetRow(placaLabel, 0);
            Grid.SetColumn(placaLabel, 0);
            placaGrid.Children.Add(placaLabel);

            var placaEntry = new Entry
            {
                Placeholder = "Digite Placa",
                Keyboard = Keyboard.Text,
                MaxLength = 7,
                WidthRequest = 150,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Entry)),
                TextColor = Color.Blue
            };
            Grid.SetRow(placaEntry, 1);
            Grid.SetColumn(placaEntry, 0);
            placaEntry.SetBinding(Entry.TextProperty, "PLACA");
            placaEntry.TextChanged += Entry_TextChanged;
            placaEntry.SetBinding(IsEnabledProperty, "IsBusy", converter: inverterBooleanConverter);
            placaGrid.Children.Add(placaEntry);

            var microfoneButton = new Button
            {
                ImageSource = "mic3_48.png",
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(microfoneButton, 0);
            Grid.SetColumn(microfoneButton, 1);
            Grid.SetRowSpan(microfoneButton, 2);
            microfoneButton.SetBinding(Button.CommandProperty, "MicrofoneCommand");
            microfoneButton.SetBinding(IsVisibleProperty, "USA_MICROFONE");
            placaGrid.Children.Add(microfoneButton);

            var boxLabel = new Label
            {
                Text = "Box:",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            Grid.SetRow(boxLabel, 0);
            Grid.SetColumn(boxLabel, 2);
            boxLabel.SetBinding(IsVisibleProperty, "CONTROLA_BOX");
            placaGrid.Children.Add(boxLabel);

            BOX = new Entry
            {
                Placeholder = "Digite o Box",
                Keyboard = Keyboard.Numeric,
                MaxLength = 4,
                WidthRequest = 150,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Entry)),
                TextColor = Color.Blue
            };
            Grid.SetRow(BOX, 1);
            Grid.SetColumn(BOX, 2);
            BOX.SetBinding(Entry.TextProperty, "BOX");
            BOX.SetBinding(IsVisibleProperty, "CONTROLA_BOX");
            BOX.SetBinding(IsEnabledProperty, "IsBusy", converter: inverterBooleanConverter);
            placaGrid.Children.Add(BOX);
            placaLayout.Children.Add(placaGrid);
            INICIO_GRID.Children.Add(placaLayout);

            // Fabricante
            var fabricanteLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(fabricanteLayout, 2);
            Grid.SetColumn(fabricanteLayout, 0);
            fabricanteLayout.SetBinding(IsVisibleProperty, "CONTROLA_MARCA");
            fabricanteLayout.Children.Add(new Label
            {
                Text = "Fabricante:",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            });
            var fabricanteLabel = new Label
            {
                TextColor = Color.Blue,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            fabricanteLabel.SetBinding(Label.TextProperty, "FABRICANTE_CARRO");
            fabricanteLayout.Children.Add(fabricanteLabel);
            INICIO_GRID.Children.Add(fabricanteLayout);

            var fabricantePickerLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(fabricantePickerLayout, 2);
            Grid.SetColumn(fabricantePickerLayout, 1);
            fabricantePickerLayout.SetBinding(IsVisibleProperty, "CONTROLA_MARCA");
            var fabricantePicker = new Picker
            {
                Title = "Selecione Fabricante",
                ItemDisplayBinding = new Binding("NOME_FABRICANTE"),
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Picker))
            };
            fabricantePicker.SetBinding(Picker.ItemsSourceProperty, "NomesFabricantesList");
            fabricantePicker.SetBinding(Picker.SelectedItemProperty, "SelectedNomeFabricante", BindingMode.TwoWay);
            fabricantePicker.SetBinding(IsEnabledProperty, "IsBusy", converter: inverterBooleanConverter);
            fabricantePickerLayout.Children.Add(fabricantePicker);
            INICIO_GRID.Children.Add(fabricantePickerLayout);

            // Modelo
            var modeloLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(modeloLayout, 3);
            Grid.SetColumn(modeloLayout, 0);
            modeloLayout.SetBinding(IsVisibleProperty, "CONTROLA_MODELO");
            modeloLayout.Children.Add(new Label
            {
                Text = "Modelo:",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            });
            var modeloLabel = new Label
            {
                TextColor = Color.Blue,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            modeloLabel.SetBinding(Label.TextProperty, "MODELO_CARRO");
            modeloLayout.Children.Add(modeloLabel);
            INICIO_GRID.Children.Add(modeloLayout);

            var modeloPickerLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(modeloPickerLayout, 3);
            Grid.SetColumn(modeloPickerLayout, 1);
            modeloPickerLayout.SetBinding(IsVisibleProperty, "CONTROLA_MODELO");
            var modeloPicker = new Picker
            {
                Title = "Selecione Modelo",
                ItemDisplayBinding = new Binding("MODELO"),
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Picker))
            };
            modeloPicker.SetBinding(Picker.ItemsSourceProperty, "NomesModelosList");
            modeloPicker.SetBinding(Picker.SelectedItemProperty, "SelectedNomeModelo", BindingMode.TwoWay);
            modeloPicker.SetBinding(IsEnabledProperty, "IsBusy", converter: inverterBooleanConverter);
            modeloPickerLayout.Children.Add(modeloPicker);
            INICIO_GRID.Children.Add(modeloPickerLayout);

            // Sala
            var salaLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(salaLayout, 4);
            Grid.SetColumnSpan(salaLayout, 2);
            salaLayout.SetBinding(IsVisibleProperty, "CONTROLA_VAGA_SALA");
            salaLayout.Children.Add(new Label
            {
                Text = "Sala:",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            });
            var salaGrid = new Grid();
            salaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            salaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Picker_Sala = new Picker
            {
                Title = "Selecione a Sala",
                ItemDisplayBinding = new Binding("NOME_SALA"),
                TextColor = Color.Blue
            };
            Picker_Sala.SetBinding(Picker.ItemsSourceProperty, "NomesSalasList");
            Picker_Sala.SetBinding(Picker.SelectedItemProperty, "SelectedSala", BindingMode.TwoWay);
            Picker_Sala.SetBinding(IsEnabledProperty, "IsBusy", converter: inverterBooleanConverter);
            salaGrid.Children.Add(Picker_Sala);
            var recarregarSalasButton = new Button
            {
                ImageSource = "close36.png",
                BackgroundColor = Color.FromHex("#D5E7FA")
            };
            Grid.SetColumn(recarregarSalasButton, 1);
            recarregarSalasButton.SetBinding(Button.CommandProperty, "RecarregarSalasCommand");
            recarregarSalasButton.SetBinding(IsEnabledProperty, "IsBusy", converter: inverterBooleanConverter);
            salaGrid.Children.Add(recarregarSalasButton);
            salaLayout.Children.Add(salaGrid);
            INICIO_GRID.Children.Add(salaLayout);

            // Evento
            var eventoLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(eventoLayout, 5);
            Grid.SetColumnSpan(eventoLayout, 2);
            eventoLayout.SetBinding(IsVisibleProperty, "CONTROLA_EVENTO");
            eventoLayout.Children.Add(new Label
            {
                Text = "Evento:",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            });
            var eventoGrid = new Grid();
            eventoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            eventoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Picker_Evento = new Picker
            {
                Title = "Selecione o Evento",
                ItemDisplayBinding = new Binding("NOME_EVENTO"),
                TextColor = Color.Blue
            };
            Grid.SetColumn(Picker_Evento, 0);
            Picker_Evento.SetBinding(Picker.ItemsSourceProperty, "NomesEventosList");
            Picker_Evento.SetBinding(Picker.SelectedItemProperty, "SelectedEvento", BindingMode.TwoWay);
            Picker_Evento.SetBinding(IsEnabledProperty, "IsBusy", converter: inverterBooleanConverter);
            eventoGrid.Children.Add(Picker_Evento);
            var recarregarEventosButton = new Button
            {
                ImageSource = "close36.png",
                BackgroundColor = Color.FromHex("#D5E7FA")
            };
            Grid.SetColumn(recarregarEventosButton, 1);
            recarregarEventosButton.SetBinding(Button.CommandProperty, "RecarregarEventosCommand");
            recarregarEventosButton.SetBinding(IsEnabledProperty, "IsBusy", converter: inverterBooleanConverter);
            eventoGrid.Children.Add(recarregarEventosButton);
            eventoLayout.Children.Add(eventoGrid);
            INICIO_GRID.Children.Add(eventoLayout);

            // Tabela
            var tabelaLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(tabelaLayout, 6);
            Grid.SetColumnSpan(tabelaLayout, 2);
            tabelaLayout.SetBinding(IsVisibleProperty, "PEDE_TAB_ENTRADA");
            tabelaLayout.Children.Add(new Label
            {
                Text = "Cobra na Tabela:",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            });
            Picker_Tabela = new Picker
            {
                Title = "Selecione a Tabela de Preço",
                ItemDisplayBinding = new Binding("NOME_TABELA"),
                TextColor = Color.Blue
            };
            Picker_Tabela.SetBinding(Picker.ItemsSourceProperty, "NomesTabelasList");
            Picker_Tabela.SetBinding(Picker.SelectedItemProperty, "SelectedTabela", BindingMode.TwoWay);
            Picker_Tabela.SetBinding(IsEnabledProperty, "IsBusy", converter: inverterBooleanConverter);
            tabelaLayout.Children.Add(Picker_Tabela);
            INICIO_GRID.Children.Add(tabelaLayout);

            // Serviço
            var servicoLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(servicoLayout, 7);
            Grid.SetColumnSpan(servicoLayout, 2);
            servicoLayout.SetBinding(IsVisibleProperty, "CONTROLA_SERVICO");
            servicoLayout.Children.Add(new Label
            {
                Text = "Serviço selecionado:",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.Green
            });
            Picker_Servico = new Picker
            {
                Title = "Selecione o Serviço",
                ItemDisplayBinding = new Binding("DESCRICAO"),
                TextColor = Color.Blue
            };
            Picker_Servico.SetBinding(Picker.ItemsSourceProperty, "NomesServicosList");
            Picker_Servico.SetBinding(Picker.SelectedItemProperty, "SelectedServico", BindingMode.TwoWay);
            Picker_Servico.SetBinding(IsEnabledProperty, "IsBusy", converter: inverterBooleanConverter);
            servicoLayout.Children.Add(Picker_Servico);
            INICIO_GRID.Children.Add(servicoLayout);

            // Somente serviços
            var soServicosLayout = new StackLayout { Spacing = 10 };
            Grid.SetRow(soServicosLayout, 8);
            Grid.SetColumnSpan(soServicosLayout, 2);
            soServicosLayout.SetBinding(IsVisibleProperty, "PERGUNTA_SO_SERVICO");
            var soServicosGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            soServicosGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            soServicosGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            soServicosGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var soServicosLabel = new Label
            {
                Text = "Marque se Somente Serviços",
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.DarkRed
            };
            Grid.SetRow(soServicosLabel, 0);
            Grid.SetColumn(soServicosLabel, 0);
            soServicosGrid.Children.Add(soServicosLabel);
            var soServicosSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
            Grid.SetRow(soServicosSwitch, 0);
            Grid.SetColumn(soServicosSwitch, 1);
            soServicosSwitch.SetBinding(Switch.IsToggledProperty, "SO_SERVICOS");
            soServicosGrid.Children.Add(soServicosSwitch);
            soServicosLayout.Children.Add(soServicosGrid);
            soServicosLayout.Children.Add(new BoxView
            {
                HeightRequest = 2,
                BackgroundColor = Color.Red,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            INICIO_GRID.Children.Add(soServicosLayout);

            // Lista de serviços
            var servicosLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(servicosLayout, 9);
            Grid.SetColumnSpan(servicosLayout, 2);
            servicosLayout.SetBinding(IsVisibleProperty, "CONTROLA_SERVICO");
            EntradaServicosListView = new ListView
            {
                HasUnevenRows = true,
                SeparatorColor = Color.Black,
                MinimumHeightRequest = 96,
                Margin = new Thickness(5)
            };
            EntradaServicosListView.SetBinding(ListView.ItemsSourceProperty, "EntradaServicosList");

            var scrollView = new ScrollView();

            EntradaServicosListView.ItemTemplate = CreateEntradaServicoTemplate();
            servicosLayout.Children.Add(EntradaServicosListView);
            INICIO_GRID.Children.Add(servicosLayout);

            scrollView.Content = INICIO_GRID;
            Content = scrollView;
        }
    }
}
