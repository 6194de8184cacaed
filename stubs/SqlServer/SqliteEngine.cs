// STAND-IN: part of the SQL Server stand-in (see Program.cs). Runs the statements of a session on
// its SQLite database file, in SQLite's form, and writes their results as TDS tokens.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn;

/// <summary>
/// Runs a session's statements on its SQLite database file and writes their results as tokens.
/// Before SQLite sees a statement, the T-SQL that weldeDor.FuncLib's scripts and the MSSqlServer
/// sink send is put in SQLite's form, and nothing else: the [dbo]. prefix is dropped, N'…' becomes
/// '…', (MAX) sizes are dropped, an integer column with IDENTITY(seed,increment) becomes INTEGER
/// (SQLite's own row id when it is the primary key), 0x… binary literals become X'…'. GETDATE() and
/// NEWID() are SQLite functions. SET FMTONLY ON … SET FMTONLY OFF gets the columns and no rows.
/// Result columns take their SQL Server type from the declared column type (an INTEGER row id is
/// sent as bigint), else from the stored value.
/// </summary>
internal sealed class SqliteEngine : IDisposable
{
    private static readonly Regex FormatOnly = new(@"^\s*(SET\s+FMTONLY\s+OFF\s*;\s*)?SET\s+FMTONLY\s+ON\s*;(?<query>.*?);?\s*SET\s+FMTONLY\s+OFF\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    private static readonly Regex Literals = new(@"('(?:[^']|'')*')");
    private static readonly (Regex Pattern, string Replacement)[] Translations =
    {
        (new Regex(@"\[dbo\]\.", RegexOptions.IgnoreCase), ""),
        (new Regex(@"\(\s*MAX\s*\)", RegexOptions.IgnoreCase), ""),
        (new Regex(@"\[?(?:BIG|SMALL|TINY)?INT(?:EGER)?\]?\s+IDENTITY\s*\(\s*-?\d+\s*,\s*-?\d+\s*\)", RegexOptions.IgnoreCase), "INTEGER"),
        (new Regex(@"\b0x([0-9A-Fa-f]*)"), "X'$1'")
    };
    private static readonly Regex UnicodePrefix = new(@"(?<![\w@#$\]])N$");

    private readonly SqliteConnection _connection;

    public SqliteEngine(string file)
    {
        _connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
        _connection.Open();
        _connection.CreateFunction("GETDATE", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
        _connection.CreateFunction("NEWID", () => Guid.NewGuid().ToString().ToUpperInvariant());
        raw.sqlite3_busy_timeout(_connection.Handle, 10000);
        ExecuteTransaction("PRAGMA journal_mode=WAL");
    }

    public void Dispose() => _connection.Dispose();

    /// <summary>
    /// Runs a statement that gives no rows, such as BEGIN, COMMIT or ROLLBACK; gives SQLite's error
    /// message, or null.
    /// </summary>
    public string ExecuteTransaction(string sql)
    {
        return raw.sqlite3_exec(_connection.Handle, sql, null, null, out string error) == raw.SQLITE_OK ? null : error;
    }

    /// <summary>
    /// Runs a batch statement by statement: each gives its columns, rows and a DONE (DONEINPROC in
    /// a procedure) with its row count. The first error ends the batch; gives false then.
    /// </summary>
    public bool Execute(string sql, IReadOnlyList<KeyValuePair<string, object>> parameters, TokenWriter tokens, bool inProcedure)
    {
        byte doneToken = inProcedure ? TokenWriter.DoneInProcToken : TokenWriter.DoneToken;
        Match formatOnly = FormatOnly.Match(sql);
        string remaining = Translate(formatOnly.Success ? formatOnly.Groups["query"].Value : sql);
        sqlite3 database = _connection.Handle;

        while (!string.IsNullOrWhiteSpace(remaining))
        {
            long start = tokens.Position;
            if (raw.sqlite3_prepare_v2(database, remaining, out sqlite3_stmt statement, out remaining) != raw.SQLITE_OK)
            {
                return Fail(tokens, doneToken, start, raw.sqlite3_errmsg(database).utf8_to_string());
            }

            using (statement)
            {
                if (statement.IsInvalid) continue; // only blanks or comments were left
                try
                {
                    foreach (KeyValuePair<string, object> parameter in parameters ?? Array.Empty<KeyValuePair<string, object>>())
                    {
                        Bind(statement, raw.sqlite3_bind_parameter_index(statement, parameter.Key), parameter.Value);
                    }

                    int columnCount = raw.sqlite3_column_count(statement);
                    List<object[]> rows = new List<object[]>();
                    int result = raw.SQLITE_DONE;
                    while (!formatOnly.Success && (result = raw.sqlite3_step(statement)) == raw.SQLITE_ROW)
                    {
                        rows.Add(Enumerable.Range(0, columnCount).Select(i => ReadValue(statement, i)).ToArray());
                    }
                    if (result != raw.SQLITE_DONE) return Fail(tokens, doneToken, start, raw.sqlite3_errmsg(database).utf8_to_string());

                    if (columnCount > 0)
                    {
                        List<ColumnType> types = Enumerable.Range(0, columnCount).Select(i => TypeOf(statement, i, rows)).ToList();
                        tokens.ColMetadata(Enumerable.Range(0, columnCount).Select(i => raw.sqlite3_column_name(statement, i).utf8_to_string()).ToList(), types);
                        foreach (object[] row in rows) tokens.Row(types, row);
                        tokens.Done(doneToken, TokenWriter.DoneCount, TokenWriter.SelectCommand, rows.Count);
                    }
                    else if (Regex.IsMatch(raw.sqlite3_sql(statement).utf8_to_string(), @"^\s*(INSERT|UPDATE|DELETE|REPLACE)\b", RegexOptions.IgnoreCase))
                    {
                        tokens.Done(doneToken, TokenWriter.DoneCount, 0, formatOnly.Success ? 0 : raw.sqlite3_changes(database));
                    }
                    else
                    {
                        tokens.Done(doneToken, 0, 0, 0);
                    }
                }
                catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
                {
                    return Fail(tokens, doneToken, start, "Conversion failed: " + ex.Message);
                }
            }
        }
        return true;
    }

    private static bool Fail(TokenWriter tokens, byte doneToken, long start, string message)
    {
        tokens.Rewind(start);
        tokens.Error(50000, 16, message, doneToken);
        return false;
    }

    /// <summary>
    /// Puts the T-SQL forms listed above in SQLite's form, outside string literals.
    /// </summary>
    private static string Translate(string sql)
    {
        string[] parts = Literals.Split(sql);
        for (int i = 0; i < parts.Length; i += 2)
        {
            foreach ((Regex pattern, string replacement) in Translations) parts[i] = pattern.Replace(parts[i], replacement);
            // An N that ends the text before a literal is the literal's N'…' prefix.
            if (i + 1 < parts.Length) parts[i] = UnicodePrefix.Replace(parts[i], "");
        }
        return string.Concat(parts);
    }

    private static void Bind(sqlite3_stmt statement, int index, object value)
    {
        if (index == 0) return;
        CultureInfo invariant = CultureInfo.InvariantCulture;
        switch (value)
        {
            case null: raw.sqlite3_bind_null(statement, index); break;
            case DateTime dateTime: raw.sqlite3_bind_text(statement, index, dateTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff", invariant)); break;
            default: raw.sqlite3_bind_text(statement, index, Convert.ToString(value, invariant)); break;
        }
    }

    private static object ReadValue(sqlite3_stmt statement, int index)
    {
        return raw.sqlite3_column_type(statement, index) switch
        {
            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(statement, index),
            raw.SQLITE_FLOAT => raw.sqlite3_column_double(statement, index),
            raw.SQLITE_TEXT => raw.sqlite3_column_text(statement, index).utf8_to_string(),
            raw.SQLITE_BLOB => raw.sqlite3_column_blob(statement, index).ToArray(),
            _ => null
        };
    }

    /// <summary>
    /// The declared type where SQLite has one, else the storage class of the column's first value.
    /// </summary>
    private static ColumnType TypeOf(sqlite3_stmt statement, int index, List<object[]> rows)
    {
        string declared = raw.sqlite3_column_decltype(statement, index).utf8_to_string();
        if (string.IsNullOrEmpty(declared))
        {
            return rows.Select(row => row[index]).FirstOrDefault(value => value != null) switch
            {
                long => new ColumnType(SqlKind.BigInt),
                double => new ColumnType(SqlKind.Float),
                byte[] => new ColumnType(SqlKind.Binary),
                _ => new ColumnType(SqlKind.Text)
            };
        }

        // SQLite gives "[DECIMAL](10,2)" back as "DECIMAL](10,2", so the closing parenthesis is optional.
        Match type = Regex.Match(declared.Replace("[", "").Replace("]", "").ToUpperInvariant(), @"^\s*(?<name>[A-Z0-9 ]*?)\s*(\(\s*(?<precision>\d+)\s*(,\s*(?<scale>\d+)\s*)?\)?)?\s*$");
        string name = type.Groups["name"].Value;
        return name switch
        {
            "BIGINT" or "INTEGER" => new ColumnType(SqlKind.BigInt),
            "INT" => new ColumnType(SqlKind.Int),
            "SMALLINT" => new ColumnType(SqlKind.SmallInt),
            "TINYINT" => new ColumnType(SqlKind.TinyInt),
            "BIT" => new ColumnType(SqlKind.Bit),
            "FLOAT" or "DOUBLE" or "DOUBLE PRECISION" => new ColumnType(SqlKind.Float),
            "REAL" => new ColumnType(SqlKind.Real),
            "DECIMAL" or "NUMERIC" => new ColumnType(SqlKind.Decimal,
                                                     type.Groups["precision"].Success ? byte.Parse(type.Groups["precision"].Value) : (byte)18,
                                                     type.Groups["scale"].Success ? byte.Parse(type.Groups["scale"].Value) : (byte)0),
            "MONEY" or "SMALLMONEY" => new ColumnType(SqlKind.Decimal, 19, 4),
            "DATETIME" or "SMALLDATETIME" => new ColumnType(SqlKind.DateTime),
            "DATETIME2" or "DATETIMEOFFSET" => new ColumnType(SqlKind.DateTime2),
            "DATE" => new ColumnType(SqlKind.Date),
            "UNIQUEIDENTIFIER" => new ColumnType(SqlKind.Guid),
            "BINARY" or "VARBINARY" or "IMAGE" or "BLOB" => new ColumnType(SqlKind.Binary),
            _ => new ColumnType(SqlKind.Text)
        };
    }
}
