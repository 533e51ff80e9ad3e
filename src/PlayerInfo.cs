using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using IO;

/// <summary>
/// 플레이어 정보 요청
/// </summary>
public sealed class PacketPlayerInfoRequest : RequestPacket
{
	/// <summary>
	/// Player code written as a UTF-8 string; the server looks the player up by it.
	/// </summary>
	public String _PlayerCode;
	
	public PacketPlayerInfoRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.PLAYER_INFO; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} String _PlayerCode
		BinaryStreamWriter.Write(stream, _PlayerCode, Encoding.UTF8);
	}
}

/// <summary>
/// 플레이어 정보 응답
/// </summary>
public sealed class PacketPlayerInfoResult : ResponsePacket
{
	public int _Result;
	/// <summary>
	/// _Player and _Deck are created here and again in the constructor; _Unit starts as an empty
	/// list.
	/// </summary>
	public PlayerStruct _Player = new PlayerStruct();
	public DeckStruct _Deck = new DeckStruct();
	/// <summary>
	/// Appended to while reading, so a reused instance would accumulate units.
	/// </summary>
	public List<UnitStruct> _Unit = new List<UnitStruct>();
	public int _GuildNo;
	public String _GuildName;

	/// <summary>
	/// 501 means no player matches the code.
	/// </summary>
	public enum Result {
		SUCCESS = 1001,  //성공
		NOT_FOUND = 501,  //존재하지 않은 플레이어
	}
	
	public PacketPlayerInfoResult()
	{
		_Player = new PlayerStruct();
		_Deck = new DeckStruct();
	}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.PLAYER_INFO; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		_Result = BinaryStreamReader.ReadInt32(stream);
		
		// Player, then deck, then the unit list, then guild fields; each nested read must consume
		// exactly its own bytes.
		_Player.ReadResponseBinary(stream);
		_Deck.ReadResponseBinary(stream);
		
		// A count prefix; zero or a negative value yields no units.
		int __UnitCount = BinaryStreamReader.ReadInt32(stream);
		for (int __UnitIndex = 0; __UnitIndex < __UnitCount; ++__UnitIndex) {
			UnitStruct _UnitInfo = new UnitStruct();
			_UnitInfo.ReadResponseBinary(stream);
			_Unit.Add(_UnitInfo);
		}
		
		_GuildNo = BinaryStreamReader.ReadInt32(stream);
		// The guild name is the last field, a UTF-8 string.
		_GuildName = BinaryStreamReader.ReadString(Encoding.UTF8, stream);
		
		return true;
	}
}
