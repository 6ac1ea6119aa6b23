/*
 * One report row per operator, operation type and date: QTE_TIPO_OPERACAO counts the operations,
 * TOTAL holds a decimal amount and ERRO carries failure text.
 */
using System;

namespace quabeTro.ModelsRelatorios
{
  public class REL_OPERADOR
  {
    public int OPERADOR { get; set; }
    public string NOME_OPERADOR { get; set; }
    public int TIPO_OPERACAO { get; set; }
    public int QTE_TIPO_OPERACAO { get; set; }
    public DateTime DATA_MOVIMENTO { get; set; }
    public decimal TOTAL { get; set; }

    public string ERRO { get; set; }
  }
}
