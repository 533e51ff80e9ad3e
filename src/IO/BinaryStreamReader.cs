/*
 * Decodes numbers, booleans, characters, strings and arrays with a 16-bit count prefix, and
 * Vector3 values, from a Stream. Every read ends in the static Read(stream, buffer, offset, size,
 * count, swap), which makes one Stream.Read call for size*count bytes and, when swap is true,
 * passes them to BinaryStreamUtil.ChangeByteOrder. The generic Read<T> overloads then turn each
 * size-byte slice into a value through a converter delegate. Static helpers take the stream as an
 * argument and request the swap for everything except string text. Instance helpers use the
 * wrapped stream and swap only when the reader was built with changeByteOrder. Short reads return
 * default values or empty arrays instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using Solnemex.Extension.Standard;
using UnityEngine;

namespace IO
{
    /// <summary>
    /// Holds one stream and its decoding settings. Each instance read advances that stream, so
    /// calls must follow the order in which the values were written.
    /// </summary>
    public class BinaryStreamReader : IDisposable
    {
        /// <summary>
        /// The byte-array overloads wrap the array in a new MemoryStream. Overloads without the
        /// extra flags swap byte order and do not keep the stream, so Close will close it.
        /// </summary>
        public BinaryStreamReader(byte[] input)
            : this(new MemoryStream(input), Encoding.UTF8, true, false)
        {
        }

        public BinaryStreamReader(Stream input)
            : this(input, Encoding.UTF8, true, false)
        {
        }

        public BinaryStreamReader(byte[] input, Encoding encode)
            : this(new MemoryStream(input), encode, true, false)
        {
        }

        public BinaryStreamReader(Stream input, Encoding encode)
            : this(input, encode, true, false)
        {
        }

        public BinaryStreamReader(byte[] input, Encoding encode, bool changeByteOrder)
            : this(new MemoryStream(input), encode, changeByteOrder, false)
        {
        }

        public BinaryStreamReader(Stream input, Encoding encode, bool changeByteOrder)
            : this(input, encode, changeByteOrder, false)
        {
        }

        public BinaryStreamReader(byte[] input, Encoding encode, bool changeByteOrder, bool keepStream)
            : this(new MemoryStream(input), encode, changeByteOrder, keepStream)
        {
        }

        /// <summary>
        /// Every constructor chains to the four-argument one, which overwrites these initial
        /// values. The defaults that take effect are the ones passed by the chaining constructors.
        /// </summary>
        private Stream _stream;
        private Encoding _encoding = Encoding.UTF8;
        private bool _isChangeByteOrder = true;
        private bool _isKeepStream = true;
        /// <summary>
        /// Starts at LONG_SIZE bytes, and GetSharedReadBuffer replaces it when a larger size is
        /// asked for.
        /// </summary>
        private byte[] _sharedReadBuffer = new byte[TypeSize.LONG_SIZE];

        public BinaryStreamReader(Stream input, Encoding encode, bool changeByteOrder, bool keepStream)
        {
            this.stream = input;
            this.encoding = encode;
            this.isChangeByteOrder = changeByteOrder;
            this.isKeepStream = keepStream;
        }

        /// <summary>
        /// The setters are protected, so a subclass can replace the stream or the settings after
        /// construction. The virtual members read through these properties.
        /// </summary>
        public virtual Stream stream
        {
            get
            {
                return _stream;
            }
            protected set
            {
                _stream = value;
            }
        }

        public virtual Encoding encoding
        {
            get
            {
                return _encoding;
            }
            protected set
            {
                _encoding = value;
            }
        }

        public virtual bool isChangeByteOrder
        {
            get
            {
                return _isChangeByteOrder;
            }
            protected set
            {
                _isChangeByteOrder = value;
            }
        }

        public virtual bool isKeepStream
        {
            get
            {
                return _isKeepStream;
            }
            protected set
            {
                _isKeepStream = value;
            }
        }

        public virtual byte[] sharedReadBuffer
        {
            get
            {
                return _sharedReadBuffer;
            }

            protected set
            {
                _sharedReadBuffer = value;
            }
        }

        /// <summary>
        /// Returns the same array on each call while it is large enough, zeroing the whole of it
        /// first; otherwise it allocates a new array of exactly size bytes. Contents are valid only
        /// until the next call.
        /// </summary>
        protected virtual byte[] GetSharedReadBuffer(int size)
        {
            if (sharedReadBuffer.IsNull() || sharedReadBuffer.Length < size)
            {
                sharedReadBuffer = new byte[size];
            }
            else
            {
                Array.Clear(sharedReadBuffer, 0, sharedReadBuffer.Length);
            }

            return sharedReadBuffer;
        }

        public virtual bool canRead
        {
            get
            {
                return stream.CanRead;
            }
        }

        public virtual bool canSeek
        {
            get
            {
                return stream.CanSeek;
            }
        }


        public virtual bool canWrite
        {
            get
            {
                return stream.CanWrite;
            }
        }

        public virtual long length
        {
            get
            {
                return stream.Length;
            }
        }

        /// <summary>
        /// Setting the position needs a seekable stream; by the Stream contract, a stream that
        /// cannot seek rejects it.
        /// </summary>
        public virtual long position
        {
            get
            {
                return stream.Position;
            }
            set
            {
                stream.Position = value;
            }
        }

        /// <summary>
        /// バッファに蓄積されたデータを流す.
        /// </summary>
        public virtual void Flush()
        {
            stream.Flush();
        }

        /// <summary>
        /// Seek, Flush and SetLength pass straight through to the wrapped stream.
        /// </summary>
        public virtual long Seek(long offset, SeekOrigin loc)
        {
            return stream.Seek(offset, loc);
        }

        public virtual void SetLength(long value)
        {
            stream.SetLength(value);
        }


        // 静的関数.
        public static int Read(Stream stream, byte[] buffer, int offset, int size, int count = 1, bool isChangeByteOrder = true)
        {
            // One Stream.Read call asks for all size*count bytes. A stream may return fewer, so
            // readSize can be less than requested.
            int readSize = stream.Read(buffer, offset, size * count);
            // Only a result shorter than one element counts as failure and yields 0. For example,
            // size 4 and count 3 with 8 bytes available returns 8, and those 8 bytes still reach
            // the byte-order step.
            if (readSize < size)
            {
                return 0;
            }

            if (isChangeByteOrder)
            {
                // リトルエンディアンからビットエンディアンにデータの並びを変えます.
                BinaryStreamUtil.ChangeByteOrder(buffer, offset, size, count);
            }

            return readSize;
        }

        public static T Read<T>(Func<byte[], T> converter, Stream stream, byte[] buffer, int size, bool isChangeByteOrder = true)
        {
            // Reads into the start of the buffer, so the converter finds the value at index 0.
            int readCount = Read(stream, buffer, 0, size, 1, isChangeByteOrder);
            // A short read gives default(T), so 0, false or null can mean either that value or too
            // little data.
            if (readCount < size)
            {
                return default(T); // default is nil, null, false, 0.
            }

            return converter(buffer);
        }

        public static T[] Read<T>(Func<byte[], T> converter, Stream stream, byte[] buffer, int size, int count, bool isChangeByteOrder = true)
        {
            // The whole array is read in one call, and anything short of size*count bytes gives an
            // empty array rather than a partial one.
            int len = Read(stream, buffer, 0, size, count, isChangeByteOrder);
            if (len < size * count)
            {
                return new T[0];
            }

            T[] ret = new T[count];
            // tmp is reused for every element, so the converter must copy anything it keeps. With
            // size 4 and count 3, offsets 0, 4 and 8 are copied in turn.
            byte[] tmp = new byte[size];
            for (int i = 0; i < count; i++)
            {
                Buffer.BlockCopy(buffer, size * i, tmp, 0, size);
                ret[i] = converter(tmp);
            }

            return ret;
        }

        public virtual void Close()
        {
            // With keepStream true, the caller stays responsible for closing the stream.
            if (!isKeepStream)
            {
                stream.Close();
            }
        }

        public static int Read(Stream stream, int offset, int size, int count = 1, bool isChangeByteOrder = true)
        {
            // Reads into a fresh buffer and returns only the byte count. The bytes are not handed
            // back, so the call just advances the stream.
            return Read(stream, new byte[size * count], offset, size, count, isChangeByteOrder);
        }

        public static T Read<T>(Func<byte[], T> converter, Stream stream, int size, bool isChangeByteOrder = true)
        {
            // These overloads allocate a new buffer on each call, so calls never share storage.
            return Read(converter, stream, new byte[size], size, isChangeByteOrder);
        }

        public static T[] Read<T>(Func<byte[], T> converter, Stream stream, int size, int count, bool isChangeByteOrder = true)
        {
            return Read(converter, stream, new byte[size * count], size, count, isChangeByteOrder);
        }

        public static bool ReadBoolean(Stream stream)
        {
            // Static helpers always pass true, so the swap is requested whatever setting any
            // reader instance has.
            return Read(buf => buf[0] != 0, stream, TypeSize.BYTE_SIZE, true);
        }

        public static bool[] ReadBooleans(Stream stream)
        {
            // The 16-bit count is read before the elements. A count of 0 gives an empty array,
            // because a zero-length read is not treated as short.
            return Read(buf => buf[0] != 0, stream, TypeSize.BYTE_SIZE, ReadInt16(stream), true);
        }

        public static byte ReadByte(Stream stream)
        {
            return Read(buf => buf[0], stream, TypeSize.BYTE_SIZE, true);
        }

        public static byte[] ReadBytes(Stream stream)
        {
            return Read(buf => buf[0], stream, TypeSize.BYTE_SIZE, ReadInt16(stream), true);
        }

        public static sbyte ReadSByte(Stream stream)
        {
            return Read(buf => (sbyte)buf[0], stream, TypeSize.BYTE_SIZE, true);
        }

        public static sbyte[] ReadSBytes(Stream stream)
        {
            return Read(buf => (sbyte)buf[0], stream, TypeSize.BYTE_SIZE, ReadInt16(stream), true);
        }

        public static char ReadChar(Stream stream)
        {
            return Read(buf => BitConverter.ToChar(buf, 0), stream, TypeSize.CHAR_SIZE, true);
        }

        public static char[] ReadChars(Stream stream)
        {
            return Read(buf => BitConverter.ToChar(buf, 0), stream, TypeSize.CHAR_SIZE, ReadInt16(stream), true);
        }

        public static short ReadInt16(Stream stream)
        {
            return Read(buf => BitConverter.ToInt16(buf, 0), stream, TypeSize.SHORT_SIZE, true);
        }

        public static short[] ReadInts16(Stream stream)
        {
            return Read(buf => BitConverter.ToInt16(buf, 0), stream, TypeSize.SHORT_SIZE, ReadInt16(stream), true);
        }

        public static ushort ReadUInt16(Stream stream)
        {
            return Read(buf => BitConverter.ToUInt16(buf, 0), stream, TypeSize.SHORT_SIZE, true);
        }

        public static ushort[] ReadUInts16(Stream stream)
        {
            return Read(buf => BitConverter.ToUInt16(buf, 0), stream, TypeSize.SHORT_SIZE, ReadInt16(stream), true);
        }

        public static int ReadInt32(Stream stream)
        {
            return Read(buf => BitConverter.ToInt32(buf, 0), stream, TypeSize.INT_SIZE, true);
        }

        public static int[] ReadInts32(Stream stream)
        {
            return Read(buf => BitConverter.ToInt32(buf, 0), stream, TypeSize.INT_SIZE, ReadInt16(stream), true);
        }

        public static uint ReadUInt32(Stream stream)
        {
            return Read(buf => BitConverter.ToUInt32(buf, 0), stream, TypeSize.INT_SIZE, true);
        }

        public static uint[] ReadUInts32(Stream stream)
        {
            return Read(buf => BitConverter.ToUInt32(buf, 0), stream, TypeSize.INT_SIZE, ReadInt16(stream), true);
        }

        public static long ReadInt64(Stream stream)
        {
            return Read(buf => BitConverter.ToInt64(buf, 0), stream, TypeSize.LONG_SIZE, true);
        }

        public static long[] ReadInts64(Stream stream)
        {
            return Read(buf => BitConverter.ToInt64(buf, 0), stream, TypeSize.LONG_SIZE, ReadInt16(stream), true);
        }

        public static ulong ReadUInt64(Stream stream)
        {
            return Read(buf => BitConverter.ToUInt64(buf, 0), stream, TypeSize.LONG_SIZE, true);
        }

        public static ulong[] ReadUInts64(Stream stream)
        {
            return Read(buf => BitConverter.ToUInt64(buf, 0), stream, TypeSize.LONG_SIZE, ReadInt16(stream), true);
        }

        public static float ReadSingle(Stream stream)
        {
            return Read(buf => BitConverter.ToSingle(buf, 0), stream, TypeSize.FLOAT_SIZE, true);
        }

        public static float[] ReadSingles(Stream stream)
        {
            return Read(buf => BitConverter.ToSingle(buf, 0), stream, TypeSize.FLOAT_SIZE, ReadInt16(stream), true);
        }

        public static double ReadDouble(Stream stream)
        {
            return Read(buf => BitConverter.ToDouble(buf, 0), stream, TypeSize.DOUBLE_SIZE, true);
        }

        public static double[] ReadDoubles(Stream stream)
        {
            return Read(buf => BitConverter.ToDouble(buf, 0), stream, TypeSize.DOUBLE_SIZE, ReadInt16(stream), true);
        }

        public static string ReadString(Encoding encoding, Stream stream)
        {
            // The length prefix goes through ReadInt16 and is swapped, but the text bytes are read
            // with swapping off.
            var length = ReadInt16(stream);

            // Length 0 reads nothing and decodes to an empty string. Fewer bytes than length gives
            // null through default(T), and a negative length fails when the buffer of that size is
            // allocated.
            return Read(buf => encoding.GetString(buf, 0, length), stream, length, false);
        }

        public static Vector3 ReadVector3(Stream stream)
        {
            // Object initializers run in order, so the stream must hold x, then y, then z.
            return new Vector3
            {
                x = ReadSingle(stream),
                y = ReadSingle(stream),
                z = ReadSingle(stream)
            };
        }


        // メソッド
        public virtual int Read(byte[] buffer, int offset, int size, int count = 1, bool ignoreByteOrder = false)
        {
            // Bytes are swapped only when the reader was made with changeByteOrder true and
            // ignoreByteOrder is false.
            return Read(stream, buffer, offset, size, count, isChangeByteOrder && !ignoreByteOrder);
        }

        /// <summary>
        /// ignoreByteOrder can only turn swapping off. It never causes a swap for a reader built
        /// with changeByteOrder false.
        /// </summary>
        public virtual T Read<T>(Func<byte[], T> converter, int size, bool ignoreByteOrder = false)
        {
            return Read(converter, stream, size, isChangeByteOrder && !ignoreByteOrder);
        }

        public virtual T[] Read<T>(Func<byte[], T> converter, int size, int count, bool ignoreByteOrder = false)
        {
            return Read(converter, stream, size, count, isChangeByteOrder && !ignoreByteOrder);
        }

        // メソッド（Stream→バイナリ）
        public virtual bool ReadBoolean()
        {
            // Instance helpers pass no flag, so they follow the reader's isChangeByteOrder
            // setting.
            return Read(buf => buf[0] != 0, TypeSize.BYTE_SIZE);
        }

        public virtual bool[] ReadBooleans()
        {
            // The count prefix comes from ReadInt16 on the same stream before any element is read,
            // and it is swapped under the same setting as the elements.
            return Read(buf => buf[0] != 0, TypeSize.BYTE_SIZE, ReadInt16());
        }

        public virtual byte ReadByte()
        {
            return Read(buf => buf[0], TypeSize.BYTE_SIZE);
        }

        public virtual byte[] ReadBytes()
        {
            return Read(buf => buf[0], TypeSize.BYTE_SIZE, ReadInt16());
        }

        public virtual sbyte ReadSByte()
        {
            return Read(buf => (sbyte)buf[0], TypeSize.BYTE_SIZE);
        }

        public virtual sbyte[] ReadSBytes()
        {
            return Read(buf => (sbyte)buf[0], TypeSize.BYTE_SIZE, ReadInt16());
        }

        /// <summary>
        /// １字読み取ります.
        /// </summary>
        public virtual char ReadChar()
        {
            return Read(buf => BitConverter.ToChar(buf, 0), TypeSize.CHAR_SIZE);
        }

        public virtual char[] ReadChars()
        {
            return Read(buf => BitConverter.ToChar(buf, 0), TypeSize.CHAR_SIZE, ReadInt16());
        }

        public virtual short ReadInt16()
        {
            return Read(buf => BitConverter.ToInt16(buf, 0), TypeSize.SHORT_SIZE);
        }

        public virtual short[] ReadInts16()
        {
            return Read(buf => BitConverter.ToInt16(buf, 0), TypeSize.SHORT_SIZE, ReadInt16());
        }

        public virtual ushort ReadUInt16()
        {
            return Read(buf => BitConverter.ToUInt16(buf, 0), TypeSize.SHORT_SIZE);
        }

        public virtual ushort[] ReadUInts16()
        {
            return Read(buf => BitConverter.ToUInt16(buf, 0), TypeSize.SHORT_SIZE, ReadInt16());
        }

        public virtual int ReadInt32()
        {
            return Read(buf => BitConverter.ToInt32(buf, 0), TypeSize.INT_SIZE);
        }

        public virtual int[] ReadInts32()
        {
            return Read(buf => BitConverter.ToInt32(buf, 0), TypeSize.INT_SIZE, ReadInt16());
        }

        public virtual uint ReadUInt32()
        {
            return Read(buf => BitConverter.ToUInt32(buf, 0), TypeSize.INT_SIZE);
        }

        public virtual uint[] ReadUInts32()
        {
            return Read(buf => BitConverter.ToUInt32(buf, 0), TypeSize.INT_SIZE, ReadInt16());
        }

        public virtual long ReadInt64()
        {
            return Read(buf => BitConverter.ToInt64(buf, 0), TypeSize.LONG_SIZE);
        }

        public virtual long[] ReadInts64()
        {
            return Read(buf => BitConverter.ToInt64(buf, 0), TypeSize.LONG_SIZE, ReadInt16());
        }

        public virtual ulong ReadUInt64()
        {
            return Read(buf => BitConverter.ToUInt64(buf, 0), TypeSize.LONG_SIZE);
        }

        public virtual ulong[] ReadUInts64()
        {
            return Read(buf => BitConverter.ToUInt64(buf, 0), TypeSize.LONG_SIZE, ReadInt16());
        }

        public virtual float ReadSingle()
        {
            return Read(buf => BitConverter.ToSingle(buf, 0), TypeSize.FLOAT_SIZE);
        }

        public virtual float[] ReadSingles()
        {
            return Read(buf => BitConverter.ToSingle(buf, 0), TypeSize.FLOAT_SIZE, ReadInt16());
        }

        public virtual double ReadDouble()
        {
            return Read(buf => BitConverter.ToDouble(buf, 0), TypeSize.DOUBLE_SIZE);
        }

        public virtual double[] ReadDoubles()
        {
            return Read(buf => BitConverter.ToDouble(buf, 0), TypeSize.DOUBLE_SIZE, ReadInt16());
        }

        public virtual string ReadString()
        {
            // As in the static version, a zero length gives an empty string and a short read gives
            // null.
            var length = ReadInt16();
            // The text bytes are kept in stream order and never swapped. The length prefix follows
            // the reader's byte order.
            return Read(buf => encoding.GetString(buf, 0, length), stream, length, false);
        }

        public virtual Vector3 ReadVector3()
        {
            // Reads x, y and z in the same order as the static ReadVector3, but through the
            // instance ReadSingle, so the reader's byte-order setting applies.
            return new Vector3()
            {
                x = ReadSingle(),
                y = ReadSingle(),
                z = ReadSingle(),
            };
        }

        /// <summary>
        /// Dispose only calls Close, so a using block leaves the stream open when keepStream is
        /// true.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }
}
