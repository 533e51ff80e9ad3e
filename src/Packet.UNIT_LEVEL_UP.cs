/*
 * Requests a unit level-up by master id and decodes the result: status code, updated unit, and
 * then the player's gold, rank, experience and a level-up flag. The result layout matches the
 * skill level-up result field for field. It differs only in packet id and in the codes listed in
 * Result.
 */
using UnityEngine;
using System.IO;
using IO;

public sealed class PacketUnitLevelupRequest : RequestPacket
{
	public int _UnitMasterId;
	

	public override PacketId packetType
	{
		get { return PacketId.UNIT_LEVEL_UP; }
	}

	public override void WriteRequestBody(MemoryStream stream)
	{
		BinaryStreamWriter.Write(stream, _UnitMasterId);
	}	
}


public sealed class PacketUnitLevelupResult : ResponsePacket
{
	public enum Result
	{
		SUCCESS                       =	1001 ,
		NOT_ENOUGH_LEVELUP_MONEY      =	302  ,		// 유닛을 레벨업하기 위한 돈이 부족
		NOT_ENOUGH_LEVELUP_EXP        =	303  ,		// 유닛을 레벨업하기 위한 경험치가 부족
		INVALID_LEVELUP_PARAMETER     =	304  ,		// 파라미터가 잘못 설정 됨
		ALREADY_MAX_UNIT_LEVEL        =	305  ,		// 이미 최대 레벨
		NOT_HAVE_UNIT                 =	306  ,		// 소유하지 않은 유닛
		CAP_LEVEL_FOR_UNIT            =	315  ,		// 길드 유닛별 캡 레벨의 초과
	}
	/// <summary>
	/// Stored as a plain int; compare CAP_LEVEL_FOR_UNIT and the other codes by casting.
	/// </summary>
	public int _Result;
	public UnitStruct _Unit	= new UnitStruct();
	public int _Gold;
	public int _PlayerRank;
	public int _PlayerExp;
	public short _IsLevelUp;

	public PacketUnitLevelupResult()
	{
		_Unit = new UnitStruct();
	}
	public override PacketId packetType
	{
		get { return PacketId.UNIT_LEVEL_UP; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		_Result = BinaryStreamReader.ReadInt32(stream);
		_Unit.ReadResponseBinary(stream);
		_Gold = BinaryStreamReader.ReadInt32(stream);
		_PlayerRank = BinaryStreamReader.ReadInt32(stream);
		_PlayerExp = BinaryStreamReader.ReadInt32(stream);
		// The closing flag is 16-bit, so the body ends two bytes after the experience int.
		_IsLevelUp = BinaryStreamReader.ReadInt16(stream);

		return true;
	}
}
