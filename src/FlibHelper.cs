using System.Data.Common;
using System.Text;

namespace weldeDor.FuncLib;

/// <summary>
/// Small helpers about the running process and connection strings.
/// </summary>
public static class FlibHelper
{
    /// <summary>
    /// Gets the name of the user running the process.
    /// </summary>
    public static string GetCurrentUser()
    {
        return Environment.UserName;
    }

    /// <summary>
    /// Gets the current directory of the process.
    /// </summary>
    public static string GetCurrentDirectory()
    {
        return Directory.GetCurrentDirectory();
    }

    /// <summary>
    /// Quotes a connection string value that holds a separator, quote or blank, e.g. a;b becomes
    /// "a;b", so it stays one value; other values are returned as they are.
    /// </summary>
    internal static string QuoteConnectionStringValue(string value)
    {
        var pair = new StringBuilder();
        DbConnectionStringBuilder.AppendKeyValuePair(pair, "Value", value);
        return pair.ToString("Value=".Length, pair.Length - "Value=".Length);
    }
}
