using System;
using System.Text;

namespace Packet
{
	/// <summary>
	/// 暗号情報. The level a client sends with, the key and the pattern. Both ends of a connection
	/// must hold the same key and pattern (PacketCryptKeyNotify carries them as Key and Pattern).
	/// </summary>
	public class CryptInfo
	{
		/// <summary>送信時の暗号レベル. None sends in clear.</summary>
		public CryptLevel crypt_level;

		/// <summary>暗号キー. The UTF-8 bytes of the Key string.</summary>
		public byte[] crypt_key;

		/// <summary>
		/// 暗号パターン. The steps EncryptPacket applies in this order (Decrypt undoes them in the
		/// reverse order); each is XOR or SHUFFLE.
		/// </summary>
		public CryptType[] pattern_array;

		/// <summary>
		/// No encryption, until a key is known.
		/// </summary>
		public CryptInfo() : this( CryptLevel.None, string.Empty, string.Empty )
		{
		}

		/// <summary>
		/// pattern is a comma-separated list of CryptType names or numbers, e.g. "XOR,SHUFFLE" or
		/// "1,2"; an empty pattern applies no step.
		/// </summary>
		public CryptInfo( CryptLevel level, string key, string pattern )
		{
			this.crypt_level = level;
			this.crypt_key = Encoding.UTF8.GetBytes( key );

			string[] steps = pattern.Split( new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries );
			this.pattern_array = new CryptType[steps.Length];
			for( int i = 0; i < steps.Length; i++ )
			{
				CryptType type = (CryptType)Enum.Parse( typeof(CryptType), steps[i].Trim(), true );
				if( type != CryptType.XOR && type != CryptType.SHUFFLE )
				{
					throw new FormatException( "crypt pattern step must be XOR or SHUFFLE: " + steps[i] );
				}
				this.pattern_array[i] = type;
			}
		}
	}
}
