/*
 * Builds the row template for a list of service entries as a four-column grid showing a service
 * code, its description, its formatted value and a delete button. The delete button borrows the
 * binding context of EntradaServicosListView so its command comes from that list's context, while
 * the row's own data item is passed as the command parameter.
 */
using Xamarin.Forms;

namespace quabeTro.Views.Entrada
{
    public partial class BaseEntradaView : ContentView
    {
        private DataTemplate CreateEntradaServicoTemplate()
        {
            // The factory lambda runs once for each cell created, so every row gets its own set of
            // controls.
            return new DataTemplate(() =>
            {
                var item = new Grid { StyleId = "Item" };
                item.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                // Column widths are fixed at 30, 80 and 50 for the code, value and button, and the
                // description column takes whatever width is left.
                item.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                item.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                item.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
                item.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

                // With no column set, this grid sits in column 0, so the purple background fills
                // the code cell.
                var codigoGrid = new Grid { BackgroundColor = Color.Purple };
                var codigoLabel = new Label
                {
                    FontSize = 20,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                Grid.SetRow(codigoLabel, 0);
                Grid.SetColumn(codigoLabel, 0);
                codigoLabel.SetBinding(Label.TextProperty, "CODIGO_SERVICO");
                codigoGrid.Children.Add(codigoLabel);
                item.Children.Add(codigoGrid);

                var descricaoLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(descricaoLayout, 0);
                Grid.SetColumn(descricaoLayout, 1);
                var descricaoLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    TextColor = Color.Black
                };
                descricaoLabel.SetBinding(Label.TextProperty, "DESCRICAO");
                descricaoLayout.Children.Add(descricaoLabel);
                item.Children.Add(descricaoLayout);

                var valorLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(valorLayout, 0);
                Grid.SetColumn(valorLayout, 2);
                var valorLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    TextColor = Color.Black
                };
                // The N2 format gives two decimals, so 1234.5 shows as "$ 1,234.50" under a
                // culture that groups with commas and uses a dot for decimals.
                valorLabel.SetBinding(Label.TextProperty, new Binding("VALOR_SERVICO", stringFormat: "$ {0:N2}"));
                valorLayout.Children.Add(valorLabel);
                item.Children.Add(valorLayout);

                var apagarButton = new Button();
                Grid.SetColumn(apagarButton, 3);
                // Rebinding the button's context to the list's context lets the command path below
                // resolve on that context rather than on the row's data item.
                apagarButton.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: EntradaServicosListView));
                apagarButton.SetBinding(Button.CommandProperty, "ApagarServicoCommand");
                // The row grid's context is the bound data item, which tells the command which
                // service to delete.
                apagarButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: item));
                apagarButton.ImageSource = ImageSource.FromFile("delete48.png");
                item.Children.Add(apagarButton);

                // Wrapping the grid in a ViewCell makes this usable as a ListView item template.
                return new ViewCell { View = item };
            });
        }
    }
}
