using System.ComponentModel;
using System.Runtime.CompilerServices;
using Serilog.Core;
using Serilog.Events;

namespace weldeDor.FuncLib;

/// <summary>
/// Configuration class for the <a href="https://serilog.net/">Serilog</a> Seq sink
/// </summary>
/// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
[Description("A Serilog sink that writes events to the Seq structured log server.")]
public class FlibSinkSeq : INotifyPropertyChanged{
    public event PropertyChangedEventHandler? PropertyChanged;
    private string _serverUrl = FlibConstants.FlibSinkSeqServerUrl;

    /// <summary>
    /// Gets or sets the server URL.
    /// </summary>
    /// <value>
    /// The server URL.
    /// </value>
    [Description("The base URL of the Seq server that log events will be written to. The default is: http://localhost:5341")]
    public string ServerUrl {
        get => _serverUrl;
        set{
            // Assigning the current value raises no event, so listeners only hear about real
            // changes.
            if (value == _serverUrl){
                return;
            }

            _serverUrl = value;
            OnPropertyChanged();
        }
    }
        
    /// <summary>
    /// Left at the enum's default, LogEventLevel.Verbose, so every level passes until a higher one
    /// is set.
    /// </summary>
    private LogEventLevel _restrictedToMinimumLevel;

    /// <summary>
    /// Gets or sets the restricted to minimum level.
    /// </summary>
    /// <value>
    /// The restricted to minimum level.
    /// </value>
    [Description("The minimum level for events passed through the sink. Ignored when levelSwitch is specified.")]
    public LogEventLevel RestrictedToMinimumLevel {
        get => _restrictedToMinimumLevel;
        set{
            if (value == _restrictedToMinimumLevel){
                return;
            }

            _restrictedToMinimumLevel = value;
            OnPropertyChanged();
        }
    }

    private int _batchPostingLimit = FlibConstants.FlibSinkSeqBatchPostingLimit;

    /// <summary>
    /// Gets or sets the batch posting limit.
    /// </summary>
    /// <value>
    /// The batch posting limit.
    /// </value>
    [Description("The maximum number of events to post in a single batch.")]
    public int BatchPostingLimit {
        get => _batchPostingLimit;
        set{
            if (value == _batchPostingLimit){
                return;
            }

            _batchPostingLimit = value;
            OnPropertyChanged();
        }
    }

    private TimeSpan? _period = FlibConstants.FlibSinkSeqPeriod;

    /// <summary>
    /// Gets or sets the period.
    /// </summary>
    /// <value>
    /// The period.
    /// </value>
    [Description("The time to wait between checking for event batches.")]
    public TimeSpan? Period {
        get => _period;
        set{
            // Nullable.Equals treats two nulls as equal and a null against a value as a change.
            if (Nullable.Equals(value, _period)){
                return;
            }

            _period = value;
            OnPropertyChanged();
        }
    }
        
    private string? _apiKey;

    /// <summary>
    /// Gets or sets the API key.
    /// </summary>
    /// <value>
    /// The API key.
    /// </value>
    [Description(" A Seq API key that authenticates the client to the Seq server.")]
    public string? ApiKey {
        get => _apiKey;
        set{
            // String equality is ordinal and null-aware, so clearing an already null key raises
            // nothing.
            if (value == _apiKey){
                return;
            }

            _apiKey = value;
            OnPropertyChanged();
        }
    }

    private LoggingLevelSwitch? _levelSwitch;

    /// <summary>
    /// Gets or sets the level switch.
    /// </summary>
    [Description("A switch allowing the pass-through minimum level to be changed at runtime.")]
    public LoggingLevelSwitch? LevelSwitch {
        get => _levelSwitch;
        set{
            // The static Equals accepts null on either side, so setting or clearing the switch
            // never throws here.
            if (Equals(value, _levelSwitch)){
                return;
            }

            _levelSwitch = value;
            OnPropertyChanged();
        }
    }
    #region Proveedor
    /// <summary>
    /// Only code in this assembly can create instances.
    /// </summary>
    internal FlibSinkSeq(){}
    /// <summary>
    /// CallerMemberName fills in the name of the calling property, so setters pass no argument; the
    /// null-conditional call skips raising when nobody listens.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null){
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
}
