using quabeTro.Models;
using System.Threading.Tasks;

namespace quabeTro.Utils
{
    /// <summary>
    /// Um contador do TAB_SEQUENCIAL pelo nome: GUARDA_SEQUENCIAL é o próximo número a usar e
    /// GUARDA_SEQUENCIAL_ANT o último já usado (0 quando ainda não se sabe).
    /// </summary>
    public class TAB_GUARDA_SEQUENCIAL
    {
        public string NOME { get; set; }
        public int GUARDA_SEQUENCIAL { get; set; }
        public int GUARDA_SEQUENCIAL_ANT { get; set; }
    }

    /// <summary>
    /// Acesso aos contadores da loja (App.Database).
    /// </summary>
    public class Database
    {
        /// <summary>
        /// NOME é o sufixo do contador no TAB_SEQUENCIAL: "RZ", "RPS", "RELATORIOS", "SANGRIA",
        /// "FUNDO", "ABERTURA"; qualquer outro nome dá o sequencial de entrada.
        /// </summary>
        public async Task<TAB_GUARDA_SEQUENCIAL> GetTabSequencial(string NOME)
        {
            TAB_SEQUENCIAL SEQ = await Pega_Sequencial.Pega_TODOS_SEQUENCIAIS().ConfigureAwait(true);

            TAB_GUARDA_SEQUENCIAL RETORNO = new TAB_GUARDA_SEQUENCIAL();
            RETORNO.NOME = NOME;
            switch (NOME)
            {
                case "RZ":
                    RETORNO.GUARDA_SEQUENCIAL = SEQ.SEQUENCIAL_RZ;
                    break;
                case "RPS":
                    RETORNO.GUARDA_SEQUENCIAL = SEQ.SEQUENCIAL_RPS;
                    break;
                case "RELATORIOS":
                    RETORNO.GUARDA_SEQUENCIAL = SEQ.SEQUENCIAL_RELATORIOS;
                    break;
                case "SANGRIA":
                    RETORNO.GUARDA_SEQUENCIAL = SEQ.SEQUENCIAL_SANGRIA;
                    break;
                case "FUNDO":
                    RETORNO.GUARDA_SEQUENCIAL = SEQ.SEQUENCIAL_FUNDO;
                    break;
                case "ABERTURA":
                    RETORNO.GUARDA_SEQUENCIAL = SEQ.SEQUENCIAL_ABERTURA;
                    break;
                default:
                    RETORNO.GUARDA_SEQUENCIAL = SEQ.SEQUENCIAL;
                    break;
            }
            RETORNO.GUARDA_SEQUENCIAL_ANT = 0;
            return RETORNO;
        }
    }
}
