/*
 * Gives the partial ContentView two properties that raise PropertyChanged when set: a page number
 * starting at 0 and a table name defaulting to "Tabela".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    public partial class BaseTabelaView : ContentView
    {
        private int pagina = 0;
        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged.
        /// </summary>
        public int Pagina { get => this.pagina; set { this.pagina = value; OnPropertyChanged(nameof(Pagina)); } }

        private string nomeTabela = "Tabela";
        public string NomeTabela { get => this.nomeTabela; set { this.nomeTabela = value; OnPropertyChanged(nameof(NomeTabela)); } }

    }
}
