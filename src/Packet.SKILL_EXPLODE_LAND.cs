/*
 * Decodes a SKILL_EXPLODE_LAND message: owner unit, skill, position and angle. Unlike
 * SKILL_EXPLODE, it has no target unit.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSkillExplodeLand : ResponsePacket
{
	public int OwnerUnitNo;
	public int SkillNo;
	public Vector3 Position;
	public Vector3 Angle;


	public override PacketId packetType
	{
		get { return PacketId.SKILL_EXPLODE_LAND; }
	}

    /// <summary>
    /// Uses the same field layout as the projectile and land-once messages, so only packetType
    /// tells them apart.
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
