/*
 * Decodes a SKILL_INVINCIBLE message: a unit id followed by a float time.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSkillInvincible : ResponsePacket
{
	public int UnitId;
	public float Time;


	public override PacketId packetType
	{
		get { return PacketId.SKILL_INVINCIBLE; }
	}

    /// <summary>
    /// Time is read as a single-precision float, not as an int like the unit id.
    /// </summary>
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		UnitId = BinaryStreamReader.ReadInt32(stream);
		Time = BinaryStreamReader.ReadSingle(stream);

		return true;
	}
}
