namespace quabeTro.Models
{
    /// <summary>
    /// Printer settings kept in App.IMPRESSORA.
    /// </summary>
    public class TAB_IMPRESSORA
    {
    }
}
