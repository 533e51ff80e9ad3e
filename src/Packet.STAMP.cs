/*
 * Sends and receives a stamp by its master number under the STAMP packet id. The request writes
 * one int and the response reads one int back.
 */
using UnityEngine;
using System.IO;
using IO;

public sealed class PacketStampRequest : RequestPacket
{
	public int StampMasterNo;
	

	public override PacketId packetType
	{
		get { return PacketId.STAMP; }
	}

	public override void WriteRequestBody(MemoryStream stream)
	{
		BinaryStreamWriter.Write(stream, StampMasterNo);
	}	
}


public sealed class PacketStampResponse : ResponsePacket
{
	public int StampMasterNo;


	public override PacketId packetType
	{
		get { return PacketId.STAMP; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		// The returned StampMasterNo has the same width as the one the request writes.
		StampMasterNo = BinaryStreamReader.ReadInt32(stream);

		return true;
	}
}
