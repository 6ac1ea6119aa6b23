// Stand-in for the app's backend and outside services (not reachable here): Orenda Pay (licence
// renewal charges through Helpers/HelpersOrendaPay.cs, base https://www.orendapay.com.br/api/v1/).
// POST cobranca keeps the charge (entity ORENDA_COBRANCA, tenant = the device serial that heads
// seu_codigo "serial|IPARK|months|") and answers {"cobrancas":[charge]} with its codigo. Billing is
// not rebuilt, so nothing is ever paid: a card charge is refused (situacao_cartao "erro" with the
// reason in situacao_cartao_detalhes); a Pix charge stays open with empty card status and a Pix
// copy-and-paste code (BR Code: EMV fields, CRC16) that nobody pays. PUT cobranca/{codigo}/cancela
// cancels (reverses) a charge. The licence record (Backend/Licence.cs) stays refused either way.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace Servers.Outside;

public static class OrendaPay
{
    public const string Host = "www.orendapay.com.br";
    public const string Entity = "ORENDA_COBRANCA";
    const string Api = "api/v1/cobranca";

    static Reply Erro(int status, string msg) => new(status, new JsonObject { ["code"] = status.ToString(), ["msg"] = msg }
        .ToJsonString(new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));

    public static void Map(Router rt, Store s)
    {
        rt.AddHost(Host, r =>
        {
            string metodo = r.Http.Request.Method;
            if (metodo == "POST" && r.Path == Api)
                return Cobra(s, r.Obj);
            var partes = r.Path.Split('/');
            if (metodo == "PUT" && r.Path.StartsWith(Api + "/") && partes.Length == 5 && partes[4] == "cancela")
            {
                if (s.ById(partes[3]) is not Row row || row.Entity != Entity) return Erro(404, "Cobrança não encontrada");
                if (J.Str(row.Obj, "situacao") == "cancelada") return Erro(400, "Cobrança já cancelada");
                row.Obj["situacao"] = "cancelada";
                s.Update(row.Id, row.Obj);
                return new JsonObject { ["code"] = "200", ["msg"] = "Cobrança " + row.Id + " cancelada" };
            }
            return Erro(404, $"stand-in has no endpoint {metodo} {r.Path}");
        });
    }

    static object Cobra(Store s, JsonObject pedido)
    {
        string tipo = J.Str(pedido, "TIPO");
        if (!decimal.TryParse(J.Str(pedido, "valor"), NumberStyles.Number, CultureInfo.InvariantCulture, out var valor) || valor <= 0)
            return Erro(400, "valor inválido");
        if (tipo != "credit" && tipo != "pix")
            return Erro(400, "TIPO deve ser credit ou pix");

        var c = J.Clone(pedido);
        // Card data is used for the decision only, never kept.
        foreach (var k in new[] { "cartao_numero", "cartao_validade", "cartao_codigo" }) c.Remove(k);
        c["total"] = valor.ToString("0.00", CultureInfo.InvariantCulture);
        c["data_cricao"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        c["situacao"] = "pendente";
        c["situacao_cartao"] = "";
        c["situacao_cartao_detalhes"] = "";
        string serial = (J.Str(pedido, "seu_codigo") ?? "").Split('|')[0];
        s.Insert(Entity, c, serial, 0);
        string codigo = J.Str(c, "Id");
        c["codigo"] = codigo;
        if (tipo == "credit")
        {
            c["situacao"] = "recusada";
            c["situacao_cartao"] = "erro";
            c["situacao_cartao_detalhes"] = string.IsNullOrEmpty(J.Str(pedido, "cartao_numero")) || string.IsNullOrEmpty(J.Str(pedido, "cartao_codigo"))
                ? "Dados do cartão incompletos" : "Transação não autorizada pelo emissor do cartão";
        }
        else
        {
            c["pix_chave"] = BrCode(codigo, valor);
            c["pix_qrcode"] = J.Str(c, "pix_chave");
        }
        s.Update(codigo, c, serial, 0);
        return new JsonObject { ["cobrancas"] = new JsonArray(J.Clone(c)) };
    }

    /// <summary>A Pix copy-and-paste code (BR Code): EMV "id, length, value" fields ending in a CRC16.</summary>
    static string BrCode(string codigo, decimal valor)
    {
        static string F(string id, string v) => id + v.Length.ToString("00") + v;
        string txid = codigo.Replace("-", "")[..25];
        string sem = F("00", "01") + F("26", F("00", "br.gov.bcb.pix") + F("25", Host + "/pix/" + codigo)) + F("52", "0000") + F("53", "986")
                   + F("54", valor.ToString("0.00", CultureInfo.InvariantCulture)) + F("58", "BR") + F("59", "ORENDA PAY") + F("60", "SAO PAULO")
                   + F("62", F("05", txid)) + "6304";
        ushort crc = 0xFFFF;
        foreach (byte b in Encoding.ASCII.GetBytes(sem))
        {
            crc ^= (ushort)(b << 8);
            for (int i = 0; i < 8; i++) crc = (ushort)((crc & 0x8000) != 0 ? (crc << 1) ^ 0x1021 : crc << 1);
        }
        return sem + crc.ToString("X4");
    }
}
