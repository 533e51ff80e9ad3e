using System.IO;
using System.Collections.Generic;
using IO;

/// <summary>
/// 매직 조회 요청
/// </summary>
public sealed class PacketMagicInspectedRequest : RequestPacket
{
	/// <summary>
	/// Master id of the magic to look up.
	/// </summary>
	public int _MagicMasterId;
	
	public PacketMagicInspectedRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MAGIC_INSPECTED; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int _MagicMasterId
		BinaryStreamWriter.Write(stream, _MagicMasterId);
	}
}

/// <summary>
/// 매직 획득 내역 조회 결과
/// </summary>
public sealed class PacketMagicInspectedResult : ResponsePacket
{
	/// <summary>
	/// Result code; 506 means the account does not own the magic.
	/// </summary>
	public int _Result;
	/// <summary>
	/// Created here and again in the constructor, so it is never null when read.
	/// </summary>
	public MagicStruct _Magic = new MagicStruct();

	/// <summary>
	/// 1099 is this packet's system-failure code, while the list reply uses 599 for the same
	/// meaning, so each reply's own enum must be used for comparison.
	/// </summary>
	public enum Result {
		SUCCESS = 1001,  //성공
		SYSTEM_FAIL = 1099,  //시스템 장애
		NOT_HAVE_MAGIC = 506,  //계정이 소유하지 않은 매직이다.
	}
	
	public PacketMagicInspectedResult()
	{
		_Magic = new MagicStruct();
	}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MAGIC_INSPECTED; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		_Result = BinaryStreamReader.ReadInt32(stream);
		
		// The magic struct is read even on a failure code, so the server is expected to send it in
		// every case.
		_Magic.ReadResponseBinary(stream);
		
		return true;
	}
}

/// <summary>
/// 매직 레벨업 요청
/// </summary>
public sealed class PacketMagicLevelupRequest : RequestPacket
{
	/// <summary>
	/// Master id of the magic to level up.
	/// </summary>
	public int _MagicMasterId;
	
	public PacketMagicLevelupRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MAGIC_LEVEL_UP; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int _MagicMasterId
		BinaryStreamWriter.Write(stream, _MagicMasterId);
	}
}

/// <summary>
/// 매직 레벨업 결과
/// </summary>
public sealed class PacketMagicLevelupResult : ResponsePacket
{
	public int _Result;
	public MagicStruct _Magic = new MagicStruct();
	/// <summary>
	/// Gold, rank and experience follow the magic struct, so callers can refresh the player's
	/// totals after a level-up.
	/// </summary>
	public int _Gold;
	public int _PlayerRank;
	public int _PlayerExp;
	/// <summary>
	/// A 16-bit value, read with ReadInt16; reading it as int32 would overrun the body.
	/// </summary>
	public short _IsLevelUp;

	/// <summary>
	/// 502 and 503 are missing money or experience, 505 and 507 are level caps, and 504 and 506 are
	/// ownership problems.
	/// </summary>
	public enum Result {
		SUCCESS = 1001,  //성공
		NOT_ENOUGH_LEVELUP_MONEY = 502,  //레벨업 재료가 부족하다 (돈)
		NOT_ENOUGH_LEVELUP_EXP = 503,  //플레이어의 경험치가 부족하다
		INVALID_LEVELUP_PARAMETER = 504,  //다른 사용자의 매직이거나 계정에서 이미 Dispose 된 매직이다
		ALREADY_MAX_MAGIC_LEVEL = 505,  //이미 최고 레벨에 도달된 매직이다
		NOT_HAVE_MAGIC = 506,  //계정이 소유하지 않은 매직이다.
		CAP_LEVEL_FOR_MAGIC = 507,  //매직의 한계 레벨에 도달했다.
	}
	
	public PacketMagicLevelupResult()
	{
		_Magic = new MagicStruct();
	}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MAGIC_LEVEL_UP; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		_Result = BinaryStreamReader.ReadInt32(stream);
		
		// The nested magic is read before the gold and player fields, and it must consume exactly
		// its own bytes.
		_Magic.ReadResponseBinary(stream);
		
		_Gold = BinaryStreamReader.ReadInt32(stream);
		_PlayerRank = BinaryStreamReader.ReadInt32(stream);
		_PlayerExp = BinaryStreamReader.ReadInt32(stream);
		// Last field of the reply, read as a 16-bit integer.
		_IsLevelUp = BinaryStreamReader.ReadInt16(stream);
		
		return true;
	}
}

/// <summary>
/// 매직 리스트 요청
/// </summary>
public sealed class PacketMagicListRequest : RequestPacket
{
	
	/// <summary>
	/// Empty request; the server returns every magic for the account.
	/// </summary>
	public PacketMagicListRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MAGIC_LIST; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
	}
}

/// <summary>
/// 매직 리스트 결과
/// </summary>
public sealed class PacketMagicListResult : ResponsePacket
{
	public int _Result;
	public List<MagicStruct> _MagicList = new List<MagicStruct>();

	public enum Result {
		SUCCESS = 1001,  //성공
		/// <summary>
		/// 599 is this list's system-failure code, unlike the 1099 in the lookup reply.
		/// </summary>
		SYSTEM_FAIL = 599,  //시스템장애
	}
	
	public PacketMagicListResult() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.MAGIC_LIST; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		_Result = BinaryStreamReader.ReadInt32(stream);
		
		// The count prefix follows the result code; zero or a negative value leaves the list
		// empty.
		int __MagicListCount = BinaryStreamReader.ReadInt32(stream);
		for (int __MagicListIndex = 0; __MagicListIndex < __MagicListCount; ++__MagicListIndex) {
			// A new struct for each entry, so list items do not share state.
			MagicStruct _Magic = new MagicStruct();
			_Magic.ReadResponseBinary(stream);
			_MagicList.Add(_Magic);
		}
		
		return true;
	}
}
