/*
 * Decodes the auto-heal response for one unit, reading its unit number, the healed amount and the
 * HP after healing from the stream in that fixed order.
 */
using System.IO;
using UnityEngine;
using IO;

/// <summary>
///  自己回復パケット
/// </summary>
public sealed class PacketAutoHeal : ResponsePacket
{
    #region  Constants/Fields
	/// <summary>
	/// リクエストパケットのユニット番号
	/// </summary>
	public int UnitNo;

	/// <summary>
	/// リクエストパケットの回復値
	/// </summary>
	public int HealHp;

	/// <summary>
	/// リクエストパケットの結果HP
	/// </summary>
	public int CurrentHp;

    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    public override PacketId packetType {
		get { return PacketId.AUTO_HEAL; }
	}

    #endregion

    #region  Methods

    // バイナリ用
	public override bool ReadResponseBinary(MemoryStream stream)
	{
		UnitNo = BinaryStreamReader.ReadInt32(stream);
		HealHp = BinaryStreamReader.ReadInt32(stream);
		CurrentHp = BinaryStreamReader.ReadInt32(stream);

		// No check is made here; the method returns true once the three reads complete.
		return true;
	}

    #endregion
}
