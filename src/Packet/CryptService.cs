using System;
using Packet.Utility;

/*
 * Wire format of a packet (all u16 fields big-endian):
 *
 *   offset 0  u16 size               whole packet, header included (written by the sender last)
 *   offset 2  i16 crypt_level        CryptLevel; 0 = clear
 *   offset 4  u16 hash               0 when clear
 *   offset 6  u16 packet_id
 *   ---- encrypted from here to the end when crypt_level != 0 ----
 *   offset 8  u16 crypt_hash_verify  equal to hash (0 when clear)
 *   offset 10 i16 result
 *   offset 12 body
 *
 * hash: h = packet_id; then for each plain byte b from offset 10 to the end, h = (h * 31 + b) mod 2^16.
 * The receiver decrypts bytes 8..size-1 with its own key and pattern and seek = hash, then checks
 * that crypt_hash_verify equals hash: a wrong key or pattern fails that check.
 *
 * Cipher: the CryptInfo's pattern_array is a list of steps applied in order to the encrypted part
 * (byte i = i-th byte after offset 8; n = its length; k = key bytes; s = step index, from 0):
 *   XOR      byte i ^= k[(seek + s + i) mod k.Length]   (needs a non-empty key)
 *   SHUFFLE  Fisher-Yates: for i = n-1 down to 1, swap bytes i and j = r() mod (i + 1), where r()
 *            is xorshift32 (x ^= x << 13; x ^= x >> 17; x ^= x << 5; returns x) seeded with
 *            FNV-1a-32(k) ^ (seek * 0x9E3779B1) ^ s, or 1 if that is 0.
 * Decrypt undoes the steps in reverse order (SHUFFLE by the same swaps in reverse).
 * Any level other than None encrypts this same way (the receiver only tells 0 from non-0 and
 * decrypts with its own CryptInfo); the level value itself is carried in the header.
 */
namespace Packet
{
	/// <summary>
	/// パケットの暗号化・復号化. The format is described at the top of this file.
	/// </summary>
	public static class CryptService
	{
		/// <summary>
		/// Encrypts a packet framed as above, in place: writes level, hash and crypt_hash_verify,
		/// then encrypts from offset 8 to length. CryptLevel.None leaves the buffer as it is.
		/// </summary>
		public static void EncryptPacket( ref byte[] buffer, int length, CryptLevel level, CryptInfo info )
		{
			if( level == CryptLevel.None )
			{
				return;
			}

			int cryptOffset = Header.headerSize;
			if( length < cryptOffset + CryptedHeader.CryptedHeaderSize )
			{
				throw new ArgumentException( "packet is shorter than its header" );
			}

			int hash = CalcHash( buffer, length );
			BinUtil.SetShortBe( buffer, 2, (short)level );
			BinUtil.SetShortBe( buffer, 4, hash );
			BinUtil.SetShortBe( buffer, cryptOffset, hash );

			int size = length - cryptOffset;
			for( int step = 0; step < info.pattern_array.Length; step++ )
			{
				switch( info.pattern_array[step] )
				{
				case CryptType.XOR:
					Xor( buffer, cryptOffset, size, info.crypt_key, hash + step );
					break;
				case CryptType.SHUFFLE:
					int[] swaps = ShuffleSwaps( size, info.crypt_key, hash, step );
					for( int i = size - 1; i > 0; i-- )
					{
						Swap( buffer, cryptOffset + i, cryptOffset + swaps[i] );
					}
					break;
				}
			}
		}

		/// <summary>
		/// Decrypts size bytes from offset in place: the encrypted part of a packet, whose first two
		/// bytes then hold crypt_hash_verify. seek is the header's hash.
		/// </summary>
		public static void Decrypt( ref byte[] buffer, int offset, int size, byte[] key, int seek, CryptType[] pattern )
		{
			for( int step = pattern.Length - 1; step >= 0; step-- )
			{
				switch( pattern[step] )
				{
				case CryptType.XOR:
					Xor( buffer, offset, size, key, seek + step );
					break;
				case CryptType.SHUFFLE:
					int[] swaps = ShuffleSwaps( size, key, seek, step );
					for( int i = 1; i < size; i++ )
					{
						Swap( buffer, offset + i, offset + swaps[i] );
					}
					break;
				}
			}
		}

		static int CalcHash( byte[] buffer, int length )
		{
			int hash = (buffer[6] << 8) | buffer[7];
			for( int i = Header.headerSize + CryptedHeader.CryptedHeaderSize; i < length; i++ )
			{
				hash = (hash * 31 + buffer[i]) & 0xFFFF;
			}
			return hash;
		}

		static void Xor( byte[] buffer, int offset, int size, byte[] key, int start )
		{
			if( key == null || key.Length == 0 )
			{
				throw new ArgumentException( "XOR needs a crypt key" );
			}
			for( int i = 0; i < size; i++ )
			{
				buffer[offset + i] ^= key[(start + i) % key.Length];
			}
		}

		/// <summary>
		/// swaps[i] is the index that byte i is swapped with, for i from 1 to size - 1.
		/// </summary>
		static int[] ShuffleSwaps( int size, byte[] key, int seek, int step )
		{
			uint x = 2166136261u;
			foreach( byte b in key )
			{
				x = (x ^ b) * 16777619u;
			}
			x ^= (uint)seek * 0x9E3779B1u ^ (uint)step;
			if( x == 0 )
			{
				x = 1;
			}

			int[] swaps = new int[size];
			for( int i = size - 1; i > 0; i-- )
			{
				x ^= x << 13;
				x ^= x >> 17;
				x ^= x << 5;
				swaps[i] = (int)(x % (uint)(i + 1));
			}
			return swaps;
		}

		static void Swap( byte[] buffer, int a, int b )
		{
			byte work = buffer[a];
			buffer[a] = buffer[b];
			buffer[b] = work;
		}
	}
}
