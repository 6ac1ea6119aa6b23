/*
 * Builds a report menu page. Picking a report title from the list makes that report's panel
 * visible and asks the view model to load its data. The selection is then cleared so the same
 * title can be picked again. When the page is built, it checks internet connectivity once and
 * shows an error dialog if the device is offline.
 */
using quabeTro.Models;
using quabeTro.ViewModels.Relatorios;
using Plugin.Connectivity;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RelatorioView : ContentPage
	{
        /// <summary>
        /// Only loads the XAML. No binding context, item source or selection handler is set, so
        /// this page has no report behaviour of its own.
        /// </summary>
        public RelatorioView()
        {
			InitializeComponent();
		}

        /// <summary>
        /// The view model is read right away, so it must not be null. All report loading and the
        /// list of titles come from it.
        /// </summary>
        public RelatorioView(RelatorioViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = viewModel;
            // The list object from the view model is assigned once here. The convenio due-date
            // panel reads from that object rather than from a binding.
            DEBIT_CONV.DataSource = viewModel.LISTA_DEBCONVEN;
            ReportListView.ItemsSource = viewModel.RELATORIOS;
            ReportListView.ItemSelected += (sender, args) =>
            {
                // A selection that is not an Item, or a cleared selection, yields null, and the
                // handler returns without doing anything.
                var relatorioSelecionado = this.ReportListView.SelectedItem as Item;

                if (relatorioSelecionado == null)
                    return;

                // Matching is by exact display text, including accents and case. For example,
                // "Vencimentos de convênios" shows DEBIT_CONV and calls ListarVencimentoConvenio.
                // A title with no matching case only resets the selection.
                switch (relatorioSelecionado.Title)
                {
                    case "Movimento de caixa":
                        MOVIMENTO_CAIXA.IsVisible = true;
                        viewModel.ListarMovimentoDeCaixa();
                        break;
                    case "Faturamento por operador":
                        FAT_OPERADOR.IsVisible = true;
                        viewModel.ListarFaturamentoPorOperador();
                        break;
                    case "Serviços vendidos":
                        SERVICOS_VENDIDOS.IsVisible = true;
                        viewModel.ListarServicosVendidos();
                        break;
                    case "Faturamento por tabelas":
                        FAT_TABELAS.IsVisible = true;
                        viewModel.ListarFaturamentoPorTabela();
                        break;
                    case "Lista de eventos":
                        LISTA_RPS.IsVisible = true;
                        viewModel.ListarEvento();
                        break;
                    case "Faturamento por cartão":
                        FAT_CARTAO.IsVisible = true;
                        viewModel.ListarFaturamentoPorCartao();
                        break;
                    case "Faturamento por convênio":
                        FAT_CONVENIO.IsVisible = true;
                        viewModel.ListarFaturamentoPorConvenio();
                        break;
                    case "Listagem de ocorrências":
                        OCORRENCIAS.IsVisible = true;
                        viewModel.ListarOcorrencia();
                        break;
                    case "Lista de carros por eventos":
                        CARROS_EVENTOS.IsVisible = true;
                        viewModel.ListarCarroEvento();
                        break;
                    case "Listagem de pagamentos mensalistas":
                        PAGTOS_MENSALISTA.IsVisible = true;
                        viewModel.ListarPagamentoMensalistas();
                        break;
                    case "Listagem de pagamentos avulsos":
                        PAGTOS_SALA.IsVisible = true;
                        viewModel.ListarPagamentoSala();
                        break;
                    case "Listagem de pagamentos de convênio":
                        PAGTOS_CONVENIO.IsVisible = true;
                        viewModel.ListarPagamentoConvenio();
                        break;
                    case "Listagem mensalistas nao pagos":
                        MENSAL_NAO_PAGOS.IsVisible = true;
                        viewModel.ListarMensalistaNaoPago();
                        break;
                    case "Listagem de convênios nao pagos":
                        SALAS_NAO_PAGOS.IsVisible = true;
                        viewModel.ListarConvenioNaoPago();
                        break;
                    case "Vencimentos de convênios":
                        DEBIT_CONV.IsVisible = true;
                        viewModel.ListarVencimentoConvenio();
                        break;
                }

                // Setting the selection to null fires ItemSelected again with no item, which the
                // null check above absorbs. Clearing it lets the same title be tapped again to
                // reload its report.
                ReportListView.SelectedItem = null;
            };

            ReportListView.ItemTapped += (s, e) =>
            {
            };

            // Connectivity is checked only once, during construction. A connection lost or
            // regained later does not re-run this check.
            if (!CrossConnectivity.Current.IsConnected)
            {

                // On Windows the offline panel is also shown while there is no connection.
                DialogHelper.ErrorMessage("Conectividade", new Exception("Sem conectividade com a internet"));
                if (DeviceInfo.Platform == DevicePlatform.UWP)
                {
                    OfflineStack.IsVisible = true;
                }
            }
        }
    }
}
