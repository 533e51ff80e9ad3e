using System.Collections.Generic;
using System.IO;
using IO;

/// <summary>
/// 추천 길드 리스트 요청
/// </summary>
public sealed class PacketGuildRecommendListRequest : RequestPacket
{
	
	/// <summary>
	/// The request has no fields; the packet id alone identifies it.
	/// </summary>
	public PacketGuildRecommendListRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.GUILD_RECOMMEND_LIST; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
	}
}

/// <summary>
/// 추천 길드 리스트
/// </summary>
public sealed class PacketGuildRecommendListResult : ResponsePacket
{
	/// <summary>
	/// Starts empty and is only appended to, so reading the same instance twice would double the
	/// list.
	/// </summary>
	public List<GuildInfoStruct> _GuildInfoList = new List<GuildInfoStruct>();

	/// <summary>
	/// Only SUCCESS is defined, and this reply carries no result field to compare it with.
	/// </summary>
	public enum Result {
		SUCCESS = 1001,  //성공
	}
	
	public PacketGuildRecommendListResult() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.GUILD_RECOMMEND_LIST; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		// The list is prefixed by a 32-bit count; zero or a negative value yields an empty list.
		int __GuildInfoListCount = BinaryStreamReader.ReadInt32(stream);
		for (int __GuildInfoListIndex = 0; __GuildInfoListIndex < __GuildInfoListCount; ++__GuildInfoListIndex) {
			// A new struct per entry, so each list element is a separate object.
			GuildInfoStruct _GuildInfo = new GuildInfoStruct();
			_GuildInfo.ReadResponseBinary(stream);
			_GuildInfoList.Add(_GuildInfo);
		}
		
		return true;
	}
}
