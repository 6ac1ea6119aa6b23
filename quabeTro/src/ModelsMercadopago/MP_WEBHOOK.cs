/*
 * Holds webhook data: DataWH carries only an id, while the two TAB_ classes add identifiers, text
 * and a DATA that stays DateTime.MinValue until set.
 */
using System;

namespace quabeTro.ModelsMercadopago
{
  public class DataWH
  {
    public string id { get; set; }
  }

  public class TAB_WEBHOOK
  {
    public string Id { get; set; }
    public string IDENTIFICADOR { get; set; }
    public string DESCRICAO { get; set; }
    public DateTime DATA { get; set; }
  }

    public class TAB_WEBHOOK_CONSULTA
  {
    public string ID_MERCADO_PAGO { get; set; }
    public string TOKEN { get; set; }
    public  DateTime DATA { get; set; }
  }


}
