/*
 * Carries the skill level-up exchange. The request writes a unit master id and a skill id. The
 * result reads a status code, the updated unit, and then the player's gold, rank, experience and a
 * level-up flag. Both classes report SKILL_LEVEL_UP as their packet id.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class PacketSkillLevelupRequest : RequestPacket
{
	public int _UnitMasterId;
	public int _SkillId;

	
	public override PacketId packetType
	{
		get { return PacketId.SKILL_LEVEL_UP; }
	}

	
	public override void WriteRequestBody(MemoryStream stream)
	{
		// The unit id is written before the skill id, and the receiver depends on that order.
		BinaryStreamWriter.Write(stream, _UnitMasterId);
		BinaryStreamWriter.Write(stream, _SkillId);
	}
}


public sealed class PacketSkillLevelupResult : ResponsePacket
{
	public enum Result
	{
		SUCCESS                         =    1001  ,
		INVALID_LEVELUP_PARAMETER       =    304   ,   // 파라미터가 잘못 설정 됨
		NOT_HAVE_UNIT                   =    306   ,   // 소유하지 않은 유닛
		ALREADY_MAX_SKILL_LEVEL         =    307   ,   // 이미 최대 레벨
		CONNOT_OVER_UNIT_LEVEL          =    308   ,   // 유닛 레벨 보다 높일 수 없음
		NOT_ENOUGH_SKILL_LEVELUP_EXP    =    309   ,   // 레벨업 경험치 모자람
		NOT_ENOUGH_SKILL_LEVELUP_MONEY  =    310   ,   // 레벨업 비용 모자람
	}
	/// <summary>
	/// Stored as a plain int, so any code read is kept even if no Result member matches it; compare
	/// by casting.
	/// </summary>
	public int _Result;
	public UnitStruct _Unit = new UnitStruct();
	public int _Gold;
	public int _PlayerRank;
	public int _PlayerExp;
	public short _IsLevelUp;

	public PacketSkillLevelupResult() 
	{
		_Unit = new UnitStruct();
	}
	public override PacketId packetType
	{
		get { return PacketId.SKILL_LEVEL_UP; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
	{
		_Result         = BinaryStreamReader.ReadInt32(stream);
		// The unit is parsed into the object the constructor created, so _Unit is never null at
		// this point.
		_Unit.ReadResponseBinary(stream);
		_Gold           = BinaryStreamReader.ReadInt32(stream);
		_PlayerRank     = BinaryStreamReader.ReadInt32(stream);
		_PlayerExp      = BinaryStreamReader.ReadInt32(stream);
		// The level-up flag is 16 bits wide, unlike the 32-bit fields before it.
		_IsLevelUp      = BinaryStreamReader.ReadInt16(stream);

		return true;
	}
} // PacketSkillLevelupResult
