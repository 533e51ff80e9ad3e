/*
 * Decodes a SKILL_EXPLODE message naming an owner unit, a target unit and a skill, followed by a
 * position vector and an angle vector.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSkillExplode : ResponsePacket
{
	public int OwnerUnitNo;
	public int TargetUnitNo;
	public int SkillNo;
	public Vector3 Position;
	public Vector3 Angle;


	public override PacketId packetType
	{
		get { return PacketId.SKILL_EXPLODE; }
	}

    /// <summary>
    /// The owner unit is read before the target unit, so swapping these two reads would swap their
    /// roles.
    /// </summary>
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		OwnerUnitNo = BinaryStreamReader.ReadInt32(stream);
		TargetUnitNo = BinaryStreamReader.ReadInt32(stream);
		SkillNo = BinaryStreamReader.ReadInt32(stream);
		Position = BinaryStreamReader.ReadVector3(stream);
		Angle = BinaryStreamReader.ReadVector3(stream);

		return true;
	}
}
