/*
 * Decodes a SKILL_PROJECTILE message: owner unit, skill, launch position and angle.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSkillProjectile : ResponsePacket
{
	public int OwnerUnitNo;
	public int SkillNo;
	public Vector3 Position;
	public Vector3 Angle;


	public override PacketId packetType
	{
		get { return PacketId.SKILL_PROJECTILE; }
	}

    /// <summary>
    /// Reads four fields in a fixed order and always returns true.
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
