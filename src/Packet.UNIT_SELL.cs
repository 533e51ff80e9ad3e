using UnityEngine;
using System.IO;
using IO;

public sealed class PacketUnitSellRequest : RequestPacket
{
	public int _UnitMasterId;
	public int _SellCount;

	public override PacketId packetType
	{
		get { return PacketId.UNIT_SELL; }
	}

	/// <summary>
	/// Master id first, then how many to sell.
	/// </summary>
	public override void WriteRequestBody(MemoryStream stream)
	{
		BinaryStreamWriter.Write(stream, _UnitMasterId);
		BinaryStreamWriter.Write(stream, _SellCount);
	}	
}


/// <summary>
/// The result carries the unit after the sale and the gold total.
/// </summary>
public sealed class PacketUnitSellResult : ResponsePacket
{
	public enum Result
	{
		SUCCESS                       =	1001 ,
		SYSTEM_FAIL                   =	1099 , // 시스템 실패/알수없는 오류
		NOT_HAVE_UNIT				  =	306  , 	//소유하지 않은 유닛
		NOT_ENOUGH_HAVE_EXP			  =	311  ,	//판매 하고자 하는 유닛이 보유한 경험치량이 판매 가능 경험치량 보다 낮음(레벨에 비해)
		CANNOT_FIND_UNIT_MASTER		  =	312  ,	//유닛 마스터 정보를 찾을 수 없음
		INVALID_SELL_PRICE			  =	313  ,	//유닛 판매 요청 가격이 예상대비 유효하지 않음
	}
	public int _Result;
	public UnitStruct _Unit	= new UnitStruct();
	public int _Gold;

	public PacketUnitSellResult()
	{
		_Unit = new UnitStruct();
	}
	public override PacketId packetType
	{
		get { return PacketId.UNIT_SELL; }
	}

    /// <summary>
    /// Result, unit record, gold; the record's length prefix places the gold field.
    /// </summary>
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		_Result = BinaryStreamReader.ReadInt32(stream);
		_Unit.ReadResponseBinary(stream);
		_Gold = BinaryStreamReader.ReadInt32(stream);

		return true;
	}
}
