/*
 * Runs SQL text against a MySQL server through MySqlConnector and returns scalar strings,
 * affected-row counts, DataTables or DataSets. It also offers static helpers that turn strings and
 * DateTime values into SQL literal text. Every query method opens its own connection from a
 * connection string. Each overload that takes a FlibMySqlConnection only forwards the string that
 * object generates. Failures are logged through the shared FlibProvider logger and rethrown
 * unchanged. The instance field _sqlMessage is shared state: the connection test and the
 * transactional ExecuteCommand clear it and the info-message handler fills it, so concurrent calls
 * on one instance see each other's messages.
 */
using System.Data;
using System.Reflection;
using MySqlConnector;

namespace weldeDor.FuncLib;

public class FlibMySql
{
    /// <summary>
    /// Source of the logger that every catch block in this class writes to; it is set once in the
    /// constructor.
    /// </summary>
    private readonly FlibProvider _flibProvider;
    /// <summary>
    /// Holds the last connection error or server message text; null after a successful connection
    /// test or after a transactional command that raised no info messages.
    /// </summary>
    private string _sqlMessage;
    /// <summary>
    /// Read-only view that tells callers why IsValidSQLConnection returned false, or which server
    /// messages aborted a transactional command.
    /// </summary>
    public string SqlMessage => _sqlMessage;

    public FlibMySql(FlibProvider funcLibProvider)
    {
        _flibProvider = funcLibProvider;
    }

    #region SQL Utils

    /// <summary>
    /// Escapes backslashes ( \ ) and quotation marks ( ' ) of the string to convert it to a valid MySQL string. Example: abc\'de -> abc\\''de
    /// </summary>
    /// <param name="strValue"></param>
    /// <returns></returns>
    public static string EscapeQuotes(string strValue)
    {
        // Null, empty and whitespace-only input all become an empty string, so "   " comes back as
        // an empty string without its spaces.
        if (string.IsNullOrWhiteSpace(strValue))
        {
            strValue = string.Empty;
        }

        // For it's a\b the result is it''s a\\b. The returned text has no surrounding quotes, so
        // callers must add them around the literal.
        return strValue.Replace("\\", "\\\\").Replace("'", "''");
    }


    /// <summary>
    /// Konvertiert ein DateTime in ein 'gültiges' SQL Datum im Format yyyyMMdd
    /// </summary>
    /// <param name="datetime">DateTime</param>
    /// <returns>Datum im der Form yyyyMMdd</returns>
    public static string DateTimeToSQLDate(DateTime datetime)
    {
        // This is a custom format, so month and day are always zero-padded and the result is
        // always eight digits with no separators.
        return datetime.ToString("yyyyMMdd");
    }

    /// <summary>
    /// Konvertiert ein DateTime in ein 'gültiges' SQL Datum im Format yyyyMMdd HH:mm:ss
    /// </summary>
    /// <param name="datetime">DateTime</param>
    /// <returns>Datum im der Form yyyyMMdd HH:mm:ss</returns>
    public static string DateTimeToSQLDateTime(DateTime datetime)
    {
        // In .NET custom formats the colons are the time-separator placeholder and are emitted as
        // the current culture's separator. HH gives a 24-hour clock with a leading zero.
        return datetime.ToString("yyyyMMdd HH:mm:ss");
    }
    #endregion
    
    #region General Methods

    /// <summary>
    /// Checks whether an SQL connection with the given connection string can be opened.
    /// </summary>
    /// <param name="mySqlConnection">SQL server database connection</param>
    /// <returns></returns>
    public bool IsValidSQLConnection(FlibMySqlConnection mySqlConnection)
    {
        // Only the generated connection string is used. Reading it applies the same port and
        // timeout normalisation as any other read of MySqlConnectionString.
        return IsValidSQLConnection(mySqlConnection.MySqlConnectionString);
    }
    
    /// <summary>
    /// Checks whether an SQL connection with the given connection string can be opened.
    /// </summary>
    /// <param name="mySqlConnectionString">MySQL server database connection string</param>
    /// <returns></returns>
    public bool IsValidSQLConnection(string mySqlConnectionString)
    {
        // The connection is created empty and configured inside the try, so an exception raised
        // while applying the string is caught like a failed open.
        var sqlConnection = new MySqlConnection();
        // Cleared first so that SqlMessage reflects only the outcome of this test.
        _sqlMessage = null;
        try
        {
            sqlConnection.ConnectionString = mySqlConnectionString;
            sqlConnection.Open();
        }
        catch (Exception ex)
        {
            // Any failure ends here and returns false, from a malformed string to an unreachable
            // server or a rejected login; the exception text stays readable through SqlMessage.
            _sqlMessage = ex.Message;
            return false;
        }
        finally
        {
            // Runs after both a successful open and a failure; only a connection that actually
            // opened needs closing.
            if (sqlConnection.State == ConnectionState.Open)
            {
                sqlConnection.Close();
            }
        }

        return true;
    }

    /// <summary>
    /// Checks whether a (SELECT) query is valid within the given database.
    /// </summary>
    /// <param name="sqlQuery">SQL Statement as string</param>
    /// <param name="mySqlConnection">SQL Server database connection</param>
    public void CheckSqlQuery(string sqlQuery, FlibMySqlConnection mySqlConnection)
    {
        CheckSqlQuery(sqlQuery, mySqlConnection.MySqlConnectionString);
    }

    /// <summary>
    /// Checks whether a (SELECT) query is valid within the given database.
    /// </summary>
    /// <param name="sqlQuery">SQL Statement as string</param>
    /// <param name="mySqlConnectionString">SQL Server database connection string</param>
    public void CheckSqlQuery(string sqlQuery, string mySqlConnectionString)
    {
        // Captured up front so the catch block can pass this method's handle to the logger.
        var methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        try
        {
            using (var sqlConnection = new MySqlConnection(mySqlConnectionString))
            {
                using (var sqlCommand = new MySqlCommand(sqlQuery, sqlConnection))
                {
                    sqlConnection.Open();
                    // SchemaOnly asks only for the result's column information, so an invalid
                    // query raises an exception here without rows being returned. The method
                    // returns nothing; success is simply the absence of an exception.
                    sqlCommand.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.CloseConnection);
                }
            }
        }
        catch (Exception ex)
        {
            // The bare throw keeps the original exception and stack trace for the caller, whose
            // only signal that the query is invalid is this exception.
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }
    }
    #endregion

    #region SQL Commands
    
    /// <summary>
    /// Executes a SELECT statement and returns the result as a string.
    /// </summary>
    /// <param name="sqlQuery">SQL Statement as string</param>
    /// <param name="mySqlConnection">MySQL Server database connection</param>
    /// <param name="sqlCommandTimeout">Command timeout in seconds</param>
    /// <returns>Query string result or null</returns>
    public string GetSqlStringValue(string sqlQuery, FlibMySqlConnection mySqlConnection, int sqlCommandTimeout = FlibConstants.FlibMySqlCommandTimeout)
    {
        return GetSqlStringValue(sqlQuery, mySqlConnection.MySqlConnectionString, sqlCommandTimeout);
    }
    
    /// <summary>
    /// Executes a SELECT statement and returns the result as a string.
    /// </summary>
    /// <param name="sqlQuery">SQL Statement as string</param>
    /// <param name="mySqlConnectionString">MySQL Server database connection string</param>
    /// <param name="sqlCommandTimeout">Command timeout in seconds</param>
    /// <returns>Query string result or null</returns>
    public string GetSqlStringValue(string sqlQuery, string mySqlConnectionString, int sqlCommandTimeout = FlibConstants.FlibMySqlCommandTimeout)
    {
        var methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        // Starts empty rather than null, so a query that returns no rows yields an empty string.
        var returnValue = string.Empty;
        try
        {
            using (var sqlConnection = new MySqlConnection(mySqlConnectionString))
            {
                using (var sqlCommand = new MySqlCommand(sqlQuery, sqlConnection))
                {
                    sqlCommand.CommandTimeout = sqlCommandTimeout;
                    sqlConnection.Open();
                    // ExecuteScalar reads only the first column of the first row; further columns
                    // and rows are ignored.
                    var oScalar = sqlCommand.ExecuteScalar();
                    // Null here means no row came back. A SQL NULL arrives as DBNull, whose
                    // ToString is also empty, so both cases return an empty string and cannot be
                    // told apart.
                    if (oScalar != null)
                    {
                        // The value's own ToString is used, so numbers and dates follow the
                        // current culture; for example, a decimal 1.5 can come back as 1,5.
                        returnValue = oScalar.ToString();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            // Rethrown after logging, so the return below is reached only on success.
            throw;
        }

        return returnValue;
    }

    /// <summary>
    /// Executes a command (INSERT/UPDATE/DELETE) and returns the number of rows affected.
    /// </summary>
    /// <param name="sqlCmd">SQL insert or update statement as string</param>
    /// <param name="mySqlConnection">MySQL Server database connection</param>
    /// <param name="sqlCommandTimeout">Command timeout in seconds</param>
    /// <param name="useTransaction">Whether to use transaction handling</param>
    /// <returns>Number of affected rows or -1</returns>
    public int ExecuteCommand(string sqlCmd, FlibMySqlConnection mySqlConnection, int sqlCommandTimeout = FlibConstants.FlibMySqlCommandTimeout, bool useTransaction = true)
    {
        return ExecuteCommand(sqlCmd, mySqlConnection.MySqlConnectionString, sqlCommandTimeout, useTransaction);
    }
    
    /// <summary>
    /// Executes a command (INSERT/UPDATE/DELETE) and returns the number of rows affected.
    /// </summary>
    /// <param name="sqlCmd">SQL insert or update statement as string</param>
    /// <param name="mySqlConnectionString">MySQL Server database connection string</param>
    /// <param name="sqlCommandTimeout">Command timeout in seconds</param>
    /// <param name="useTransaction">Whether to use transaction handling</param>
    /// <returns>Number of affected rows or -1</returns>
    public int ExecuteCommand(string sqlCmd, string mySqlConnectionString, int sqlCommandTimeout = FlibConstants.FlibMySqlCommandTimeout, bool useTransaction = true)
    {
        var methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        // Overwritten by the affected-row count on both paths; failures rethrow instead of
        // returning this value.
        var returnValue = -1;
        // Reset so that only messages raised during this command can abort the transaction below.
        _sqlMessage = null;
        if (useTransaction)
        {
            using (var sqlConnection = new MySqlConnection(mySqlConnectionString))
            {
                try
                {
                    sqlConnection.Open();
                    // Removing the handler before adding it keeps exactly one subscription, so
                    // each server message is recorded in _sqlMessage once.
                    sqlConnection.InfoMessage -= SqlConnection_InfoMessage;
                    sqlConnection.InfoMessage += SqlConnection_InfoMessage;
                    // The command below runs inside this transaction and has to receive the
                    // transaction object explicitly along with the connection.
                    var sqlTransaction = sqlConnection.BeginTransaction();
                    try
                    {
                        using (var sqlCommand = new MySqlCommand(sqlCmd, sqlConnection, sqlTransaction))
                        {
                            sqlCommand.CommandTimeout = sqlCommandTimeout;
                            returnValue = sqlCommand.ExecuteNonQuery();
                            // Any message delivered through InfoMessage during execution turns an
                            // otherwise successful command into a failure, which then rolls the
                            // transaction back.
                            if (!string.IsNullOrEmpty(_sqlMessage))
                            {
                                throw new Exception(_sqlMessage);
                            }

                            // Reached only when execution neither threw nor recorded a message.
                            sqlTransaction.Commit();
                        }
                    }
                    catch (Exception catchException)
                    {
                        // Rollback is attempted only while the connection is still open.
                        if (sqlConnection.State == ConnectionState.Open)
                        {
                            sqlTransaction.Rollback();
                        }

                        _flibProvider.Log.Here(methodHandle).Error(catchException, catchException.Message);
                        // Rethrowing passes the exception on to the outer catch as well, which
                        // logs it a second time before it reaches the caller.
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    // Also catches failures to open the connection or start the transaction, not
                    // only errors rethrown from execution.
                    _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
                    throw;
                }
            }
        }
        else
        {
            // No InfoMessage handler is attached on this path, so server messages neither fill
            // SqlMessage nor abort the command.
            try
            {
                using (var sqlConnection = new MySqlConnection(mySqlConnectionString))
                {
                    using (var sqlCommand = new MySqlCommand(sqlCmd, sqlConnection))
                    {
                        sqlConnection.Open();
                        sqlCommand.CommandTimeout = sqlCommandTimeout;
                        returnValue = sqlCommand.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
                throw;
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Executes a SELECT statement and returns the result as a DataTable.
    /// </summary>
    /// <param name="sqlQuery">SQL select statement as string</param>
    /// <param name="mySqlConnection">MySQL Server database connection</param>
    /// <param name="sqlCommandTimeout">Command timeout in seconds</param>
    /// <returns>DataTable or null</returns>
    public DataTable GetDataTable(string sqlQuery, FlibMySqlConnection mySqlConnection, int sqlCommandTimeout = FlibConstants.FlibMySqlCommandTimeout)
    {
        return GetDataTable(sqlQuery, mySqlConnection.MySqlConnectionString, sqlCommandTimeout);
    }
    
    /// <summary>
    /// Executes a SELECT statement and returns the result as a DataTable.
    /// </summary>
    /// <param name="sqlQuery">SQL select statement as string</param>
    /// <param name="mySqlConnectionString">MySQL Server database connection string</param>
    /// <param name="sqlCommandTimeout">Command timeout in seconds</param>
    /// <returns>DataTable or null</returns>
    public DataTable GetDataTable(string sqlQuery, string mySqlConnectionString, int sqlCommandTimeout = FlibConstants.FlibMySqlCommandTimeout)
    {
        var methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        // Placeholder only; it is replaced by the filled table built from the reader.
        var dataTable = new DataTable();
        try
        {
            using (var sqlConnection = new MySqlConnection(mySqlConnectionString))
            {
                sqlConnection.Open();
                var sqlCommand = new MySqlCommand(sqlQuery, sqlConnection);
                sqlCommand.CommandTimeout = sqlCommandTimeout;
                // GetDataTableFromDataReader reads this reader to the end while the connection is
                // still open inside the using block.
                var dataReader = sqlCommand.ExecuteReader();
                dataTable = GetDataTableFromDataReader(dataReader);
            }
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }

        return dataTable;
    }

    /// <summary>
    /// Executes a SELECT statement and returns the result as a DataSet.
    /// </summary>
    /// <param name="sqlQuery">SQL select statement as string</param>
    /// <param name="mySqlConnection">MySQL Server database connection</param>
    /// <param name="sqlCommandTimeout">Command timeout in seconds</param>
    /// <returns>DataSet or null</returns>
    public DataSet GetDataSet(string sqlQuery, FlibMySqlConnection mySqlConnection, int sqlCommandTimeout = FlibConstants.FlibMySqlCommandTimeout)
    {
        return GetDataSet(sqlQuery, mySqlConnection.MySqlConnectionString, sqlCommandTimeout);
    }
    
    /// <summary>
    /// Executes a SELECT statement and returns the result as a DataSet.
    /// </summary>
    /// <param name="sqlQuery">SQL select statement as string</param>
    /// <param name="mySqlConnectionString">MySQL Server database connection string</param>
    /// <param name="sqlCommandTimeout">Command timeout in seconds</param>
    /// <returns>DataSet or null</returns>
    public DataSet GetDataSet(string sqlQuery, string mySqlConnectionString, int sqlCommandTimeout = FlibConstants.FlibMySqlCommandTimeout)
    {
        var methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        var dataSet = new DataSet();
        try
        {
            // A failure is logged by GetDataTableFromDataReader, by GetDataTable and by this
            // method in turn, so one failed query can leave three log entries.
            var dataTable = GetDataTable(sqlQuery, mySqlConnectionString, sqlCommandTimeout);
            if (dataTable != null)
            {
                // Adding a table to a DataSet fails if the table already belongs to another set; a
                // freshly built table belongs to none.
                dataSet.Tables.Add(dataTable);
                // Marks every row Unchanged, so any later change tracking starts from the loaded
                // state.
                dataSet.AcceptChanges();
            }
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }

        return dataSet;
    }
    #endregion

    #region Internal Methods

    private DataTable GetDataTableFromDataReader(IDataReader dataReader)
    {
        var methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        var dataTable = new DataTable();
        try
        {
            // The schema table has one row per result column, in result order. That order is what
            // lets values be copied by index further down.
            var schemaTable = dataReader.GetSchemaTable()!;
            foreach (DataRow currentRow in schemaTable.Rows)
            {
                var currentColumn = new DataColumn();
                // Duplicate column names in the result make Columns.Add below throw
                // DuplicateNameException, as with two unaliased id columns from a join.
                currentColumn.ColumnName = currentRow["ColumnName"].ToString();
                // The DataType cell holds a Type. Its name string is resolved back with
                // Type.GetType, which finds core types such as System.Int32 by their full name.
                currentColumn.DataType = Type.GetType(currentRow["DataType"].ToString()!)!;
                currentColumn.ReadOnly = false;
                currentColumn.AutoIncrement = (bool)currentRow["IsAutoIncrement"];
                // Unique adds a unique constraint to the table; that constraint is enforced once
                // loading ends.
                currentColumn.Unique = (bool)currentRow["IsUnique"];
                dataTable.Columns.Add(currentColumn);
            }

            // Suspends notifications, index maintenance and constraints while the rows are loaded.
            dataTable.BeginLoadData();
            while (dataReader.Read())
            {
                var currentRow = dataTable.NewRow();
                // The row is attached first and filled afterwards; with constraints suspended, its
                // temporary empty values cause no conflict.
                dataTable.Rows.Add(currentRow);
                for (var i = 0; i < dataTable.Columns.Count; i++)
                {
                    // Copying by position works because the columns were created from the same
                    // reader's schema, in the same order. DBNull values are stored as they are.
                    currentRow[i] = dataReader[i];
                }
            }

            // Re-enables constraints; duplicate values in a column marked Unique raise an
            // exception here, which is logged and rethrown below.
            dataTable.EndLoadData();
            // Marks all loaded rows Unchanged instead of Added.
            dataTable.AcceptChanges();
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }

        return dataTable;
    }

    private void SqlConnection_InfoMessage(object sender, MySqlInfoMessageEventArgs e)
    {
        // One event can carry several messages, which are joined with CRLF; two warnings, for
        // example, become one two-line string.
        string message = string.Join("\r\n", e.Errors.Select(error => error.Message));
        // The first message replaces the null set at the start of ExecuteCommand; later ones are
        // appended on their own line.
        if (string.IsNullOrWhiteSpace(_sqlMessage))
        {
            _sqlMessage = message;
        }
        else
        {
            // The lock object is static, so appends are serialised across all instances of this
            // class, not just this one.
            lock (_locker)
            {
                _sqlMessage += $"\r\n{message}";
            }
        }
    }

    /// <summary>
    /// Shared by every instance and used only by the append branch of the info-message handler.
    /// </summary>
    private static object _locker = new object();
    #endregion
}
