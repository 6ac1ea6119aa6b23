/*
 * Holds one integer update setting per product plus an erro string; the ints default to 0 when
 * unset.
 */
namespace quabeTro.ModelsRelatorios
{
  public class TAB_ATUALIZAR
  {
    public int ATUALIZAR_ISATMOB { get; set; }
    public int ATUALIZAR_IRESTMOB { get; set; }
    public int ATUALIZAR_IEST { get; set; }
    public int ATUALIZAR_INFSE { get; set; }
    public int ATUALIZAR_IRESERVA { get; set; }

    public string erro { get; set; }
  }
}
