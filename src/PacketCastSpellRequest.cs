/*
 * Builds the cast-spell request from the caller's unit and skill numbers, the start and target
 * positions and the TargetPostSelected value, written by WriteRequestBody in declaration order.
 */
using System.IO;
using IO;
using UnityEngine;

/// <summary>
///  キャストスペルパケットリクエスト
/// </summary>
public sealed class PacketCastSpellRequest : RequestPacket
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
    /// <summary>
    /// パケットのタイプ.
    /// </summary>
    public override PacketId packetType {
        get { return PacketId.CAST_SPELL; }
    }
    #endregion

    #region  Methods

    public override void WriteRequestBody(MemoryStream stream)
    {
		// The order is the wire layout: two ints, two Vector3 values, then an int.
		// PacketCastSpellResponse reads the same layout.
		BinaryStreamWriter.Write(stream, UnitNo);
		BinaryStreamWriter.Write(stream, SkillNo);
		BinaryStreamWriter.Write(stream, StartPosition);
		BinaryStreamWriter.Write(stream, TargetPosition);
		BinaryStreamWriter.Write(stream, TargetPostSelected);
    }
    #endregion
}
