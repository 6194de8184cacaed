// Example: scripts a small class to SQL Server statements, formats the CREATE TABLE script and logs
// each step to the console and to the FuncLibCore log file. Needs no server.
using weldeDor.FuncLib;

FlibProvider provider = new FlibProvider("Example", null, FlibEnums.Sinks.Console, FlibEnums.Sinks.File);
provider.Log.Information("Scripting {Table}", nameof(Product));

FlibClassToSql classToSql = new FlibClassToSql(provider);
Product product = new Product { Name = "Pen", Price = 1.25m, Added = new DateTime(2026, 12, 14) };
string createTable = classToSql.ScriptCreateTable(product);
Console.WriteLine(createTable);
Console.WriteLine(classToSql.ScriptInsert(product));
Console.WriteLine(classToSql.ScriptSelect(product, "Price > 1", "Name"));

provider.Log.Information("Formatting the CREATE TABLE script");
FlibSqlFormatter formatter = new FlibSqlFormatter { IndentionWidth = 4 };
formatter.FormatSqlString(createTable);
Console.WriteLine(formatter.GetFormattedSqlString());

provider.Log.Information("Done; the log file is {LogFile}", Directory.GetFiles(".", "FuncLibCore*.log").FirstOrDefault());
provider.CloseAndFlushLogger();

public class Product
{
    [FlibSqlColumnInt("Id", isIdentity: true, setPrimaryKey: true)] public int Id { get; set; }
    [FlibSqlColumnNVarChar(false, 100)] public string Name { get; set; }
    [FlibSqlColumnDecimal(false, 10, 2)] public decimal Price { get; set; }
    [FlibSqlColumnDateTime(false, false, "GETDATE()")] public DateTime Added { get; set; }
}
