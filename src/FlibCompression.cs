using System;
using System.IO;
using System.IO.Compression;

namespace weldeDor.FuncLib
{
    public static class FlibCompression
    {
        /// <summary>
        /// Compresses a given byte Array (e.g. file stream) using DeflateStream - See ToArray.
        /// </summary>
        /// <remarks>ToArray Method
        /// https://learn.microsoft.com/en-us/dotnet/api/system.io.memorystream.toarray
        /// Some overloads of the MemoryStream constructor create streams that are not resizable and whose contents are not visible to other code.
        /// You cannot use the ToArray method on these streams.
        /// </remarks>
        public static byte[] Compress(byte[] bytes)
        {
            // Null and empty input are returned as they are, so null stays null and never turns
            // into an empty array.
            if (bytes == null || bytes.Length == 0) return bytes;

            //Read stream and compress it...
            using MemoryStream ms = new ();
            // The DeflateStream must be disposed before ToArray is called, because disposing
            // flushes the final compressed block into ms. Reading earlier would return truncated
            // data.
            using (DeflateStream ds = new (ms, CompressionMode.Compress))
                ds.Write(bytes, 0, bytes.Length);

            return ms.ToArray();
        }

        /// <summary>
        /// Decompresses a given byte Array (e.g. file stream) using DeflateStream - See ToArray.
        /// </summary>
        /// <remarks>ToArray Method
        /// https://learn.microsoft.com/en-us/dotnet/api/system.io.memorystream.toarray
        /// Some overloads of the MemoryStream constructor create streams that are not resizable and whose contents are not visible to other code.
        /// You cannot use the ToArray method on these streams.
        /// </remarks>
        public static byte[] Decompress(byte[] bytes)
        {
            //Don't decompress if there are no compressed bytes...
            if (bytes == null || bytes.Length == 0) return bytes;

            //Read stream and decompress it...
            using MemoryStream ms = new ();
            using MemoryStream msCompressed = new (bytes);
            // The input buffer is read only. Output grows in a resizable MemoryStream, so any
            // compression ratio fits.
            using (DeflateStream ds = new (msCompressed, CompressionMode.Decompress))
                ds.CopyTo(ms);

            //File should be decompressed now...
            return ms.ToArray();
        }
    }
}
