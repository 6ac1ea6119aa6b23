/*
 * Builds in code the row shown for each entry in the page's list. The row is a ViewCell whose grid
 * has a coloured box, fixed at 50 units wide, with the id on the left, and a vertical stack on the
 * right with the name, valid-until date, street and number, and phone. Each label binds by
 * property name to the row's binding context. Two bindings get their converters from FindResource,
 * which checks the owning page's Resources before the application's, so root must be set before
 * LoadDataTemplate runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.RecDiversos
{
	public partial class RecMensalistaView : ContentPage
	{
		private sealed partial class MensalistaItemTemplate
		{
			/// <summary>
			/// The page that owns the list; its Resources hold the converters the row looks up.
			/// </summary>
			internal RecMensalistaView root;

			/// <summary>
			/// A new array is built on each read. It holds only root, so the lookup checks one page
			/// before falling back to the application.
			/// </summary>
			private object[] parentValues => new object[] { root };

			internal object LoadDataTemplate()
			{
				var grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var idBox = new Grid();
				// The box colour and the date text at the later binding both come from
				// DATA_VALIDO_ATE, each through its own converter.
				idBox.SetBinding(VisualElement.BackgroundColorProperty,
					new Binding("DATA_VALIDO_ATE", converter: FindResource("MudaCorDataVencida") as IValueConverter));

				var idLabel = new Label
				{
					FontSize = 30,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.White
				};
				Grid.SetRow(idLabel, 0);
				Grid.SetColumn(idLabel, 0);
				idLabel.SetBinding(Label.TextProperty, "Id");
				idBox.Children.Add(idLabel);
				// idBox sets no Grid.Column, so it stays in column 0, the 50-unit column.
				grid.Children.Add(idBox);

				var details = new StackLayout { Orientation = StackOrientation.Vertical };
				Grid.SetRow(details, 0);
				// Column 1 is the star column, so the details take whatever width is left after
				// the id box.
				Grid.SetColumn(details, 1);

				var nameLabel = new Label
				{
					FontSize = 14,
					FontAttributes = FontAttributes.Bold,
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.Black
				};
				nameLabel.SetBinding(Label.TextProperty, "NOME");
				details.Children.Add(nameLabel);

				var validity = new StackLayout { Orientation = StackOrientation.Horizontal };
				validity.Children.Add(new Label { Text = "Valido até: " });
				var validUntilLabel = new Label
				{
					FontSize = 14,
					FontAttributes = FontAttributes.Bold,
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.Blue
				};
				validUntilLabel.SetBinding(Label.TextProperty,
					new Binding("DATA_VALIDO_ATE", converter: FindResource("Converter_Data_para_string") as IValueConverter));
				validity.Children.Add(validUntilLabel);
				details.Children.Add(validity);

				var address = new StackLayout { Orientation = StackOrientation.Horizontal };
				address.Children.Add(new Label { Text = "Rua: " });
				var streetLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.Black
				};
				streetLabel.SetBinding(Label.TextProperty, "RUA");
				address.Children.Add(streetLabel);
				address.Children.Add(new Label { Text = "Número: " });
				var numberLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.Black
				};
				numberLabel.SetBinding(Label.TextProperty, "NUMERO");
				address.Children.Add(numberLabel);
				details.Children.Add(address);

				var phone = new StackLayout { Orientation = StackOrientation.Horizontal };
				var phoneIcon = new Image
				{
					Source = "phone56.png",
					WidthRequest = 20d,
					HeightRequest = 30d,
					Aspect = Aspect.AspectFit
				};
				Grid.SetRow(phoneIcon, 0);
				Grid.SetColumn(phoneIcon, 0);
				phone.Children.Add(phoneIcon);

				var phoneLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.Black
				};
				Grid.SetRow(phoneLabel, 0);
				Grid.SetColumn(phoneLabel, 1);
				phoneLabel.SetBinding(Label.TextProperty, "CELULAR");
				phone.Children.Add(phoneLabel);
				details.Children.Add(phone);

				grid.Children.Add(details);

				// Each call builds a new cell and view tree, so no controls are shared between
				// rows.
				var cell = new ViewCell { View = grid };
				return cell;
			}

			/// <summary>
			/// Returns the first value stored under the key, looking at page resources before
			/// application resources.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						// The pattern match skips a null root, and the search goes on to the
						// application.
						if (parent is VisualElement element && element.Resources != null
							&& element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}

				if (Application.Current?.Resources != null
					&& Application.Current.Resources.TryGetValue(key, out var appValue))
					return appValue;

				// With no match the result is null, and the caller's `as IValueConverter` then
				// leaves the binding without a converter.
				return null;
			}
		}
	}
}
