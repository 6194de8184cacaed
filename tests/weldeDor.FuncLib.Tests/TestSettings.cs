using Xunit;

// The logging tests share Serilog's static SelfLog, the console and FlibLogging.Component.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace weldeDor.FuncLib.Tests;

/// <summary>
/// Where the servers of the tests are: environment variables with defaults for this machine.
/// </summary>
internal static class TestSettings
{
    public static string Get(string name, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }

    public static string SeqUrl => Get("SEQ_URL", "http://localhost:5341");
    public static string SeqEventsFile => Get("SEQ_EVENTS_FILE", "/tmp/flib-test/seq/events1.clef");
    public static string Seq2Url => Get("SEQ2_URL", "http://localhost:5342");
    public static string Seq2EventsFile => Get("SEQ2_EVENTS_FILE", "/tmp/flib-test/seq/events2.clef");

    public static FlibSqlConnection SqlServer(string password = null) =>
        new FlibSqlConnection(Get("SQLSERVER_HOST", "localhost"), Get("SQLSERVER_DATABASE", "flibtest"), Get("SQLSERVER_USER", "sa"),
                              password ?? Get("SQLSERVER_PASSWORD", "Flib-Test-1"), int.Parse(Get("SQLSERVER_PORT", "1433")));

    public static FlibMySqlConnection MySql(string password = null) =>
        new FlibMySqlConnection(Get("MYSQL_HOST", "localhost"), Get("MYSQL_DATABASE", "flibtest"), Get("MYSQL_USER", "flib"),
                                password ?? Get("MYSQL_PASSWORD", "Flib-Test-1"), int.Parse(Get("MYSQL_PORT", "3306")));

    /// <summary>
    /// Reads a file that another writer may still hold open.
    /// </summary>
    public static string ReadShared(string path)
    {
        if (!File.Exists(path)) return string.Empty;
        using FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        return new StreamReader(stream).ReadToEnd();
    }
}
