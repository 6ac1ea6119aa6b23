/*
 * Builds in code the row template for a report list: a one-row grid of five equal-width columns,
 * each holding a label whose text and styling are bound to per-column properties of the row's
 * binding context. The constructor only loads the page's XAML. LoadDataTemplate builds the grid
 * and wraps it in a ViewCell, calling CriarCelula once per column index.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views
{
    public partial class RelatorioView : ContentPage
    {
        /// <summary>
        /// Sets both the number of grid columns and the number of labels, so the bound property
        /// names run from suffix 0 to 4.
        /// </summary>
        private const int TotalColunas = 5;

        public RelatorioView()
        {
            InitializeComponent();
        }

        private sealed partial class LinhaRelatorioTemplate
        {
            internal object LoadDataTemplate()
            {
                var grade = new Grid
                {
                    Padding = new Thickness(5, 0, 5, 0)
                };

                grade.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                for (int coluna = 0; coluna < TotalColunas; coluna++)
                {
                    grade.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }

                for (int coluna = 0; coluna < TotalColunas; coluna++)
                {
                    grade.Children.Add(CriarCelula(coluna));
                }

                return new ViewCell { View = grade };
            }

            private static Label CriarCelula(int coluna)
            {
                var celula = new Label();

                Grid.SetRow(celula, 0);
                Grid.SetColumn(celula, coluna);
                // A bound span lets one row widen a cell; for example, ColumnSpan_col0 = 5
                // stretches column 0 across the whole row, while the other four labels stay in
                // their own columns.
                celula.SetBinding(Grid.ColumnSpanProperty, "ColumnSpan_col" + coluna);
                celula.SetBinding(Label.TextProperty, "COL" + coluna);
                celula.SetBinding(Label.TextColorProperty, "TextColor_col" + coluna);
                celula.SetBinding(Label.FontSizeProperty, "FontSize_col" + coluna);
                celula.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor_col" + coluna);
                celula.SetBinding(Label.HorizontalTextAlignmentProperty, "HorizontalTextAlignment_col" + coluna);
                celula.SetBinding(Label.FontAttributesProperty, "FontAttributes_col" + coluna);
                celula.VerticalOptions = LayoutOptions.Center;
                celula.VerticalTextAlignment = TextAlignment.Center;

                return celula;
            }
        }
    }
}
