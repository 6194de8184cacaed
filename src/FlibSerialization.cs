/*
 * Converts objects and DataTables to byte arrays and back for storage or transfer, logging any
 * failure through the FlibProvider logger and rethrowing it. General objects go through
 * BinaryFormatter, which requires every type in the object graph to be marked serializable.
 * DataTables go through Internal.DataTableSerializer, optionally wrapped in FlibCompression. The
 * reading side has to pass the same compression choice that the writing side used.
 */
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace weldeDor.FuncLib;

public class FlibSerialization
{
    private readonly FlibProvider _flibProvider;

    public FlibSerialization(FlibProvider funcLibProvider)
    {
        _flibProvider = funcLibProvider;
    }

    /// <summary>
    /// Seralizes an object (i.e. collections, classes or exceptions) to a byte array.
    /// </summary>
    /// <param name="obj">serializable object</param>
    /// <returns>deserialized object as btye array</returns>
    /// <exception cref="Exception"></exception>
    public byte[] Serialize(object obj)
    {
        var methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        try
        {
            if (obj == null)
            {
                // Null becomes an empty array, and Deserialize turns an empty array back into
                // null, so null survives a round trip.
                return Array.Empty<byte>();
            }

            IFormatter binaryFormatter = new BinaryFormatter();
            // ToArray below copies just the bytes that were written, not the stream's whole
            // internal buffer.
            var memoryStream = new MemoryStream();
            // Throws for any type in the graph that is not marked serializable; that exception is
            // logged and rethrown.
            binaryFormatter.Serialize(memoryStream, obj);
            return memoryStream.ToArray();
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Deserializes a byte array to object (i.e. collections, classes or exceptions).
    /// </summary>
    /// <param name="bytes">deserialized object as btye array</param>
    /// <returns>serializable object</returns>
    public object Deserialize(byte[] bytes)
    {
        var methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        try
        {
            if (bytes == null || bytes.Length == 0)
            {
                // Null or empty input yields null instead of an exception.
                return null;
            }

            IFormatter binaryFormatter = new BinaryFormatter();
            var memoryStream = new MemoryStream(bytes);
            // The result is typed as object, so callers cast it to the type that was originally
            // serialized.
            return binaryFormatter.Deserialize(memoryStream);
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Serializes a DataTable to a byte array with optional compression
    /// (supports EasyClient Server communication with SrvBusinessObject.UseDataCompression defined)
    /// </summary>
    /// <param name="dataTable">any DataTable</param>
    /// <param name="enableCompression">use Deflate compression (FlibCompression)</param>
    /// <returns>bytes with or without compression</returns>
    public byte[] SerializeDataTable(DataTable dataTable, bool enableCompression)
    {
        var methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        try
        {
            // Compression wraps the already serialized bytes, so DeserializeDataTable must
            // decompress before it deserializes.
            return enableCompression ? FlibCompression.Compress(Internal.DataTableSerializer.Serialize(dataTable)) : Internal.DataTableSerializer.Serialize(dataTable);
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Deserializes a byte array to a DataTable with optional decompression
    /// (supports EasyClient Server communication with SrvBusinessObject.UseDataCompression defined)
    /// </summary>
    /// <param name="bytes">any byte array (e.g. response of SrvBusinessContext.DoCallServer)</param>
    /// <param name="enableDecompression">used to decompress bytes compressed with SerializeDataTable</param>
    /// <returns>byte[] DataTable</returns>
    public DataTable DeserializeDataTable(byte[] bytes, bool enableDecompression)
    {
        var methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
        try
        {
            // The flag must match the one given to SerializeDataTable, because decompression
            // undoes that wrapping before the table is rebuilt.
            return enableDecompression ? Internal.DataTableSerializer.Deserialize(FlibCompression.Decompress(bytes)) : Internal.DataTableSerializer.Deserialize(bytes);
        }
        catch (Exception ex)
        {
            _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
            throw;
        }
    }
}
