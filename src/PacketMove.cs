using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// 이동 패킷(클라이언트->서버 통신)
/// </summary>
public sealed class PacketMove : RequestPacket
{
	/// <summary>
	/// Position is written before UnitNo, the reverse of most battle packets, so the server reads
	/// the vector first.
	/// </summary>
	public Vector3 Position;
	public int UnitNo;
	
	/// <summary>
	/// No reply type exists for this id; moves are sent without a response.
	/// </summary>
	public PacketMove() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.BATTLE_MOVE; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{dataType:Vector3} Vector3 Position
		BinaryStreamWriter.Write(stream, Position);
		// @NetField{doCount:false} int UnitNo
		BinaryStreamWriter.Write(stream, UnitNo);
		
	}
}
