/*
 * Runs FlibSqlFormatter over one fixed statement and checks how each option changes the output. It
 * also reaches into private fields by reflection to check that each option setter reaches the
 * right engine key, and it saves and reloads configuration files. Formatting is two calls on one
 * instance, FormatSqlString and then GetFormattedSqlString, which the Format helper wraps. Options
 * persist on an instance, so in the first test every assertion also sees each earlier change that
 * was not reset.
 */
using System.Reflection;
using Xunit;

namespace weldeDor.FuncLib.Tests;

public class SqlFormatterTests
{
    private const string Sql = "select a.id, b.name from dbo.orders a inner join dbo.customers b on a.customer_id = b.id where a.total > 10 and b.name = 'x' order by b.name";

    /// <summary>
    /// The text read back is the result of the FormatSqlString call made just before it on the same
    /// instance.
    /// </summary>
    private static string Format(FlibSqlFormatter formatter, string sql = Sql)
    {
        formatter.FormatSqlString(sql);
        return formatter.GetFormattedSqlString();
    }

    [Fact]
    public void FormatsCaseLineBreaksAndIndentation()
    {
        FlibSqlFormatter formatter = new FlibSqlFormatter();
        string formatted = Format(formatter);
        // With the defaults, keywords are uppercased and list items after a comma are aligned
        // under the first. Joins and the ON clause are indented five columns, AND gets its own
        // line, aliases gain AS, and a semicolon is appended.
        Assert.Equal(new[] { "SELECT a.id,", "       b.name", "FROM dbo.orders AS a", "     INNER JOIN", "     dbo.customers AS b",
                             "     ON a.customer_id = b.id", "WHERE a.total > 10", "      AND b.name = 'x'", "ORDER BY b.name;" },
                     formatted.Split(Environment.NewLine));

        formatter.Case = FlibSqlFormatter.CaseType.LowercaseForKeywords;
        Assert.StartsWith("select a.id," + Environment.NewLine, Format(formatter));
        Assert.Contains("and b.name = 'x'", Format(formatter));

        formatter.Case = FlibSqlFormatter.CaseType.UppercaseWholeStatement;
        Assert.Contains("AND B.NAME = 'X'", Format(formatter));
        formatter.Case = FlibSqlFormatter.CaseType.UppercaseForKeywords;

        // Most toggles are set back after use, but LineBreakAfterComma and LineBreakBeforeAnd stay
        // off for the rest of this test.
        formatter.LineBreakKeyword = false;
        Assert.Contains("b.id WHERE a.total > 10", Format(formatter));
        formatter.LineBreakKeyword = true;

        formatter.LineBreakAfterComma = false;
        Assert.StartsWith("SELECT a.id, b.name" + Environment.NewLine, Format(formatter));

        formatter.LineBreakBeforeAnd = false;
        Assert.Contains("WHERE a.total > 10 AND b.name = 'x'", Format(formatter));

        const string create = "create table t (id int not null, name nvarchar(50) null)";
        // Column definitions of a CREATE TABLE are indented by IndentionWidth spaces. With
        // IndentionTabs on, tabs are used instead, both before the column name and between the
        // name and its type.
        formatter.IndentionWidth = 2;
        Assert.Contains(Environment.NewLine + "  id   INT ", Format(formatter, create));
        formatter.IndentionTabs = true;
        Assert.Contains(Environment.NewLine + "\tid\t", Format(formatter, create));
        formatter.IndentionTabs = false;

        // An InitialIndentation of 3 has to prefix every line, the first one included, with three
        // spaces.
        formatter.InitialIndentation = 3;
        Assert.All(Format(formatter).Split(Environment.NewLine), line => Assert.StartsWith("   ", line));
        formatter.InitialIndentation = 0;

        // OneLineSQL puts everything on one line but still keeps uppercase keywords, AS aliases
        // and the trailing semicolon.
        formatter.OneLineSQL = true;
        Assert.Equal("SELECT a.id, b.name FROM dbo.orders AS a INNER JOIN dbo.customers AS b ON a.customer_id = b.id WHERE a.total > 10 AND b.name = 'x' ORDER BY b.name;", Format(formatter));
    }

    [Fact]
    public void SettersReachTheirOwnEngineOption()
    {
        FlibSqlFormatter formatter = new FlibSqlFormatter();
        // Each setting is checked together with its neighbor, which must keep its own default, so
        // a setter that writes to the wrong key fails here.
        formatter.LineBreakAfterCloseSelectBracket = true;
        formatter.LineBreakAfterOpenInsertBracket = false;
        formatter.LineBreakBeforeConcat = false;

        Dictionary<string, object> engine = EngineSettings(formatter);
        Assert.Equal(true, engine["setLineBreakAfterCloseSelectBracket"]);
        Assert.Equal(false, engine["setLineBreakBeforeCloseSelectBracket"]);
        Assert.Equal(false, engine["setLinebreakAfterOpenInsertBracket"]);
        Assert.Equal(true, engine["setLinebreakAfterCloseInsertBracket"]);
        Assert.Equal(false, engine["setLinebreakBeforeConcat"]);
        Assert.Equal(false, engine["setLinebreakAfterConcat"]);
    }

    [Fact]
    public void SavedConfigurationLoadsBackEverySetting()
    {
        string file = Path.Combine(Path.GetTempPath(), $"flib-formatter-{Guid.NewGuid():N}.xml");
        FlibSqlFormatter saved = new FlibSqlFormatter();
        saved.SaveConfiguration(file);
        Assert.Equal(file, saved.ConfigurationFile);

        // Every setting of the loaded formatter differs from the new one's, so each must come from the file.
        FlibSqlFormatter loaded = new FlibSqlFormatter();
        foreach (PropertyInfo property in Settings())
        {
            // Bools are negated, ints incremented, strings extended, and enums moved to another
            // member. Values of any other type are left as they are, so for them the later
            // comparison proves nothing.
            object value = property.GetValue(loaded);
            property.SetValue(loaded, value switch
            {
                bool b => !b,
                int i => i + 1,
                string s => s + "changed",
                Enum e => Enum.GetValues(e.GetType()).Cast<object>().First(other => !other.Equals(e)),
                _ => value
            });
        }

        // Loading has to overwrite every changed property with the value saved from a default
        // formatter.
        loaded.LoadConfiguration(file);

        foreach (PropertyInfo property in Settings())
        {
            Assert.Equal(property.GetValue(saved), property.GetValue(loaded));
        }
        // Equal output from both formatters shows that the reloaded settings act the same, not
        // only that they read back the same.
        Assert.Equal(Format(saved), Format(loaded));
        File.Delete(file);
    }

    [Fact]
    public void LoadConfigurationThrowsOnAMissingFileOrAnUnreadableValue()
    {
        string file = Path.Combine(Path.GetTempPath(), $"flib-formatter-{Guid.NewGuid():N}.xml");
        FlibSqlFormatter formatter = new FlibSqlFormatter();
        // A path that does not exist is reported with FileNotFoundException.
        Assert.Throws<FileNotFoundException>(() => formatter.LoadConfiguration(file));

        formatter.SaveConfiguration(file);
        // Settings are written as Setting elements with a Name attribute, and the default
        // PageWidth is 9999. Replacing it with a non-number makes loading throw FormatException.
        File.WriteAllText(file, File.ReadAllText(file).Replace("<Setting Name=\"PageWidth\">9999<", "<Setting Name=\"PageWidth\">wide<"));
        Assert.Throws<FormatException>(() => formatter.LoadConfiguration(file));
        File.Delete(file);
    }

    private static IEnumerable<PropertyInfo> Settings()
    {
        // Every public property with a public setter counts as a setting, and this is the set the
        // round-trip test expects the file to carry.
        return typeof(FlibSqlFormatter).GetProperties().Where(property => property.CanWrite && property.SetMethod!.IsPublic);
    }

    private static Dictionary<string, object> EngineSettings(FlibSqlFormatter formatter)
    {
        // Reads the private engine in field m_SqlForm and then its private _settings dictionary,
        // so these tests depend on those field names and types.
        object engine = typeof(FlibSqlFormatter).GetField("m_SqlForm", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(formatter)!;
        return (Dictionary<string, object>)engine.GetType().GetField("_settings", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(engine)!;
    }
}
