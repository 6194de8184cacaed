/*
 * Checks the static conversion helpers of FLibConverter and the quoting and date-formatting
 * helpers of FlibSql and FlibMySql, mostly on bad input. Each helper returns a fallback (null,
 * empty, zero, false, DateTime.MinValue or the current time) instead of throwing. These tests pin
 * which fallback each one uses.
 */
using System.Data;
using Xunit;

namespace weldeDor.FuncLib.Tests;

public class ConverterTests
{
    [Fact]
    public void HexAndByteConversions()
    {
        Assert.Equal("0AFF", FLibConverter.ByteArrayToString(new byte[] { 0x0A, 0xFF }));
        Assert.Equal(string.Empty, FLibConverter.ByteArrayToString(null));
        Assert.Equal(new byte[] { 0x0A, 0xFF }, FLibConverter.StringToByteArray("0aFF"));
        // An odd number of hex digits cannot form whole bytes, so the result is null rather than a
        // partial array. HexStringToString behaves the same below.
        Assert.Null(FLibConverter.StringToByteArray("ABC"));
        Assert.Equal("4142", FLibConverter.StringToHexString("AB"));
        Assert.Equal("AB", FLibConverter.HexStringToString("4142"));
        // Round-tripping a tab shows that control characters survive the hex encoding.
        Assert.Equal("A\tB", FLibConverter.HexStringToString(FLibConverter.StringToHexString("A\tB")));
        Assert.Null(FLibConverter.HexStringToString("414"));
    }

    [Fact]
    public void StringConversions()
    {
        Assert.True(FLibConverter.StringToBool("yes"));
        Assert.False(FLibConverter.StringToBool("no"));
        Assert.False(FLibConverter.StringToBool(null));
        Assert.Equal("1", FLibConverter.BoolToIntString(true));
        Assert.Equal(42, FLibConverter.StringToInt32("42"));
        // Invalid text yields 0, so a real zero and a parse failure look the same to the caller.
        Assert.Equal(0, FLibConverter.StringToInt32("4x2"));
        // A space goes before every capital after the first, so the ID acronym is split letter by
        // letter.
        Assert.Equal("Order Date I D", FLibConverter.StringToTitleCase("OrderDateID"));
        Assert.Equal(new DateTime(2026, 3, 5), FLibConverter.StringToDateTime("2026-03-05"));
        Assert.Equal(DateTime.MinValue, FLibConverter.StringToDateTime("no date"));
        // Unlike StringToDateTime, StringToDateTimeSCCM falls back to the current time. The
        // one-minute window keeps the check stable.
        Assert.True(DateTime.Now - FLibConverter.StringToDateTimeSCCM("no date") < TimeSpan.FromMinutes(1));
        // Items are joined and upper-cased, and a char counts like a string. A single null item
        // makes the whole result empty, as the next line shows.
        Assert.Equal("ABC", FLibConverter.ItemArrayToString(new object[] { "a", "b", 'c' }));
        Assert.Equal(string.Empty, FLibConverter.ItemArrayToString(new object[] { "a", null }));

        DataTable table = new DataTable();
        table.Columns.Add("ID");
        table.Columns.Add("Name");
        table.Rows.Add("7", "pen");
        // Row 0 becomes 7PEN. The list passed next names columns to skip, and a row index past the
        // end gives an empty string instead of an exception.
        Assert.Equal("7PEN", FLibConverter.DataTableRowToString(ref table, 0));
        Assert.Equal("PEN", FLibConverter.DataTableRowToString(ref table, 0, new List<string> { "ID" }));
        Assert.Equal(string.Empty, FLibConverter.DataTableRowToString(ref table, 5));
    }

    [Fact]
    public void SqlEscapeAndDateHelpers()
    {
        DateTime date = new DateTime(2026, 3, 5, 15, 4, 5);
        Assert.Equal("O''Neil", FlibSql.EscapeQuotes("O'Neil"));
        // Whitespace-only input comes back empty, not as the spaces.
        Assert.Equal(string.Empty, FlibSql.EscapeQuotes("   "));
        // FlibMySql also doubles the backslash, which MySQL treats as an escape character, so
        // backslash-quote becomes two backslashes and two quotes.
        Assert.Equal("O\\\\''Neil", FlibMySql.EscapeQuotes("O\\'Neil"));
        Assert.Equal(string.Empty, FlibMySql.EscapeQuotes(null));
        Assert.Equal("20260305", FlibSql.DateTimeToSQLDate(date));
        Assert.Equal("20260305 15:04:05", FlibSql.DateTimeToSQLDateTime(date));
        // FlibSql also offers MySQL-style dashed formats. All three classes agree on the
        // unseparated SQL Server form.
        Assert.Equal("2026-03-05", FlibSql.DateTimeToMySQLDate(date));
        Assert.Equal("2026-03-05 15:04:05", FlibSql.DateTimeToMySQLDateTime(date));
        Assert.Equal("20260305", FlibMySql.DateTimeToSQLDate(date));
        Assert.Equal("20260305 15:04:05", FlibMySql.DateTimeToSQLDateTime(date));
        Assert.Equal("20260305", FLibConverter.DateTimeToSQLDate(date));
        Assert.Equal("20260305 15:04:05", FLibConverter.DateTimeToSQLDateTime(date));
    }
}
