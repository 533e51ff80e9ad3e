using System.IO;
using IO;

/// <summary>
/// 방 재개 통지
/// </summary>
public sealed class PacketRoomResumeNotify : ResponsePacket
{
	/// <summary>
	/// Code of the room being resumed.
	/// </summary>
	public int RoomCode;
	

	public PacketRoomResumeNotify() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_RESUME_NOTIFY; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		// The only field in the notice.
		RoomCode = BinaryStreamReader.ReadInt32(stream);
		
		return true;
	}
}
