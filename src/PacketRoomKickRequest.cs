using System.IO;
using IO;

/// <summary>
/// 방 강퇴
/// </summary>
public sealed class PacketRoomKickRequest : RequestPacket
{
	/// <summary>
	/// Unsigned 32-bit account code, written through the uint overload.
	/// </summary>
	public uint AccountCode;
	
	public PacketRoomKickRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_KICK; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} uint AccountCode
		BinaryStreamWriter.Write(stream, AccountCode);
	}
}
