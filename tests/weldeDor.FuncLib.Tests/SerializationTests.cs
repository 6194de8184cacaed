/*
 * Checks that FlibSerialization turns objects and DataTables into bytes and back, and that
 * FlibCompression shrinks byte arrays and restores them. All tests in the class share one
 * serializer, built on a provider. The assertions also fix how null and empty inputs are answered.
 */
using System.Data;
using Xunit;

namespace weldeDor.FuncLib.Tests;

public class SerializationTests
{
    private readonly FlibSerialization _serialization = new FlibSerialization(new FlibProvider("SerializationTest"));

    [Fact]
    public void ObjectRoundTrip()
    {
        List<string> list = new List<string> { "a", "b" };
        Assert.Equal(list, _serialization.Deserialize(_serialization.Serialize(list)));

        // Null and empty inputs are not errors: serializing null gives an empty array, and both
        // null and an empty array deserialize to null.
        Assert.Empty(_serialization.Serialize(null));
        Assert.Null(_serialization.Deserialize(null));
        Assert.Null(_serialization.Deserialize(Array.Empty<byte>()));
    }

    [Fact]
    public void DataTableRoundTripWithAndWithoutCompression()
    {
        DataTable table = new DataTable();
        table.Columns.Add("Id", typeof(int));
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Created", typeof(DateTime));
        table.Rows.Add(1, "Pen", new DateTime(2026, 3, 5));
        // The second row holds DBNull in two columns, so the round trip has to keep nulls as
        // DBNull rather than turn them into default values.
        table.Rows.Add(2, DBNull.Value, DBNull.Value);

        // The same flag is given to SerializeDataTable and DeserializeDataTable, and each pass
        // checks that column types and row values survive.
        foreach (bool compression in new[] { false, true })
        {
            byte[] bytes = _serialization.SerializeDataTable(table, compression);
            DataTable copy = _serialization.DeserializeDataTable(bytes, compression);

            Assert.Equal(new[] { typeof(int), typeof(string), typeof(DateTime) }, copy.Columns.Cast<DataColumn>().Select(column => column.DataType));
            Assert.Equal(new object[] { 1, "Pen", new DateTime(2026, 3, 5) }, copy.Rows[0].ItemArray);
            Assert.Equal(new object[] { 2, DBNull.Value, DBNull.Value }, copy.Rows[1].ItemArray);
        }
        // Serializing leaves the caller's table unnamed, as it was built.
        Assert.Equal(string.Empty, table.TableName);
        Assert.Throws<ArgumentNullException>(() => _serialization.DeserializeDataTable(null, false));
    }

    [Fact]
    public void CompressionRoundTrip()
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(new string('x', 1000));
        byte[] compressed = FlibCompression.Compress(bytes);
        // A thousand repeated characters compress well, so the output is expected to be shorter
        // than the input.
        Assert.True(compressed.Length < bytes.Length);
        Assert.Equal(bytes, FlibCompression.Decompress(compressed));

        // Null and empty are answered differently: Compress returns null for null, while
        // Decompress returns an empty array for an empty one.
        Assert.Null(FlibCompression.Compress(null));
        Assert.Empty(FlibCompression.Decompress(Array.Empty<byte>()));
    }
}
