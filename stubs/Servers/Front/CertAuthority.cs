// Stand-in for the app's backend and outside services (not reachable here): the local certificate
// authority. Made on first start (ECDSA P-256) and kept in the data folder (ca.pem = certificate,
// ca.key = private key), so restarts reuse it; SSL_CERT_FILE=<data>/ca.pem makes the app trust it.
// Hands out a server certificate per host name (or IP) signed by it.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Servers.Front;

public sealed class CertAuthority
{
    readonly X509Certificate2 ca;
    readonly ConcurrentDictionary<string, SslStreamCertificateContext> leaves = new(StringComparer.OrdinalIgnoreCase);
    public string PemPath { get; }

    CertAuthority(X509Certificate2 ca, string pemPath) { this.ca = ca; PemPath = pemPath; }

    public static CertAuthority LoadOrCreate(string dir)
    {
        string pem = Path.Combine(dir, "ca.pem"), key = Path.Combine(dir, "ca.key");
        if (File.Exists(pem) && File.Exists(key))
        {
            var loaded = X509Certificate2.CreateFromPemFile(pem, key);
            if (loaded.NotAfter > DateTime.Now.AddDays(30)) return new CertAuthority(loaded, pem);
        }
        using var k = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var req = new CertificateRequest("CN=quabeTro servers stand-in CA, O=quabeTro stand-in", k, HashAlgorithmName.SHA256);
        req.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign | X509KeyUsageFlags.DigitalSignature, true));
        req.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(req.PublicKey, false));
        using var made = req.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(10));
        File.WriteAllText(key, k.ExportPkcs8PrivateKeyPem());
        File.WriteAllText(pem, made.ExportCertificatePem() + "\n");
        return new CertAuthority(X509Certificate2.CreateFromPemFile(pem, key), pem);
    }

    /// <summary>Certificate (with the CA as chain) for one host name or IP address.</summary>
    public SslStreamCertificateContext For(string host) => For(new[] { string.IsNullOrEmpty(host) ? "localhost" : host });

    /// <summary>Certificate whose SAN lists every given name (the first is the subject).</summary>
    public SslStreamCertificateContext For(string[] names) => leaves.GetOrAdd(string.Join(",", names), _ =>
    {
        using var k = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var req = new CertificateRequest("CN=" + names[0], k, HashAlgorithmName.SHA256);
        var san = new SubjectAlternativeNameBuilder();
        foreach (var n in names)
            if (IPAddress.TryParse(n, out var ip)) san.AddIpAddress(ip); else san.AddDnsName(n);
        req.CertificateExtensions.Add(san.Build());
        req.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
        req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
        req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        req.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(req.PublicKey, false));
        req.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(ca, true, false));
        var serial = RandomNumberGenerator.GetBytes(16); serial[0] &= 0x7F;
        var notAfter = DateTimeOffset.Now.AddYears(1);
        if (notAfter > ca.NotAfter) notAfter = ca.NotAfter;
        using var signed = req.Create(ca, DateTimeOffset.Now.AddDays(-1), notAfter, serial);
        using var withKey = signed.CopyWithPrivateKey(k);
        // Round trip through PKCS#12 so the key is usable by SslStream on every platform.
        var leaf = X509CertificateLoader.LoadPkcs12(withKey.Export(X509ContentType.Pkcs12), null);
        return SslStreamCertificateContext.Create(leaf, new X509Certificate2Collection { X509CertificateLoader.LoadCertificate(ca.RawData) }, offline: true);
    });
}
