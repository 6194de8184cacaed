/*
 * Owns the logging setup. It creates a FlibLogging for a component and a set of sinks, and exposes
 * its Serilog Logger, which the other classes write to through Log in their catch blocks. When a
 * self-log path is given, it also routes Serilog's internal diagnostics to that file.
 * CloseAndFlushLogger ends both; after it, Log refers to a disposed logger.
 */
using Serilog;
using Serilog.Core;
using Serilog.Debugging;

namespace weldeDor.FuncLib;

/// <summary>
/// Cusomized wrapper class that wraps the Serilog Logger.
/// </summary>
public class FlibProvider
{
    private string _component;
    private FlibEnums.Sinks[] _sinks;
    private FlibLogging _flibLogging;
    private StreamWriter _selfLogWriter;

    #region Logging
    
    /// <summary>
    /// Serilog Logger
    /// </summary>
    public Logger Log
    {
        // Delegates to the FlibLogging instance, so replacing FlibLogging also changes which
        // logger Log returns.
        get => _flibLogging.Log;
        set => _flibLogging.Log = value;
    }
    public FlibLogging FlibLogging
    {
        get => _flibLogging;
        set => _flibLogging = value;
    }
    #endregion

    #region Constructors and destructors

    /// <summary>
    /// Creates and initializes a new class that provides a Serilog Logger as some sort of Singleton.
    /// </summary>
    /// <param name="component">Component and name of the Logfile like 'component_2026-02-05.txt'.</param>
    /// <param name="selfLogFile">Path and name where the internal logging messages of the logging framework are stored.</param>
    /// <param name="sinks">Select one or more sinks from the Sinks Enum.</param>
    /// <example>
    /// _flibProvider.CloseAndFlushLogger();
    /// </example>
    public FlibProvider(string component, string selfLogFile = null, params FlibEnums.Sinks[] sinks)
    {
        _component = component;
        _sinks = sinks;
        
        if (!string.IsNullOrWhiteSpace(selfLogFile))
        {
            // CreateText overwrites an existing file. SelfLog is process-wide, so the last
            // provider created with a path receives all internal messages.
            _selfLogWriter = File.CreateText(selfLogFile);
            SelfLog.Enable(TextWriter.Synchronized(_selfLogWriter));
        }
        
        _flibLogging = new FlibLogging(component, sinks);
    }
    #endregion
    
    /// <summary>
    /// Flushes and disposes the logger and closes the self-log file.
    /// </summary>
    public void CloseAndFlushLogger()
    {
        // The logger is disposed first, so messages raised while its sinks flush can still reach
        // the self-log file before that file is closed.
        Log.Dispose();
        if (_selfLogWriter != null)
        {
            SelfLog.Disable();
            _selfLogWriter.Dispose();
        }
    }
}
