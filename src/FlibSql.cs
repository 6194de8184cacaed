/*
 * Wraps SQL Server access through Microsoft.Data.SqlClient. Static helpers double single quotes
 * and format DateTime values as date strings. Instance methods test a connection, check a query's
 * schema, run non-query commands, and read results into a DataSet, a DataTable, a list of
 * ExpandoObject rows or a single string. Every instance method opens its own connection from a
 * connection string, and each FlibSqlConnection overload only forwards that object's
 * SqlConnectionString. Errors are logged through the provider's Log and rethrown, except in
 * IsValidSQLConnection and CheckSqlQuery, which return false or the exception instead. The
 * _sqlMessage field is instance state shared by IsValidSQLConnection, ExecuteCommand and the
 * InfoMessage handler, and callers read it through SqlMessage after one of those calls.
 */
using System.Data;
using System.Dynamic;
using System.Reflection;
using Microsoft.Data.SqlClient;
using SqlConnection = Microsoft.Data.SqlClient.SqlConnection;

namespace weldeDor.FuncLib;

public class FlibSql
{
    /// <summary>
    /// Supplies the Log that every logging catch block in this class writes to.
    /// </summary>
    private readonly FlibProvider _flibProvider;
    
    /// <summary>
    /// Holds the last failure text from IsValidSQLConnection, or the server messages gathered
    /// during a transactional ExecuteCommand. Only those two methods reset it to null, and the
    /// other query methods leave it as it was.
    /// </summary>
    private string _sqlMessage;
    public string SqlMessage => _sqlMessage;

    public FlibSql(FlibProvider funcLibProvider)
    {
        _flibProvider = funcLibProvider;
    }

    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL string literal, for
    /// example O'Neil becomes O''Neil. Null, empty and whitespace-only input all return an empty
    /// string, so a value of three spaces comes back as "".
    /// </summary>
    public static string EscapeQuotes(string strValue)
    {
        if (string.IsNullOrWhiteSpace(strValue)) strValue = string.Empty;
        return strValue.Replace("'", "''");
    }

    public static string DateTimeToSQLDate(DateTime datetime)
    {
        // Eight digits for year, month and day with no separators. The custom format string is
        // applied with the current culture.
        return datetime.ToString("yyyyMMdd");
    }

    public static string DateTimeToMySQLDate(DateTime datetime)
    {
        // Same fields as DateTimeToSQLDate, separated by dashes.
        return datetime.ToString("yyyy-MM-dd");
    }

    public static string DateTimeToSQLDateTime(DateTime datetime)
    {
        // HH is the 24-hour clock, so a time of 3 pm is written as 15.
        return datetime.ToString("yyyyMMdd HH:mm:ss");
    }

    public static string DateTimeToMySQLDateTime(DateTime datetime)
    {
        return datetime.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public bool IsValidSQLConnection(FlibSqlConnection flibSqlConnection)
    {
        return IsValidSQLConnection(flibSqlConnection.SqlConnectionString);
    }

    /// <summary>
    /// Succeeds only if a connection can be opened with the string, and closes it again before
    /// returning true. Any failure is caught, including a malformed string rejected when
    /// ConnectionString is assigned. The exception's message is then stored in SqlMessage and the
    /// method returns false.
    /// </summary>
    public bool IsValidSQLConnection(string sqlConnectionString)
    {
        SqlConnection sqlConnection = new SqlConnection();

        // Cleared first so that a message left by an earlier call is not read as this call's
        // failure.
        _sqlMessage = null;
        try
        {
            sqlConnection.ConnectionString = sqlConnectionString;
            sqlConnection.Open();
        }
        catch (Exception e)
        {
            _sqlMessage = e.Message;
            return false;
        }
        finally
        {
            // The finally block also runs after return false. Close is called only when Open
            // actually succeeded.
            if (sqlConnection.State == ConnectionState.Open) sqlConnection.Close();
        }
        return true;
    }

    public Exception CheckSqlQuery(string sqlQuery, FlibSqlConnection flibSqlConnection)
    {
        return CheckSqlQuery(sqlQuery, flibSqlConnection.SqlConnectionString);
    }

    /// <summary>
    /// Checks a query without running it. SchemaOnly makes the server return only column metadata,
    /// so a syntax error or an unknown object surfaces as an exception. The method returns null
    /// when the query is valid. Otherwise it logs the exception and returns it instead of throwing.
    /// </summary>
    public Exception CheckSqlQuery(string sqlQuery, string sqlConnectionString)
    {
        // This method's handle is passed to Log.Here whenever an error is logged. Every logging
        // method in this class captures it the same way.
        RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod().MethodHandle;

        try
        {
            using SqlConnection sqlConnection = new SqlConnection(sqlConnectionString);
            using SqlCommand sqlCommand = new SqlCommand(sqlQuery, sqlConnection);
            sqlConnection.Open();
            sqlCommand.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.CloseConnection);
            return null;
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            return ex;
        }
    }

    public int ExecuteCommand(string sqlCmd, FlibSqlConnection flibSqlConnection, int sqlCommandTimeout = FlibConstants.FlibSqlCommandTimeout, bool useTransaction = true)
    {
        return ExecuteCommand(sqlCmd, flibSqlConnection.SqlConnectionString, sqlCommandTimeout, useTransaction);
    }

    /// <summary>
    /// Runs a non-query command and returns the count from ExecuteNonQuery. With useTransaction
    /// set, the command runs inside its own transaction, which is committed only when no server
    /// message was collected. Otherwise the command runs with no explicit transaction and no
    /// message collection. In both branches an error is logged and rethrown.
    /// </summary>
    public int ExecuteCommand(string sqlCmd, string sqlConnectionString, int sqlCommandTimeout = FlibConstants.FlibSqlCommandTimeout,
                              bool useTransaction = true)
    {
        RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod().MethodHandle;
        int recordsAffected = -1;

        // Reset because SqlConnection_InfoMessage appends to the field rather than overwriting it,
        // and the check before Commit reads it.
        _sqlMessage = null;

        if (useTransaction)
        {
            using SqlConnection sqlConnection = new SqlConnection(sqlConnectionString);
            try
            {
                sqlConnection.Open();
                // Removing before adding keeps the handler attached only once to this connection.
                sqlConnection.InfoMessage -= SqlConnection_InfoMessage;
                sqlConnection.InfoMessage += SqlConnection_InfoMessage;
                // With this set, low-severity user errors arrive as info messages instead of
                // exceptions, so they end up in _sqlMessage and are checked before commit.
                sqlConnection.FireInfoMessageEventOnUserErrors = true;
                // Begun after Open, and the command is bound to this transaction so its statements
                // belong to it.
                SqlTransaction sqlTransaction = sqlConnection.BeginTransaction();
                try
                {
                    using SqlCommand sqlCommand =
                        new(sqlCmd, sqlConnection, sqlTransaction)
                        { CommandTimeout = sqlCommandTimeout };
                    recordsAffected = sqlCommand.ExecuteNonQuery();
                    // Any collected server message is raised as an exception, so the transaction
                    // is rolled back below instead of committed.
                    if (!string.IsNullOrEmpty(_sqlMessage)) throw new Exception(_sqlMessage);
                    sqlTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // Rolls back only while the connection is still open. The error is logged here
                    // and rethrown into the outer catch, which logs it a second time, so one
                    // failure gives two log entries.
                    if (sqlConnection.State == ConnectionState.Open) sqlTransaction.Rollback();
                    _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
                    throw;
                }
            }
            catch (Exception ex)
            {
                _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
                throw;
            }
        }
        else
        {
            // No InfoMessage handler is attached on this path, so _sqlMessage stays null and
            // server messages do not affect the result.
            try
            {
                using SqlConnection sqlConnection = new SqlConnection(sqlConnectionString);
                using SqlCommand sqlCommand = new SqlCommand(sqlCmd, sqlConnection)
                                              { CommandTimeout = sqlCommandTimeout };
                sqlConnection.Open();
                recordsAffected = sqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
                throw;
            }
        }

        return recordsAffected;
    }

    public DataSet GetDataSet(string sqlQuery, FlibSqlConnection flibSqlConnection,
                              int sqlCommandTimeout = FlibConstants.FlibSqlCommandTimeout)
    {
        return GetDataSet(sqlQuery, flibSqlConnection.SqlConnectionString, sqlCommandTimeout);
    }

    /// <summary>
    /// Puts the table from GetDataTable into a new DataSet as its only table. AcceptChanges marks
    /// every row as unchanged. An error from GetDataTable is logged there and again here before it
    /// is rethrown.
    /// </summary>
    public DataSet GetDataSet(string sqlQuery, string sqlConnectionString, int sqlCommandTimeout = FlibConstants.FlibSqlCommandTimeout)
    {
        RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod().MethodHandle;
        DataSet dataSet = new DataSet();

        try
        {
            DataTable dataTable = GetDataTable(sqlQuery, sqlConnectionString, sqlCommandTimeout);
            if (dataTable != null)
            {
                dataSet.Tables.Add(dataTable);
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

    public DataTable GetDataTable(string sqlQuery, FlibSqlConnection flibSqlConnection,
                                  int sqlCommandTimeout = FlibConstants.FlibSqlCommandTimeout)
    {
        return GetDataTable(sqlQuery, flibSqlConnection.SqlConnectionString, sqlCommandTimeout);
    }

    /// <summary>
    /// Opens a connection, runs the query and copies the reader's first result set into a new
    /// DataTable through GetDataTableFromDataReader. Later result sets are never read.
    /// </summary>
    public DataTable GetDataTable(string sqlQuery, string sqlConnectionString, int sqlCommandTimeout = FlibConstants.FlibSqlCommandTimeout)
    {
        RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod().MethodHandle;
        DataTable dataTable = new DataTable();

        try
        {
            using SqlConnection sqlConnection = new SqlConnection(sqlConnectionString);
            sqlConnection.Open();

            SqlCommand sqlCommand = new SqlCommand(sqlQuery, sqlConnection);
            sqlCommand.CommandTimeout = sqlCommandTimeout;
            IDataReader dataReader = sqlCommand.ExecuteReader();

            dataTable = GetDataTableFromDataReader(dataReader);
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }

        return dataTable;
    }

    /// <summary>
    /// Buffers every row of the first result set into a list of ExpandoObject rows, so callers can
    /// read columns as dynamic members such as row.Name. The list is filled completely before it is
    /// returned, so the connection is already closed when callers enumerate it.
    /// </summary>
    public IEnumerable<dynamic> GetDynamicEnumerable(string sqlQuery, string sqlConnectionString,
                                                     int sqlCommandTimeout = FlibConstants.FlibSqlCommandTimeout)
    {
        RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod().MethodHandle;

        try
        {
            List<dynamic> rows = new List<dynamic>();

            using SqlConnection sqlConnection = new SqlConnection(sqlConnectionString);
            sqlConnection.Open();

            SqlCommand sqlCommand = new SqlCommand(sqlQuery, sqlConnection);
            sqlCommand.CommandTimeout = sqlCommandTimeout;
            IDataReader dataReader = sqlCommand.ExecuteReader();

            // The schema table holds one row per result column in ordinal order. Its ColumnName
            // values become the keys, so columns[i] names the value at dataReader[i].
            DataTable dataTable = dataReader.GetSchemaTable();
            List<string> columns = new List<string>(dataTable.Rows.Count);
            foreach (DataRow row in dataTable.Rows) columns.Add(row["ColumnName"].ToString());

            while (dataReader.Read())
            {
                IDictionary<string, object> expando = new ExpandoObject();
                // The values are copied as the reader gives them, so a database NULL is stored as
                // DBNull.Value. Adding the same key twice throws, so a result with two columns of
                // the same name fails here.
                for (int i = 0; i < columns.Count; i++) expando.Add(columns[i], dataReader[i]);
                rows.Add(expando);
            }

            return rows;
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }
    }

    public string GetSqlStringValue(string sqlQuery, FlibSqlConnection flibSqlConnection,
                                    int sqlCommandTimeout = FlibConstants.FlibSqlCommandTimeout)
    {
        return GetSqlStringValue(sqlQuery, flibSqlConnection.SqlConnectionString, sqlCommandTimeout);
    }

    /// <summary>
    /// Returns the first column of the first row as a string. ExecuteScalar gives null when there
    /// are no rows, which leaves the empty string. A database NULL comes back as DBNull, whose
    /// ToString is also empty, so both cases return "".
    /// </summary>
    public string GetSqlStringValue(string sqlQuery, string sqlConnectionString, int sqlCommandTimeout = FlibConstants.FlibSqlCommandTimeout)
    {
        RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod().MethodHandle;
        string sqlStringValue = string.Empty;

        try
        {
            using SqlConnection sqlConnection = new SqlConnection(sqlConnectionString);
            using SqlCommand sqlCommand = new SqlCommand(sqlQuery, sqlConnection);
            sqlCommand.CommandTimeout = sqlCommandTimeout;
            sqlConnection.Open();
            object sqlValue = sqlCommand.ExecuteScalar();
            if (sqlValue != null) sqlStringValue = sqlValue.ToString();
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }

        return sqlStringValue;
    }

    /// <summary>
    /// Builds a DataTable whose columns copy each schema row's name, CLR type, AutoIncrement and
    /// Unique flags. It then adds one table row per reader row, filled by column ordinal.
    /// </summary>
    private DataTable GetDataTableFromDataReader(IDataReader dataReader)
    {
        RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod().MethodHandle;
        DataTable dataTable = new DataTable();

        try
        {
            DataTable schemaTable = dataReader.GetSchemaTable();

            foreach (DataRow schemaRow in schemaTable.Rows)
            {
                DataColumn dataColumn = new DataColumn();

                dataColumn.ColumnName = schemaRow["ColumnName"].ToString();
                // The schema's DataType cell holds a Type. Its ToString gives the full type name,
                // which Type.GetType resolves back into a Type.
                dataColumn.DataType = Type.GetType(schemaRow["DataType"].ToString());
                dataColumn.ReadOnly = false;
                dataColumn.AutoIncrement = (bool)schemaRow["IsAutoIncrement"];
                // A Unique column makes the DataTable enforce distinct values once constraints are
                // active again.
                dataColumn.Unique = (bool)schemaRow["IsUnique"];

                dataTable.Columns.Add(dataColumn);
            }

            dataTable.BeginLoadData(); // Turns off notifications, index maintenance, and constraints while loading data

            while (dataReader.Read())
            {
                DataRow dataRow = dataTable.NewRow();
                // The row is added first and filled afterwards. With BeginLoadData in effect,
                // constraints are not checked as each cell is set.
                dataTable.Rows.Add(dataRow);

                // Copies by ordinal, so table column i always takes reader field i. DBNull is
                // accepted for every column.
                for (int i = 0; i < dataTable.Columns.Count; i++) dataRow[i] = dataReader[i];
            } // while ...

            // Turns constraints back on. Duplicate values in a column marked Unique throw a
            // ConstraintException here.
            dataTable.EndLoadData();
            // Marks every loaded row as Unchanged, so the table reports no pending changes.
            dataTable.AcceptChanges();
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }

        return dataTable;
    }

    /// <summary>
    /// A static lock shared by all instances, taken only around the append to _sqlMessage.
    /// </summary>
    private static object _locker = new object();
    /// <summary>
    /// Gathers server messages from any connection this handler is attached to. The first message
    /// fills an empty _sqlMessage, and later ones are appended on new lines, so messages A and then
    /// B leave "A\r\nB". ExecuteCommand checks the result to decide between commit and rollback.
    /// </summary>
    private void SqlConnection_InfoMessage(object sender, SqlInfoMessageEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(_sqlMessage)) _sqlMessage = e.Message;
        else lock (_locker) _sqlMessage += $"\r\n{e.Message}";
    }
} // End of FlibSql class
