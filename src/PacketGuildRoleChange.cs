using System.IO;
using IO;

/// <summary>
/// 길드원 직급 바꾸기
/// </summary>
public sealed class PacketGuildRoleChangeRequest : RequestPacket
{
	/// <summary>
	/// Values for _Role, sent as a plain int: 0 none, 1 master, 2 sub-master.
	/// </summary>
	public enum ROLE {
		NONE = 0,  //0: 없음
		MASTER = 1,  //1:길드마스터
		SUB = 2,  //2:부마스터
	}
	
	
	/// <summary>
	/// Guild, target account and role are written in this order, and the server reads them in the
	/// same order.
	/// </summary>
	public int _GuildNo;
	public int _TargetAccountNo;
	/// <summary>
	/// Stored as int rather than ROLE, so callers cast the enum when setting it.
	/// </summary>
	public int _Role;
	
	public PacketGuildRoleChangeRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.GUILD_ROLE_CHANGE; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int _GuildNo
		BinaryStreamWriter.Write(stream, _GuildNo);
		// @NetField{doCount:false} int _TargetAccountNo
		BinaryStreamWriter.Write(stream, _TargetAccountNo);
		// @NetField{doCount:false} int _Role
		BinaryStreamWriter.Write(stream, _Role);
	}
}

/// <summary>
/// 길드원 직급 변경 결과
/// </summary>
public sealed class PacketGuildRoleChangeResult : ResponsePacket
{
	public int _Result;
	
	/// <summary>
	/// 113 means the caller lacks the right to change roles; 105 and 109 cover a missing guild or a
	/// target who is not a member.
	/// </summary>
	public enum Result {
		SUCCESS = 1001,  //성공
		NOT_EXIST_GUILD = 105,  //없는 길드
		NOT_HAVE_AUTH = 113,  //권한이 없음
		NOT_GUILD_MEMBER = 109,  //길드원이 아니다
	}
	
	public PacketGuildRoleChangeResult() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.GUILD_ROLE_CHANGE; } }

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
