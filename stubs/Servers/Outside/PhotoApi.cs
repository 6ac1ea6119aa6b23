// Stand-in for the app's backend and outside services (not reachable here): the photo API
// (photo-api.example/api/Foto and parking-api.example/api/Foto): request Interface_App_WebAPI
// {IMAGEM, PARAMETROS_EPSON, LARGURA, ALTURA, USA_ALPR, ...}; answer the same type with
// BIN_EPSON_API (1-bit ESC/POS raster of the picture), CHECKSUM_EPSON = (sum of bytes) & 0xFF,
// and PLACA_/MARCA_/MODELO_/COR_API when USA_ALPR=1 (the plate read from the picture's own text).
// NOT WRITTEN YET: add it here.
namespace Servers.Outside;

public static class PhotoApi
{
    public static void Map(Router rt, Store s)
    {
        NotYet.Hosts(rt, "photo API", "photo-api.example");
        rt.Add(Backend.Crud.ParkingApi, "api/Foto", NotYet.For("photo API"));
    }
}
