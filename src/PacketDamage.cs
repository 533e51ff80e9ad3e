/*
 * Decodes a damage event: the target unit, the attack collision number, the damage dealt, the HP
 * lost, a critical indicator and the attacking unit, read in that order.
 */
using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// クライアントからのダメージパケットレスポンス
/// </summary>
public sealed class PacketDamage : ResponsePacket
{
	#region  Constants/Fields

	/// <summary>
	/// ユニットNoです
	/// </summary>
	public int TargetUnitNo;

	/// <summary>
	/// 衝撃判定NoD
	/// </summary>
	public long AttackCollisionNo;

	/// <summary>
	/// ダメージ値です
	/// </summary>
	public int Damage;

	/// <summary>
	/// 失ったHPです
	/// </summary>
	public int LostHp;

	/// <summary>
	/// クリティカルかどうか
	/// </summary>
	public int IsCritical;

	/// <summary>
	/// 攻撃したものはどれか
	/// </summary>
	public int AttackUnitNo;
	#endregion

    #region  Constructors
    #endregion

    #region  Properties

    public override PacketId packetType {
		get { return PacketId.DAMAGE; }
	}


    #endregion

    #region  Methods

    // バイナリ用
	public override bool ReadResponseBinary(MemoryStream stream)
	{
		TargetUnitNo = BinaryStreamReader.ReadInt32(stream);
		// This is the only long in the body; reading it as an int would misalign Damage and every
		// field after it.
		AttackCollisionNo = BinaryStreamReader.ReadInt64(stream);
		Damage = BinaryStreamReader.ReadInt32(stream);
		LostHp = BinaryStreamReader.ReadInt32(stream);
		// IsCritical arrives as an int, not a bool, and is stored unchanged.
		IsCritical = BinaryStreamReader.ReadInt32(stream);
		AttackUnitNo = BinaryStreamReader.ReadInt32(stream);

		return true;
	}
    #endregion
}
