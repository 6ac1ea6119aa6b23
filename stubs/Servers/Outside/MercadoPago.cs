// Stand-in for the app's backend and outside services (not reachable here): Mercado Pago
// (licence renewal payments, ViewModels/PagamentoOnLineViewModel through Helpers/HelpersMercadopago.cs).
// POST /checkout/preferences keeps the order (entity MP_PREFERENCE, tenant = the device serial that
// heads external_reference "serial|IPARK|months") and answers it with its id, total and the
// init_point link the app opens in the browser. Billing is not rebuilt: nobody pays on that link,
// so every order stays unpaid (status "pending"), and the licence record (Backend/Licence.cs) stays
// refused either way. GET /checkout/pay?pref_id= (the init_point) shows the order and its status.
using System.Text.Json.Nodes;

namespace Servers.Outside;

public static class MercadoPago
{
    public const string Host = "api.mercadopago.com";
    public const string Entity = "MP_PREFERENCE";

    public static void Map(Router rt, Store s)
    {
        NotYet.Hosts(rt, "Mercado Pago", Host);
        rt.Add(Host, "checkout/preferences", r =>
        {
            var itens = J.Get(r.Obj, "items") as JsonArray;
            decimal total = 0;
            foreach (var i in itens ?? new JsonArray())
                total += J.Dec(i as JsonObject, "unit_price") * J.Dec(i as JsonObject, "quantity");
            if (itens == null || itens.Count == 0 || total <= 0)
                return new Reply(400, "{\"message\":\"items: at least one item with a unit_price above zero\",\"status\":400}");

            var pedido = J.Clone(r.Obj);
            string serial = (J.Str(pedido, "external_reference") ?? "").Split('|')[0];
            pedido["total_amount"] = total;
            pedido["status"] = "pending";
            s.Insert(Entity, pedido, serial, 0);
            string id = J.Str(pedido, "Id");
            pedido["id"] = id;
            pedido["init_point"] = "https://" + Host + "/checkout/pay?pref_id=" + id;
            s.Update(id, pedido, serial, 0);
            return pedido;
        });
        // The checkout page init_point opens: the order, its total and its (unpaid) status.
        rt.Add(Host, "checkout/pay", r => s.ById(r.Q("pref_id") ?? "") is Row row && row.Entity == Entity
            ? new JsonObject { ["id"] = row.Id, ["external_reference"] = J.Str(row.Obj, "external_reference"),
                               ["total_amount"] = J.Dec(row.Obj, "total_amount"), ["status"] = J.Str(row.Obj, "status") }
            : new Reply(404, "{\"message\":\"preference not found\",\"status\":404}"));
    }
}
