using System.IO;
using IO;

/// <summary>
/// 길드 탈퇴
/// </summary>
public sealed class PacketGuildQuitRequest : RequestPacket
{
	/// <summary>
	/// Guild number of the guild to leave.
	/// </summary>
	public int _GuildNo;
	
	public PacketGuildQuitRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.GUILD_QUIT; } }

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
/// 길드 탈퇴 결과
/// </summary>
public sealed class PacketGuildQuitResult : ResponsePacket
{
	/// <summary>
	/// Result code; see Result for the meaning of each value.
	/// </summary>
	public int _Result;
	
	/// <summary>
	/// 110 means a guild master cannot leave; 105 and 109 are both reported when the caller is not
	/// a member.
	/// </summary>
	public enum Result {
		SUCCESS = 1001,  //성공
		FAILED_ENTRY_MEMBER = 105,  //길드 멤버에 가입되지 않았다
		NOT_GUILD_MEMBER = 109,  //길드원이 아니다
		CANNOT_QUIT_GUILD_MASTER = 110,  //길드 마스터는 탈퇴 불가하다.
	}
	
	public PacketGuildQuitResult() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.GUILD_QUIT; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		// The reply holds only the result code.
		_Result = BinaryStreamReader.ReadInt32(stream);
		
		return true;
	}
}
