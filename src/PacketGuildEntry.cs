using System.IO;
using IO;

/// <summary>
/// 길드 가입
/// </summary>
public sealed class PacketGuildEntryRequest : RequestPacket
{
	/// <summary>
	/// Guild number of the guild to join; it is the only field in the request body.
	/// </summary>
	public int _GuildNo;
	
	/// <summary>
	/// Fields are filled by the caller after construction, so the constructor does no work.
	/// </summary>
	public PacketGuildEntryRequest() {}

	/// <summary> 
	///패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.GUILD_ENTRY; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int _GuildNo
		BinaryStreamWriter.Write(stream, _GuildNo);
	}
}

/// <summary>
/// 길드 가입 결과
/// </summary>
public sealed class PacketGuildEntryResult : ResponsePacket
{
	/// <summary>
	/// Raw result code from the server; compare it against the values of Result below.
	/// </summary>
	public int _Result;

	/// <summary>
	/// Codes are not sequential: success is 1001 while failures sit in the 100s, so a non-zero
	/// value alone does not mean success.
	/// </summary>
	public enum Result {
		SUCCESS = 1001,  //성공
		FAILED_ENTRY_MEMBER = 105,  //길드에 가입되지 않음
		ALREADY_ACCOUNT_IN_GUILD = 104,  //이미 가입되어 있음
		BANISH_BY_GUILD = 116,  //이미 탈퇴한 길드 재가입 시도(n시간 안에 재가입 시도)
	}
	
	public PacketGuildEntryResult() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.GUILD_ENTRY; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		// The reply body is a single 32-bit integer; nothing else is read.
		_Result = BinaryStreamReader.ReadInt32(stream);
		
		return true;
	}
}
