/*
 * Decodes a SKILL_BLOW message giving a target unit number, a direction vector and a float
 * distance.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSkillBlow : ResponsePacket
{
	public int TargetUnitNo;
	public Vector3 Direction;
	public float Distance;


	public override PacketId packetType
	{
		get { return PacketId.SKILL_BLOW; }
	}

    /// <summary>
    /// Always returns true; a read failure can surface only as an exception from the reader.
    /// </summary>
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		TargetUnitNo = BinaryStreamReader.ReadInt32(stream);
		Direction = BinaryStreamReader.ReadVector3(stream);
		Distance = BinaryStreamReader.ReadSingle(stream);

		return true;
	}
}
