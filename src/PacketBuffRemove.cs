/*
 * Decodes a buff-removal notice naming the unit, the buff type and the status type, read as three
 * ints in that order.
 */
using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// バフ削除パケットレスポンス
/// </summary>
public sealed class PacketBuffRemove : ResponsePacket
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
	/// ステータス種類
	/// </summary>
	public int status_type;


	#endregion

	#region  Constructors
	#endregion

	#region  Properties

	public override PacketId packetType {
		get { return PacketId.BUFF_REMOVE; }
	}
	#endregion

	#region  Methods

	// バイナリ用
	public override bool ReadResponseBinary(MemoryStream stream)
	{
		// The layout matches the first three ints of PacketBuffAdd, so the same unit, buff and
		// status values can be compared between the two.
		unit_no = BinaryStreamReader.ReadInt32(stream);
		buff_type = BinaryStreamReader.ReadInt32(stream);
		status_type = BinaryStreamReader.ReadInt32(stream);

		return true;
	}
	#endregion
}
