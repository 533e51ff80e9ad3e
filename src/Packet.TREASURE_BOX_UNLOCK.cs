/*
 * Starts unlocking a treasure box by its 64-bit id and decodes the reply as an error code followed
 * by the box's state.
 */
using UnityEngine;
using System.IO;
using IO;

public sealed class PacketTreasureBoxUnlockRequest : RequestPacket
{
	public long _BoxId;
	

	public override PacketId packetType
	{
		get { return PacketId.TREASURE_BOX_UNLOCK; }
	}

	public override void WriteRequestBody(MemoryStream stream)
	{
		BinaryStreamWriter.Write(stream, _BoxId);
	}	
}


public sealed class PacketTreasureBoxUnlockResult : ResponsePacket
{
	public enum Result
	{
		SUCCESS =					1001 ,
		EMPTY_BOX =					205  ,	// 상자 내용물 없음
		PROCESSING_UNLOCK =			206  ,	// 이미 귀환중인 상자
		INVALID_BOX_ID =			211  ,	// 입력한 잘못된 박스 키
		PARALLEL_UNLOCK_LIMIT =		217  ,	// 상자 동시 귀환 수 초과
	}
	public int _ErrCode;
	/// <summary>
	/// Created before any read, so ReadResponseBinary fills an existing object instead of assigning
	/// a new one.
	/// </summary>
	public TreasureBoxStruct _Box	= new TreasureBoxStruct();

	public PacketTreasureBoxUnlockResult()
	{
		_Box = new TreasureBoxStruct();
	}
	public override PacketId packetType
	{
		get { return PacketId.TREASURE_BOX_UNLOCK; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		_ErrCode = BinaryStreamReader.ReadInt32(stream);
		// The box is parsed regardless of _ErrCode, so box bytes are expected after every code,
		// including failure codes.
		_Box.ReadResponseBinary(stream);

		return true;
	}
}
