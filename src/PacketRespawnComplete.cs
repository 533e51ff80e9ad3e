using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// 리스폰 완료
/// </summary>
public sealed class PacketRespawnComplete : RequestPacket
{
	/// <summary>
	/// Sent once the client finishes a respawn; unit first, then position.
	/// </summary>
	public int UnitNo;
	public Vector3 Position;
	
	/// <summary>
	/// No reply type exists for this id.
	/// </summary>
	public PacketRespawnComplete() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.BATTLE_RESPAWN_COMPLETE; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int UnitNo
		BinaryStreamWriter.Write(stream, UnitNo);
		// @NetField{dataType:Vector3} Vector3 Position
		BinaryStreamWriter.Write(stream, Position);
		
	}
}
