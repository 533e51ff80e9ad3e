/*
 * Decodes an SP_CHANGE message giving a unit number and its Sp value as two 32-bit ints.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSpChange : ResponsePacket
{
	public int UnitNo;
	public int Sp;


	public override PacketId packetType
	{
		get { return PacketId.SP_CHANGE; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		UnitNo = BinaryStreamReader.ReadInt32(stream);
		Sp = BinaryStreamReader.ReadInt32(stream);

		return true;
	}
}
