/*
 * Base for packet data that writes a request body and reads a response. ReadResponse discards one
 * leading 16-bit value before the subclass parses the rest.
 */
using UnityEngine;

using System.IO;

public abstract class PacketObject
{
	#region 親クラス設計

	public abstract void WriteRequestBody( MemoryStream request );
	public abstract bool ReadResponseBinary( MemoryStream response );
	
	public bool ReadResponse( MemoryStream stream )
	{
		IO.BinaryStreamReader.ReadInt16( stream );

		return ReadResponseBinary( stream );
	}

	#endregion

}
