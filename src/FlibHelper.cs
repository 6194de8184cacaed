namespace weldeDor.FuncLib;

/// <summary>
/// Small helpers about the running process.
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
}
