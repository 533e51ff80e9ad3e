/*
 * Decodes a SKILL_ADJUST_MOVE message: a unit number, a skill number, a start position, a
 * direction vector and an int named TargetPostSelected, read in that fixed order.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSkillAdjustMoveResponse : ResponsePacket
{
	public int UnitNo;
	public int SkillNo;
	public Vector3 StartPosition;
	public Vector3 Direction;
	public int TargetPostSelected;


	public override PacketId packetType
	{
		get { return PacketId.SKILL_ADJUST_MOVE; }
	}

    /// <summary>
    /// Each read consumes the next bytes in turn, so reordering these lines would shift every later
    /// field out of place.
    /// </summary>
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		UnitNo = BinaryStreamReader.ReadInt32(stream);
		SkillNo = BinaryStreamReader.ReadInt32(stream);
		StartPosition = BinaryStreamReader.ReadVector3(stream);
		Direction = BinaryStreamReader.ReadVector3(stream);
		TargetPostSelected = BinaryStreamReader.ReadInt32(stream);

		return true;
	}
}
