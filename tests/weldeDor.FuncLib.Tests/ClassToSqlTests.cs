/*
 * Checks that FlibClassToSql turns the column attributes on a class's properties into SQL Server
 * CREATE TABLE, INSERT and SELECT scripts, and that it rejects classes whose attributes conflict.
 * Article carries one property per attribute kind plus one without any attribute, so each script
 * test covers every column type and shows that unattributed properties are left out. Scripts are
 * split into lines and compared as exact text, so any change to spacing, tabs, commas or bracket
 * quoting in the generator breaks these tests.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace weldeDor.FuncLib.Tests;

/// <summary>
/// A class with every column attribute kind.
/// </summary>
public class Article
{
    [FlibSqlColumnBigInt("Id", true, 1, 1, true)] public long Id { get; set; }
    [FlibSqlColumnBinary(true, 4)] public byte[] Hash { get; set; }
    /// <summary>
    /// Defaults given as text are expected back as DEFAULT((1)) for bit and numeric columns,
    /// DEFAULT(N'none') for Unicode text and DEFAULT(GETDATE()) or DEFAULT(NEWID()) for function
    /// calls.
    /// </summary>
    [FlibSqlColumnBit(false, "1")] public bool Active { get; set; }
    [FlibSqlColumnChar(true, 2)] public string Code { get; set; }
    [FlibSqlColumnDate(true)] public DateTime? Released { get; set; }
    /// <summary>
    /// No precision is given, yet the expected script shows [DATETIME2](7).
    /// </summary>
    [FlibSqlColumnDateTime2(false, false, "GETDATE()")] public DateTime Created { get; set; }
    [FlibSqlColumnDateTime(true)] public DateTime? Changed { get; set; }
    [FlibSqlColumnDecimal(false, 10, 2)] public decimal Price { get; set; }
    [FlibSqlColumnFloat(true)] public double? Ratio { get; set; }
    [FlibSqlColumnImage(true)] public byte[] Picture { get; set; }
    [FlibSqlColumnInt(false, false, "0")] public int Stock { get; set; }
    [FlibSqlColumnNChar(true, 3)] public string Unit { get; set; }
    [FlibSqlColumnNText(true, 16)] public string Remark { get; set; }
    /// <summary>
    /// A length of -1 is expected to produce NVARCHAR(MAX).
    /// </summary>
    [FlibSqlColumnNVarChar(false, -1, false, "none")] public string Notes { get; set; }
    [FlibSqlColumnReal(true)] public float? Weight { get; set; }
    [FlibSqlColumnSmallDateTime(true)] public DateTime? Checked { get; set; }
    [FlibSqlColumnSmallInt(true)] public short? Shelf { get; set; }
    [FlibSqlColumnText(true, 16)] public string Memo { get; set; }
    [FlibSqlColumnTinyInt(true)] public byte? Rating { get; set; }
    [FlibSqlColumnUniqueIdentifier(false, false, "NEWID()")] public Guid Uid { get; set; }
    [FlibSqlColumnVarBinary(true, 8)] public byte[] Token { get; set; }
    /// <summary>
    /// The column is named Name, not Title, so every script refers to [Name]. When no name is
    /// given, as for Hash or Active, the property name is used.
    /// </summary>
    [FlibSqlColumnVarChar("Name", false, 20)] public string Title { get; set; }
    /// <summary>
    /// Has no column attribute, so the expected CREATE TABLE has no line for it.
    /// </summary>
    public string NotAColumn { get; set; }
}

public class ClassToSqlTests
{
    /// <summary>
    /// These tests only compare script text, so no database connection is needed.
    /// </summary>
    private readonly FlibClassToSql _classToSql = new FlibClassToSql(new FlibProvider("ClassToSqlTest"));

    [Fact]
    public void ScriptCreateTableDeclaresEveryColumn()
    {
        string[] expected =
        {
            "CREATE TABLE [Article]",
            "(",
            "\t[Id] [BIGINT] IDENTITY(1,1) NOT NULL PRIMARY KEY,",
            "\t[Hash] [BINARY](4) NULL,",
            "\t[Active] [BIT] NOT NULL DEFAULT((1)),",
            "\t[Code] [CHAR](2) NULL,",
            "\t[Released] [DATE] NULL,",
            "\t[Created] [DATETIME2](7) NOT NULL DEFAULT(GETDATE()),",
            "\t[Changed] [DATETIME] NULL,",
            "\t[Price] [DECIMAL](10,2) NOT NULL,",
            "\t[Ratio] [FLOAT] NULL,",
            "\t[Picture] [IMAGE] NULL,",
            "\t[Stock] [INT] NOT NULL DEFAULT((0)),",
            "\t[Unit] [NCHAR](3) NULL,",
            "\t[Remark] [NTEXT] NULL,",
            "\t[Notes] [NVARCHAR](MAX) NOT NULL DEFAULT(N'none'),",
            "\t[Weight] [REAL] NULL,",
            "\t[Checked] [SMALLDATETIME] NULL,",
            "\t[Shelf] [SMALLINT] NULL,",
            "\t[Memo] [TEXT] NULL,",
            "\t[Rating] [TINYINT] NULL,",
            "\t[Uid] [UNIQUEIDENTIFIER] NOT NULL DEFAULT(NEWID()),",
            "\t[Token] [VARBINARY](8) NULL,",
            "\t[Name] [VARCHAR](20) NOT NULL",
            ")"
        };
        // With only an object passed, the table name comes from the class name. Only the last
        // column line lacks a trailing comma.
        Assert.Equal(expected, Lines(_classToSql.ScriptCreateTable(new Article())));
    }

    [Fact]
    public void ScriptInsertSkipsIdentityAndRefusesNullInNotNullColumns()
    {
        // Code holds a lower-case function call, to show such text is written upper-cased and
        // unquoted. Changed holds DateTime.MinValue, which is written as null. Notes holds an
        // apostrophe, to check quote doubling. Id is set but must still be left out.
        Article article = new Article { Id = 5, Hash = new byte[] { 0x0A, 0xFF }, Active = true, Changed = DateTime.MinValue, Created = new DateTime(2026, 3, 5, 15, 4, 5),
                                        Price = 12.5m, Ratio = 0.25, Notes = "It's", Code = "getdate()", Title = "Pen", Uid = Guid.Empty };
        string[] lines = Lines(_classToSql.ScriptInsert(article));

        // The keywords are padded to ten characters so the column and value lists line up.
        Assert.Equal(new[] { "INSERT", "INTO      [Article]", "          (" }, lines[..3]);
        // Column names and their values, in the order of the statement; the identity column is left out.
        string[] columns = lines.Skip(3).TakeWhile(line => line.Trim() != ")").Select(line => line.Trim().TrimEnd(',')).ToArray();
        // Values start two lines after VALUES, skipping that line and the opening parenthesis, so
        // they pair with column names by position.
        string[] values = lines.SkipWhile(line => !line.StartsWith("VALUES")).Skip(2).TakeWhile(line => line.Trim() != ")").Select(line => line.Trim().TrimEnd(',')).ToArray();
        Dictionary<string, string> inserted = columns.Zip(values).ToDictionary(pair => pair.First, pair => pair.Second);
        // 22 attributed properties minus the identity column give 21 pairs. Zip stops at the
        // shorter list, so this count also catches a mismatch between columns and values.
        Assert.Equal(21, inserted.Count);
        Assert.False(inserted.ContainsKey("[Id]"));
        Assert.Equal("0x0AFF", inserted["[Hash]"]);
        Assert.Equal("1", inserted["[Active]"]);
        Assert.Equal("GETDATE()", inserted["[Code]"]);
        // A null DateTime? and DateTime.MinValue (Changed, below) are both expected as the
        // unquoted literal null.
        Assert.Equal("null", inserted["[Released]"]);
        // Date and time go out in the unseparated yyyyMMdd HH:mm:ss form inside single quotes.
        Assert.Equal("'20260305 15:04:05'", inserted["[Created]"]);
        Assert.Equal("null", inserted["[Changed]"]);
        Assert.Equal("12.5", inserted["[Price]"]);
        Assert.Equal("0.25", inserted["[Ratio]"]);
        // The apostrophe is doubled and text gets an N prefix, even for the VARCHAR column Name.
        Assert.Equal("N'It''s'", inserted["[Notes]"]);
        Assert.Equal("N'Pen'", inserted["[Name]"]);

        // Name is NOT NULL and has no default, so a null Title must stop the script. The message
        // uses the column name, not the property name.
        article.Title = null;
        Exception ex = Assert.Throws<Exception>(() => _classToSql.ScriptInsert(article));
        Assert.Equal("The value of 'Name' must not be null.", ex.Message);
    }

    [Fact]
    public void ScriptSelectNamesColumnsWhereAndOrderBy()
    {
        // The table name passed here overrides the class name. The where text is placed after a
        // padded WHERE, and the order-by text is used as given.
        string script = _classToSql.ScriptSelect("Articles", new Article(), "Id > 3", "ORDER BY Name");
        string[] lines = Lines(script);

        Assert.Equal("SELECT    [Id],", lines[0]);
        // Index 21 is the 22nd and last column, so SELECT also lists the identity column and ends
        // the list without a comma.
        Assert.Equal("          [Name]", lines[21]);
        // The script ends with a line break, which the split turns into a trailing empty element.
        Assert.Equal(new[] { "FROM      [Articles]", "WHERE     Id > 3", "ORDER BY Name", "" }, lines[22..]);
    }

    /// <summary>
    /// Splits on both CRLF and LF, so the tests do not depend on the generator's line endings.
    /// </summary>
    internal static string[] Lines(string script) => Regex.Split(script, "\r?\n");

    /// <summary>
    /// Each nested class breaks one rule: no attributes at all, two primary keys, two identity
    /// columns, a non-nullable long where the attribute demands a nullable property, and a zero
    /// length.
    /// </summary>
    public class NoColumns { public int Id { get; set; } }
    public class TwoKeys { [FlibSqlColumnInt("A", false, true)] public int A { get; set; } [FlibSqlColumnInt("B", false, true)] public int B { get; set; } }
    public class TwoIdentities { [FlibSqlColumnInt("A", isIdentity: true)] public int A { get; set; } [FlibSqlColumnBigInt("B", isIdentity: true)] public long B { get; set; } }
    public class NotNullable { [FlibSqlColumnBigInt("A", true)] public long A { get; set; } }
    public class NoLength { [FlibSqlColumnNVarChar(false, 0)] public string A { get; set; } }

    [Fact]
    public void ScriptsRefuseInvalidClasses()
    {
        Assert.Equal("Please define at least one FlibSqlColumnBaseAttribute.", Assert.Throws<Exception>(() => _classToSql.ScriptCreateTable(new NoColumns())).Message);
        Assert.Equal("Cannot add multiple PRIMARY KEY constraints.", Assert.Throws<Exception>(() => _classToSql.ScriptCreateTable(new TwoKeys())).Message);
        // Duplicate identities are reported when building an INSERT, and only the start of that
        // message is fixed.
        Assert.StartsWith("Multiple identity columns", Assert.Throws<Exception>(() => _classToSql.ScriptInsert(new TwoIdentities())).Message);
        // The nullability check also runs when building a SELECT script.
        Assert.Equal("Property 'A' must be nullable by using a question mark (e.g. bool?).", Assert.Throws<Exception>(() => _classToSql.ScriptSelect(new NotNullable())).Message);
        Assert.Equal("The length of attribute A must not be 0.", Assert.Throws<Exception>(() => _classToSql.ScriptCreateTable(new NoLength())).Message);
        Assert.Equal("The table name must not be empty.", Assert.Throws<Exception>(() => _classToSql.ScriptCreateTable("", new Article())).Message);
    }
}
