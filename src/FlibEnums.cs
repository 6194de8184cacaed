namespace weldeDor.FuncLib;

/// <summary>
/// Enums shared by the classes of weldeDor.FuncLib.
/// </summary>
public static class FlibEnums
{
    /// <summary>
    /// The Serilog sinks a FlibProvider can write to.
    /// </summary>
    public enum Sinks
    {
        Console,
        File,
        Seq,
        Sql
    }

    /// <summary>
    /// How FlibXml.XMLNodeAdd places a new node under its parent.
    /// </summary>
    public enum FlibXmlModes
    {
        Append
    }
}
