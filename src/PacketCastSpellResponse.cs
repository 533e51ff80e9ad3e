/*
 * Decodes the cast-spell response, whose body has the same five fields in the same order as the
 * request: unit and skill numbers, start and target positions, and TargetPostSelected.
 */
using System.IO;
using UnityEngine;
using IO;

/// <summary>
///  キャストスペルパケットレスポンス
/// </summary>
public sealed class PacketCastSpellResponse : ResponsePacket
{
    #region  Constants/Fields

	/// <summary>
	/// ユニットNoです
	/// </summary>
	public int UnitNo;

	/// <summary>
	/// スキルNoです
	/// </summary>
	public int SkillNo;

	/// <summary>
	/// プレイヤーのポジションです
	/// </summary>
	public Vector3 StartPosition;

	/// <summary>
	/// ターゲットのポジションです
	/// </summary>
	public Vector3 TargetPosition;

	/// <summary>
	/// ターゲット取得
	/// </summary>
	public int TargetPostSelected;

    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    public override PacketId packetType {
        // Shares the CAST_SPELL id with PacketCastSpellRequest, one class for each direction.
        get { return PacketId.CAST_SPELL; }
    }


    #endregion

    #region  Methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		// Each read advances the stream, so reordering these lines would misplace the Vector3
		// values against the ints.
		UnitNo = BinaryStreamReader.ReadInt32(stream);
		SkillNo = BinaryStreamReader.ReadInt32(stream);
		StartPosition = BinaryStreamReader.ReadVector3(stream);
		TargetPosition = BinaryStreamReader.ReadVector3(stream);
		TargetPostSelected = BinaryStreamReader.ReadInt32(stream);

        return true;
    }


    #endregion
}
