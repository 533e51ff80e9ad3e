/*
 * Decodes a unit movement update under the BATTLE_MOVE id: the unit number followed by its Vector3
 * position.
 */
using System.IO;
using UnityEngine;

using IO;

/// <summary>
/// キャラクターポジションパケットレスポンス
/// </summary>
public sealed class PacketCharacterPosition : ResponsePacket
{
    #region  Constants/Fields

	/// <summary>
	/// ユニットNoです
	/// </summary>
	public int UnitNo;

	/// <summary>
	/// 座標です
	/// </summary>
	public Vector3 Position;

    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    public override PacketId packetType {
		get { return PacketId.BATTLE_MOVE; }
	}
    #endregion

    #region  Methods

    // バイナリ用
	public override bool ReadResponseBinary(MemoryStream stream)
	{
		// The int must be read before the Vector3; the two reads together consume the whole body.
		UnitNo = BinaryStreamReader.ReadInt32(stream);
		Position = BinaryStreamReader.ReadVector3(stream);

		return true;
	}
    #endregion
}
