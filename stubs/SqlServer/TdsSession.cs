// STAND-IN: part of the SQL Server stand-in (see Program.cs). One client connection: PRELOGIN with
// TLS inside it, LOGIN7, then batches, sp_executesql calls and transaction requests in TDS packets.
using System.Buffers.Binary;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace SqlServerStandIn;

/// <summary>
/// One client connection: TDS packets in, TDS token streams out.
/// </summary>
internal sealed class TdsSession
{
    private const byte SqlBatch = 0x01, Rpc = 0x03, TabularResult = 0x04, Attention = 0x06,
                       TransactionManager = 0x0E, Login7 = 0x10, PreLogin = 0x12;
    private const byte EncryptOn = 0x01, EncryptNotSupported = 0x02;

    private readonly TcpClient _client;
    private readonly Settings _settings;
    private readonly X509Certificate2 _certificate;
    private Stream _stream;
    private int _packetSize = 4096;
    private SqliteEngine _engine;
    private long _transactionDescriptor;

    public TdsSession(TcpClient client, Settings settings, X509Certificate2 certificate)
    {
        _client = client;
        _settings = settings;
        _certificate = certificate;
    }

    public void Run()
    {
        try
        {
            using (_client)
            {
                NetworkStream network = _client.GetStream();
                _stream = network;
                (byte type, _, byte[] preLogin) = ReadMessage();
                if (type != PreLogin) return;

                // Encryption only when the client asks for it; a client that turns it off gets none.
                byte clientEncryption = PreLoginOption(preLogin, 0x01) ?? EncryptNotSupported;
                // A client that asks for no encryption is answered NOT_SUP here, so its LOGIN7
                // packet, password included, travels unencrypted, unlike SQL Server, which answers
                // ENCRYPT_OFF and still encrypts the login packet.
                bool encrypt = clientEncryption == EncryptOn || clientEncryption == 0x03;
                WriteMessage(TabularResult, PreLoginResponse(encrypt ? EncryptOn : EncryptNotSupported));
                if (encrypt)
                {
                    TdsHandshakeStream handshake = new TdsHandshakeStream(network);
                    SslStream ssl = new SslStream(handshake);
                    ssl.AuthenticateAsServer(new SslServerAuthenticationOptions
                    {
                        ServerCertificate = _certificate,
                        EnabledSslProtocols = SslProtocols.Tls12
                    });
                    handshake.Passthrough = true;
                    _stream = ssl;
                }

                while (true)
                {
                    (type, byte status, byte[] payload) = ReadMessage();
                    // A pooled connection is reset before it is used again.
                    if ((status & 0x18) != 0 && _transactionDescriptor != 0) RollbackSilently();

                    TokenWriter tokens = new TokenWriter();
                    try
                    {
                        switch (type)
                        {
                            case Login7:
                                if (!Login(payload, tokens))
                                {
                                    WriteMessage(TabularResult, tokens.ToArray());
                                    return;
                                }
                                break;
                            case SqlBatch:
                                _engine.Execute(Encoding.Unicode.GetString(payload, AllHeadersLength(payload), payload.Length - AllHeadersLength(payload)), null, tokens, false);
                                break;
                            case Rpc:
                                ExecuteRpc(payload, tokens);
                                break;
                            case TransactionManager:
                                ExecuteTransactionRequest(payload, tokens);
                                break;
                            // Nothing is cancelled here, because each request runs to its end
                            // before the next packet is read, so an attention only gets a DONE
                            // with the attention bit. SQL Server stops the request that is still
                            // running.
                            case Attention:
                                tokens.Done(TokenWriter.DoneToken, TokenWriter.DoneAttention, 0, 0);
                                break;
                            default:
                                throw new NotSupportedException($"The stand-in does not take TDS packets of type 0x{type:X2}.");
                        }
                    }
                    catch (Exception ex) when (ex is not IOException)
                    {
                        // Any exception but an I/O one becomes error 50000 at severity 16 with the
                        // exception's message, and all tokens already written for the request are
                        // dropped. SQL Server reports its own error numbers.
                        tokens.Rewind(0);
                        tokens.Error(50000, 16, ex.Message);
                    }
                    WriteMessage(TabularResult, tokens.ToArray());
                }
            }
        }
        catch (Exception ex)
        {
            // Mostly the client going away; anything else ends only this session.
            if (ex is not (IOException or AuthenticationException or ObjectDisposedException)) Console.WriteLine($"Session ended: {ex}");
        }
        finally
        {
            _engine?.Dispose();
        }
    }

    #region Login

    private bool Login(byte[] login, TokenWriter tokens)
    {
        byte[] Field(int offset) => login.AsSpan(BinaryPrimitives.ReadUInt16LittleEndian(login.AsSpan(offset)),
                                                 2 * BinaryPrimitives.ReadUInt16LittleEndian(login.AsSpan(offset + 2))).ToArray();

        string user = Encoding.Unicode.GetString(Field(40));
        // LOGIN7 sends the password with each byte's nibbles swapped and XORed with 0xA5.
        byte[] password = Field(44).Select(b => (byte)(((b ^ 0xA5) << 4) | ((b ^ 0xA5) >> 4))).ToArray();
        // Integrated security is always refused with error 18456, unlike SQL Server, which can
        // accept Windows logins. Only the one user and password from the settings get in.
        bool integratedSecurity = (login[25] & 0x80) != 0;
        if (integratedSecurity || user != _settings.User || Encoding.Unicode.GetString(password) != _settings.Password)
        {
            tokens.Error(18456, 14, $"Login failed for user '{user}'.");
            return false;
        }

        string database = Encoding.Unicode.GetString(Field(68));
        if (string.IsNullOrEmpty(database)) database = "master";
        if (database.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || database.Contains(".."))
        {
            tokens.Error(4060, 11, $"Cannot open database \"{database}\" requested by the login. The login failed.");
            return false;
        }

        _engine = new SqliteEngine(Path.Combine(_settings.DataFolder, database + ".db"));
        _packetSize = Math.Clamp(BinaryPrimitives.ReadInt32LittleEndian(login.AsSpan(8)), 512, 32767);

        tokens.EnvChange(1, database, "master");
        tokens.EnvChange(7, TokenWriter.Collation, Array.Empty<byte>());
        tokens.EnvChange(4, _packetSize.ToString(), "4096");
        tokens.LoginAck();
        tokens.Done(TokenWriter.DoneToken, 0, 0, 0);
        return true;
    }

    #endregion

    #region Requests

    private void ExecuteRpc(byte[] payload, TokenWriter tokens)
    {
        int position = AllHeadersLength(payload);
        ushort nameLength = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(position));
        position += 2;
        string procedure;
        if (nameLength == 0xFFFF)
        {
            ushort procedureId = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(position));
            procedure = procedureId == 10 ? "sp_executesql" : "procedure " + procedureId;
            position += 2;
        }
        else
        {
            procedure = Encoding.Unicode.GetString(payload, position, nameLength * 2);
            position += nameLength * 2;
        }
        position += 2; // option flags

        List<KeyValuePair<string, object>> parameters = new();
        while (position < payload.Length)
        {
            string name = Encoding.Unicode.GetString(payload, position + 1, payload[position] * 2);
            position += 1 + payload[position] * 2 + 1; // name and status flags
            parameters.Add(new(name, TdsValueReader.Read(payload, ref position)));
        }

        // Only sp_executesql runs, whether it is named or sent as procedure ID 10. Every other
        // procedure, which SQL Server would run, gets error 2812 here.
        if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || parameters.Count == 0 || parameters[0].Value is not string statement)
        {
            tokens.Error(2812, 16, $"Could not find stored procedure '{procedure}'.", TokenWriter.DoneProcToken);
            return;
        }

        // The first parameter is the statement and the second is its parameter declarations. Those
        // declarations are skipped without being read, while SQL Server parses them.
        bool succeeded = _engine.Execute(statement, parameters.Skip(2).ToList(), tokens, true);
        tokens.ReturnStatus(succeeded ? 0 : 1);
        tokens.Done(TokenWriter.DoneProcToken, succeeded ? (ushort)0 : TokenWriter.DoneError, 0, 0);
    }

    private void ExecuteTransactionRequest(byte[] payload, TokenWriter tokens)
    {
        ushort requestType = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(AllHeadersLength(payload)));
        byte[] descriptor = BitConverter.GetBytes(_transactionDescriptor);
        // Only begin, commit and rollback are taken. SQL Server's other transaction manager
        // requests, such as save points, get an error here.
        string sql = requestType switch { 5 => "BEGIN", 7 => "COMMIT", 8 => "ROLLBACK", _ => null };

        string error = sql == null ? $"The stand-in does not take transaction manager requests of type {requestType}." : _engine.ExecuteTransaction(sql);
        if (error != null)
        {
            tokens.Error(50000, 16, error);
            return;
        }

        if (requestType == 5)
        {
            _transactionDescriptor = Environment.TickCount64 + 1;
            tokens.EnvChange(8, BitConverter.GetBytes(_transactionDescriptor), Array.Empty<byte>());
        }
        else
        {
            _transactionDescriptor = 0;
            tokens.EnvChange(requestType == 7 ? (byte)9 : (byte)10, Array.Empty<byte>(), descriptor);
        }
        tokens.Done(TokenWriter.DoneToken, 0, 0, 0);
    }

    private void RollbackSilently()
    {
        _engine?.ExecuteTransaction("ROLLBACK");
        _transactionDescriptor = 0;
    }

    /// <summary>
    /// Batches, calls and transaction requests start with ALL_HEADERS, whose first DWORD is its length.
    /// </summary>
    private static int AllHeadersLength(byte[] payload) => BinaryPrimitives.ReadInt32LittleEndian(payload);

    #endregion

    #region PRELOGIN

    private static byte? PreLoginOption(byte[] preLogin, byte option)
    {
        for (int i = 0; i + 4 < preLogin.Length && preLogin[i] != 0xFF; i += 5)
        {
            if (preLogin[i] == option) return preLogin[BinaryPrimitives.ReadUInt16BigEndian(preLogin.AsSpan(i + 1))];
        }
        return null;
    }

    private static byte[] PreLoginResponse(byte encryption)
    {
        // VERSION, ENCRYPTION, INSTOPT, THREADID (empty), MARS; offsets and lengths big-endian.
        (byte Option, byte[] Data)[] options =
        {
            (0x00, new byte[] { 16, 0, 0x03, 0xE8, 0, 0 }), (0x01, new[] { encryption }), (0x02, new byte[] { 0 }),
            (0x03, Array.Empty<byte>()), (0x04, new byte[] { 0 })
        };
        List<byte> table = new(), data = new();
        int offset = options.Length * 5 + 1;
        foreach ((byte option, byte[] bytes) in options)
        {
            table.AddRange(new[] { option, (byte)((offset + data.Count) >> 8), (byte)(offset + data.Count), (byte)(bytes.Length >> 8), (byte)bytes.Length });
            data.AddRange(bytes);
        }
        table.Add(0xFF);
        return table.Concat(data).ToArray();
    }

    #endregion

    #region Packets

    /// <summary>
    /// Reads packets up to the one marked end of message; gives the type, the first packet's
    /// status and the joined payload.
    /// </summary>
    private (byte Type, byte Status, byte[] Payload) ReadMessage()
    {
        using MemoryStream payload = new MemoryStream();
        byte[] header = new byte[8];
        byte type = 0, status = 0;
        bool first = true;
        while (true)
        {
            _stream.ReadExactly(header);
            if (first)
            {
                (type, status, first) = (header[0], header[1], false);
            }
            byte[] data = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
            _stream.ReadExactly(data);
            payload.Write(data);
            if ((header[1] & 0x01) != 0) return (type, status, payload.ToArray());
        }
    }

    private void WriteMessage(byte type, byte[] message)
    {
        int chunk = _packetSize - 8;
        byte packetId = 1;
        for (int offset = 0; offset == 0 || offset < message.Length; offset += chunk)
        {
            int length = Math.Min(chunk, message.Length - offset);
            byte[] packet = new byte[length + 8];
            packet[0] = type;
            packet[1] = offset + length >= message.Length ? (byte)0x01 : (byte)0x00;
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[6] = packetId++;
            Buffer.BlockCopy(message, offset, packet, 8, length);
            _stream.Write(packet);
        }
        _stream.Flush();
    }

    /// <summary>
    /// During the TLS handshake the TLS records travel inside PRELOGIN packets; afterwards they
    /// pass as they are.
    /// </summary>
    private sealed class TdsHandshakeStream : Stream
    {
        private readonly Stream _inner;
        private int _remaining;

        public TdsHandshakeStream(Stream inner) => _inner = inner;

        public bool Passthrough { get; set; }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (Passthrough) return _inner.Read(buffer, offset, count);
            if (_remaining == 0)
            {
                byte[] header = new byte[8];
                _inner.ReadExactly(header);
                _remaining = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8;
            }
            int read = _inner.Read(buffer, offset, Math.Min(count, _remaining));
            _remaining -= read;
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (Passthrough)
            {
                _inner.Write(buffer, offset, count);
                return;
            }
            byte[] packet = new byte[count + 8];
            packet[0] = PreLogin;
            packet[1] = 0x01;
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            Buffer.BlockCopy(buffer, offset, packet, 8, count);
            _inner.Write(packet);
        }

        public override void Flush() => _inner.Flush();
        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }

    #endregion
}
