/*
 * Reads the fixed 8-byte packet header as four 16-bit fields in the order size, crypt level, hash
 * and packet id. It also reads a separate 2-byte header that holds a single verify value.
 * Header.CreateFromStream returns null when the stream's total Length is under 8, not its bytes
 * remaining after Position.
 */
using UnityEngine;

using System.IO;

namespace Packet
{
	public class Header
	{
		static private int _headerSize = 8;
		static public int headerSize
		{
			get{ return _headerSize; }
		}
		
		/// <summary>暗号化されたパケットサイズ</summary>
		public virtual int packetCryptSize
		{
			// The result is an int. For example, a packet_size of 100 gives 92, and a packet_size
			// below 8 gives a negative value.
			get{ return this.packet_size - Header.headerSize; }
		}
		
		public virtual ushort packet_size{ get; protected set; }

		public virtual CryptLevel crypt_level{ get; protected set; }

		public virtual ushort hash_value{ get; protected set; }

		public virtual PacketId packet_id{ get; protected set; }

		static public Header CreateFromStream( MemoryStream stream )
		{
			if(  stream.Length < headerSize )
			{
				return null;
			}
			
			Header ret = new Header();
			
			ret.packet_size = IO.BinaryStreamReader.ReadUInt16( stream );
			// The ushort is cast to short before the enum, so values above 32767 become negative
			// enum values.
			ret.crypt_level = (CryptLevel)(short)IO.BinaryStreamReader.ReadUInt16( stream );
			ret.hash_value = IO.BinaryStreamReader.ReadUInt16( stream );
			ret.packet_id = (PacketId)IO.BinaryStreamReader.ReadUInt16( stream );

			return ret;
		}
	}

	public class CryptedHeader
	{
		public const int CryptedHeaderSize	= 2;	// サイズ

		public ushort crypt_hash_verify;	// 暗号ベリファイ

		static public CryptedHeader CreateFromStream( MemoryStream stream )
		{
			CryptedHeader ret = new CryptedHeader();
			
			ret.crypt_hash_verify = IO.BinaryStreamReader.ReadUInt16( stream );
			
			return ret;
		}
	}
}
