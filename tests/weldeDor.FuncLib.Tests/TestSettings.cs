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
    public static string SeqEventsFile => Get("SEQ_EVENTS_FILE", "/tmp/flib-seq/events1.clef");
    public static string Seq2Url => Get("SEQ2_URL", "http://localhost:5342");
    public static string Seq2EventsFile => Get("SEQ2_EVENTS_FILE", "/tmp/flib-seq/events2.clef");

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
