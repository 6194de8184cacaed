/*
 * Builds the text of a MySQL INSERT, SELECT or UPDATE statement for one table from an ordered list
 * of column names and values. Callers create it with the statement type and table, add columns
 * with AddColumn, optionally set Where, OrderBy or IfNotExists, and then call Get. GetValue turns
 * each value into SQL literal text. Names lose one surrounding pair of backticks when added, and
 * Get wraps them in backticks again. Get also writes the normalised WHERE and ORDER BY clauses
 * back into their properties.
 */
using System.Text;

namespace weldeDor.FuncLib;

public class FlibMySqlStatement
{
    /// <summary>
    /// Insertion order is kept and decides the column order in every statement type; a name added
    /// twice appears twice.
    /// </summary>
    private readonly List<ColumnNamePair> _columnList;
    private readonly string _tableName;
    private readonly StatementTypes _statementType;
    /// <summary>
    /// Empty until IfNotExists is called, and read only when an INSERT is built.
    /// </summary>
    private string _ifNotExists;

    /// <summary>
    /// Holt oder setzt die WHERE-Klausel als Bedingung für INSERT, UPDATE oder SELECT
    /// </summary>
    public string Where { get; set; }

    /// <summary>
    /// Holt oder setzt die ORDER BY-Klausel
    /// </summary>
    public string OrderBy { get; set; }

    /// <summary>
    /// Stellt eine IF NOT EXISTS-Klausel dar 
    /// </summary>
    public void IfNotExists(string column, object value)
    {
        // The column name is used without stripping backticks, and the value is formatted by
        // GetValue; column code with value 7 gives WHERE `code` = '7'. A later call replaces the
        // earlier clause.
        _ifNotExists = $"IF NOT EXISTS (SELECT `{column}` FROM `{_tableName}` WHERE `{column}` = {GetValue(value)})";
    }

    /// <summary>
    /// Initialisiert ein neues FlibMySqlStatement-Objekt
    /// </summary>
    /// <param name="statementType">Statement type</param>
    /// <param name="tableName">Table name</param>
    /// <example>
    /// Erstellt ein FlibMySqlStatement, um ein INSERT-Statement auszuführen.<br></br>
    /// FlibMySqlStatement myStmt = new FlibMySqlStatement(FlibMySqlStatement.StatementTypes.Insert, "testTabelle");<br></br>
    /// myStmt.AddColumn("columnName1", 32);<br></br>
    /// myStmt.AddColumn("columnName2", "Teststring");<br></br>
    /// string sql = myStmt.Get();<br></br>
    /// <br></br>
    /// Erstellt ein FlibMySqlStatement, um ein UPDATE-Statement auszuführen.<br></br>
    /// FlibMySqlStatement myStmt = new FlibMySqlStatement(FlibMySqlStatement.StatementTypes.Update, "testTabelle");<br></br>
    /// myStmt.Where = "Id = 10";<br></br>
    /// myStmt.AddColumn("columnName1", 32);<br></br>
    /// myStmt.AddColumn("columnName2", "Teststring");<br></br>
    /// string sql = myStmt.Get();<br></br>
    /// 
    /// </example>
    public FlibMySqlStatement(StatementTypes statementType, string tableName)
    {
        _statementType = statementType;
        _columnList = new List<ColumnNamePair>();
        // Stripped here so that Get can add its own backticks without doubling them.
        _tableName = RemoveGravis(tableName);
    }

    /// <summary>
    /// Holt die Menge der aktuellen Spaltennamen als Liste
    /// </summary>
    public List<ColumnNamePair> ColumnList => _columnList;

    /// <summary>
    /// Fügt einem INSERT- oder UPDATE-Statement eine neue Spalte hinzu
    /// </summary>
    /// <param name="name">Spaltenname</param>
    public void AddColumn(string name)
    {
        // The value is null, which GetValue renders as the SQL keyword null in INSERT and UPDATE;
        // SELECT uses only the name.
        AddColumn(name, null);
    }

    /// <summary>
    /// Fügt einem INSERT- oder UPDATE-Statement eine neue Spalte hinzu
    /// </summary>
    /// <param name="name">Spaltenname</param>
    /// <param name="obj">Wert dieser Spalte</param>
    public void AddColumn(string name, object obj)
    {
        var currentColumnNamePair = new ColumnNamePair();
        currentColumnNamePair.Name = RemoveGravis(name);
        currentColumnNamePair.Value = obj;
        _columnList.Add(currentColumnNamePair);
    }

    /// <summary>
    /// Holt die Spaltennamen und Werte in einem String
    /// </summary>
    /// <returns>Spaltennamen und Werte im String</returns>
    public string GetColumnsAndValues()
    {
        var mySqlColumns = new StringBuilder();
        for (var i = 0; i < _columnList.Count; i++)
        {
            var currentRow = _columnList[i];
            // Every column but the last gets a trailing comma and space, and names are not
            // backticked. CRLF inside a value becomes a pilcrow, so a = 1 and b = "x" give a =
            // '1', b = 'x'.
            if (i < _columnList.Count - 1)
            {
                mySqlColumns.Append($"{currentRow.Name} = {GetValue(currentRow.Value).Replace("\r\n", "¶")}, ");
            }
            else
            {
                mySqlColumns.Append($"{currentRow.Name} = {GetValue(currentRow.Value).Replace("\r\n", "¶")}");
            }
        }

        return mySqlColumns.ToString();
    }

    /// <summary>
    /// Holt den MySQL Statement als String
    /// </summary>
    public string Get()
    {
        // With no columns there is nothing to build, so null is returned for every statement type,
        // even when Where is set.
        if (_columnList.Count == 0)
        {
            return null;
        }

        var sbReturn = new StringBuilder();
        switch (_statementType)
        {
            case StatementTypes.Insert:
                // The IF NOT EXISTS line and BEGIN open a block that the END appended near the end
                // of this method closes.
                if (!string.IsNullOrEmpty(_ifNotExists))
                {
                    sbReturn.AppendLine(_ifNotExists);
                    sbReturn.AppendLine("BEGIN");
                }

                sbReturn.AppendLine("INSERT");
                sbReturn.AppendLine("INTO      `" + _tableName + "`");
                var strColumns = string.Empty;
                var strValues = string.Empty;
                // Names and values are collected in two parallel strings, so each value lines up
                // with its column by position.
                for (var i = 0; i < _columnList.Count; i++)
                {
                    var currentRow = _columnList[i];
                    if (i < _columnList.Count - 1)
                    {
                        strColumns += "                 `" + currentRow.Name + "`,\r\n";
                        strValues  += "                 " + GetValue(currentRow.Value) + ",\r\n";
                    }
                    else
                    {
                        strColumns += "                 `" + currentRow.Name + "`\r\n";
                        strValues  += "                 " + GetValue(currentRow.Value) + "\r\n";
                    }
                }

                sbReturn.AppendLine("          (");
                sbReturn.Append(strColumns);
                sbReturn.AppendLine("          )");
                sbReturn.AppendLine("VALUES ");
                sbReturn.AppendLine("          (");
                sbReturn.Append(strValues);
                sbReturn.AppendLine("          )");
                break;

            case StatementTypes.Select:
                // SELECT lists only the column names and ignores any stored values.
                sbReturn = new StringBuilder();
                for (var i = 0; i < _columnList.Count; i++)
                {
                    var currentRow = _columnList[i];
                    if (i == 0)
                    {
                        sbReturn.Append("SELECT    `" + currentRow.Name + "`");
                    }
                    else
                    {
                        sbReturn.Append("          `" + currentRow.Name + "`");
                    }

                    sbReturn.Append(i < _columnList.Count - 1 ? ",\r\n" : "\r\n");
                }

                sbReturn.AppendLine("FROM      `" + _tableName + "`");
                break;

            case StatementTypes.Update:
                sbReturn = new StringBuilder();
                sbReturn.AppendLine("UPDATE    `" + _tableName + "`");
                for (var i = 0; i < _columnList.Count; i++)
                {
                    var currentRow = _columnList[i];
                    if (i == 0)
                    {
                        // The first column follows SET and the rest are indented beneath it, each
                        // written as name = literal.
                        sbReturn.Append("SET       `" + currentRow.Name + "` = " + GetValue(currentRow.Value));
                    }
                    else
                    {
                        sbReturn.Append("          `" + currentRow.Name + "` = " + GetValue(currentRow.Value));
                    }

                    sbReturn.Append(i < _columnList.Count - 1 ? ",\r\n" : "\r\n");
                }

                break;
        }

        // WHERE and then ORDER BY are appended after every statement type, INSERT included.
        if (!string.IsNullOrWhiteSpace(Where))
        {
            // The check is case-insensitive but the Replace below is case-sensitive. 'where id =
            // 1' passes the check and stays as written, while 'WHERE id = 1' is padded to line up
            // with the other keywords.
            if (!Where.ToUpper().StartsWith("WHERE "))
            {
                // The prefixed clause is stored back into Where, so afterwards the property no
                // longer holds the exact text the caller set.
                Where = "WHERE     " + Where;
            }
            else
            {
                Where = Where.Replace("WHERE ", "WHERE     ");
            }

            sbReturn.AppendLine(Where);
        }

        if (!string.IsNullOrWhiteSpace(OrderBy))
        {
            // Handled the same way as WHERE, with padding so the clause text starts in the same
            // column as the other lines.
            if (!OrderBy.ToUpper().StartsWith("ORDER BY "))
            {
                OrderBy = "ORDER BY  " + OrderBy;
            }
            else
            {
                OrderBy = OrderBy.Replace("ORDER BY ", "ORDER BY  ");
            }

            sbReturn.AppendLine(OrderBy);
        }

        // Closes the block opened for IfNotExists, after any WHERE and ORDER BY clauses.
        if (_statementType == StatementTypes.Insert && !string.IsNullOrEmpty(_ifNotExists))
        {
            sbReturn.AppendLine("END");
        }
        
        return sbReturn.ToString();
    }

    #region Internal

    private string GetValue(object obj)
    {
        if (obj == null)
        {
            // Unquoted keyword, so the column receives SQL NULL rather than the text null.
            return "null";
        }

        if (obj is DateTime dateTime)
        {
            // DateTime.MinValue is treated as no date and becomes SQL NULL; any other value is
            // formatted by FlibSql.DateTimeToMySQLDateTime and quoted.
            if (dateTime != DateTime.MinValue)
            {
                return "'" + FlibSql.DateTimeToMySQLDateTime(dateTime) + "'";
            }

            return "null";
        }

        // Checked before the general string case, so these two function calls in any letter case
        // come out uppercased and unquoted; curdate() becomes CURDATE().
        if (obj.ToString()?.ToUpper() == "CURDATE()" || obj.ToString()?.ToUpper() == "CURRENT_TIMESTAMP()")
        {
            return obj.ToString()?.ToUpper();
        }

        // Booleans become a quoted 1 or 0.
        if (obj is bool boolean)
        {
            if (boolean)
            {
                return "'1'";
            }

            return "'0'";
        }

        // Uses the current culture's ToString; replacing commas with dots turns 3.5, printed as
        // 3,5, into '3.5'.
        if (obj is decimal || obj is double || obj is float)
        {
            // Die Komma muss bei in eine Punkt geändert werden
            return "'" + obj.ToString()?.Replace(",", ".") + "'";
        }

        // Everything else, integers included, is escaped and quoted; 42 becomes '42' and it's
        // becomes 'it''s'.
        return "'" + FlibMySql.EscapeQuotes(obj.ToString()) + "'";
    }

    private string RemoveGravis(string Value)
    {
        // Null and blank names are returned unchanged.
        if (string.IsNullOrWhiteSpace(Value))
        {
            return Value;
        }

        // At most one backtick is removed from each side, and a lone backtick is kept: `id`
        // becomes id, while ` stays `.
        if (Value.StartsWith("`") && Value.Length > 1)
        {
            Value = Value.Substring(1);
        }

        if (Value.EndsWith("`") && Value.Length > 1)
        {
            Value = Value.Substring(0, Value.Length - 1);
        }

        return Value;
    }
    #endregion

    #region Nested type: StatementTypes

    /// <summary>
    /// Provides the kinds of statements that can be built.
    /// </summary>
    
    public enum StatementTypes
    {
        Insert,
        Select,
        Update
    }

    #endregion
}
