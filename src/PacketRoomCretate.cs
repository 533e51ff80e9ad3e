using System;
using System.IO;
using System.Text;
using IO;

/// <summary>
/// 방생성
/// </summary>
public sealed class PacketRoomCreateRequest : RequestPacket
{
	/// <summary>
	/// Room password written as a UTF-8 string.
	/// </summary>
	public String Password;
	
	public PacketRoomCreateRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_CREATE; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} String Password
		BinaryStreamWriter.Write(stream, Password, Encoding.UTF8);
	}
}

/// <summary>
/// 방생성
/// </summary>
public sealed class PacketRoomCretateResponse : ResponsePacket
{
	/// <summary>
	/// Room code the server assigns; it is used later by the info and join requests.
	/// </summary>
	public int RoomCode;
	

	public PacketRoomCretateResponse() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_CREATE; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		// The only field in the reply.
		RoomCode = BinaryStreamReader.ReadInt32(stream);
		
		return true;
	}
}
