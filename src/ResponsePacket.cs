/*
 * Abstract response packet that reports its packet id. ReadResponse discards one leading 16-bit
 * value, then passes the stream to the subclass's ReadResponseBinary.
 */
using UnityEngine;

using System.IO;
using Packet;

/// <summary>
/// レスポンスパケット
/// </summary>
public abstract class ResponsePacket
{
	public abstract PacketId packetType{ get; }

	public abstract bool ReadResponseBinary( MemoryStream response );

	public bool ReadResponse( MemoryStream stream )
	{
		IO.BinaryStreamReader.ReadInt16( stream );

		return ReadResponseBinary( stream );
	}
}
