using System.ComponentModel;
using Serilog;
using Serilog.Core;
using Serilog.Sinks.MSSqlServer;

namespace weldeDor.FuncLib;

/// <summary>
/// Builds the Serilog Logger behind FlibProvider from the sinks chosen, with the settings of
/// FlibConstants, FlibSinkSeq and FlibSinkSql.
/// </summary>
public class FlibLogging
{
    private readonly FlibEnums.Sinks[] _sinks;

    /// <summary>
    /// The component the log events come from; the file and caller context name it.
    /// </summary>
    public static string Component { get; private set; }

    /// <summary>
    /// Serilog Logger
    /// </summary>
    public Logger Log { get; set; }

    /// <summary>
    /// Settings of the Seq sink; a change rebuilds Log.
    /// </summary>
    public FlibSinkSeq FlibSinkSeq { get; } = new FlibSinkSeq();

    /// <summary>
    /// Settings of the SQL Server sink; a change rebuilds Log.
    /// </summary>
    public FlibSinkSql FlibSinkSql { get; } = new FlibSinkSql();

    /// <summary>
    /// Creates the Logger that writes to each sink chosen.
    /// </summary>
    /// <param name="component">Component that the log events come from</param>
    /// <param name="sinks">Select one or more sinks from the Sinks Enum.</param>
    public FlibLogging(string component, params FlibEnums.Sinks[] sinks)
    {
        Component = component;
        _sinks = sinks;

        FlibSinkSeq.PropertyChanged += SinkSettings_PropertyChanged;
        FlibSinkSql.PropertyChanged += SinkSettings_PropertyChanged;

        Log = CreateLogger();
    }

    private Logger CreateLogger()
    {
        LoggerConfiguration loggerConfiguration = new LoggerConfiguration().MinimumLevel.Verbose();

        foreach (FlibEnums.Sinks sink in _sinks)
        {
            switch (sink)
            {
                case FlibEnums.Sinks.Console:
                    loggerConfiguration.WriteTo.Console(FlibConstants.FlibSinkConsoleRestrictedToMinimumLevel,
                                                        FlibConstants.FlibSinkConsoleOutputTemplate,
                                                        FlibConstants.FlibSinkConsoleFormatProvider,
                                                        FlibConstants.FlibSinkConsoleLevelSwitch,
                                                        FlibConstants.FlibSinkConsoleStandardErrorFromLevel,
                                                        FlibConstants.FlibSinkConsoleTheme);
                    break;
                case FlibEnums.Sinks.File:
                    loggerConfiguration.WriteTo.File(new SccmTextFormatter(),
                                                     FlibConstants.FlibSinkFileLogFile,
                                                     FlibConstants.FlibSinkFileRestrictedToMinimumLevel,
                                                     FlibConstants.FlibSinkFileFileSizeLimitBytes,
                                                     FlibConstants.FlibSinkFileLevelSwitch,
                                                     shared: FlibConstants.FlibSinkFileShared,
                                                     rollingInterval: FlibConstants.FlibSinkFileRollingInterval,
                                                     rollOnFileSizeLimit: FlibConstants.FlibSinkFileRollOnFileSizeLimit,
                                                     retainedFileCountLimit: FlibConstants.FlibSinkFileRetainedFileCountLimit);
                    break;
                case FlibEnums.Sinks.Seq:
                    loggerConfiguration.WriteTo.Seq(FlibSinkSeq.ServerUrl,
                                                    FlibSinkSeq.RestrictedToMinimumLevel,
                                                    FlibSinkSeq.BatchPostingLimit,
                                                    FlibSinkSeq.Period,
                                                    FlibSinkSeq.ApiKey,
                                                    controlLevelSwitch: FlibSinkSeq.LevelSwitch);
                    break;
                case FlibEnums.Sinks.Sql:
                    // The caller creates the table; each event is written with its own INSERT.
                    loggerConfiguration.WriteTo.MSSqlServer(FlibSinkSql.ConnectionString,
                                                            new MSSqlServerSinkOptions
                                                            {
                                                                TableName = FlibSinkSql.TableName,
                                                                UseSqlBulkCopy = false
                                                            },
                                                            restrictedToMinimumLevel: FlibSinkSql.RestrictedToMinimumLevel);
                    break;
            }
        }

        return loggerConfiguration.CreateLogger();
    }

    /// <summary>
    /// A sink's settings changed: the current Logger is flushed and replaced by one built from the
    /// new values.
    /// </summary>
    private void SinkSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        Log?.Dispose();
        Log = CreateLogger();
    }
}
