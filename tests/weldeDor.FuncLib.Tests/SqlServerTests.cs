/*
 * Runs FlibSql against a SQL Server connection from TestSettings. It covers connection checks,
 * query checks, commands with and without a transaction, and reading into DataTable, DataSet and
 * dynamic rows. It also covers tables scripted by FlibClassToSql and the SQL log sink. Each test
 * that needs a table creates its own, with a GUID in the name, so runs do not share tables.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using Xunit;

namespace weldeDor.FuncLib.Tests;

/// <summary>
/// FlibSql and the SQL log sink against the SQL Server stand-in.
/// </summary>
public class SqlServerTests
{
    /// <summary>
    /// One FlibSql serves all calls in a test. Its SqlMessage keeps the text of the last failure
    /// and is null after the successful connection check.
    /// </summary>
    private readonly FlibSql _flibSql = new FlibSql(new FlibProvider("SqlServerTest"));
    private readonly FlibSqlConnection _connection = TestSettings.SqlServer();

    private string CreateTable()
    {
        // The N format gives 32 hex digits with no hyphens, so after the leading letter the name
        // can be used unbracketed in later queries.
        string table = "t" + Guid.NewGuid().ToString("N");
        // Every column except Id allows NULL, so rows inserted with only Name leave the other
        // columns NULL.
        _flibSql.ExecuteCommand($"CREATE TABLE [dbo].[{table}] ([Id] [INT] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Name] [NVARCHAR](50) NULL, [Price] [DECIMAL](10,2) NULL, [Created] [DATETIME] NULL, [Data] [VARBINARY](MAX) NULL, [Active] [BIT] NULL)",
                                _connection, useTransaction: false);
        return table;
    }

    [Fact]
    public void IsValidSqlConnection()
    {
        Assert.True(_flibSql.IsValidSQLConnection(_connection));
        Assert.Null(_flibSql.SqlMessage);

        // A wrong password has to fail and leave the server's login error in SqlMessage.
        Assert.False(_flibSql.IsValidSQLConnection(TestSettings.SqlServer("wrong").SqlConnectionString));
        Assert.Contains("Login failed for user", _flibSql.SqlMessage);
        // A password containing a semicolon has to be quoted in the connection string, so the
        // builder reads it back whole.
        Assert.Equal("a;b", new SqlConnectionStringBuilder(TestSettings.SqlServer("a;b").SqlConnectionString).Password);
    }

    [Fact]
    public void CheckSqlQuery()
    {
        string table = CreateTable();
        // CheckSqlQuery returns null for a valid statement and the SqlException for a failing one.
        // The count of 0 afterward shows that the checked INSERT left no row behind.
        Assert.Null(_flibSql.CheckSqlQuery($"INSERT INTO {table} (Name) VALUES (N'a')", _connection));
        Assert.IsType<SqlException>(_flibSql.CheckSqlQuery("SELECT Id FROM missing_table", _connection.SqlConnectionString));
        Assert.Equal("0", _flibSql.GetSqlStringValue($"SELECT COUNT(*) FROM {table}", _connection));
    }

    [Fact]
    public void ExecuteCommandWithAndWithoutTransaction()
    {
        string table = CreateTable();
        // Two inserts in one batch report 2, the affected rows summed over both statements.
        Assert.Equal(2, _flibSql.ExecuteCommand($"INSERT INTO {table} (Name) VALUES (N'a'); INSERT INTO {table} (Name) VALUES (N'b')", _connection));
        Assert.Equal(2, _flibSql.ExecuteCommand($"UPDATE {table} SET Price = 1.5", _connection.SqlConnectionString, useTransaction: false));

        // Inside a transaction, a failing batch is rethrown as a plain Exception that carries the
        // server text. The batch is rolled back, so the count stays at 2 and the row for c is
        // never kept.
        Exception ex = Assert.Throws<Exception>(() => _flibSql.ExecuteCommand($"INSERT INTO {table} (Name) VALUES (N'c'); INSERT INTO missing_table VALUES (1)", _connection));
        Assert.Contains("missing_table", ex.Message);
        Assert.Contains("missing_table", _flibSql.SqlMessage);
        Assert.Equal("2", _flibSql.GetSqlStringValue($"SELECT COUNT(*) FROM {table}", _connection));

        // Without a transaction, the SqlException is thrown as it is.
        Assert.Throws<SqlException>(() => _flibSql.ExecuteCommand("INSERT INTO missing_table VALUES (1)", _connection, useTransaction: false));
    }

    [Fact]
    public void ReadsTablesSetsRowsAndValues()
    {
        string table = CreateTable();
        // The doubled quote stores a single quote. The second row sets only Name, to NULL, so all
        // its other columns come back as DBNull.
        _flibSql.ExecuteCommand($"INSERT INTO {table} (Name, Price, Created, Data, Active) VALUES (N'O''Neil', 12.5, '20260305 15:04:05', 0x0AFF, 1); INSERT INTO {table} (Name) VALUES (NULL)", _connection);

        DataTable dataTable = _flibSql.GetDataTable($"SELECT Id, Name, Price, Created, Data, Active FROM {table} ORDER BY Id", _connection);
        // Skip(1) leaves out Id; the remaining SQL types map to string, decimal, DateTime, byte[]
        // and bool.
        Assert.Equal(new[] { typeof(string), typeof(decimal), typeof(DateTime), typeof(byte[]), typeof(bool) },
                     dataTable.Columns.Cast<DataColumn>().Skip(1).Select(column => column.DataType));
        Assert.Equal(new[] { 1, 2 }, dataTable.Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["Id"])));
        // ItemArray[1..] drops Id, and the varbinary literal 0x0AFF has to come back as the two
        // bytes 0x0A and 0xFF.
        Assert.Equal(new object[] { "O'Neil", 12.5m, new DateTime(2026, 3, 5, 15, 4, 5), new byte[] { 0x0A, 0xFF }, true }, dataTable.Rows[0].ItemArray[1..]);
        Assert.Equal(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value }, dataTable.Rows[1].ItemArray[1..]);

        DataSet dataSet = _flibSql.GetDataSet($"SELECT Name FROM {table} WHERE Name IS NOT NULL", _connection);
        Assert.Equal("O'Neil", Assert.Single(dataSet.Tables[0].Rows.Cast<DataRow>())["Name"]);

        // Dynamic rows expose columns as members, and a NULL comes through as DBNull rather than
        // null.
        List<dynamic> rows = _flibSql.GetDynamicEnumerable($"SELECT Id, Name FROM {table} ORDER BY Id", _connection.SqlConnectionString).ToList();
        Assert.Equal(2, rows.Count);
        Assert.Equal("O'Neil", (string)rows[0].Name);
        Assert.Equal(DBNull.Value, rows[1].Name);

        // The decimal(10,2) value 12.5 is read as the text 12.50, and a query that finds no row
        // gives an empty string.
        Assert.Equal("12.50", _flibSql.GetSqlStringValue($"SELECT Price FROM {table} WHERE Id = 1", _connection.SqlConnectionString));
        Assert.Equal(string.Empty, _flibSql.GetSqlStringValue($"SELECT Price FROM {table} WHERE Id = 99", _connection));
    }

    [Fact]
    public void ScriptedClassRoundTrip()
    {
        FlibClassToSql classToSql = new FlibClassToSql(new FlibProvider("SqlServerTest"));
        string table = "Article" + Guid.NewGuid().ToString("N");
        Article article = new Article
        {
            Hash = new byte[] { 1, 2, 3, 4 }, Active = true, Code = "AB", Released = new DateTime(2026, 1, 2), Created = new DateTime(2026, 3, 5, 15, 4, 5),
            Price = 12.5m, Ratio = 0.25, Stock = 7, Notes = "It's", Weight = 1.5f, Shelf = 3, Rating = 5, Uid = Guid.NewGuid(), Title = "Pen"
        };

        // The create script runs without a transaction. Then the insert script has to affect
        // exactly one row, and the select filtered on Id = 1 has to return exactly one row.
        _flibSql.ExecuteCommand(classToSql.ScriptCreateTable(table, article), _connection, useTransaction: false);
        Assert.Equal(1, _flibSql.ExecuteCommand(classToSql.ScriptInsert(table, article), _connection));
        DataRow row = Assert.Single(_flibSql.GetDataTable(classToSql.ScriptSelect(table, article, "Id = 1"), _connection).Rows.Cast<DataRow>());

        // The expected values show the scripted column types: Id is long, Stock int, Shelf short,
        // Rating byte, Weight float and Ratio double. Title is read from a column named Name, and
        // Remark, never set, reads back as DBNull.
        Assert.Equal(1L, row["Id"]);
        Assert.Equal(article.Hash, row["Hash"]);
        Assert.Equal(true, row["Active"]);
        Assert.Equal(article.Released, row["Released"]);
        Assert.Equal(article.Created, row["Created"]);
        Assert.Equal(12.50m, row["Price"]);
        Assert.Equal(0.25, row["Ratio"]);
        Assert.Equal(7, row["Stock"]);
        Assert.Equal("It's", row["Notes"]);
        Assert.Equal(1.5f, row["Weight"]);
        Assert.Equal((short)3, row["Shelf"]);
        Assert.Equal((byte)5, row["Rating"]);
        Assert.Equal(article.Uid, row["Uid"]);
        Assert.Equal("Pen", row["Name"]);
        Assert.Equal(DBNull.Value, row["Remark"]);
    }

    [Fact]
    public void SqlSinkWritesEventsIntoTheLogTable()
    {
        string table = "LogEvent" + Guid.NewGuid().ToString("N");
        _flibSql.ExecuteCommand($"CREATE TABLE [dbo].[{table}] ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Message] [nvarchar](max) NULL, [MessageTemplate] [nvarchar](max) NULL, " +
                                "[Level] [nvarchar](128) NULL, [TimeStamp] [datetime] NULL, [Exception] [nvarchar](max) NULL, [Properties] [nvarchar](max) NULL)",
                                _connection, useTransaction: false);

        // The Sql sink option sends events to the database, and the table name and connection
        // string are set on FlibSinkSql before any event is logged.
        FlibProvider provider = new FlibProvider("SqlSinkTest", null, FlibEnums.Sinks.Sql);
        provider.FlibLogging.FlibSinkSql.TableName = table;
        provider.FlibLogging.FlibSinkSql.ConnectionString = _connection.SqlConnectionString;
        provider.Log.Information("Hello {Name}", "table");
        provider.Log.Error(new InvalidOperationException("boom"), "Failed {Count}", 2);
        // Closing and flushing the logger writes any buffered events, so both rows are present
        // when the table is read right after.
        provider.CloseAndFlushLogger();

        DataTable events = _flibSql.GetDataTable($"SELECT Message, MessageTemplate, Level, TimeStamp, Exception, Properties FROM {table} ORDER BY Id", _connection);
        Assert.Equal(2, events.Rows.Count);
        // The rendered message quotes string values, while the template keeps its placeholder.
        Assert.Equal(new object[] { "Hello \"table\"", "Hello {Name}", "Information" }, events.Rows[0].ItemArray[..3]);
        // TimeStamp is compared with local time, allowing five minutes of slack.
        Assert.True(DateTime.Now - (DateTime)events.Rows[0]["TimeStamp"] < TimeSpan.FromMinutes(5));
        Assert.Equal(DBNull.Value, events.Rows[0]["Exception"]);
        // Properties hold XML-like text, with one property element per template value.
        Assert.Contains("<property key='Name'>table</property>", (string)events.Rows[0]["Properties"]);
        Assert.Equal("Error", events.Rows[1]["Level"]);
        // The Exception column starts with the exception type and message, and it is DBNull for
        // the event logged without an exception.
        Assert.StartsWith("System.InvalidOperationException: boom", (string)events.Rows[1]["Exception"]);
    }
}
