// Stand-in for the app's backend and outside services (not reachable here): Mercado Pago
// (licence renewal payments, ViewModels/PagamentoOnLine*; e.g. POST /checkout/preferences).
// NOT WRITTEN YET. Rule when it is written: billing answers unpaid/refused (no payment is ever
// approved by this stand-in); only a test's own call may set a payment as paid. The licence
// record itself (Backend/Licence.cs) stays refused either way.
namespace Servers.Outside;

public static class MercadoPago
{
    public const string Host = "api.mercadopago.com";

    public static void Map(Router rt, Store s) => NotYet.Hosts(rt, "Mercado Pago", Host);
}
