// Stand-in for the app's backend and outside services (not reachable here): the ConectCar
// toll-tag gateway (Helpers/ConectCarHelper.cs), QA and production hosts, headers Usuario/Senha:
//   GET  clientes?Placa=&codigoConveniado=&identificador=
//   POST pagamentosPorPlaca/solicitarAutorizacao
//   PUT  pagamentosPorPlaca/{cod}/Capturar
//   GET  pagamentosPorPlaca?data=dd/MM/yyyy&...
// NOT WRITTEN YET: add the endpoints here. The store's ConectCar settings row
// (api.parking.example/*ConectCar) is in Backend/Crud.cs.
namespace Servers.Outside;

public static class ConectCar
{
    public static readonly string[] Hosts = { "conectcarapigateway-qa.azure-api.net", "gateway.conectcar.com" };

    public static void Map(Router rt, Store s) => NotYet.Hosts(rt, "ConectCar", Hosts);
}
