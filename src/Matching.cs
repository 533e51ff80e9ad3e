using System;
using System.IO;
using System.Text;
using IO;

/// <summary>
/// 매칭 요청
/// </summary>
public sealed class PacketMatchingRequest : RequestPacket
{
	
	/// <summary>
	/// No fields; the server selects the match.
	/// </summary>
	public PacketMatchingRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MATCHING; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
	}
}

/// <summary>
/// 매칭 결과
/// </summary>
public sealed class PacketMatchingResult : ResponsePacket
{
	/// <summary>
	/// 0 means success; the connection fields follow the result.
	/// </summary>
	public int MatchingResult;
	/// <summary>
	/// Host and port of the battle server the client connects to next.
	/// </summary>
	public String BattleServerHost;
	public int BattleServerPort;
	/// <summary>
	/// A 64-bit number, read with ReadInt64; it is the only 8-byte integer in the reply.
	/// </summary>
	public long MatchingNo;
	public int BattleTimeSecond;
	public int ArenaNo;

	public enum Result {
		SUCCESS = 0,  //성공
	}
	
	public PacketMatchingResult() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MATCHING; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		MatchingResult = BinaryStreamReader.ReadInt32(stream);
		// A UTF-8 string between two integers, so the read order must match the server's exactly.
		BattleServerHost = BinaryStreamReader.ReadString(Encoding.UTF8, stream);
		BattleServerPort = BinaryStreamReader.ReadInt32(stream);
		MatchingNo = BinaryStreamReader.ReadInt64(stream);
		BattleTimeSecond = BinaryStreamReader.ReadInt32(stream);
		ArenaNo = BinaryStreamReader.ReadInt32(stream);
		
		return true;
	}
}
