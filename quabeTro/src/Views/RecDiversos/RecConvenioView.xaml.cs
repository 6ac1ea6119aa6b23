/*
 * Builds the row layout for a list of agreement records. Each row has a narrow purple block
 * showing the record's Id, and beside it a stack with the name, the street and number, and a phone
 * icon with the phone number. Each text label is bound by property name, so its value comes from
 * whatever object the list sets as the cell's binding context. LoadConvenioItemTemplate is the
 * entry point and hands construction to the static template factory.
 */
using Xamarin.Forms;
using quabeTro.Models;
using quabeTro.Views;
using quabeTro.Views.Convenios;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Page = Xamarin.Forms.Page;
using Device = Xamarin.Forms.Device;

namespace quabeTro.Views.RecDiversos
{
    public partial class RecConvenioView : ContentPage
    {
        /// <summary>
        /// Row factory for the agreement list: one cell from the agreement template.
        /// </summary>
        private object LoadConvenioItemTemplate()
        {
            // A new DataTemplate is created and run on every call, so each call returns a separate
            // ViewCell with its own views.
            return CreateConvenioDebitoTemplate().CreateContent();
        }

        /// <summary>
        /// The lambda runs once for each CreateContent call, and nothing is shared or cached
        /// between cells.
        /// </summary>
        private static DataTemplate CreateConvenioDebitoTemplate()
        {
            return new DataTemplate(() =>
            {
                var cellGrid = new Grid();
                // One star row with a fixed 50-unit column and a star column: the Id block takes
                // 50 units and the details take all the remaining width.
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // idGrid has no column set, so it sits in column 0 of the cell grid, the 50-unit
                // column.
                var idGrid = new Grid { BackgroundColor = Color.Purple };
                var idLabel = new Label
                {
                    FontSize = 30,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                Grid.SetRow(idLabel, 0);
                Grid.SetColumn(idLabel, 0);
                // Binding paths are property names looked up on the binding context, so the bound
                // item must expose Id, NOME, RUA, NUMERO and TELEFONE.
                idLabel.SetBinding(Label.TextProperty, "Id");
                idGrid.Children.Add(idLabel);
                cellGrid.Children.Add(idGrid);

                var infoStack = new StackLayout { Orientation = StackOrientation.Vertical };
                // Column 1 places the text in the star-width column, to the right of the Id block.
                Grid.SetRow(infoStack, 0);
                Grid.SetColumn(infoStack, 1);

                var nomeLabel = new Label
                {
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black
                };
                nomeLabel.SetBinding(Label.TextProperty, "NOME");
                infoStack.Children.Add(nomeLabel);

                var enderecoStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                // Fixed captions and bound values alternate in one horizontal row, giving "Rua:
                // <street> Número: <number>".
                enderecoStack.Children.Add(new Label { Text = "Rua: " });
                var ruaLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black
                };
                ruaLabel.SetBinding(Label.TextProperty, "RUA");
                enderecoStack.Children.Add(ruaLabel);
                enderecoStack.Children.Add(new Label { Text = "Número: " });
                var numeroLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black
                };
                numeroLabel.SetBinding(Label.TextProperty, "NUMERO");
                enderecoStack.Children.Add(numeroLabel);
                infoStack.Children.Add(enderecoStack);

                var celularStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                // The icon is limited to 20 by 30 units, and AspectFit keeps its proportions
                // inside that box.
                var phoneImage = new Image
                {
                    Source = "phone56.png",
                    WidthRequest = 20,
                    HeightRequest = 30,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetRow(phoneImage, 0);
                Grid.SetColumn(phoneImage, 0);
                celularStack.Children.Add(phoneImage);

                // The named Medium size is looked up per platform, so the phone text size can
                // differ between devices.
                var celularLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black
                };
                Grid.SetRow(celularLabel, 0);
                Grid.SetColumn(celularLabel, 1);
                celularLabel.SetBinding(Label.TextProperty, "TELEFONE");
                celularStack.Children.Add(celularLabel);
                infoStack.Children.Add(celularStack);

                cellGrid.Children.Add(infoStack);

                // Wrapping the grid in a ViewCell makes the template usable as a list row.
                return new ViewCell { View = cellGrid };
            });
        }
    }
}
