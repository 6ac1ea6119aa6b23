/*
 * Builds a help menu page. The constructor fills an observable list of rows, with bold purple
 * section headers carrying code 0 placed between numbered topic rows, and hands it to the
 * lista_ajuda list view. Tapping a row first checks for internet access through
 * Xamarin.Essentials. Without it, the page shows an alert and navigates away; with it, the row's
 * code is stored on a view model and passed to that model's EXECUTA_AJUDA command. While the page
 * is visible it also listens to Plugin.Connectivity change events to show or hide the OfflineStack
 * banner, subscribing in OnAppearing and unsubscribing in OnDisappearing. The list is built once
 * per page instance, so its contents reflect App.AUTORIZADO.SOU_REVENDA as it was at construction.
 */
using System;
using System.Collections.ObjectModel;
using quabeTro.Models;
using quabeTro.Services;
using quabeTro.Utils;
using quabeTro.ViewModels;
using quabeTro.ViewModels.Ajuda;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Ajuda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AjudaView : ContentPage
    {
        /// <summary>
        /// Row model for one list entry. Each row carries the help code together with every
        /// presentation value, so headers and topics share one item shape in the same collection
        /// and differ only in the values set on them.
        /// </summary>
        public class CodAjuda
        {
            /// <summary>
            /// Help topic number sent to EXECUTA_AJUDA when the row is tapped. Section headers use
            /// 0, and the same number can appear on more than one row: 319 is listed twice.
            /// </summary>
            public Int32 CODIGO { get; set; }
            /// <summary>
            /// Text shown for the row; on a header row it is the section title.
            /// </summary>
            public string DESCRICAO { get; set; }
            /// <summary>
            /// Column position kept as a string: "0" on every section header and "1" on every topic
            /// row built in the constructor.
            /// </summary>
            public string COLUNA { get; set; }
            /// <summary>
            /// Column span kept as a string: headers use "2" so they stretch across both columns,
            /// while topic rows use "1".
            /// </summary>
            public string SPAN { get; set; }
            /// <summary>
            /// Color name held as a string rather than a Color value; every row in this list sets
            /// it to "Red".
            /// </summary>
            public string TextColorCodigo { get; set; }
            /// <summary>
            /// Color name for the description. Headers use "Purple" and ordinary topics "Black".
            /// Some blocks use "Green", code 650 uses "Maroon", and the rows that erase data or
            /// close the day use "Red".
            /// </summary>
            public string TextColorDescricao { get; set; }
            /// <summary>
            /// Bold is set only on the section headers; every topic row uses FontAttributes.None.
            /// </summary>
            public FontAttributes FontAttributes { get; set; } // negrito ou não
            /// <summary>
            /// Point size obtained from Device.GetNamedSize for a Label, so the actual number
            /// depends on the platform: Medium for headers, Small for topics.
            /// </summary>
            public double FontSize { get; set; }
        }

        /// <summary>
        /// Backing collection for the list view. Its insertion order is the display order, not the
        /// numeric order of the codes: for example, 710 sits between 700 and 702, and 701 comes
        /// last in its section. Rows are only added here, in the constructor, and never removed.
        /// </summary>
        ObservableCollection<CodAjuda> list = new ObservableCollection<CodAjuda>();

        /// <summary>
        /// View model used by OnItemSelected to run the help command. It is a separate instance
        /// from the one assigned to BindingContext, and it is constructed with null instead of the
        /// page's Navigation.
        /// </summary>
        private AjudaViewModel vm = new AjudaViewModel(null);

        /// <summary>
        /// Builds the whole menu synchronously. Every row is added to the collection before
        /// ItemsSource is assigned at the end, so the list view receives an already populated
        /// collection. The reseller-only row makes the list one row longer when
        /// App.AUTORIZADO.SOU_REVENDA is true.
        /// </summary>
        public AjudaView()
        {
            // Must run first: it creates lista_ajuda and OfflineStack from the XAML, and later
            // code in this class dereferences both.
            InitializeComponent();

            // XAML bindings on the page resolve against this instance, which, unlike the vm field,
            // receives the page's Navigation.
            BindingContext = new AjudaViewModel(Navigation);

            //Preenche o ListView
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Primeiros passos", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            // Topic rows all share COLUNA "1", SPAN "1", Small size and no bold. Only CODIGO,
            // DESCRICAO and the description color change from row to row, so a new topic is added
            // by copying one of these lines and editing those three values.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 100, DESCRICAO = "Primeiros passos para INICIAR o programa", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            // Code 101 is shown to every installation, while its neighbour 102 below depends on
            // reseller status.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 101, DESCRICAO = "Como licenciar app com uma REVENDA", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            // App.AUTORIZADO is read directly, so it must already be set when the page is
            // constructed. The check runs once, and a later change to SOU_REVENDA does not refresh
            // this list.
            if (App.AUTORIZADO.SOU_REVENDA)
            {
                // Only reseller installations get code 102, so the first section holds either two
                // or three topic rows.
                list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 102, DESCRICAO = "Como controlar as licenças dos seus clientes", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            }
            
            // Every section header follows the same recipe: column "0", span "2", Medium bold
            // purple text and CODIGO 0. That 0 is what the command receives if a header row is
            // tapped.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Programação inicial", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            // Single topic of this section: code 200.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 200, DESCRICAO = "Guia básico de Programação Inicial", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });

            // Header for the largest section, which runs from code 300 to 319 in numeric order.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Guia completo de Programação", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            // First of the 300-series topics. The numbers rise by one per row through 314 with
            // Black descriptions.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 300, DESCRICAO = "Como cadastrar Tabelas de Preços", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 301, DESCRICAO = "Como cadastrar Serviços", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 302, DESCRICAO = "Como cadastrar Mensalistas e seus carros", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 303, DESCRICAO = "Como cadastrar Salas e qte de Vagas", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 304, DESCRICAO = "Como cadastrar Convênios", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 305, DESCRICAO = "Como cadastrar Eventos e Preços", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 306, DESCRICAO = "Como cadastrar Cartões de Credito / Débito", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 307, DESCRICAO = "Como alterar os Parâmetros de Operação", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 308, DESCRICAO = "Como cadastrar as Mensagens de Cabeçalho", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 309, DESCRICAO = "Como cadastrar e alterar Fabricantes", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 310, DESCRICAO = "Como cadastrar e alterar Modelos", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 311, DESCRICAO = "Como cadastrar Senha Mestre, Supervisores e Funções", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 312, DESCRICAO = "Como cadastra Operadores e Senhas", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 313, DESCRICAO = "Fazer Download dos Fabricantes e Modelos da Nuvem", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            // Last Black row of the section; from 315 onward the description color switches.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 314, DESCRICAO = "Como configurar a Impressora", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });

            // Codes 315 to 318 use "Green" for the description, setting this block apart visually
            // within the same section.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 315, DESCRICAO = "Como cadastrar Usuário da ConectCar", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 316, DESCRICAO = "Como cadastrar Usuário para Nota Fiscal de Serviço", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 317, DESCRICAO = "Ver detalhes do Licenciamento (validade da licença)", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 318, DESCRICAO = "Testar Impressora e Calibrar BRILHO da impressão da imagem", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            // Code 319 appears here and again in the database-erasing section. Both rows carry
            // identical values, so tapping either one sends 319 to the command.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 319, DESCRICAO = "Apaga cadastro deste Celular (não usar mais este App)", TextColorCodigo = "Red", TextColorDescricao = "Red", FontAttributes = FontAttributes.None });

            // Entry-mode topics follow, numbered 400 to 410 in order, each with a Black
            // description.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Programar Diferentes tipos de Entrada", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 400, DESCRICAO = "Como fazer ENTRADA de Carros por PLACA", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 401, DESCRICAO = "Como fazer ENTRADA de Carros por PLACA e FABRICANTE", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 402, DESCRICAO = "Como fazer ENTRADA de Carros por PLACA, FABRICANTE e MODELO", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 403, DESCRICAO = "Como fazer ENTRADA de Carros por PLACA, FABRICANTE, MODELO e BOX", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 404, DESCRICAO = "Como fazer ENTRADA de Carros SOMENTE por FOTO", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 405, DESCRICAO = "Como fazer ENTRADA de Carros por FOTO e FABRICANTE", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 406, DESCRICAO = "Como fazer ENTRADA de Carros por FOTO e FABRICANTE e MODELO", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 407, DESCRICAO = "Como fazer ENTRADA de Carros por FOTO e FABRICANTE e MODELO e AVARIA", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 408, DESCRICAO = "Como fazer ENTRADA de Carros com SERVIÇOS", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 409, DESCRICAO = "Como fazer ENTRADA de Carros com EVENTOS", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            // Last entry-mode topic, 410.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 410, DESCRICAO = "Fazer ENTRADA pelo MICROFONE", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });

            // Payment and lookup topics use codes 500 to 505, in order.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Como RECEBER a Estadia dos Carros", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 500, DESCRICAO = "Como RECEBER a Estadia de um Carro", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 501, DESCRICAO = "Como RECEBER a Estadia de um Carro e Gerar NFSe/RPS", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 502, DESCRICAO = "Como CONSULTAR Estacionados", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 503, DESCRICAO = "Como CONSULTAR Estacionados e fazer SAÍDA", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 504, DESCRICAO = "Como programar a tela de Recebimentos", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            // Last row of the 500 block before the reports header.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 505, DESCRICAO = "Como usar a tela de Recebimentos", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });

            // This section mixes daily reports, 600 to 610 plus 650, with period reports in the
            // 700 range drawn in Green. Codes 711 and 712 continue under the next header.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Relatórios e Zeramentos", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            // Code 600 is drawn in "Red" like the erase options, unlike the other daily report
            // rows, which are Black.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 600, DESCRICAO = "Fazer Fechamento do Dia", TextColorCodigo = "Red", TextColorDescricao = "Red", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 601, DESCRICAO = "Ver Movimento do caixa do Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 602, DESCRICAO = "Ver Serviços executados no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 603, DESCRICAO = "Ver Faturamento do operador no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 604, DESCRICAO = "Ver Faturamento por cada tabela no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 605, DESCRICAO = "Ver Relações das NFSe/RPS no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 606, DESCRICAO = "Ver Faturamento em Cartão no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 607, DESCRICAO = "Ver Faturamento em Convênio no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 608, DESCRICAO = "Ver Ocorrências do Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 609, DESCRICAO = "Ver Carros nos Eventos no Dia", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            // 610 closes the consecutive run of daily codes; the next row jumps to 650.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 610, DESCRICAO = "Ver Autorizações ConectCar na Data Inicial", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            // Code 650 alone uses "Maroon", separating it from the daily rows above and the green
            // period rows below.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 650, DESCRICAO = "COMO VER RELATÓRIOS DO PERÍODO", TextColorCodigo = "Red", TextColorDescricao = "Maroon", FontAttributes = FontAttributes.None });
            // The 700 codes are not listed in numeric order: 700 comes first, then 710, then 702
            // through 709, and 701 last. The command receives whatever code the tapped row holds,
            // regardless of its position.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 700, DESCRICAO = "Ver Histórico de uma Placa no intervalo", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            // 710 is placed second although its number is the highest of this block.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 710, DESCRICAO = "Ver Histórico dos Carros no intervalo", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            // From here through 709 the codes run consecutively.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 702, DESCRICAO = "Ver Placas identificadas pela Foto", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 703, DESCRICAO = "Ver Pagamentos de um Mensalista no intervalo", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 704, DESCRICAO = "Ver Pagamentos dos Mensalistas no intervalo", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 705, DESCRICAO = "Ver Pagamentos de uma Sala no intervalo", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 706, DESCRICAO = "Ver Pagamentos das Salas no intervalo", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 707, DESCRICAO = "Ver Pagamentos dos Convênios no intervalo", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 708, DESCRICAO = "Ver Mensalistas com Mensalidade em Atraso", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 709, DESCRICAO = "Ver Salas com Mensalidade em Atraso", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            // 701 is added last in the section even though it is the lowest of the 700 codes after
            // 700.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 701, DESCRICAO = "Ver Débitos dos Convênios", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });

            // The fiscal XML section continues the 700 numbering with 711 and 712, both in Green.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "XML arquivos fiscais", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 711, DESCRICAO = "Gerar XML e enviar ao email do Contador no intervalo", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });
            // 712 is the last row of the XML section.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 712, DESCRICAO = "Recupera NFSe/RPS, desmarca para gerar XML novamente no intervalo", TextColorCodigo = "Red", TextColorDescricao = "Green", FontAttributes = FontAttributes.None });

            // Every topic under this header uses "Red" for the description, matching the header's
            // warning.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Apagar Banco de Dados (CUIDADO!!)", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            // Codes 750 to 754 run consecutively here.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 750, DESCRICAO = "Apaga todos os Débitos dos Convênios (CUIDADO!!)", TextColorCodigo = "Red", TextColorDescricao = "Red", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 751, DESCRICAO = "Apaga TODAS as OCORRÊNCIAS INCLUSIVE O ZERAMENTO TOTAL.  (CUIDADO !!!)", TextColorCodigo = "Red", TextColorDescricao = "Red", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 752, DESCRICAO = "Apaga Movimentos com MAIS de 6 Meses.  (CUIDADO !!!)", TextColorCodigo = "Red", TextColorDescricao = "Red", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 753, DESCRICAO = "Apaga TODOS os Movimentos SEM LISTAR. (CUIDADO !!!)", TextColorCodigo = "Red", TextColorDescricao = "Red", FontAttributes = FontAttributes.None });
            // 754 is the highest code in this section.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 754, DESCRICAO = "Apaga TUDO (Movimento, Cadastros, TUDO) (CUIDADO !!!)", TextColorCodigo = "Red", TextColorDescricao = "Red", FontAttributes = FontAttributes.None });
            // Same values as the earlier 319 row, placed again under the erase section; tapping it
            // sends 319, just like the first copy.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 319, DESCRICAO = "Apaga cadastro deste Celular (não usar mais este App)", TextColorCodigo = "Red", TextColorDescricao = "Red", FontAttributes = FontAttributes.None });

            // Miscellaneous receipts use codes 800 to 803.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Recebimentos Diversos", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 800, DESCRICAO = "Como fazer FUNDO DE CAIXA", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 801, DESCRICAO = "Como receber MENSALIDADE de MENSALISTA", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 802, DESCRICAO = "Como receber MENSALIDADE de DONO DE SALA", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            // Last receipt topic, 803.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 803, DESCRICAO = "Como receber DÉBITOS de CONVÊNIO", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });
            // A header can hold a single topic, as here with 820.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Pagamentos (Sangria)", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            // Only topic of the payments section: code 820.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 820, DESCRICAO = "Como fazer PAGAMENTOS/SANGRIA", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });

            // Single-topic section for code 830.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Emitir Nota Fiscal de Serviço Avulso", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 830, DESCRICAO = "Como Emitir Nota Fiscal de Serviço Avulso", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });

            // Final section; its 840 row is the last item added before the collection is bound.
            list.Add(new CodAjuda { COLUNA = "0", SPAN = "2", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), CODIGO = 0, DESCRICAO = "Avaria de não estacionado", TextColorCodigo = "Red", TextColorDescricao = "Purple", FontAttributes = FontAttributes.Bold });
            // Last row of the menu: code 840.
            list.Add(new CodAjuda { COLUNA = "1", SPAN = "1", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), CODIGO = 840, DESCRICAO = "Como CONSULTAR FOTOS para AVARIA", TextColorCodigo = "Red", TextColorDescricao = "Black", FontAttributes = FontAttributes.None });

            // colar a lista no conteiner
            lista_ajuda.ItemsSource = list;

        }

        /// <summary>
        /// Row tap handler. It is async void as an event handler, so it is not awaited by whoever
        /// raises the event. Header rows reach this handler too and pass code 0 like any topic. The
        /// network check comes first, so no code is read or executed while offline.
        /// </summary>
        private async void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            // Uses Xamarin.Essentials' NetworkAccess and accepts only the Internet value, so
            // Local, ConstrainedInternet or no access all lead to the alert. This is a different
            // source from the Plugin.Connectivity flag that drives the banner.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // The alert is shown on the application's MainPage rather than on this page.
                // ConfigureAwait(true) keeps the continuation on the UI thread, which the
                // navigation call below needs.
                await Application.Current.MainPage.DisplayAlert("Ops !", "Precisa ter Internet, tente mais tarde...", "OK").ConfigureAwait(true);
                // After the alert is dismissed, navigation leaves this page through
                // BackToHome.VoltarNome.
                BackToHome.VoltarNome(Navigation);
                // Stops before the selected row is read, so the command never runs without
                // internet.
                return;
            }
            // sender is expected to be the list view that raised the tap; the as cast gives null
            // for any other sender type.
            var lis = sender as ListView;
            // The row is read from the list view's SelectedItem, not from e.Item. The
            // null-conditional operator yields null when lis is null, and the as cast yields null
            // for anything that is not a CodAjuda.
            var item = lis?.SelectedItem as CodAjuda;

            // The code is recorded on vm and also passed as the command parameter below, so both
            // carry the same number.
            vm.CODIGO_AJUDA_SELECIONADO = item.CODIGO;

            // Execute is called directly without a CanExecute check. For example, tapping "Como
            // cadastrar Serviços" sends 301, and tapping a section header sends 0.
            vm.EXECUTA_AJUDA.Execute(item.CODIGO);

        }

        /// <summary>
        /// Runs every time the page becomes visible, not only the first time, so the banner state
        /// is recomputed on each return to the page.
        /// </summary>
        protected override void OnAppearing()
        {
            // Base call first, then the handler is subscribed and OfflineStack is set from the
            // plugin's current IsConnected value, so the banner is correct before any change event
            // arrives.
            base.OnAppearing();

            // -------------- Testando se tem acesso a INTERNET ----------------------
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            // ---------------------------------------------------------------

            // muda o STATUS do IsVisible do StackLayout
            OfflineStack.IsVisible = !CrossConnectivity.Current.IsConnected ? true : false;
        }

        /// <summary>
        /// Counterpart of OnAppearing. Removing the handler keeps a fresh appearance from adding a
        /// second subscription on top of an old one.
        /// </summary>
        protected override void OnDisappearing()
        {
            // Base behavior runs before the handler is detached.
            base.OnDisappearing();
            // Removing the same method group detaches exactly the handler added in OnAppearing.
            // Without this step, the plugin's shared Current instance would keep a reference to
            // this page and keep toggling its banner after it is hidden.
            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;

        }

        /// <summary>
        /// Receives the plugin's connectivity changes while the page is visible. The plugin may
        /// raise the event off the UI thread, which is why the body is marshalled below.
        /// </summary>
        private void ConnecitvityChanged(object sender, ConnectivityChangedEventArgs e)
        {

            // OfflineStack is a view element, so its IsVisible is changed on the main thread
            // rather than on whichever thread raised the event.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The banner is visible exactly when e.IsConnected is false; the conditional
                // expression has the same result as !e.IsConnected.
                OfflineStack.IsVisible = !e.IsConnected ? true : false;
            });
        }



    }
}
