using System.Globalization;
using System.Text;

namespace weldeDor.FuncLib;

/// <summary>
/// Builds the text of a SQL Server INSERT or SELECT statement; the SQL Server counterpart of
/// FlibMySqlStatement. Names are quoted [like this], values are written as escaped literals.
/// </summary>
public class FlibSqlStatement
{
    private readonly List<ColumnNamePair> _columnList = new List<ColumnNamePair>();
    private readonly string _tableName;
    private readonly StatementTypes _statementType;

    /// <summary>
    /// Gets or sets the WHERE clause, with or without the keyword.
    /// </summary>
    public string Where { get; set; }

    /// <summary>
    /// Gets or sets the ORDER BY clause, with or without the keywords.
    /// </summary>
    public string OrderBy { get; set; }

    /// <summary>
    /// Creates a new statement for a table.
    /// </summary>
    /// <param name="statementType">Statement type</param>
    /// <param name="tableName">Table name</param>
    public FlibSqlStatement(StatementTypes statementType, string tableName)
    {
        _statementType = statementType;
        _tableName = tableName;
    }

    /// <summary>
    /// Adds a column, with the value an INSERT writes into it.
    /// </summary>
    /// <param name="name">Column name</param>
    /// <param name="obj">Value of the column</param>
    public void AddColumn(string name, object obj)
    {
        _columnList.Add(new ColumnNamePair { Name = name, Value = obj });
    }

    /// <summary>
    /// Gets the statement as text, or null when it has no columns.
    /// </summary>
    public string Get()
    {
        if (_columnList.Count == 0) return null;

        StringBuilder sbReturn = new StringBuilder();
        switch (_statementType)
        {
            case StatementTypes.Insert:
                sbReturn.AppendLine("INSERT");
                sbReturn.AppendLine($"INTO      [{_tableName}]");
                sbReturn.AppendLine("          (");
                sbReturn.AppendLine(string.Join(",\r\n", _columnList.Select(column => $"                 [{column.Name}]")));
                sbReturn.AppendLine("          )");
                sbReturn.AppendLine("VALUES ");
                sbReturn.AppendLine("          (");
                sbReturn.AppendLine(string.Join(",\r\n", _columnList.Select(column => $"                 {GetValue(column.Value)}")));
                sbReturn.AppendLine("          )");
                break;

            case StatementTypes.Select:
                sbReturn.AppendLine("SELECT    " + string.Join(",\r\n          ", _columnList.Select(column => $"[{column.Name}]")));
                sbReturn.AppendLine($"FROM      [{_tableName}]");
                break;
        }

        if (!string.IsNullOrWhiteSpace(Where))
        {
            sbReturn.AppendLine(Where.ToUpper().StartsWith("WHERE ") ? Where : "WHERE     " + Where);
        }

        if (!string.IsNullOrWhiteSpace(OrderBy))
        {
            sbReturn.AppendLine(OrderBy.ToUpper().StartsWith("ORDER BY ") ? OrderBy : "ORDER BY  " + OrderBy);
        }

        return sbReturn.ToString();
    }

    #region Internal

    private static string GetValue(object obj)
    {
        switch (obj)
        {
            case null:
                return "null";
            case DateTime dateTime:
                return dateTime == DateTime.MinValue ? "null" : "'" + FlibSql.DateTimeToSQLDateTime(dateTime) + "'";
            case bool boolean:
                return boolean ? "1" : "0";
            case decimal or double or float:
                return Convert.ToString(obj, CultureInfo.InvariantCulture);
            case byte[] bytes:
                return "0x" + FLibConverter.ByteArrayToString(bytes);
        }

        // Defaults such as GETDATE() and NEWID() are functions, not text.
        string value = obj.ToString();
        if (value.ToUpper() == "GETDATE()" || value.ToUpper() == "NEWID()") return value.ToUpper();

        return "N'" + FlibSql.EscapeQuotes(value) + "'";
    }

    #endregion

    #region Nested type: StatementTypes

    /// <summary>
    /// Provides the kinds of statements that can be built.
    /// </summary>
    public enum StatementTypes
    {
        Insert,
        Select
    }

    #endregion
}
