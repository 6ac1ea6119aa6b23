/*
 * Builds a scrollable form in code that binds table fields and per-hour currency prices.
 */
using quabeTro.Models;
using quabeTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    public partial class BaseTabelaView : ContentView
    {
        /// <summary>
        /// The hour loop binds editors to P01_HORA_A through P23_HORA_A, zero-padding each number.
        /// </summary>
        private void InitializeComponent()
        {
            var converterParaString = new CONVERTE_String();
            var converterParaBool = new BoolConverter();
            var currencyConverter = new CurrencyConverter();
            Resources = new ResourceDictionary
            {
                { "Converter_para_string", converterParaString },
                { "Converter_para_bool", converterParaBool },
                { "currencyConverter", currencyConverter }
            };

            var stack = new StackLayout();

            var grid = new Grid { Padding = new Thickness(0) };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            stack.Children.Add(grid);

            var codigoEntry = new Entry
            {
                Visual = VisualMarker.Material,
                Placeholder = "Código da Tabela",
                TextColor = Color.Blue,
                Keyboard = Keyboard.Numeric
            };
            codigoEntry.SetBinding(Entry.TextProperty, "TABELA");
            stack.Children.Add(codigoEntry);

            var nomeEditor = new Editor
            {
                Visual = VisualMarker.Material,
                Placeholder = "Nome da Tabela",
                TextColor = Color.Blue,
                Keyboard = Keyboard.Text
            };
            nomeEditor.SetBinding(Editor.TextProperty, "NOME_TABELA");
            stack.Children.Add(nomeEditor);

            var periodoEditor = new Editor
            {
                Visual = VisualMarker.Material,
                Placeholder = "Período em Minutos",
                TextColor = Color.Blue,
                Keyboard = Keyboard.Numeric
            };
            periodoEditor.SetBinding(Editor.TextProperty, "TEMPO_EM_MINUTOS");
            stack.Children.Add(periodoEditor);

            var cobraLabel = new Label { Text = "Cobra dentro de 24Hrs", FontSize = 12 };
            Grid.SetRow(cobraLabel, 0);
            Grid.SetColumn(cobraLabel, 0);
            stack.Children.Add(cobraLabel);

            var cobraSwitch = new Switch { HorizontalOptions = LayoutOptions.Start };
            Grid.SetRow(cobraSwitch, 1);
            Grid.SetColumn(cobraSwitch, 0);
            cobraSwitch.SetBinding(Switch.IsToggledProperty, "COBRA_24HRS");
            stack.Children.Add(cobraSwitch);

            double microSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

            for (int hora = 1; hora <= 23; hora++)
            {
                string titulo = $"Preço {hora}a Hora";

                var horaLabel = new Label { Text = titulo, FontSize = microSize };
                if (hora == 2)
                {
                    horaLabel.TextColor = Color.Green;
                    horaLabel.FontAttributes = FontAttributes.Bold;
                }
                stack.Children.Add(horaLabel);

                var horaEditor = new Editor { Keyboard = Keyboard.Numeric, Placeholder = titulo };
                if (hora == 2)
                    horaEditor.TextColor = Color.Blue;
                horaEditor.SetBinding(Editor.TextProperty, new Binding($"P{hora:00}_HORA_A", converter: currencyConverter));
                stack.Children.Add(horaEditor);
            }

            var demaisLabel = new Label { Text = "Demais Horas", FontSize = microSize };
            stack.Children.Add(demaisLabel);

            var demaisEditor = new Editor { Keyboard = Keyboard.Numeric, Placeholder = "Demais Horas" };
            demaisEditor.SetBinding(Editor.TextProperty, new Binding("HORA_ADICIONAL", converter: currencyConverter));
            stack.Children.Add(demaisEditor);

            Content = new ScrollView { Content = stack };
        }
    }
}
