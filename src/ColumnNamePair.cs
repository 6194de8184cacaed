namespace weldeDor.FuncLib;

/// <summary>
/// A column name and its value, as FlibMySqlStatement collects them.
/// </summary>
public class ColumnNamePair
{
    public string Name { get; set; }
    public object Value { get; set; }
}
