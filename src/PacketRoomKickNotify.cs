using System.IO;

/// <summary>
/// 강퇴 통지
/// </summary>
public sealed class PacketRoomKickNotify : ResponsePacket
{

	/// <summary>
	/// A kick notice with an empty body; the packet id alone carries the meaning.
	/// </summary>
	public PacketRoomKickNotify() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_KICK_NOTIFY; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		
		return true;
	}
}
