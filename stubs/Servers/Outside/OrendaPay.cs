// Stand-in for the app's backend and outside services (not reachable here): Orenda Pay (charge,
// refund and query through Helpers/HelpersOrendaPay.cs, base https://www.orendapay.com.br/api/v1/).
// NOT WRITTEN YET. Rule when it is written: billing answers unpaid/refused (no charge is ever
// approved by this stand-in); only a test's own call may set a payment as paid.
namespace Servers.Outside;

public static class OrendaPay
{
    public const string Host = "www.orendapay.com.br";

    public static void Map(Router rt, Store s) => NotYet.Hosts(rt, "Orenda Pay", Host);
}
