/*
 * Holds the settings for one MySQL connection and turns them into a MySqlConnector connection
 * string on demand; FlibMySql uses that string for every call. Reading MySqlConnectionString first
 * repairs an out-of-range port or a non-positive timeout by writing defaults back into the
 * properties. It then leaves the port out whenever the port equals the default.
 */
namespace weldeDor.FuncLib;

/// <summary>
/// Allows binary serialization of the whole object, which includes the plain-text password
/// property.
/// </summary>
[Serializable]
public class FlibMySqlConnection
{
    public string MySqlServer { get; set; }
    public string MySqlDatabase { get; set; }
    public string MySqlUsername { get; set; }
    public string MySqlPassword { get; set; }
    public int MySqlPort { get; set; }
    public int MySqlConnectionTimeout { get; set; }

    /// <summary>
    /// Holt die Connection-String aus der aktuellen Connection
    /// </summary>
    public string MySqlConnectionString
    {
        get
        {
            // Port 0 or 70000 is replaced by the default; because that now equals the default, the
            // resulting string has no Port entry.
            if (MySqlPort <= 0 || MySqlPort > 65535)
            {
                MySqlPort = FlibConstants.FlibMySqlConnectionDefaultSqlPort;
            }

            // Reading this property therefore changes MySqlPort and MySqlConnectionTimeout as a
            // side effect.
            if (MySqlConnectionTimeout <= 0)
            {
                MySqlConnectionTimeout = FlibConstants.FlibMySqlConnectionTimeout;
            }

            // Only the username and password pass through QuoteConnectionStringValue; the server
            // and database names are inserted exactly as given.
            if (HasDefaultSqlPort())
            {
                return $"Server={MySqlServer};Database={MySqlDatabase};Uid={FlibHelper.QuoteConnectionStringValue(MySqlUsername)};Pwd={FlibHelper.QuoteConnectionStringValue(MySqlPassword)};Connection Timeout={MySqlConnectionTimeout};";
            }

            return $"Server={MySqlServer};Port={MySqlPort};Database={MySqlDatabase};Uid={FlibHelper.QuoteConnectionStringValue(MySqlUsername)};Pwd={FlibHelper.QuoteConnectionStringValue(MySqlPassword)};Connection Timeout={MySqlConnectionTimeout};";
        }
    }

    /// <summary>
    /// Initialisiert ein neues MySqlConnection-Objekt
    /// </summary>
    /// <param name="mySqlServer">MySQL Server</param>
    /// <param name="mySqlDatabase">MySQL-Datenbank</param>
    /// <param name="mySqlUsername">MySQL Benutzername</param>
    /// <param name="mySqlPlaintextPassword">MySQL Password</param>
    /// <param name="mySqlPort">SQL Server Port, default is 3306</param>
    /// <param name="mySqlConnectionTimeout">Connection timeout in seconds</param>
    public FlibMySqlConnection(string mySqlServer, string mySqlDatabase, string mySqlUsername, string mySqlPlaintextPassword, int mySqlPort = FlibConstants.FlibMySqlConnectionDefaultSqlPort, int mySqlConnectionTimeout = FlibConstants.FlibMySqlConnectionTimeout)
    {
        MySqlServer = mySqlServer;
        MySqlDatabase = mySqlDatabase;
        MySqlUsername = mySqlUsername;
        MySqlPassword = mySqlPlaintextPassword;
        MySqlPort = mySqlPort;
        MySqlConnectionTimeout = mySqlConnectionTimeout;
    }

    public override string ToString()
    {
        // Returns the full connection string, password included.
        return MySqlConnectionString;
    }

    #region Internal

    private bool HasDefaultSqlPort()
    {
        // Überprüfen, ob der Port vorhanden ist, wenn nicht, dann nicht mit in den Connection-String aufnehmen.
        return MySqlPort == FlibConstants.FlibMySqlConnectionDefaultSqlPort;
    }

    #endregion
}
