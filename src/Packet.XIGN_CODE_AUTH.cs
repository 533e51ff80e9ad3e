/*
 * Sends a cookie string as UTF-8 under XIGN_CODE_AUTH and reads back one result code, either
 * SUCCESS or FAILED.
 */
using UnityEngine;
using System.IO;
using System.Text;
using IO;


public sealed class PacketXignCodeAuthRequest : RequestPacket
{
	public string Cookie;
	
		
	public override PacketId packetType
	{
		get { return PacketId.XIGN_CODE_AUTH; }
	}

	public override void WriteRequestBody(MemoryStream stream)
	{
		// The string's length framing is left to BinaryStreamWriter; only the encoding is chosen
		// here.
		BinaryStreamWriter.Write(stream, Cookie, Encoding.UTF8);
	}	
}


public sealed class PacketXignCodeAuthResult : ResponsePacket
{
	public enum Result
	{
		SUCCESS                       =	1001 ,
		FAILED                        =	99 ,
	}
	/// <summary>
	/// Stored as an int, so compare it against Result by casting.
	/// </summary>
	public int _Result;


	public override PacketId packetType
	{
		get { return PacketId.XIGN_CODE_AUTH; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		_Result = BinaryStreamReader.ReadInt32(stream);
		return true;
	}
}
