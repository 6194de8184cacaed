// STAND-IN: this program stands in for SQL Server, which can't run on these machines. It speaks
// TDS 7.4 to Microsoft.Data.SqlClient on localhost and runs the statements on SQLite, one database
// file per database name. It answers only what weldeDor.FuncLib's calls and the Serilog
// MSSqlServer sink send: PRELOGIN with TLS 1.2 inside it, LOGIN7 with SQL authentication, SQL
// batches, sp_executesql calls and transaction manager requests. Every result is computed by
// SQLite; SqliteEngine.cs lists the T-SQL it puts in SQLite's form.
//
// Usage: SqlServerStandIn [--port 1433] [--data ./sqlserver-data] [--user sa] [--password Flib-Test-1]
// The TLS certificate (for localhost and 127.0.0.1) is made in the data folder when missing, as
// sqlserver-standin.pfx and sqlserver-standin.crt; clients must trust the .crt.
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SqlServerStandIn;

internal sealed record Settings(int Port, string DataFolder, string User, string Password);

internal static class Program
{
    private static void Main(string[] args)
    {
        Dictionary<string, string> options = new();
        for (int i = 0; i + 1 < args.Length; i += 2) options[args[i].TrimStart('-')] = args[i + 1];

        Settings settings = new Settings(int.Parse(options.GetValueOrDefault("port", "1433")),
                                         Path.GetFullPath(options.GetValueOrDefault("data", "sqlserver-data")),
                                         options.GetValueOrDefault("user", "sa"),
                                         options.GetValueOrDefault("password", "Flib-Test-1"));
        Directory.CreateDirectory(settings.DataFolder);
        X509Certificate2 certificate = LoadOrCreateCertificate(settings.DataFolder);

        List<TcpListener> listeners = new() { new TcpListener(IPAddress.Loopback, settings.Port) };
        if (Socket.OSSupportsIPv6) listeners.Add(new TcpListener(IPAddress.IPv6Loopback, settings.Port));
        foreach (TcpListener listener in listeners)
        {
            try
            {
                listener.Start();
                new Thread(() => Accept(listener, settings, certificate)) { IsBackground = true }.Start();
            }
            catch (SocketException) when (listener != listeners[0])
            {
                // No IPv6 loopback here: 127.0.0.1 alone serves localhost.
            }
        }

        Console.WriteLine($"SQL Server stand-in on localhost:{settings.Port}, data in {settings.DataFolder}");
        Thread.Sleep(Timeout.Infinite);
    }

    private static void Accept(TcpListener listener, Settings settings, X509Certificate2 certificate)
    {
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => new TdsSession(client, settings, certificate).Run()) { IsBackground = true }.Start();
        }
    }

    private static X509Certificate2 LoadOrCreateCertificate(string folder)
    {
        string pfxFile = Path.Combine(folder, "sqlserver-standin.pfx");
        if (!File.Exists(pfxFile))
        {
            using RSA rsa = RSA.Create(2048);
            CertificateRequest request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            using X509Certificate2 created = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
            File.WriteAllText(Path.Combine(folder, "sqlserver-standin.crt"), created.ExportCertificatePem());
            File.WriteAllBytes(pfxFile, created.Export(X509ContentType.Pfx));
        }
        return X509CertificateLoader.LoadPkcs12FromFile(pfxFile, null);
    }
}
