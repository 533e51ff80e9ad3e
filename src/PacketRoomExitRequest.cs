using System.IO;

/// <summary>
/// Empty body; leaves the current room, and no reply type is defined for it.
/// </summary>
public sealed class PacketRoomExitRequest : RequestPacket
{

	public PacketRoomExitRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_EXIT; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
	}
}
