namespace quabeTro.Models
{
    /// <summary>
    /// Vehicle category kept in App.LISTA_CATEG.
    /// </summary>
    public class TAB_CATEGORIAS
    {
    }
}
