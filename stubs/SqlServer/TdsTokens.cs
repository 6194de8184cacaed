// STAND-IN: part of the SQL Server stand-in (see Program.cs). Writes the TDS token stream of an
// answer and reads the values of RPC parameters.
using System.Buffers.Binary;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

internal enum SqlKind { BigInt, Int, SmallInt, TinyInt, Bit, Float, Real, Decimal, DateTime, DateTime2, Date, Guid, Binary, Text }

/// <summary>
/// The SQL Server type a result column is sent as.
/// </summary>
internal sealed record ColumnType(SqlKind Kind, byte Precision = 18, byte Scale = 0);

/// <summary>
/// Builds a TDS token stream (little-endian), as the server's answer to one request.
/// </summary>
internal sealed class TokenWriter
{
    public const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
    public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    public const ushort SelectCommand = 0xC1;

    /// <summary>
    /// SQL_Latin1_General_CP1_CI_AS
    /// </summary>
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    private static readonly DateTime SqlDateTimeEpoch = new DateTime(1900, 1, 1);
    private static readonly string[] DateFormats =
    {
        "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.FFFFFFF", "yyyyMMdd", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd"
    };

    private readonly MemoryStream _buffer = new MemoryStream();
    private readonly BinaryWriter _writer;
    private long _lastDoneStatus = -1;

    public TokenWriter() => _writer = new BinaryWriter(_buffer, Encoding.Unicode);

    public long Position => _buffer.Position;

    /// <summary>
    /// Drops what was written after position, such as a result set that failed halfway.
    /// </summary>
    public void Rewind(long position)
    {
        _buffer.SetLength(position);
        if (_lastDoneStatus >= position) _lastDoneStatus = -1;
    }

    /// <summary>
    /// The answer; its last DONE token no longer says that more follows.
    /// </summary>
    public byte[] ToArray()
    {
        byte[] bytes = _buffer.ToArray();
        if (_lastDoneStatus >= 0) bytes[_lastDoneStatus] &= unchecked((byte)~DoneMore);
        return bytes;
    }

    public void EnvChange(byte type, string newValue, string oldValue)
    {
        WithLength(0xE3, () =>
        {
            _writer.Write(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        });
    }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        WithLength(0xE3, () =>
        {
            _writer.Write(type);
            _writer.Write((byte)newValue.Length);
            _writer.Write(newValue);
            _writer.Write((byte)oldValue.Length);
            _writer.Write(oldValue);
        });
    }

    public void LoginAck()
    {
        WithLength(0xAD, () =>
        {
            _writer.Write((byte)1); // SQL_TSQL
            // The login acknowledgement always names TDS 7.4, whatever version the client asked
            // for, while SQL Server answers with a version both sides support.
            _writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
            BVarChar("SQL Server stand-in");
            _writer.Write(new byte[] { 16, 0, 0x03, 0xE8 });
        });
    }

    /// <summary>
    /// Writes an ERROR token and the DONE token that ends the failed request.
    /// </summary>
    public void Error(int number, byte severity, string message, byte doneToken = DoneToken)
    {
        WithLength(0xAA, () =>
        {
            _writer.Write(number);
            _writer.Write((byte)1); // state
            _writer.Write(severity);
            _writer.Write((ushort)message.Length);
            _writer.Write(Encoding.Unicode.GetBytes(message));
            // The server name is always localhost, the procedure name is left empty and the line
            // number is always 1. SQL Server reports its instance name and the failing procedure
            // and line.
            BVarChar("localhost");
            BVarChar(string.Empty);
            _writer.Write(1); // line number
        });
        Done(doneToken, DoneError, 0, 0);
    }

    public void Done(byte token, ushort status, ushort command, long rowCount)
    {
        _writer.Write(token);
        _lastDoneStatus = _buffer.Position;
        _writer.Write((ushort)(status | DoneMore));
        _writer.Write(command);
        _writer.Write(rowCount);
    }

    public void ReturnStatus(int value)
    {
        _writer.Write((byte)0x79);
        _writer.Write(value);
    }

    public void ColMetadata(IReadOnlyList<string> names, IReadOnlyList<ColumnType> types)
    {
        _writer.Write((byte)0x81);
        _writer.Write((ushort)names.Count);
        for (int i = 0; i < names.Count; i++)
        {
            _writer.Write(0); // user type
            // Every column is declared nullable and of user type 0, whether or not its values can
            // be null, unlike SQL Server, which reports each column's real nullability.
            _writer.Write((ushort)0x0001); // nullable
            WriteTypeInfo(types[i]);
            BVarChar(names[i]);
        }
    }

    /// <summary>
    /// Writes one row; a value that does not convert to its column's type throws.
    /// </summary>
    public void Row(IReadOnlyList<ColumnType> types, object[] values)
    {
        _writer.Write((byte)0xD1);
        for (int i = 0; i < types.Count; i++) WriteValue(types[i], values[i]);
    }

    private void WriteTypeInfo(ColumnType type)
    {
        switch (type.Kind)
        {
            case SqlKind.BigInt: _writer.Write(new byte[] { 0x26, 8 }); break;
            case SqlKind.Int: _writer.Write(new byte[] { 0x26, 4 }); break;
            case SqlKind.SmallInt: _writer.Write(new byte[] { 0x26, 2 }); break;
            case SqlKind.TinyInt: _writer.Write(new byte[] { 0x26, 1 }); break;
            case SqlKind.Bit: _writer.Write(new byte[] { 0x68, 1 }); break;
            case SqlKind.Float: _writer.Write(new byte[] { 0x6D, 8 }); break;
            case SqlKind.Real: _writer.Write(new byte[] { 0x6D, 4 }); break;
            case SqlKind.Decimal: _writer.Write(new byte[] { 0x6A, 17, type.Precision, type.Scale }); break;
            case SqlKind.DateTime: _writer.Write(new byte[] { 0x6F, 8 }); break;
            // DATETIME2 is always declared with scale 7, so every value takes 8 bytes: 5 for the
            // time in 100 ns ticks and 3 for the day. SQL Server sends the column's declared scale
            // instead.
            case SqlKind.DateTime2: _writer.Write(new byte[] { 0x2A, 7 }); break;
            case SqlKind.Date: _writer.Write((byte)0x28); break;
            case SqlKind.Guid: _writer.Write(new byte[] { 0x24, 16 }); break;
            // Binary and text columns are always declared as varbinary(max) and nvarchar(max), so
            // their values go in PLP form, while SQL Server declares each column's own type and
            // length.
            case SqlKind.Binary: _writer.Write(new byte[] { 0xA5, 0xFF, 0xFF }); break; // varbinary(max)
            default:
                _writer.Write(new byte[] { 0xE7, 0xFF, 0xFF }); // nvarchar(max)
                _writer.Write(Collation);
                break;
        }
    }

    private void WriteValue(ColumnType type, object value)
    {
        CultureInfo invariant = CultureInfo.InvariantCulture;
        if (value == null)
        {
            if (type.Kind is SqlKind.Binary or SqlKind.Text) _writer.Write(ulong.MaxValue); // PLP null
            else _writer.Write((byte)0);
            return;
        }

        switch (type.Kind)
        {
            case SqlKind.BigInt: _writer.Write((byte)8); _writer.Write(Convert.ToInt64(value, invariant)); break;
            case SqlKind.Int: _writer.Write((byte)4); _writer.Write(Convert.ToInt32(value, invariant)); break;
            case SqlKind.SmallInt: _writer.Write((byte)2); _writer.Write(Convert.ToInt16(value, invariant)); break;
            case SqlKind.TinyInt: _writer.Write((byte)1); _writer.Write(Convert.ToByte(value, invariant)); break;
            case SqlKind.Bit:
                _writer.Write((byte)1);
                _writer.Write(value is string text && !long.TryParse(text, out _) ? bool.Parse(text) : Convert.ToInt64(value, invariant) != 0);
                break;
            case SqlKind.Float: _writer.Write((byte)8); _writer.Write(Convert.ToDouble(value, invariant)); break;
            case SqlKind.Real: _writer.Write((byte)4); _writer.Write(Convert.ToSingle(value, invariant)); break;
            case SqlKind.Decimal:
                decimal number = Math.Round(Convert.ToDecimal(value is string digits ? decimal.Parse(digits, NumberStyles.Float, invariant) : value, invariant), type.Scale);
                BigInteger unscaled = BigInteger.Abs(new BigInteger(number * (decimal)Math.Pow(10, type.Scale)));
                byte[] magnitude = new byte[16];
                unscaled.TryWriteBytes(magnitude, out _, isUnsigned: true);
                _writer.Write((byte)17);
                _writer.Write(number >= 0 ? (byte)1 : (byte)0);
                _writer.Write(magnitude);
                break;
            case SqlKind.DateTime:
                DateTime dateTime = ToDateTime(value);
                long ticks = (long)Math.Round(dateTime.TimeOfDay.TotalMilliseconds * 0.3); // 1/300 s
                int days = (dateTime.Date - SqlDateTimeEpoch).Days + (int)(ticks / 25920000);
                _writer.Write((byte)8);
                _writer.Write(days);
                _writer.Write((uint)(ticks % 25920000));
                break;
            case SqlKind.DateTime2:
                DateTime dateTime2 = ToDateTime(value);
                _writer.Write((byte)8);
                WriteLittleEndian(dateTime2.TimeOfDay.Ticks, 5);
                WriteLittleEndian(dateTime2.Date.Ticks / TimeSpan.TicksPerDay, 3);
                break;
            case SqlKind.Date:
                _writer.Write((byte)3);
                WriteLittleEndian(ToDateTime(value).Date.Ticks / TimeSpan.TicksPerDay, 3);
                break;
            case SqlKind.Guid:
                _writer.Write((byte)16);
                _writer.Write((value is byte[] guidBytes ? new Guid(guidBytes) : Guid.Parse(Convert.ToString(value, invariant)!)).ToByteArray());
                break;
            case SqlKind.Binary:
                WritePlp(value as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(value, invariant)!));
                break;
            default:
                string textValue = value switch
                {
                    byte[] bytes => "0x" + Convert.ToHexString(bytes),
                    double real => real.ToString("R", invariant),
                    _ => Convert.ToString(value, invariant)
                };
                WritePlp(Encoding.Unicode.GetBytes(textValue!));
                break;
        }
    }

    private static DateTime ToDateTime(object value)
    {
        string text = Convert.ToString(value, CultureInfo.InvariantCulture)!.Trim();
        return DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime exact)
                   ? exact
                   : DateTime.Parse(text, CultureInfo.InvariantCulture);
    }

    private void WritePlp(byte[] bytes)
    {
        _writer.Write((ulong)bytes.Length);
        if (bytes.Length > 0)
        {
            _writer.Write(bytes.Length);
            _writer.Write(bytes);
        }
        _writer.Write(0); // terminator
    }

    private void WriteLittleEndian(long value, int byteCount)
    {
        for (int i = 0; i < byteCount; i++) _writer.Write((byte)(value >> (8 * i)));
    }

    private void BVarChar(string value)
    {
        _writer.Write((byte)value.Length);
        _writer.Write(Encoding.Unicode.GetBytes(value));
    }

    /// <summary>
    /// Writes a token whose body is preceded by its length as a USHORT.
    /// </summary>
    private void WithLength(byte token, Action body)
    {
        _writer.Write(token);
        long lengthPosition = _buffer.Position;
        _writer.Write((ushort)0);
        body();
        long end = _buffer.Position;
        _buffer.Position = lengthPosition;
        _writer.Write((ushort)(end - lengthPosition - 2));
        _buffer.Position = end;
    }
}

/// <summary>
/// Reads one RPC parameter value (TYPE_INFO, then the value) as a .NET value for SQLite. Only the
/// types that the MSSqlServer sink's parameters are sent as: NVARCHAR (short and max) and DATETIME2.
/// </summary>
internal static class TdsValueReader
{
    public static object Read(byte[] data, ref int position)
    {
        byte type = data[position++];
        switch (type)
        {
            case 0x2A: // DATETIME2
            {
                byte scale = data[position++];
                byte length = data[position++];
                int start = position;
                position += length;
                if (length == 0) return null;
                int timeLength = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                long time = LittleEndian(data, start, timeLength) * (long)Math.Pow(10, 7 - scale);
                return new DateTime(LittleEndian(data, start + timeLength, 3) * TimeSpan.TicksPerDay + time);
            }
            case 0xE7: // NVARCHAR
            {
                ushort maximumLength = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(position));
                position += 2 + 5; // maximum length, collation
                byte[] bytes = maximumLength == 0xFFFF ? ReadPlp(data, ref position) : ReadShortLength(data, ref position);
                return bytes == null ? null : Encoding.Unicode.GetString(bytes);
            }
            default:
                throw new NotSupportedException($"The stand-in does not take parameters of TDS type 0x{type:X2}.");
        }
    }

    private static byte[] ReadShortLength(byte[] data, ref int position)
    {
        ushort length = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(position));
        position += 2;
        if (length == 0xFFFF) return null;
        position += length;
        return data.AsSpan(position - length, length).ToArray();
    }

    private static byte[] ReadPlp(byte[] data, ref int position)
    {
        ulong total = BinaryPrimitives.ReadUInt64LittleEndian(data.AsSpan(position));
        position += 8;
        if (total == ulong.MaxValue) return null;
        using MemoryStream bytes = new MemoryStream();
        while (true)
        {
            int chunk = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(position));
            position += 4;
            if (chunk == 0) return bytes.ToArray();
            bytes.Write(data, position, chunk);
            position += chunk;
        }
    }

    private static long LittleEndian(byte[] data, int start, int length)
    {
        long value = 0;
        for (int i = length - 1; i >= 0; i--) value = (value << 8) | data[start + i];
        return value;
    }
}
