/*
 * Builds the license renewal payment page in code. The scrollable form lets the user pick 1 to 12
 * months and card or Pix, then run the pay, verify and pay-later commands. On top of it sit two
 * bottom sheets (order details and card holder), an offline banner and a busy overlay. All data
 * arrives through bindings by property and command name against the page's BindingContext, so
 * renaming a view model member leaves that control empty instead of failing to build. The helpers
 * at the bottom build the pieces that repeat.
 */
using System.Linq;
using DevExpress.XamarinForms.Editors;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.PagamentoOnLineView
{
    public partial class PagamentoOnLineView : ContentPage
    {
        /// <summary>
        /// Kept as fields so the sheets and the offline banner can be reached after the constructor
        /// has run.
        /// </summary>
        private PancakeView HelpView;
        /// <summary>
        /// The card holder sheet; like HelpView, it starts collapsed at height 0.
        /// </summary>
        private PancakeView DadosCartaoView;
        /// <summary>
        /// Starts hidden, and nothing in InitializeComponent turns it on, so its visibility is
        /// always set outside this builder.
        /// </summary>
        private StackLayout OfflineStack;

        /// <summary>
        /// Builds the whole page in code instead of XAML. Later children of rootLayout draw on top,
        /// so the busy overlay covers the offline banner, and the banner covers the page and its
        /// bottom sheets.
        /// </summary>
        private void InitializeComponent()
        {
            var inverterBooleanConverter = new InverterBooleanConverter();

            Title = "Renovar Licença de uso";
            Resources.Add("InverterBooleanConverter", inverterBooleanConverter);
            Resources.Add("decimalConverter", new decimalConverter());

            var mainGrid = new Grid
            {
                Margin = new Thickness(5),
                RowDefinitions = AutoRows(4)
            };

            var titleLabel = new Label
            {
                Text = "Selecione a quantidade de meses desejado",
                FontSize = PlatformFontSize(12, 14),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(titleLabel, 0);
            mainGrid.Children.Add(titleLabel);

            var monthsGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions = AutoRows(7),
                ColumnDefinitions = StarColumns(3)
            };
            string[] monthPaths =
            {
                "UM_MES", "DOIS_MESES", "TRES_MESES",
                "QUATRO_MESES", "CINCO_MESES", "SEIS_MESES",
                "SETE_MESES", "OITO_MESES", "NOVE_MESES",
                "DEZ_MESES", "ONZE_MESES", "DOZE_MESES"
            };
            for (int i = 0; i < monthPaths.Length; i++)
            {
                var monthRadio = new RadioButton { FontSize = 10 };
                Grid.SetRow(monthRadio, i / 3);
                Grid.SetColumn(monthRadio, i % 3);
                monthRadio.SetBinding(RadioButton.ContentProperty, monthPaths[i]);
                monthRadio.CheckedChanged += MES_CheckedChanged;
                monthsGrid.Children.Add(monthRadio);
            }

            var monthsStack = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(monthsStack, 1);
            monthsStack.SetValue(RadioButtonGroup.GroupNameProperty, "PRECOS");
            monthsStack.Children.Add(monthsGrid);
            mainGrid.Children.Add(monthsStack);

            var totalLabel = CreateBannerLabel();
            totalLabel.SetBinding(Label.TextProperty, "MOSTRA_TOTAL");
            totalLabel.FontAttributes = FontAttributes.Bold;

            var totalStack = new StackLayout();
            Grid.SetRow(totalStack, 2);
            totalStack.Children.Add(CreateGradientBanner(Color.FromRgb(128, 28, 17), Color.FromRgb(247, 179, 96), totalLabel));
            mainGrid.Children.Add(totalStack);

            var paymentLabel = CreateBannerLabel();
            paymentLabel.Text = "Selecione Cartão ou Pix";

            var paymentGrid = new Grid
            {
                RowDefinitions = AutoRows(2),
                ColumnDefinitions = StarColumns(2)
            };

            var cardCheck = new CheckEdit
            {
                Label = "Cartão",
                LabelFontSize = PlatformFontSize(12, 14)
            };
            Grid.SetRow(cardCheck, 0);
            Grid.SetColumn(cardCheck, 0);
            cardCheck.SetBinding(CheckEdit.IsCheckedProperty, "COM_CARTAO");
            paymentGrid.Children.Add(cardCheck);

            var pixCheck = new CheckEdit
            {
                Label = "Pix",
                LabelFontSize = PlatformFontSize(12, 14)
            };
            Grid.SetRow(pixCheck, 0);
            Grid.SetColumn(pixCheck, 1);
            pixCheck.SetBinding(CheckEdit.IsCheckedProperty, "COM_PIX");
            paymentGrid.Children.Add(pixCheck);

            var paymentFrame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = true,
                BorderColor = Color.DarkBlue,
                BackgroundColor = Color.Transparent,
                Content = paymentGrid
            };

            var paymentStack = new StackLayout();
            Grid.SetRow(paymentStack, 3);
            paymentStack.Children.Add(CreateGradientBanner(Color.FromRgb(4, 125, 105), Color.FromRgb(155, 216, 222), paymentLabel));
            paymentStack.Children.Add(paymentFrame);
            mainGrid.Children.Add(paymentStack);

            var instructionsStack = new StackLayout { Margin = new Thickness(10, 0, 10, 0) };
            Grid.SetRow(instructionsStack, 4);
            instructionsStack.Children.Add(CreateInstructionLabel("1) Ao tocar no botão 'Fazer Pagamento', você será redirecionado ao site de pagamento do MercadoPago.", Color.Blue, false));
            instructionsStack.Children.Add(CreateInstructionLabel("2) Após pagar, feche o navegador do MercadoPago e VOLTE aqui para a conclusão da Renovação da Licença.", Color.Blue, false));
            instructionsStack.Children.Add(CreateInstructionLabel("3) Ao voltar aqui, toque em 'Verificar Pagto'", Color.Green, true));
            instructionsStack.Children.Add(CreateInstructionLabel("4) Caso ocorra erro no pagamento, FECHE o navegador do MercadoPago, VOLTE aqui e repita a  operação.", Color.Red, false));
            instructionsStack.Children.Add(CreateInstructionLabel("5) ATENÇÃO VOCÊ TEM 30 min PARA PAGAR.", Color.FromRgb(227, 38, 9), false));
            instructionsStack.Children.Add(CreateInstructionLabel("6) NÃO FECHE OU SAIA esta tela até a conclusão do pagamento. Para sair, toque em 'Cancelar Pagamento'.", Color.FromRgb(212, 32, 19), true));
            instructionsStack.Children.Add(CreateInstructionLabel("8) NÃO UTILIZE O LINK DE PAGAMENTO RECEBIDO NO SEU E-MAIL, PAGUE SOMENTE POR AQUI.", Color.Purple, true));

            var payButton = new SimpleButton
            {
                Margin = new Thickness(0),
                HeightRequest = 50,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            payButton.SetBinding(SimpleButton.TextProperty, "TEXTO_BOTAO_PAGAMENTO");
            payButton.SetBinding(SimpleButton.CommandProperty, "ConfirmarPagamentoCommand");
            payButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ACABOU_TEMPO", converter: inverterBooleanConverter));
            instructionsStack.Children.Add(payButton);

            var actionsGrid = new Grid { ColumnDefinitions = StarColumns(2) };

            var verifyButton = new SimpleButton
            {
                Margin = new Thickness(0),
                HeightRequest = 50,
                Text = "Verificar Pagto",
                BackgroundColor = Color.Green,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(verifyButton, 0);
            verifyButton.SetBinding(SimpleButton.CommandProperty, "VerificarCommand");
            actionsGrid.Children.Add(verifyButton);

            var payLaterButton = new SimpleButton
            {
                Margin = new Thickness(0),
                HeightRequest = 50,
                Text = "Pagar Depois",
                BackgroundColor = Color.FromRgb(213, 24, 24),
                FontSize = 14,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(payLaterButton, 1);
            payLaterButton.SetBinding(SimpleButton.CommandProperty, "CancelarPagamentoCommand");
            actionsGrid.Children.Add(payLaterButton);

            instructionsStack.Children.Add(actionsGrid);
            mainGrid.Children.Add(instructionsStack);

            var scrollView = new ScrollView { Content = mainGrid };
            Grid.SetRow(scrollView, 0);
            SetFullBounds(scrollView);

            var contentGrid = new Grid();
            SetFullBounds(contentGrid);
            contentGrid.Children.Add(scrollView);

            var rootGrid = new Grid();
            SetFullBounds(rootGrid);
            rootGrid.Children.Add(contentGrid);

            var helpGrid = new Grid { RowDefinitions = AutoRows(4) };
            helpGrid.Children.Add(CreateCloseHeader("FecharAgradecimentoCommand"));

            var logoStack = new StackLayout
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(logoStack, 1);
            logoStack.Children.Add(new Image
            {
                Source = "logo.png",
                WidthRequest = 150,
                HeightRequest = 150,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            });
            logoStack.Children.Add(CreateBoundBoldLabel("MOSTRA_DADOS_PEDIDO", PlatformFontSize(10, 12)));
            logoStack.Children.Add(CreateBoundBoldLabel("MOSTRA_LICENCA", PlatformFontSize(16, 18)));
            helpGrid.Children.Add(logoStack);

            var customerStack = new StackLayout { Margin = new Thickness(0) };
            Grid.SetRow(customerStack, 2);
            customerStack.Children.Add(CreateBoundBoldLabel("NOME_CLIENTE", PlatformFontSize(12, Device.GetNamedSize(NamedSize.Small, typeof(Label)))));
            helpGrid.Children.Add(customerStack);

            HelpView = CreateBottomSheet();
            HelpView.Content = new ScrollView { Content = helpGrid };
            rootGrid.Children.Add(HelpView);

            var cardGrid = new Grid { Margin = new Thickness(10) };
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.Children.Add(CreateCloseHeader("FechaFormularioTitularCartao"));

            var holderStack = new StackLayout { Padding = new Thickness(5) };
            Grid.SetRow(holderStack, 1);
            holderStack.Children.Add(new BaseTitularCartaoView());
            cardGrid.Children.Add(holderStack);

            DadosCartaoView = CreateBottomSheet();
            DadosCartaoView.Content = cardGrid;
            rootGrid.Children.Add(DadosCartaoView);

            OfflineStack = new StackLayout
            {
                Margin = new Thickness(5, 20, 5, 0),
                Padding = new Thickness(8),
                IsVisible = false,
                BackgroundColor = Color.Red
            };
            OfflineStack.Children.Add(new Label
            {
                TextColor = Color.White,
                Text = "Sem Internet - Verificar ...",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });

            var busyStack = new StackLayout
            {
                Padding = new Thickness(32),
                BackgroundColor = Color.FromRgba(0, 0, 0, 144)
            };
            busyStack.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutFlags(busyStack, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(busyStack, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            var busyIndicator = new ActivityIndicator
            {
                Scale = 1.2,
                Color = Color.White
            };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyStack.Children.Add(busyIndicator);

            var busyLabel = new Label
            {
                FontSize = PlatformFontSize(12, 14),
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };
            busyLabel.SetBinding(Label.TextProperty, "LoadingMessage");
            busyLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemTextStyle");
            busyStack.Children.Add(busyLabel);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootLayout.Children.Add(rootGrid);
            rootLayout.Children.Add(OfflineStack);
            rootLayout.Children.Add(busyStack);

            Content = rootLayout;
        }

        /// <summary>
        /// The iOS value comes first. For example, PlatformFontSize(12, 14) gives 12 on iOS and 14
        /// on every other platform, not just Android.
        /// </summary>
        private static double PlatformFontSize(double ios, double android)
        {
            return Device.RuntimePlatform == Device.iOS ? ios : android;
        }

        /// <summary>
        /// Returns a new collection on each call. A count of zero or less gives an empty
        /// collection.
        /// </summary>
        private static RowDefinitionCollection AutoRows(int count)
        {
            var rows = new RowDefinitionCollection();
            // Example: AutoRows(4) gives four rows, each sized to its content.
            for (int i = 0; i < count; i++)
                rows.Add(new RowDefinition { Height = GridLength.Auto });
            return rows;
        }

        /// <summary>
        /// Equal-width columns. StarColumns(3) splits the width into thirds, which places the
        /// twelve month radios three to a row at row i/3, column i%3; for example i=4 lands at row
        /// 1, column 1.
        /// </summary>
        private static ColumnDefinitionCollection StarColumns(int count)
        {
            var columns = new ColumnDefinitionCollection();
            for (int i = 0; i < count; i++)
                columns.Add(new ColumnDefinition { Width = GridLength.Star });
            return columns;
        }

        /// <summary>
        /// The proportional rectangle (0,0,1,1) stretches the view over the whole AbsoluteLayout.
        /// This only takes effect when the view is a direct child of an AbsoluteLayout.
        /// </summary>
        private static void SetFullBounds(View view)
        {
            // The All flags make x, y, width and height all proportional, so 1 and 1 mean the full
            // width and height.
            AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0, 0, 1, 1));
        }

        /// <summary>
        /// White, centred text for the gradient banners; the caller sets the Text or a binding.
        /// </summary>
        private static Label CreateBannerLabel()
        {
            return new Label
            {
                Margin = new Thickness(0, 5, 0, 10),
                FontSize = PlatformFontSize(12, 14),
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// The first stop sits at offset 0.1, so roughly the top tenth is solid startColor. The end
        /// point (0,1) runs the gradient top to bottom.
        /// </summary>
        private static PancakeView CreateGradientBanner(Color startColor, Color endColor, View content)
        {
            var stops = new Xamarin.Forms.PancakeView.GradientStopCollection();
            // Offsets run from 0 to 1 along the gradient line.
            stops.Add(new Xamarin.Forms.PancakeView.GradientStop { Color = startColor, Offset = 0.1f });
            stops.Add(new Xamarin.Forms.PancakeView.GradientStop { Color = endColor, Offset = 1f });

            // HeightRequest 40 fixes the banner's height whatever its content.
            return new PancakeView
            {
                BackgroundGradientEndPoint = new Point(0, 1),
                HeightRequest = 40,
                BackgroundGradientStops = stops,
                Content = content
            };
        }

        /// <summary>
        /// Left-aligned instruction line; bold is its only style switch.
        /// </summary>
        private static Label CreateInstructionLabel(string text, Color textColor, bool bold)
        {
            return new Label
            {
                Text = text,
                TextColor = textColor,
                FontAttributes = bold ? FontAttributes.Bold : FontAttributes.None,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = PlatformFontSize(12, 14)
            };
        }

        /// <summary>
        /// Centred bold label whose text comes from a binding path; the help sheet uses it for the
        /// order, license and customer lines.
        /// </summary>
        private static Label CreateBoundBoldLabel(string path, double fontSize)
        {
            var label = new Label
            {
                FontSize = fontSize,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center
            };
            // The path resolves against the BindingContext the label inherits once it is part of
            // the page.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// Starts collapsed at height 0 and is docked to the bottom. It only shows once its
        /// HeightRequest is raised above zero.
        /// </summary>
        private static PancakeView CreateBottomSheet()
        {
            // Only the top corners are rounded (20, 20, 0, 0), and the sheet has an orange border
            // 3 units thick.
            return new PancakeView
            {
                BackgroundColor = Color.White,
                HeightRequest = 0,
                VerticalOptions = LayoutOptions.EndAndExpand,
                CornerRadius = new CornerRadius(20, 20, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Border = new Border { Thickness = 3, Color = Color.Orange }
            };
        }

        /// <summary>
        /// The tap on the header strip and the close button bind to the same command path, so
        /// either gesture runs the same close command.
        /// </summary>
        private static Grid CreateCloseHeader(string commandPath)
        {
            // iOS gets 40 of top margin instead of 20, which pushes the header lower on that
            // platform.
            var header = new Grid
            {
                Margin = Device.RuntimePlatform == Device.iOS
                    ? new Thickness(-20, 40, 20, 20)
                    : new Thickness(-20, 20, 20, 20)
            };
            // Both sheets reserve row 0 of their grid for this header.
            Grid.SetRow(header, 0);

            var tap = new TapGestureRecognizer();
            // Binding by path lets the command come from the inherited BindingContext, so this
            // static helper never touches the view model.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            header.GestureRecognizers.Add(tap);

            // A short grey bar, 90 wide and 2 high, centred in the header.
            header.Children.Add(new BoxView
            {
                HeightRequest = 2,
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Gray,
                WidthRequest = 90
            });

            // Close icon, 20 by 20, in the top-right corner of the header.
            var closeButton = new ImageButton
            {
                Source = "x16.png",
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            closeButton.SetBinding(ImageButton.CommandProperty, commandPath);
            header.Children.Add(closeButton);

            // The header is returned already placed in row 0; the caller only has to add it to its
            // grid.
            return header;
        }
    }
}
