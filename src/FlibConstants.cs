/*
 * Central settings for this library: options for the Serilog console, file, Seq and SQL sinks, the
 * property names used by the sink extensions, and timeouts and default ports for SQL Server and
 * MySQL connections. All are fixed constants except a few static fields.
 */
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Sinks.SystemConsole.Themes;
using System;
using Microsoft.Data.SqlClient;
using MySqlConnector;

namespace weldeDor.FuncLib;

/// <summary>
/// All constants used within project weldeDor.FuncLib
/// </summary>
internal static class FlibConstants
{
    //Serilog Sink Console
    internal const string FlibSinkConsoleOutputTemplate = "[{Timestamp:yyyy-MM-dd HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}";
    /// <summary>
    /// Verbose is the lowest level, so no event is filtered out by level.
    /// </summary>
    internal const LogEventLevel FlibSinkConsoleRestrictedToMinimumLevel = LogEventLevel.Verbose;
    /// <summary>
    /// A const of a reference type other than string can only be null.
    /// </summary>
    internal const IFormatProvider FlibSinkConsoleFormatProvider = null;
    internal static ConsoleTheme FlibSinkConsoleTheme = AnsiConsoleTheme.Code;
    internal static LogEventLevel? FlibSinkConsoleStandardErrorFromLevel = null;
    internal const LoggingLevelSwitch FlibSinkConsoleLevelSwitch = null;


    //Serilog Sink File
    internal const string FlibSinkFileLogFile = "FuncLibCore.log";
    internal const LogEventLevel FlibSinkFileRestrictedToMinimumLevel = LogEventLevel.Verbose;
    /// <summary>
    /// 100,000,000 bytes, about 100 MB per file.
    /// </summary>
    internal const long FlibSinkFileFileSizeLimitBytes = 100000000;
    internal const LoggingLevelSwitch FlibSinkFileLevelSwitch = null;
    internal const bool FlibSinkFileShared = true;
    internal const RollingInterval FlibSinkFileRollingInterval = RollingInterval.Day;
    /// <summary>
    /// Reaching the size limit starts a new file instead of stopping writes.
    /// </summary>
    internal const bool FlibSinkFileRollOnFileSizeLimit = true;
    /// <summary>
    /// With daily rolling, 31 retained files cover about a month when no file rolls over on size.
    /// </summary>
    internal const int FlibSinkFileRetainedFileCountLimit = 31;

    //Serilog Sink Seq
    internal const string FlibSinkSeqServerUrl = "http://localhost:5341";
    internal const LogEventLevel FlibSinkSeqRestrictedToMinimumLevel = LogEventLevel.Verbose;
    /// <summary>
    /// Up to 1000 events are sent to Seq per batch.
    /// </summary>
    internal const int FlibSinkSeqBatchPostingLimit = 1000;
    internal static TimeSpan? FlibSinkSeqPeriod = null;
    internal const string FlibSinkSeqApiKey = null;
    internal const LoggingLevelSwitch FlibSinkSeqLevelSwitch = null;


    //Serilog Sink SQL
    internal const string FlibSinkSqlConnectionString = "Server=localhost;Database=Serilog;Integrated Security=SSPI;";
    internal const string FlibSinkSqlTableName = "LogEvent";

    //SinkExtensions
    internal const string SinkExtensionsRuntimeMethodHandle = "RuntimeMethodHandle";
    internal const string SinkExtensionsMemberName = "MemberName";
    internal const string SinkExtensionsFilePath = "FilePath";
    internal const string SinkExtensionsLineNumber = "LineNumber";
    internal const string SinkExtensionsUserName = "UserName";
    internal const string SinkExtensionsComponent = "Component";

    //SQL connections
    internal const int FlibSqlCommandTimeout = 30;
    internal const int FlibSqlConnectionTimeout = 30;
    internal const int FlibMySqlCommandTimeout = 30;
    internal const int FlibMySqlConnectionTimeout = 30;
    /// <summary>
    /// 1433 and 3306 are the standard SQL Server and MySQL ports.
    /// </summary>
    internal const int FlibSqlConnectionDefaultSqlPort = 1433;
    internal const int FlibMySqlConnectionDefaultSqlPort = 3306;
}
