using System.IO;

/// <summary>
/// 핑 체크 요청
/// </summary>
public sealed class PacketPingRequest : RequestPacket
{

	/// <summary>
	/// Empty body; the round trip itself is the measurement.
	/// </summary>
	public PacketPingRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.PING; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
	}
}

/// <summary>
/// 핑 체크 결과
/// </summary>
public sealed class PacketPingResult : ResponsePacket
{
	
	/// <summary>
	/// The reply is empty, and reading always reports success.
	/// </summary>
	public PacketPingResult() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.PING; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		
		// Nothing is read from the stream.
		return true;
	}
}
