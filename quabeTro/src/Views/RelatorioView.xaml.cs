/*
 * Code-behind for a Xamarin.Forms page that shows a report for a program code and a date range.
 * The constructor builds a RelatoriosViewModel from the page's Navigation and these arguments and
 * binds it. Each time the page appears, it shows or hides the offline banner, sets the view
 * model's TEM_INTERNET flag to 1 when connected or 0 when offline, and runs the report command. A
 * connectivity handler keeps the banner and the flag current afterwards. The remaining handlers
 * change only the displayed text of DevExpress grid cells: they turn numeric operation codes into
 * Portuguese labels and apply CPF or CNPJ masks to document numbers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using DevExpress.XamarinForms.DataGrid;
using quabeTro.Utils;

using quabeTro.ViewModels.Relatorios;

namespace quabeTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatorioView : ContentPage
    {
        /// <summary>
        /// Vehicle category codes 1 to 9. The TIPO_OPERACAO display handler gives a label to each
        /// of them.
        /// </summary>
        public const byte CARRO_AVULSO = 1;
        public const byte CARRO_MENSALISTA = 2;
        public const byte CARRO_SO_SERVICO = 3;
        public const byte CARRO_EVENTO = 4;
        public const byte CARRO_SALA = 5;
        public const byte CARRO_CORTESIA = 6;
        public const byte CARRO_ISENTO = 7;
        public const byte CARRO_CONVENIO = 8;
        public const byte CARRO_EXCLUIDO = 9;

        /// <summary>
        /// Occurrence codes from 20 to 29, with 28 not defined. The display handler has no case for
        /// these, so a cell holding one of them shows "----".
        /// </summary>
        public const byte OCORRENCIA_N_CONTA_COM_SERVICO = 20;
        public const byte OCORRENCIA_N_CONTA_TAB3 = 21;
        public const byte OCORRENCIA_N_DESCONTO_PROMOCAO = 22;
        public const byte OCORRENCIA_N_CONTA_COM_DESCONTO = 23;
        public const byte OCORRENCIA_N_CONTA_COM_ACRESCIMO = 24;
        public const byte OCORRENCIA_N_ESTORNO = 25;
        public const byte OCORRENCIA_N_RELATORIO_EMITIDO = 26;
        public const byte OCORRENCIA_N_ESTORNO_SERVICO = 27;
        public const byte OCORRENCIA_N_PERDA_CUPOM = 29;
    
        /// <summary>
        /// Receipt codes 30 to 35. Each has a label in the display handler.
        /// </summary>
        public const byte RECEBIMENTO_DEBITO_CONVENIO = 30;
        public const byte RECEBIMENTO_SANGRIA = 31;
        public const byte RECEBIMENTO_FUNDO_CAIXA = 32;
        public const byte RECEBIMENTO_MENSALIDADE_MENS = 33;
        public const byte RECEBIMENTO_MENSALIDADE_SALA = 34;
        public const byte RECEBIMENTO_MENSALIDADE_CONV = 35;

        /// <summary>
        /// Set once in the constructor and then read by OnAppearing and by the connectivity
        /// handler.
        /// </summary>
        RelatoriosViewModel vm;
        public RelatorioView(int COD_PROG, DateTime DINICIO, DateTime DFIM)
        {
            InitializeComponent();
            // Report lines (TAB_RELATORIO) use the five-column row template.
            RelatorioListView.ItemTemplate = new DataTemplate(new LinhaRelatorioTemplate().LoadDataTemplate);

#pragma warning disable IDE0017 // Simplificar a inicialização de objeto
            vm = new RelatoriosViewModel(this.Navigation, COD_PROG, DINICIO, DFIM);
#pragma warning restore IDE0017 // Simplificar a inicialização de objeto
            // The XAML bindings resolve against the view model only once it is set as the
            // BindingContext.
            BindingContext = vm;

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            // The banner is visible exactly when there is no connection, and the flag below is
            // derived from that visibility.
            OfflineStack.IsVisible = (CrossConnectivity.Current.IsConnected == false);

            if (OfflineStack.IsVisible == false)
            {
                vm.TEM_INTERNET = 1;
            }
            else
            {
                vm.TEM_INTERNET = 0;
            }
            

            // The flag is set before this call, so it already holds the current connectivity state
            // when the report command runs.
            vm.GerarRelatorioCommand.Execute(null);

        }
        private void ConnecitvityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // The update is posted to the main thread because it changes a view's IsVisible, and
            // UI state must be touched there.
            Device.BeginInvokeOnMainThread(() =>
            {
                OfflineStack.IsVisible = (e.IsConnected == false);
                if (OfflineStack.IsVisible == false)
                {
                    vm.TEM_INTERNET = 1;
                }
                else
                {
                    vm.TEM_INTERNET = 0;
                }

            });
        }

        /// <summary>
        /// Runs for each cell the grid displays. Only TIPO_OPERACAO cells are relabelled; cells in
        /// every other column keep their default text.
        /// </summary>
        private void DataGridView_CustomizeCellDisplayText(object sender, CustomizeCellDisplayTextEventArgs e)
        {

            if (e.Index.FieldName == "TIPO_OPERACAO")
            {
                var x = e.Value.ToString();

                // The cell value is turned into text and then parsed as a number. The byte
                // constants convert to int implicitly, so they can serve as switch cases. For
                // example, a value of 31 matches RECEBIMENTO_SANGRIA and is shown as "Sangria de
                // Caixa".
                int i = Convert.ToInt16(x);

                switch (i)
                {
                    case CARRO_EXCLUIDO:
                        e.DisplayText = "Carros Excluidos";
                        break;
                    case CARRO_AVULSO:
                        e.DisplayText = "Carros Avulsos";
                        break;
                    case CARRO_CONVENIO:
                        e.DisplayText = "Carros em Convênio";
                        break;
                    case RECEBIMENTO_DEBITO_CONVENIO:
                        e.DisplayText = "Rec Débito Convênio";
                        break;
                    case RECEBIMENTO_SANGRIA:
                        e.DisplayText = "Sangria de Caixa";
                        break;
                    case RECEBIMENTO_FUNDO_CAIXA:
                        e.DisplayText = "Fundo de Caixa";
                        break;
                    case RECEBIMENTO_MENSALIDADE_MENS:
                        e.DisplayText = "Mensalidade Mensalista";
                        break;
                    case RECEBIMENTO_MENSALIDADE_SALA:
                        e.DisplayText = "Mensalidade sala";
                        break;
                    case RECEBIMENTO_MENSALIDADE_CONV:
                        e.DisplayText = "Rec Débito Convênio";
                        break;
                    case CARRO_EVENTO:
                        e.DisplayText = "Carros de Evento";
                        break;
                    case CARRO_ISENTO:
                        e.DisplayText = "Carros na Tolerância";
                        break;
                    case CARRO_SO_SERVICO:
                        e.DisplayText = "Carros Só Serviço";
                        break;
                    case CARRO_MENSALISTA:
                        e.DisplayText = "Carro de Mensalista";
                        break;
                    case CARRO_SALA:
                        e.DisplayText = "Carro de Sala";
                        break;
                    case CARRO_CORTESIA:
                        e.DisplayText = "Carros de Cortesia";
                        break;
                    // Any code without a case here, including the occurrence codes, is shown as a
                    // placeholder.
                    default:
                        e.DisplayText = "----";
                        break;
                }

            }




        }

        /// <summary>
        /// Only CPF_CNPJ cells are formatted. The mask depends on the length of the value: 11
        /// characters get the CPF mask, and any other non-empty length gets the CNPJ mask. For
        /// example, "12345678901" takes the "###.###.###-##" pattern.
        /// </summary>
        private void DataGridView_FormataCpfCnpj(object sender, CustomizeCellDisplayTextEventArgs e)
        {
            // Starting with an empty string means an empty value is displayed as blank text.
            string CPF = "";


            if (e.Index.FieldName == "CPF_CNPJ")
            {
                // If anything in this block throws, the exception is swallowed. DisplayText is
                // then never assigned, so the cell keeps the grid's default text.
                try
                {
                    var x = e.Value.ToString();

                    if (!string.IsNullOrEmpty(x))
                    {
                        if (x.Length == 11)
                        {
                            CPF = x.Formatar("###.###.###-##");
                        }
                        else
                        {
                            CPF = x.Formatar("##.###.###/####-##");
                        }
                    }

                    e.DisplayText = CPF;
                }
                catch { }

            }
        }
        /// <summary>
        /// Works the same way as the CPF_CNPJ handler but reacts only to the CPF_CNPJ_MENSALISTA
        /// column.
        /// </summary>
        private void DataGridView_FormataCpfCnpjMensalista(object sender, CustomizeCellDisplayTextEventArgs e)
        {
            string CPF = "";


            if (e.Index.FieldName == "CPF_CNPJ_MENSALISTA")
            {
                try
                {
                    var x = e.Value.ToString();

                    if (!string.IsNullOrEmpty(x))
                    {
                        if (x.Length == 11)
                        {
                            CPF = x.Formatar("###.###.###-##");
                        }
                        else
                        {
                            CPF = x.Formatar("##.###.###/####-##");
                        }
                    }

                    e.DisplayText = CPF;
                }
                catch { }

            }
        }
        /// <summary>
        /// Works the same way as the CPF_CNPJ handler but reacts only to the CPF_CNPJ_CONVENIO
        /// column.
        /// </summary>
        private void DataGridView_FormataCpfCnpjConvenio(object sender, CustomizeCellDisplayTextEventArgs e)
        {
            string CPF = "";


            if (e.Index.FieldName == "CPF_CNPJ_CONVENIO")
            {
                try
                {
                    var x = e.Value.ToString();

                    if (!string.IsNullOrEmpty(x))
                    {
                        if (x.Length == 11)
                        {
                            CPF = x.Formatar("###.###.###-##");
                        }
                        else
                        {
                            CPF = x.Formatar("##.###.###/####-##");
                        }
                    }

                    e.DisplayText = CPF;
                }
                catch { }

            }
        }

    }
}
