using System.ComponentModel;
using System.Runtime.CompilerServices;
using Serilog.Events;

namespace weldeDor.FuncLib;
/// <summary>
/// Configuration class for the <a href="https://serilog.net/">Serilog</a> Sql Server sink
/// </summary>
/// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
[Description("A Serilog sink that writes events to Microsoft SQL Server.")]
public class FlibSinkSql : INotifyPropertyChanged{
    public event PropertyChangedEventHandler? PropertyChanged;
    private string _connectionString = FlibConstants.FlibSinkSqlConnectionString;

    /// <summary>
    /// Gets or sets the connection string.
    /// </summary>
    /// <value>
    /// The connection string.
    /// </value>
    [Description("The connection string to the SQL Server.")]
    public string ConnectionString {
        get => _connectionString;
        set{
            // Equal assignments return early so no change event is raised; string comparison is
            // ordinal.
            if (value == _connectionString){
                return;
            }

            _connectionString = value;
            OnPropertyChanged();
        }
    }
        
    private string _tableName = FlibConstants.FlibSinkSqlTableName;

    /// <summary>
    /// Gets or sets the table name.
    /// </summary>
    /// <value>
    /// The table name.
    /// </value>
    [Description("The name of the SQL table.")]
    public string TableName {
        get => _tableName;
        set{
            // Same guard as the connection string; an unchanged name raises nothing.
            if (value == _tableName){
                return;
            }

            _tableName = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Defaults to LogEventLevel.Verbose, the enum's zero value, so nothing is filtered out until a
    /// level is set.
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
    #region Proveedor
    /// <summary>
    /// Internal, so instances come only from code within this assembly.
    /// </summary>
    internal FlibSinkSql(){}

    /// <summary>
    /// The property name comes from CallerMemberName; with no subscribers the event is simply not
    /// raised.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null){
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
}
