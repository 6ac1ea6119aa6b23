namespace quabeTro.Models
{
    /// <summary>
    /// Payment method kept in App.LISTA_FP.
    /// </summary>
    public class TAB_FORMA_PAGTO
    {
    }
}
