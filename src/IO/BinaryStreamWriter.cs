using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace IO
{
    /// <summary>
    /// Writes values to a stream, the mirror of the static BinaryStreamReader helpers: every number
    /// has its byte order swapped (big-endian on the wire), a string is an int16 byte length then its
    /// bytes unswapped, and a Vector3 is three floats. BinaryNullStream counts the same sizes.
    /// </summary>
    public static class BinaryStreamWriter
    {
        // 静的関数.
        private static void Write(Stream stream, byte[] buffer, bool isChangeByteOrder = true)
        {
            // The reader reverses what it reads, so the writer reverses what it writes.
            if (isChangeByteOrder)
            {
                BinaryStreamUtil.ChangeByteOrder(buffer, 0, buffer.Length);
            }
            stream.Write(buffer, 0, buffer.Length);
        }

        public static void Write(Stream stream, short value)
        {
            Write(stream, BitConverter.GetBytes(value));
        }

        public static void Write(Stream stream, ushort value)
        {
            Write(stream, BitConverter.GetBytes(value));
        }

        public static void Write(Stream stream, int value)
        {
            Write(stream, BitConverter.GetBytes(value));
        }

        public static void Write(Stream stream, uint value)
        {
            Write(stream, BitConverter.GetBytes(value));
        }

        public static void Write(Stream stream, long value)
        {
            Write(stream, BitConverter.GetBytes(value));
        }

        public static void Write(Stream stream, float value)
        {
            Write(stream, BitConverter.GetBytes(value));
        }

        public static void Write(Stream stream, string value, Encoding encoding)
        {
            // The length prefix counts bytes in the given encoding, not characters; null is
            // written as an empty string, which ReadString gives back as "".
            byte[] bytes = encoding.GetBytes(value ?? string.Empty);
            Write(stream, (short)bytes.Length);
            Write(stream, bytes, false);
        }

        public static void Write(Stream stream, Vector3 value)
        {
            // x, y, z: the order ReadVector3 reads them in.
            Write(stream, value.x);
            Write(stream, value.y);
            Write(stream, value.z);
        }
    }
}
