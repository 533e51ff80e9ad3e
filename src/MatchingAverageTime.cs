using System.IO;
using IO;

/// <summary>
/// 매칭 평균 시간 클라이언트 서버 통신용
/// </summary>
public sealed class PacketMatchingAverageTimeRequest : RequestPacket
{
	
	/// <summary>
	/// Empty body; the id alone asks for the average matching wait.
	/// </summary>
	public PacketMatchingAverageTimeRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MATCHING_AVERAGE_TIME; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
	}
}

/// <summary>
/// 매칭 평균 시간 클라이언트 서버 통신용
/// </summary>
public sealed class PacketMatchingAverageTimeResponse : ResponsePacket
{
	/// <summary>
	/// A 32-bit float; its unit is set by the server.
	/// </summary>
	public float Time;
	

	public PacketMatchingAverageTimeResponse() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MATCHING_AVERAGE_TIME; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		// The only field in the reply.
		Time = BinaryStreamReader.ReadSingle(stream);
		
		return true;
	}
}
