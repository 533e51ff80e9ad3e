using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// バフ追加パケット
/// </summary>
public sealed class PacketBuffAdd : ResponsePacket
{
	#region  Constants/Fields
	/// <summary>
	/// ユニットNoです
	/// </summary>
	public int unit_no;

	/// <summary>
	/// バフ種類です
	/// </summary>
	public int buff_type;

	/// <summary>
	/// ステータス種類です
	/// </summary>
	public int status_type;

	/// <summary>
	/// ミリ秒です
	/// </summary>
	public int mili_second;

	/// <summary>
	/// 値です
	/// </summary>
	public float value;

	/// <summary>
	/// 補両かどうか
	/// </summary>
	public int is_rate;


	#endregion

	#region  Constructors
	#endregion

	#region  Properties

	public override PacketId packetType {
		get { return PacketId.BUFF_ADD; }
	}
	#endregion

	#region  Methods

	// バイナリ用
	public override bool ReadResponseBinary(MemoryStream stream)
	{
		// Six fields in fixed order, with value read as a float in fifth place.
		unit_no = BinaryStreamReader.ReadInt32(stream);
		buff_type = BinaryStreamReader.ReadInt32(stream);
		status_type = BinaryStreamReader.ReadInt32(stream);
		mili_second = BinaryStreamReader.ReadInt32(stream);
		// This is the only float in the packet; reading it as an int would misalign is_rate.
		value = BinaryStreamReader.ReadSingle(stream);
		// is_rate is an int flag on the wire, not a bool.
		is_rate = BinaryStreamReader.ReadInt32(stream);

		return true;
	}
	#endregion
}
