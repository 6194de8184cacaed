using System.Data;

namespace weldeDor.FuncLib.Internal;

/// <summary>
/// Turns a DataTable into bytes and back: XML with its schema, so columns, their types, rows and
/// DBNull values survive the round trip.
/// </summary>
internal static class DataTableSerializer
{
    /// <summary>
    /// DataTable.WriteXml needs a table name, so a table without one is written as a named copy.
    /// </summary>
    public static byte[] Serialize(DataTable dataTable)
    {
        if (string.IsNullOrEmpty(dataTable.TableName))
        {
            dataTable = dataTable.Copy();
            dataTable.TableName = "DataTable";
        }

        using MemoryStream memoryStream = new MemoryStream();
        dataTable.WriteXml(memoryStream, XmlWriteMode.WriteSchema);
        return memoryStream.ToArray();
    }

    public static DataTable Deserialize(byte[] bytes)
    {
        DataTable dataTable = new DataTable();
        using MemoryStream memoryStream = new MemoryStream(bytes);
        dataTable.ReadXml(memoryStream);
        return dataTable;
    }
}
