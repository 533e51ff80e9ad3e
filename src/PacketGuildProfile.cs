using System;
using System.IO;
using System.Text;
using IO;

/// <summary>
/// 길드 프로필 요청 (아직 가입 신청하지 않은 상태, 추천 리스트 상에서 길드 정보 선택시 사용)
/// </summary>
public sealed class PacketGuildProfileRequest : RequestPacket
{
	/// <summary>
	/// Guild number taken from an entry in the recommendation list.
	/// </summary>
	public int _GuildNo;
	
	public PacketGuildProfileRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.GUILD_PROFILE; } }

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
/// 길드 프로필 결과
/// </summary>
public sealed class PacketGuildProfileResult : ResponsePacket
{
	/// <summary>
	/// Read first; the fields after it are still read from the stream whatever its value.
	/// </summary>
	public int _Result;
	/// <summary>
	/// Created here and again in the constructor, so it is never null when ReadResponseBinary fills
	/// it.
	/// </summary>
	public GuildInfoStruct _GuildInfo = new GuildInfoStruct();
	public int _RecruitType;
	public String _Description;
	public int _CountryType;
	/// <summary>
	/// The name is used as it stands; it is the last field on the wire.
	/// </summary>
	public int _TorophyLimit;

	/// <summary>
	/// Success is 1001; 105 marks a guild that does not exist.
	/// </summary>
	public enum Result {
		SUCCESS = 1001,  //성공
		NOT_EXIST_GUILD = 105,  //없는 길드
	}
	
	public PacketGuildProfileResult()
	{
		_GuildInfo = new GuildInfoStruct();
	}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.GUILD_PROFILE; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		_Result = BinaryStreamReader.ReadInt32(stream);
		
		// The nested guild info is read by its own ReadResponseBinary and must consume exactly its
		// bytes, or every field after it shifts.
		_GuildInfo.ReadResponseBinary(stream);
		_RecruitType = BinaryStreamReader.ReadInt32(stream);
		// The description is a UTF-8 string read between two integers, so the read order here has
		// to match the server's write order exactly.
		_Description = BinaryStreamReader.ReadString(Encoding.UTF8, stream);
		_CountryType = BinaryStreamReader.ReadInt32(stream);
		_TorophyLimit = BinaryStreamReader.ReadInt32(stream);
		
		return true;
	}
}
