using System.IO;
using IO;

/// <summary>
/// 매칭 취소 요청
/// </summary>
public sealed class PacketMatchingCancelRequest : RequestPacket
{
	
	/// <summary>
	/// Empty body; cancels the current matchmaking request.
	/// </summary>
	public PacketMatchingCancelRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MATCHING_CANCEL; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
	}
}

/// <summary>
/// 매칭 취소
/// </summary>
public sealed class PacketMatchingCancelResult : ResponsePacket
{
	/// <summary>
	/// Here 0 is success and 1 is failure, unlike the guild codes where success is 1001.
	/// </summary>
	public int ErrorCode;

	public enum Result {
		/// <summary>
		/// A zero value means the cancel was accepted.
		/// </summary>
		SUCCESS = 0,  //성공
		FAILED = 1,  //실패
	}
	
	public PacketMatchingCancelResult() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MATCHING_CANCEL; } }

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
