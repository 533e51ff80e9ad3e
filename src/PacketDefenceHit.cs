/*
 * Builds the defence hit request that reports a collision: collision number, target unit, distance
 * rate, skill number, target position, collision angle and attacking unit, written in that order
 * by WriteRequestBody.
 */
using System.IO;
using UnityEngine;

using IO;

/// <summary>
/// 防御衝突判定リクエストパケット
/// </summary>
public sealed class PacketDefenceHit : RequestPacket
{
    #region  Constants/Fields
	/// <summary>
	/// 衝突判定Noです
	/// </summary>
	public long AttackCollisionNo;

	/// <summary>
	/// ターゲットUnitNoです
	/// </summary>
	public int TargetUnitNo;

	/// <summary>
	/// 操者までの距離の比率 0.0 ～ 1.0
	/// </summary>
	public float DistanceRate;

	/// <summary>
	/// スキルNoです
	/// </summary>
	public int SkillNo;

	/// <summary>
	/// ターゲットのポジションです
	/// </summary>
	public Vector3 TargetPosition;

	/// <summary>
	/// 衝突したオブジェクトの向き
	/// </summary>
	public Vector3 CollisionAngle;

	/// <summary>
	/// どちらのunitのものか
	/// </summary>
	public int AttackUnitNo;
	#endregion

	#region  Constructors
	#endregion

	#region  Properties

	public override PacketId packetType {
		get { return PacketId.DEFENCE_HIT; }
	}
	#endregion

	#region  Methods

	public override void WriteRequestBody(MemoryStream stream)
	{
		// AttackCollisionNo is a long and DistanceRate a float, so each goes through its own Write
		// overload; changing either type changes the body layout.
		BinaryStreamWriter.Write(stream, AttackCollisionNo);
		BinaryStreamWriter.Write(stream, TargetUnitNo);
		BinaryStreamWriter.Write(stream, DistanceRate);
		BinaryStreamWriter.Write(stream, SkillNo);
		// Two Vector3 values follow back to back: the target position, then the collision angle.
		BinaryStreamWriter.Write(stream, TargetPosition);
		BinaryStreamWriter.Write(stream, CollisionAngle);
		BinaryStreamWriter.Write(stream, AttackUnitNo);
	}
	#endregion
}
