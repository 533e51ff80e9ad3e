/*
 * Abstract request packet that reports its packet id and writes its body into a stream.
 */
using UnityEngine;

using System.IO;
using Packet;

/// <summary>
/// リクエストパケット
/// </summary>
public abstract class RequestPacket
{
	public abstract PacketId packetType{ get; }

	public abstract void WriteRequestBody( MemoryStream stream );
}
