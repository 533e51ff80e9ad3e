/*
 * Decodes a SKILL_RESTRICT_REMOVE message. It has the same leading target-and-skill pair as
 * SKILL_RESTRICT_ADD but no duration.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSkillRestrictRemove : ResponsePacket
{
	public int TargetUnitNo;
	public int SkillNo;


	public override PacketId packetType
	{
		get { return PacketId.SKILL_RESTRICT_REMOVE; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		TargetUnitNo = BinaryStreamReader.ReadInt32(stream);
		SkillNo = BinaryStreamReader.ReadInt32(stream);

		return true;
	}
}
