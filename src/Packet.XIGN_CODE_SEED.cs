/*
 * Requests a seed with an empty body and decodes the reply as a single UTF-8 string.
 */
using UnityEngine;
using System.IO;
using System.Text;
using IO;


public sealed class PacketXignCodeSeedRequest : RequestPacket
{
	public override PacketId packetType
	{
		get { return PacketId.XIGN_CODE_SEED; }
	}

	public override void WriteRequestBody(MemoryStream stream)
	{
	}	
}


public sealed class PacketXignCodeSeedResult : ResponsePacket
{
	public string _Seed;


	public override PacketId packetType
	{
		get { return PacketId.XIGN_CODE_SEED; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		// The seed is the only field, so this one string read is the whole reply body.
		_Seed = BinaryStreamReader.ReadString(Encoding.UTF8, stream);

		return true;
	}
}
