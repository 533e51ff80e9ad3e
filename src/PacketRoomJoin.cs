using System;
using System.IO;
using System.Text;
using IO;

/// <summary>
/// 방 참가
/// </summary>
public sealed class PacketRoomJoinRequest : RequestPacket
{
	/// <summary>
	/// Room code, then password, in this order.
	/// </summary>
	public int RoomCode;
	/// <summary>
	/// Written as a UTF-8 string after the room code.
	/// </summary>
	public String Password;
	
	public PacketRoomJoinRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_JOIN; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int RoomCode
		BinaryStreamWriter.Write(stream, RoomCode);
		// @NetField{doCount:false} String Password
		BinaryStreamWriter.Write(stream, Password, Encoding.UTF8);
	}
}

/// <summary>
/// 방 참가
/// </summary>
public sealed class PacketRoomJoinResponse : ResponsePacket
{
	public int ErrorCode;

	/// <summary>
	/// Values 3 to 5 cover a wrong password, a bad host or port, and a full room.
	/// </summary>
	public enum ErrorCodeType {
		SUCCESS = 0,  //성공
		NOT_FOUND = 1,  //찾을 수 없음
		DELETE_ROOM = 2,  //방폭
		ERROR_PASSWORD = 3,  //암호 틀림
		ERROR_HOST_OR_PORT = 4,  //올바르지 않은 호스트 or 포트
		ERROR_CAPACITY = 5,  //방 인원 꽉참
	}
	
	public PacketRoomJoinResponse() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_JOIN; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		ErrorCode = BinaryStreamReader.ReadInt32(stream);
		
		return true;
	}
}
