/*
 * Checks each log sink FlibProvider can be built with, by writing events and reading back what
 * reached the console, the log files, two Seq servers or the Serilog self-log file. Every test
 * calls CloseAndFlushLogger before reading, so that buffered events are written out first. Events
 * are found by a fresh Guid marker, so lines from earlier runs in the same files are never
 * matched.
 */
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using Serilog.Debugging;
using Xunit;

namespace weldeDor.FuncLib.Tests;

public class LoggingTests
{
    [Fact]
    public void ConsoleSinkWritesTheOutputTemplate()
    {
        // Console output is redirected to a StringWriter and restored in finally, so a failing
        // test does not leave the console redirected for other tests.
        TextWriter original = Console.Out;
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        try
        {
            FlibProvider provider = new FlibProvider("ConsoleTest", null, FlibEnums.Sinks.Console);
            provider.Log.Information("Hello {Name}", "console");
            provider.CloseAndFlushLogger();
        }
        finally
        {
            Console.SetOut(original);
        }

        // ANSI colour codes are removed, leaving the time stamp, the three-letter level and the
        // rendered message.
        string text = Regex.Replace(console.ToString(), @"\x1b\[[0-9;]*m", "");
        // Without multiline mode, ^ and $ require the whole output to be this single event,
        // allowing at most a trailing newline.
        Assert.Matches(@"^\[\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2} INF\] Hello console$", text);
    }

    [Fact]
    public void FileSinkWritesSccmLines()
    {
        string marker = Guid.NewGuid().ToString("N");
        FlibProvider provider = new FlibProvider("FileTest", null, FlibEnums.Sinks.File);
        provider.Log.Information("info {Marker}", marker);
        provider.Log.Warning("warn {Marker}", marker);
        try
        {
            throw new InvalidOperationException("boom");
        }
        catch (Exception ex)
        {
            provider.Log.Error(ex, "error {Marker}", marker);
        }
        provider.CloseAndFlushLogger();

        // Every file matching FuncLibCore*.log in the working directory is read and joined before
        // matching.
        string text = string.Concat(Directory.GetFiles(".", "FuncLibCore*.log").Select(TestSettings.ReadShared));
        string user = FlibHelper.GetCurrentUser();
        // Each level appears upper-cased after the user name and arrow, with type 1, 2 or 3 for
        // information, warning and error. The string property is rendered in double quotes.
        foreach ((string level, string message, string type) in new[] { ("INFORMATION", "info", "1"), ("WARNING", "warn", "2"), ("ERROR", "error", "3") })
        {
            // The lazy (?s:.*?) lets a message span lines, such as a stack trace, up to the first
            // ]LOG]!>. The component attribute carries the provider name, and {{4}} is an escaped
            // {4} in the interpolated string.
            Assert.Matches($@"<!\[LOG\[{Regex.Escape(user)} --> {level}: {message} ""{marker}""(?s:.*?)\]LOG\]!><time=""[0-9:.]+[+-]\d+"" date=""\d\d-\d\d-\d{{4}}"" component=""FileTest"" context="""" type=""{type}""", text);
        }
        // The exception's stack trace follows the message after a CRLF.
        Assert.Matches($@"error ""{marker}""\r\n\s+at weldeDor.FuncLib.Tests.LoggingTests.FileSinkWritesSccmLines", text);
    }

    [Fact]
    public void SeqSinkSendsEventsWithCallerContextAndFollowsServerUrl()
    {
        string marker = Guid.NewGuid().ToString("N");
        FlibProvider provider = new FlibProvider("SeqTest", null, FlibEnums.Sinks.Seq);
        // ServerUrl is changed on the live sink between events, so the second event must reach
        // only the second server without rebuilding the provider.
        provider.FlibLogging.FlibSinkSeq.ServerUrl = TestSettings.SeqUrl;
        // Here attaches caller details. The handle is expected back as the full type and method
        // name, next to member name, file path and line number.
        RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        provider.Log.Here(methodHandle).Error(new Exception("first"), "first {Marker}", marker);

        provider.FlibLogging.FlibSinkSeq.ServerUrl = TestSettings.Seq2Url;
        provider.Log.Warning("second {Marker}", marker);
        provider.CloseAndFlushLogger();

        JsonElement first = FindEvent(TestSettings.SeqEventsFile, marker);
        Assert.Equal("first {Marker}", first.GetProperty("@mt").GetString());
        Assert.Equal("Error", first.GetProperty("@l").GetString());
        Assert.Equal(nameof(SeqSinkSendsEventsWithCallerContextAndFollowsServerUrl), first.GetProperty("MemberName").GetString());
        Assert.Equal("weldeDor.FuncLib.Tests.LoggingTests." + nameof(SeqSinkSendsEventsWithCallerContextAndFollowsServerUrl), first.GetProperty("RuntimeMethodHandle").GetString());
        Assert.EndsWith("LoggingTests.cs", first.GetProperty("FilePath").GetString());
        Assert.True(first.GetProperty("LineNumber").GetInt32() > 0);
        Assert.Equal(FlibHelper.GetCurrentUser(), first.GetProperty("UserName").GetString());
        Assert.Equal("SeqTest", first.GetProperty("Component").GetString());

        JsonElement second = FindEvent(TestSettings.Seq2EventsFile, marker);
        Assert.Equal("second {Marker}", second.GetProperty("@mt").GetString());
        // Makes sure the first server's file holds no event with the second template for this
        // marker.
        Assert.DoesNotContain("second", TestSettings.ReadShared(TestSettings.SeqEventsFile).Split('\n').Where(line => line.Contains(marker)).Select(line => JsonDocument.Parse(line).RootElement.GetProperty("@mt").GetString()));
    }

    [Fact]
    public void SelfLogFileGetsTheSinkFailure()
    {
        // A unique temporary file per run keeps the check from matching an earlier run's failure.
        string selfLogFile = Path.Combine(Path.GetTempPath(), $"flib-selflog-{Guid.NewGuid():N}.txt");
        try
        {
            FlibProvider provider = new FlibProvider("SelfLogTest", selfLogFile, FlibEnums.Sinks.Seq);
            // Nothing answers at this address, so sending fails and the sink reports the failure,
            // with the address, to the self-log file.
            provider.FlibLogging.FlibSinkSeq.ServerUrl = "http://localhost:9";
            provider.Log.Information("nobody listens");
            provider.CloseAndFlushLogger();

            Assert.Contains("localhost:9", TestSettings.ReadShared(selfLogFile));
        }
        finally
        {
            // Serilog's SelfLog is process-wide, so it is disabled afterwards to keep later tests
            // from writing into this file.
            SelfLog.Disable();
        }
    }

    /// <summary>
    /// Each line of the events file is one JSON event. The first line holding the marker is parsed,
    /// and First throws if the event never arrived.
    /// </summary>
    private static JsonElement FindEvent(string eventsFile, string marker)
    {
        string line = TestSettings.ReadShared(eventsFile).Split('\n').First(l => l.Contains(marker));
        return JsonDocument.Parse(line).RootElement;
    }
}
