/*
 * Runs FlibMySql against a live MariaDB server described by TestSettings, with each test working
 * in its own freshly named table. It covers connection checks, query validation, commands with and
 * without a transaction, reading into DataTable, DataSet and single values, and statements built
 * by FlibMySqlStatement. Calls alternate between a FlibMySqlConnection and its plain connection
 * string, so both overloads are exercised.
 */
using System.Data;
using MySqlConnector;
using Xunit;

namespace weldeDor.FuncLib.Tests;

/// <summary>
/// FlibMySql against MariaDB.
/// </summary>
public class MySqlTests
{
    private readonly FlibMySql _flibMySql = new FlibMySql(new FlibProvider("MySqlTest"));
    /// <summary>
    /// xUnit creates a new class instance for each test, so these fields are never shared between
    /// tests.
    /// </summary>
    private readonly FlibMySqlConnection _connection = TestSettings.MySql();

    private string CreateTable()
    {
        // A Guid without dashes gives each table a unique name, so repeated or parallel runs never
        // collide.
        string table = "t" + Guid.NewGuid().ToString("N");
        // Name is only five characters wide, so a longer value can force truncation later.
        _flibMySql.ExecuteCommand($"CREATE TABLE `{table}` (`Id` INT AUTO_INCREMENT PRIMARY KEY, `Name` VARCHAR(5) NULL, `Price` DECIMAL(10,2) NULL, `Created` DATETIME NULL, `Active` TINYINT(1) NULL) ENGINE=InnoDB",
                                  _connection, useTransaction: false);
        return table;
    }

    [Fact]
    public void IsValidSqlConnection()
    {
        Assert.True(_flibMySql.IsValidSQLConnection(_connection));
        // SqlMessage is null after success and holds the server's error text after a failure.
        Assert.Null(_flibMySql.SqlMessage);

        Assert.False(_flibMySql.IsValidSQLConnection(TestSettings.MySql("wrong").MySqlConnectionString));
        Assert.Contains("Access denied for user", _flibMySql.SqlMessage);
    }

    [Fact]
    public void CheckSqlQuery()
    {
        string table = CreateTable();
        _flibMySql.CheckSqlQuery($"SELECT Id, Name FROM {table}", _connection);
        // The driver's MySqlException comes through as it is, without being wrapped.
        Assert.Throws<MySqlException>(() => _flibMySql.CheckSqlQuery("SELECT Id FROM missing_table", _connection.MySqlConnectionString));
    }

    [Fact]
    public void ExecuteCommandWithAndWithoutTransaction()
    {
        string table = CreateTable();
        // Two statements run in one command, and the result is the total of affected rows, here 2.
        Assert.Equal(2, _flibMySql.ExecuteCommand($"INSERT INTO {table} (Name) VALUES ('a'); INSERT INTO {table} (Name) VALUES ('b')", _connection));
        Assert.Equal(2, _flibMySql.ExecuteCommand($"UPDATE {table} SET Price = 1.5", _connection.MySqlConnectionString, useTransaction: false));

        // The first INSERT succeeds and the second fails. Inside the transaction the first is
        // rolled back, so the count stays 2.
        Assert.Throws<MySqlException>(() => _flibMySql.ExecuteCommand($"INSERT INTO {table} (Name) VALUES ('c'); INSERT INTO missing_table VALUES (1)", _connection));
        Assert.Equal("2", _flibMySql.GetSqlStringValue($"SELECT COUNT(*) FROM {table}", _connection));

        // With sql_mode emptied, the server truncates the value and only warns. ExecuteCommand
        // turns that warning into an Exception carrying its text, stores the same text in
        // SqlMessage, and does not keep the row, as the unchanged count shows.
        Exception warning = Assert.Throws<Exception>(() => _flibMySql.ExecuteCommand($"SET SESSION sql_mode = ''; INSERT INTO {table} (Name) VALUES ('too long')", _connection));
        Assert.Equal("Data truncated for column 'Name' at row 1", warning.Message);
        Assert.Equal(warning.Message, _flibMySql.SqlMessage);
        Assert.Equal("2", _flibMySql.GetSqlStringValue($"SELECT COUNT(*) FROM {table}", _connection));
    }

    [Fact]
    public void ReadsTablesSetsRowsAndValues()
    {
        string table = CreateTable();
        // The SQL-escaped 'O''Ne' arrives as O'Ne. The second row leaves every optional column
        // NULL.
        _flibMySql.ExecuteCommand($"INSERT INTO {table} (Name, Price, Created, Active) VALUES ('O''Ne', 12.5, '2026-03-05 15:04:05', 1); INSERT INTO {table} (Name) VALUES (NULL)", _connection);

        DataTable dataTable = _flibMySql.GetDataTable($"SELECT Id, Name, Price, Created, Active FROM {table} ORDER BY Id", _connection);
        // TINYINT(1) maps to bool, and NULL columns come back as DBNull.Value rather than null.
        Assert.Equal(new[] { typeof(int), typeof(string), typeof(decimal), typeof(DateTime), typeof(bool) },
                     dataTable.Columns.Cast<DataColumn>().Select(column => column.DataType));
        Assert.Equal(new object[] { 1, "O'Ne", 12.5m, new DateTime(2026, 3, 5, 15, 4, 5), true }, dataTable.Rows[0].ItemArray);
        Assert.Equal(new object[] { 2, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value }, dataTable.Rows[1].ItemArray);

        DataSet dataSet = _flibMySql.GetDataSet($"SELECT Name FROM {table} WHERE Name IS NOT NULL", _connection.MySqlConnectionString);
        Assert.Equal("O'Ne", Assert.Single(dataSet.Tables[0].Rows.Cast<DataRow>())["Name"]);

        // The DECIMAL(10,2) value keeps both decimals as text, and a query matching no row gives
        // an empty string.
        Assert.Equal("12.50", _flibMySql.GetSqlStringValue($"SELECT Price FROM {table} WHERE Id = 1", _connection.MySqlConnectionString));
        Assert.Equal(string.Empty, _flibMySql.GetSqlStringValue($"SELECT Price FROM {table} WHERE Id = 99", _connection));
    }

    [Fact]
    public void StatementTextRuns()
    {
        string table = CreateTable();
        FlibMySqlStatement insert = new FlibMySqlStatement(FlibMySqlStatement.StatementTypes.Insert, table);
        // The value holds a backslash and a quote. It is expected back unchanged, so AddColumn
        // must escape both.
        insert.AddColumn("Name", "O\\'Ne");
        insert.AddColumn("Price", 2.25m);
        insert.AddColumn("Created", new DateTime(2026, 3, 5, 15, 4, 5));
        insert.AddColumn("Active", true);
        Assert.Equal(1, _flibMySql.ExecuteCommand(insert.Get(), _connection));

        // Get builds the statement from its type, table, added columns and the Where and OrderBy
        // clauses.
        FlibMySqlStatement update = new FlibMySqlStatement(FlibMySqlStatement.StatementTypes.Update, table) { Where = "Id = 1" };
        update.AddColumn("Price", 3.5m);
        update.AddColumn("Active", false);
        Assert.Equal(1, _flibMySql.ExecuteCommand(update.Get(), _connection));

        FlibMySqlStatement select = new FlibMySqlStatement(FlibMySqlStatement.StatementTypes.Select, table) { Where = "Price > 3", OrderBy = "Id" };
        select.AddColumn("Name");
        select.AddColumn("Price");
        select.AddColumn("Created");
        select.AddColumn("Active");
        DataRow row = Assert.Single(_flibMySql.GetDataTable(select.Get(), _connection).Rows.Cast<DataRow>());
        // Only the updated row matches Price > 3, and Active false comes back as bool false.
        Assert.Equal(new object[] { "O\\'Ne", 3.5m, new DateTime(2026, 3, 5, 15, 4, 5), false }, row.ItemArray);
    }
}
