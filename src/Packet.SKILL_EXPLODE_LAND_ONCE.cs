/*
 * Decodes a SKILL_EXPLODE_LAND_ONCE message carrying an owner unit, a skill, a position and an
 * angle.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSkillExplodeLandOnce : ResponsePacket
{
	public int OwnerUnitNo;
	public int SkillNo;
	public Vector3 Position;
	public Vector3 Angle;


	public override PacketId packetType
	{
		get { return PacketId.SKILL_EXPLODE_LAND_ONCE; }
	}

    /// <summary>
    /// The body layout matches SKILL_EXPLODE_LAND byte for byte; the two classes differ only in the
    /// packet id they report.
    /// </summary>
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		OwnerUnitNo = BinaryStreamReader.ReadInt32(stream);
		SkillNo = BinaryStreamReader.ReadInt32(stream);
		Position = BinaryStreamReader.ReadVector3(stream);
		Angle = BinaryStreamReader.ReadVector3(stream);

		return true;
	}
}
