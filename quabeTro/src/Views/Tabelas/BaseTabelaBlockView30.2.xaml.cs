/*
 * Links a grid to a view model: selecting a row sends that row's table id to the view model's
 * command. The constructor loads the XAML layout first, and SetBehavior must then be called to
 * attach the handler.
 */
using quabeTro.ViewModels.Tabelas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTabelaBlockView30 : ContentView
    {
        public BaseTabelaBlockView30()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call adds another handler, so calling it twice runs the command twice per
        /// selection.
        /// </summary>
        public void SetBehavior(BaseTabelaViewModel viewModel)
        {



            // Define o evento de seleção

            this.TabelaGrid.SelectionChanged += (sender, e) =>
            {
                // Selection changes that leave no row selected are skipped, so the command never
                // runs without a row.
                if (TabelaGrid.GetSelectedDataRowCount() > 0)
                {
                    var tabelaModel = new BaseTabelaBlock30()
                    {
                        //ID da tabela
                        IdTabela = (int)TabelaGrid.GetCellValue(TabelaGrid.GetSelectedRowIndex(), "IdTabela"),

                    };
                    viewModel.TabelaSelecionada.Execute(tabelaModel);
                }
            };
        }
    }
}
