namespace Packet.Utility
{
	/// <summary>
	/// バイト配列に関するユーティリティ.
	/// </summary>
	public static class BinUtil
	{
		/// <summary>
		/// Writes the low 16 bits of value at offset, big-endian (high byte first), the order in which
		/// IO.BinaryStreamReader.ReadUInt16 reads it back. Higher bits are dropped.
		/// </summary>
		public static void SetShortBe( byte[] buffer, int offset, int value )
		{
			buffer[offset] = (byte)(value >> 8);
			buffer[offset + 1] = (byte)value;
		}
	}
}
