/*
 * Decodes a SKILL_RESTRICT_ADD message naming a target unit, a skill and a duration field.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSkillRestrictAdd : ResponsePacket
{
	public int TargetUnitNo;
	public int SkillNo;
	public int MiliSecond;


	public override PacketId packetType
	{
		get { return PacketId.SKILL_RESTRICT_ADD; }
	}

    /// <summary>
    /// MiliSecond is read as a 32-bit int, so the duration arrives as a whole number.
    /// </summary>
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		TargetUnitNo = BinaryStreamReader.ReadInt32(stream);
		SkillNo = BinaryStreamReader.ReadInt32(stream);
		MiliSecond = BinaryStreamReader.ReadInt32(stream);

		return true;
	}
}
