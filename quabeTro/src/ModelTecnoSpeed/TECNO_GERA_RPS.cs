/*
 * Bundles one prestador, one tomador and one servico; any member left unset stays null.
 */
namespace quabeTro.ModelTecnoSpeed
{

    public class TECNO_GERA_RPS
    {
        public prestador prestador { get; set; }
        public tomador tomador { get; set; }
        public servico servico { get; set; }
    }
}
