/*
 * Builds a scrollable form entirely in code, with every control bound by property name to the
 * BindingContext it inherits. InitializeComponent registers value converters and then fills one
 * root grid with these sections: a header with the photo and entry data, the plate and sequential
 * entries, then optional sections. Each optional section is shown or hidden by a CONTROLA_* or
 * TEM_SERVICO flag. The services list builds its rows with LoadServicoTemplate, and the NewGrid
 * helper creates every grid the layout uses.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Saida
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseSaidaView : ContentView
    {
        /// <summary>
        /// Fields are assigned only inside InitializeComponent. Box (maroon, header) and BOX (blue,
        /// lower section) both bind the same BOX property.
        /// </summary>
        private Label Sala;
        private Label Box;
        private Label Evento;
        private Label Tabela;
        private Entry PLACA;
        private Entry SEQ;
        private Label BOX;
        /// <summary>
        /// Kept as a field because each delete button reads this list's BindingContext. It is
        /// assigned before its ItemTemplate can create rows.
        /// </summary>
        private ListView EntradaServicosListView;

        public BaseSaidaView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the layout in code. Sala, Box and Evento bind the same names as the lower
        /// section.
        /// </summary>
        private void InitializeComponent()
        {
            Resources.Add("InverterBooleanConverter", new DOWNLOADER_BOOL());
            Resources.Add("InverterBoolConverter", new InverterBoolConverter());
            Resources.Add("ByteToImage", new ByteArrayToImageSourceConverter());

            double micro = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
            double small = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            double medium = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            double large = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            double largeEntry = Device.GetNamedSize(NamedSize.Large, typeof(Entry));

            Label Caption(string text) => new Label { Text = text, FontSize = micro };

            Label BoundLabel(string path, Color color)
            {
                var label = new Label { TextColor = color };
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            StackLayout InfoBlock(string caption, Label value, string visibleWhen)
            {
                var grid = NewGrid(2);
                grid.Children.Add(Caption(caption), 0, 0);
                grid.Children.Add(value, 0, 1);
                var block = new StackLayout { Children = { grid } };
                if (visibleWhen != null)
                    block.SetBinding(VisualElement.IsVisibleProperty, visibleWhen);
                return block;
            }

            var root = NewGrid(9, new GridLength(150), GridLength.Star);
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Cabeçalho: foto e dados da entrada
            var header = NewGrid(6, GridLength.Star, GridLength.Star);

            var foto = new Image
            {
                HeightRequest = 150,
                WidthRequest = 150,
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.LightGray
            };
            foto.SetBinding(Image.SourceProperty, new Binding("FOTO_1", converter: (IValueConverter)Resources["ByteToImage"]));
            var fotoLayout = new StackLayout { Children = { foto } };
            header.Children.Add(fotoLayout, 0, 0);
            Grid.SetRowSpan(fotoLayout, 5);

            Sala = BoundLabel("COD_SALA", Color.Maroon);
            Sala.FontSize = small;
            header.Children.Add(InfoBlock("Sala:", Sala, "CONTROLA_VAGA_SALA"), 1, 0);

            Box = BoundLabel("BOX", Color.Maroon);
            Box.FontSize = small;
            header.Children.Add(InfoBlock("Box", Box, "CONTROLA_BOX"), 1, 1);

            Evento = BoundLabel("NOME_EVENTO", Color.Maroon);
            Evento.FontSize = small;
            header.Children.Add(InfoBlock("Evento", Evento, "CONTROLA_EVENTO"), 1, 2);

            Tabela = BoundLabel("NOME_TABELA", Color.Maroon);
            Tabela.FontSize = small;
            header.Children.Add(InfoBlock("Tabela", Tabela, null), 1, 3);

            var entradaGrid = NewGrid(6);
            var dataEntrada = BoundLabel("DATA_ENTRADA", Color.Maroon);
            dataEntrada.FontSize = small;
            var tempoUtilizado = BoundLabel("TOTAL_TEMPO_UTILIZADO", Color.Maroon);
            tempoUtilizado.FontSize = small;
            var periodoUtilizado = BoundLabel("TOTAL_PERIODO_UTILIZADO", Color.Maroon);
            periodoUtilizado.FontSize = small;
            entradaGrid.Children.Add(Caption("Entrada"), 0, 0);
            entradaGrid.Children.Add(dataEntrada, 0, 1);
            entradaGrid.Children.Add(Caption("Tempo"), 0, 2);
            entradaGrid.Children.Add(tempoUtilizado, 0, 3);
            entradaGrid.Children.Add(Caption("Periodos"), 0, 4);
            entradaGrid.Children.Add(periodoUtilizado, 0, 5);
            header.Children.Add(new StackLayout { Children = { entradaGrid } }, 1, 4);

            var declaracao = BoundLabel("DECLARACAO_OBJETOS", Color.Red);
            declaracao.HorizontalTextAlignment = TextAlignment.Center;
            var declaracaoLayout = new StackLayout { Children = { declaracao } };
            header.Children.Add(declaracaoLayout, 0, 5);
            Grid.SetColumnSpan(declaracaoLayout, 2);

            var headerLayout = new StackLayout { Spacing = 3, Children = { header } };
            root.Children.Add(headerLayout, 0, 0);
            Grid.SetColumnSpan(headerLayout, 2);

            // Busca por placa ou sequencial
            var busca = NewGrid(2, GridLength.Star, GridLength.Star);
            PLACA = new Entry
            {
                Placeholder = "Digite Placa",
                Keyboard = Keyboard.Text,
                MaxLength = 7,
                FontSize = largeEntry,
                TextColor = Color.Blue
            };
            PLACA.SetBinding(Entry.TextProperty, "PLACA");
            SEQ = new Entry
            {
                Placeholder = "Dig Sequencial",
                Keyboard = Keyboard.Numeric,
                MaxLength = 5,
                FontSize = largeEntry,
                TextColor = Color.Blue
            };
            SEQ.SetBinding(Entry.TextProperty, "SEQUENCIAL_ENTRADA");
            busca.Children.Add(Caption("Digite a Placa:"), 0, 0);
            busca.Children.Add(PLACA, 0, 1);
            busca.Children.Add(Caption("Ou o Sequencial:"), 1, 0);
            busca.Children.Add(SEQ, 1, 1);
            var buscaLayout = new StackLayout { Spacing = 0, Children = { busca } };
            root.Children.Add(buscaLayout, 0, 1);
            Grid.SetColumnSpan(buscaLayout, 2);

            // Box
            var boxCaption = Caption("Box:");
            Grid.SetColumn(boxCaption, 0);
            BOX = BoundLabel("BOX", Color.Blue);
            BOX.WidthRequest = 150;
            BOX.FontSize = large;
            Grid.SetColumn(BOX, 1);
            var boxLayout = new StackLayout { Spacing = 0, Children = { boxCaption, BOX } };
            boxLayout.SetBinding(VisualElement.IsVisibleProperty, "CONTROLA_BOX");
            root.Children.Add(boxLayout, 0, 3);

            // Fabricante e modelo
            var veiculo = NewGrid(2, GridLength.Star, GridLength.Star);
            var fabricante = BoundLabel("FABRICANTE_CARRO", Color.Blue);
            fabricante.FontSize = medium;
            var modelo = BoundLabel("MODELO_CARRO", Color.Blue);
            modelo.FontSize = medium;
            veiculo.Children.Add(Caption("Fabricante:"), 0, 0);
            veiculo.Children.Add(fabricante, 0, 1);
            veiculo.Children.Add(Caption("Modelo:"), 1, 0);
            veiculo.Children.Add(modelo, 1, 1);
            var veiculoLayout = new StackLayout { Spacing = 0, Children = { veiculo } };
            veiculoLayout.SetBinding(VisualElement.IsVisibleProperty, "CONTROLA_MARCA_MODELO");
            root.Children.Add(veiculoLayout, 0, 4);
            Grid.SetColumnSpan(veiculoLayout, 2);

            // Sala
            var salaCaption = Caption("Sala:");
            Grid.SetColumn(salaCaption, 0);
            var nomeSala = BoundLabel("NOME_SALA", Color.Blue);
            Grid.SetColumn(nomeSala, 1);
            var salaLayout = new StackLayout { Spacing = 0, Children = { salaCaption, nomeSala } };
            salaLayout.SetBinding(VisualElement.IsVisibleProperty, "CONTROLA_VAGA_SALA");
            root.Children.Add(salaLayout, 0, 5);

            // Evento
            var eventoCaption = Caption("Evento:");
            Grid.SetColumn(eventoCaption, 0);
            var nomeEvento = BoundLabel("NOME_EVENTO", Color.Blue);
            Grid.SetColumn(nomeEvento, 1);
            var eventoLayout = new StackLayout { Spacing = 0, Children = { eventoCaption, nomeEvento } };
            eventoLayout.SetBinding(VisualElement.IsVisibleProperty, "CONTROLA_EVENTO");
            root.Children.Add(eventoLayout, 0, 6);

            // Serviços executados
            EntradaServicosListView = new ListView
            {
                HasUnevenRows = true,
                SeparatorColor = Color.Black,
                MinimumHeightRequest = 96,
                Margin = new Thickness(5),
                ItemTemplate = new DataTemplate(LoadServicoTemplate)
            };
            EntradaServicosListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "EntradaServicosList");
            var servicosLayout = new StackLayout
            {
                Spacing = 0,
                Children = { Caption("Serviços Executados:"), EntradaServicosListView }
            };
            servicosLayout.SetBinding(VisualElement.IsVisibleProperty, "TEM_SERVICO");
            root.Children.Add(servicosLayout, 0, 8);
            Grid.SetColumnSpan(servicosLayout, 2);

            Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// One launched service per row: code, description, value and a delete button that sends
        /// the row's TAB_ENTRADA_SERVICOS to the page model's ApagarServicoCommand.
        /// </summary>
        private object LoadServicoTemplate()
        {
            var item = new Grid { StyleId = "Item" };
            item.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // Fixed widths of 30, 80 and 50 hold the code, value and button columns, and the
            // description takes the rest.
            item.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            item.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            item.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            item.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            var codigoGrid = new Grid { BackgroundColor = Color.Purple };
            var codigoLabel = new Label
            {
                FontSize = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            codigoLabel.SetBinding(Label.TextProperty, "CODIGO_SERVICO");
            codigoGrid.Children.Add(codigoLabel);
            item.Children.Add(codigoGrid, 0, 0);

            var descricaoLabel = new Label { VerticalTextAlignment = TextAlignment.Center, FontSize = 14, TextColor = Color.Black };
            descricaoLabel.SetBinding(Label.TextProperty, "DESCRICAO_SERVICO");
            item.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { descricaoLabel } }, 1, 0);

            var valorLabel = new Label { VerticalTextAlignment = TextAlignment.Center, FontSize = 14, TextColor = Color.Black };
            // For a value of 1234.5, a culture using period decimals shows "$ 1,234.50".
            valorLabel.SetBinding(Label.TextProperty, new Binding("VALOR_SERVICO", stringFormat: "$ {0:N2}"));
            item.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { valorLabel } }, 2, 0);

            var apagarButton = new Button { ImageSource = "delete48.png", BackgroundColor = Color.Transparent };
            // Rebinds the button to the list's BindingContext, the page model, so the command path
            // resolves there and not on the row item.
            apagarButton.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: EntradaServicosListView));
            apagarButton.SetBinding(Button.CommandProperty, "ApagarServicoCommand");
            // The row grid's BindingContext is the row's item, so that item becomes the command
            // parameter.
            apagarButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: item));
            item.Children.Add(apagarButton, 3, 0);

            return new ViewCell { View = item };
        }

        /// <summary>
        /// Builds a grid with the given number of content-sized rows. With no widths passed it has
        /// no column definitions, so Grid falls back to one column.
        /// </summary>
        private static Grid NewGrid(int autoRows, params GridLength[] columns)
        {
            // Zero spacing keeps each caption tight against its value.
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            // Auto rows size to their content, so an InfoBlock hidden by its flag leaves no gap.
            for (int i = 0; i < autoRows; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            foreach (var width in columns)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = width });
            return grid;
        }
    }
}
