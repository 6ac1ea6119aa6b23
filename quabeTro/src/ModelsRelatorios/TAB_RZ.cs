using System;

namespace quabeTro.ModelsRelatorios
{
    /// <summary>
    /// Último fechamento (RZ) da loja: número e dia. DATA é nula quando ainda não houve RZ.
    /// </summary>
    public class TAB_RZ
    {
        public int RZ { get; set; }
        public DateTime? DATA { get; set; }
    }
}
