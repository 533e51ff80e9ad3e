using System.IO;

/// <summary>
/// 로그아웃 클라이언트 서버 통신용
/// </summary>
public sealed class PacketLogOutRequest : RequestPacket
{

	/// <summary>
	/// Empty body; the id alone requests logout.
	/// </summary>
	public PacketLogOutRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.LOG_OUT; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
	}
}

/// <summary>
/// 로그아웃 클라이언트 서버 통신용
/// </summary>
public sealed class PacketLogOutResult : ResponsePacket
{

	/// <summary>
	/// The reply carries no fields, and reading always reports success.
	/// </summary>
	public PacketLogOutResult() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.LOG_OUT; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		
		// Nothing is consumed from the stream.
		return true;
	}
}
