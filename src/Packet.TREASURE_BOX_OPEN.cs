/*
 * Opens a treasure box by its 64-bit id and decodes the outcome: an error code, the box id and a
 * counted list of rewards. Result lists the error codes and RewardType lists the reward kinds.
 * Parsing applies neither enum, so callers compare the raw ints themselves.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using IO;

public sealed class PacketTreasureBoxOpenRequest : RequestPacket
{
	public long _BoxId;
	

	public override PacketId packetType
	{
		get { return PacketId.TREASURE_BOX_OPEN; }
	}

	public override void WriteRequestBody(MemoryStream stream)
	{
		// _BoxId is a long, so overload resolution picks the 64-bit write, and the result reads it
		// back with ReadInt64.
		BinaryStreamWriter.Write(stream, _BoxId);
	}	
}


public sealed class PacketTreasureBoxOpenResult : ResponsePacket
{
	public enum Result
	{
		SUCCESS                       =	1001 ,
		EMPTY_BOX                     =	205  ,	// 상자 내용물 없음
		CANNOT_OPEN_STATUS            =	207  ,	// 오픈 할 수 있는 상태가 아님
		FAILED_REWARD_UNIT_SAVE       =	210  ,	// 지급 유닛 DB 저장 실패
		INVALID_BOX_ID                =	211  ,	// 입력한 잘못된 박스 키
		FAILED_BOX_UPDATE             =	212  ,	// 박스 상태 변경 실패
	}

	public enum RewardType
	{
		NONE						= 0,
		UNIT						= 1,
		GOLD						= 2,		// 황금
		MAGIC						= 3,		// 마력
	}
	/// <summary>
	/// Holds the raw error code; cast it to compare with Result.
	/// </summary>
	public int _ErrCode;
	public long _BoxId;
	public List<TreasureRewardStruct> _TreasureRewards	= new List<TreasureRewardStruct>();
	

	public override PacketId packetType
	{
		get { return PacketId.TREASURE_BOX_OPEN; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		_ErrCode = BinaryStreamReader.ReadInt32(stream);
		_BoxId = BinaryStreamReader.ReadInt64(stream);
		// Rewards follow the box id as a count and then entries. For example, a count of 2 runs
		// the loop twice, and each reward consumes its own bytes before the next one starts.
		int rewardCount = BinaryStreamReader.ReadInt32(stream);
		for ( int i=0; i<rewardCount; ++i )
		{
			TreasureRewardStruct reward = new TreasureRewardStruct();
			reward.ReadResponseBinary(stream);
			_TreasureRewards.Add(reward);
		}

		return true;
	}
}
