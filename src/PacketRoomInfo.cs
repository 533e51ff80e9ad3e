using System.IO;
using IO;

/// <summary>
/// 개별 방 정보 요청
/// </summary>
public sealed class PacketRoomInfoRequest : RequestPacket
{
	/// <summary>
	/// Room code of the room to look up.
	/// </summary>
	public int RoomCode;
	
	public PacketRoomInfoRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_INFO; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int RoomCode
		BinaryStreamWriter.Write(stream, RoomCode);
	}
}

/// <summary>
/// 개별 방 정보 요청
/// </summary>
public sealed class PacketRoomInfoResponse : ResponsePacket
{
	/// <summary>
	/// 0 means success; RoomInfo is still read for every code.
	/// </summary>
	public int ErrorCode;
	/// <summary>
	/// Created here and again in the constructor, so it is never null when read.
	/// </summary>
	public RoomInfoStruct RoomInfo = new RoomInfoStruct();

	/// <summary>
	/// NOT_FOUND and DELETE_ROOM both mean the room is gone or the code is wrong.
	/// </summary>
	public enum ErrorCodeType {
		SUCCESS = 0,  //성공
		NOT_FOUND = 1,  //방을 찾지 못함(방 제거 or 방번호 확인 필요)
		DELETE_ROOM = 2,  //방제거 (방폭)
	}
	
	public PacketRoomInfoResponse()
	{
		RoomInfo = new RoomInfoStruct();
	}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_INFO; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		ErrorCode = BinaryStreamReader.ReadInt32(stream);
		
		// The room struct follows the error code and must consume exactly its own bytes.
		RoomInfo.ReadResponseBinary(stream);
		
		return true;
	}
}
