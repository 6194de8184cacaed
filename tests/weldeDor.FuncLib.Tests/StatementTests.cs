/*
 * Checks the text that FlibMySqlStatement builds for insert, select and update statements, and the
 * connection strings that FlibSqlConnection and FlibMySqlConnection produce. A statement is built
 * by constructing it with a type and a table, adding columns with optional values, and then
 * calling Get. The output is compared line by line through Lines, imported statically from
 * ClassToSqlTests.
 */
using Xunit;
using static weldeDor.FuncLib.Tests.ClassToSqlTests;

namespace weldeDor.FuncLib.Tests;

public class StatementTests
{
    [Fact]
    public void MySqlInsertWithIfNotExists()
    {
        // Names are given both with and without backticks, and each one comes out wrapped in
        // backticks exactly once.
        FlibMySqlStatement statement = new FlibMySqlStatement(FlibMySqlStatement.StatementTypes.Insert, "`items`");
        // IfNotExists wraps the insert in IF NOT EXISTS with BEGIN and END, and the wrapper tests
        // the given column against its value.
        statement.IfNotExists("Name", "O'Neil");
        // The values show the conversions. Quotes are doubled, decimals and bools are quoted as
        // text with true as 1, and DateTime is written as year-month-day hours:minutes:seconds.
        // DateTime.MinValue and a column without a value become null, and curdate() is passed
        // unquoted in uppercase.
        statement.AddColumn("`Name`", "O'Neil");
        statement.AddColumn("Price", 1.5m);
        statement.AddColumn("Active", true);
        statement.AddColumn("Created", new DateTime(2026, 3, 5, 15, 4, 5));
        statement.AddColumn("Changed", DateTime.MinValue);
        statement.AddColumn("Day", "curdate()");
        statement.AddColumn("Note");

        Assert.Equal(new[]
        {
            "IF NOT EXISTS (SELECT `Name` FROM `items` WHERE `Name` = 'O''Neil')", "BEGIN", "INSERT", "INTO      `items`", "          (",
            "                 `Name`,", "                 `Price`,", "                 `Active`,", "                 `Created`,",
            "                 `Changed`,", "                 `Day`,", "                 `Note`", "          )", "VALUES ", "          (",
            "                 'O''Neil',", "                 '1.5',", "                 '1',", "                 '2026-03-05 15:04:05',",
            "                 null,", "                 CURDATE(),", "                 null", "          )", "END", ""
        }, Lines(statement.Get()));
    }

    [Fact]
    public void MySqlSelectAndUpdateWithWhereAndOrderBy()
    {
        // Where and OrderBy are emitted as given, each aligned after its keyword.
        FlibMySqlStatement select = new FlibMySqlStatement(FlibMySqlStatement.StatementTypes.Select, "items") { Where = "Id > 1", OrderBy = "Name" };
        select.AddColumn("Id");
        select.AddColumn("Name");
        Assert.Equal(new[] { "SELECT    `Id`,", "          `Name`", "FROM      `items`", "WHERE     Id > 1", "ORDER BY  Name", "" }, Lines(select.Get()));

        // A WHERE keyword that is already in the Where text is not doubled in the output.
        FlibMySqlStatement update = new FlibMySqlStatement(FlibMySqlStatement.StatementTypes.Update, "items") { Where = "WHERE Id = 2" };
        update.AddColumn("Name", "Pen");
        update.AddColumn("Active", false);
        Assert.Equal(new[] { "UPDATE    `items`", "SET       `Name` = 'Pen',", "          `Active` = '0'", "WHERE     Id = 2", "" }, Lines(update.Get()));

        // With no columns added, Get returns null.
        Assert.Null(new FlibMySqlStatement(FlibMySqlStatement.StatementTypes.Select, "items").Get());
    }

    [Fact]
    public void MySqlGetColumnsAndValues()
    {
        FlibMySqlStatement statement = new FlibMySqlStatement(FlibMySqlStatement.StatementTypes.Update, "items");
        // GetColumnsAndValues puts all pairs on one line and replaces the CR LF line break with a
        // pilcrow.
        statement.AddColumn("Name", "two\r\nlines");
        statement.AddColumn("Stock", 3);
        Assert.Equal("Name = 'two¶lines', Stock = '3'", statement.GetColumnsAndValues());
    }

    [Fact]
    public void ConnectionStrings()
    {
        FlibSqlConnection sql = new FlibSqlConnection("db1", "Shop", "sa", "pw");
        Assert.Equal("Server=db1;Database=Shop;User Id=sa;Password=pw;Connection Timeout=30;", sql.SqlConnectionString);
        // For SQL Server, a non-default port is appended to the server after a comma.
        sql.SqlPort = 1500;
        Assert.Equal("Server=db1,1500;Database=Shop;User Id=sa;Password=pw;Connection Timeout=30;", sql.ToString());
        // Out-of-range values fall back: port 70000 resets to 1433 and is then left out of the
        // string, and a timeout of zero becomes 30.
        sql.SqlPort = 70000;
        sql.SqlConnectionTimeout = 0;
        Assert.Equal("Server=db1;Database=Shop;User Id=sa;Password=pw;Connection Timeout=30;", sql.SqlConnectionString);
        Assert.Equal(1433, sql.SqlPort);
        // Without a user and password, Trusted_Connection=True is used instead.
        Assert.Equal("Server=db1;Database=Shop;Trusted_Connection=True;Connection Timeout=15;", new FlibSqlConnection("db1", "Shop", sqlConnectionTimeout: 15).SqlConnectionString);
        Assert.Equal("Server=db1,1500;Database=Shop;Trusted_Connection=True;Connection Timeout=30;", new FlibSqlConnection("db1", "Shop", sqlPort: 1500).SqlConnectionString);

        FlibMySqlConnection mySql = new FlibMySqlConnection("db2", "Shop", "app", "pw");
        Assert.Equal("Server=db2;Database=Shop;Uid=app;Pwd=pw;Connection Timeout=30;", mySql.MySqlConnectionString);
        // For MySQL, the port is a separate Port key placed right after Server.
        mySql.MySqlPort = 3307;
        Assert.Equal("Server=db2;Port=3307;Database=Shop;Uid=app;Pwd=pw;Connection Timeout=30;", mySql.ToString());
        // A negative port is dropped from the string, and a negative timeout falls back to 30.
        mySql.MySqlPort = -1;
        mySql.MySqlConnectionTimeout = -5;
        Assert.Equal("Server=db2;Database=Shop;Uid=app;Pwd=pw;Connection Timeout=30;", mySql.MySqlConnectionString);
    }
}
