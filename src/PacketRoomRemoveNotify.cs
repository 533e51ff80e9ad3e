using System.IO;
using IO;

/// <summary>
/// 방 제거 통지
/// </summary>
public sealed class PacketRoomRemoveNotify : ResponsePacket
{
	/// <summary>
	/// Compare against RemoveKind: 0 none, 1 host left, 2 time limit.
	/// </summary>
	public int RemoveType;

	public enum RemoveKind {
		INVALID = 0,  //제거 유형 없음
		HOST_EXIT = 1,  //호스트 나감
		LIMIT_TIME = 2,  //제한 시간 초과
	}
	
	public PacketRoomRemoveNotify() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_REMOVE_NOTIFY; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		RemoveType = BinaryStreamReader.ReadInt32(stream);
		
		return true;
	}
}
