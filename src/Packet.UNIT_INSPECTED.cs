/*
 * Asks about one unit by master id and decodes a status code plus that unit's data.
 */
using UnityEngine;
using System.IO;
using IO;

public sealed class PacketUnitInspectedRequest : RequestPacket
{
	public int _UnitMasterId;
	

	public override PacketId packetType
	{
		get { return PacketId.UNIT_INSPECTED; }
	}

	public override void WriteRequestBody(MemoryStream stream)
	{
		BinaryStreamWriter.Write(stream, _UnitMasterId);
	}	
}


public sealed class PacketUnitInspectedResult : ResponsePacket
{
	public enum Result
	{
		SUCCESS                       =	1001 ,
		SYSTEM_FAIL                   =	1099 , // 시스템 실패/알수없는 오류
		NOT_HAVE_UNIT				  =	306  , 	//소유하지 않은 유닛
	}
	public int _Result;
	/// <summary>
	/// Set by both the initializer and the constructor, so it is non-null before ReadResponseBinary
	/// fills it in place.
	/// </summary>
	public UnitStruct _Unit	= new UnitStruct();

	public PacketUnitInspectedResult()
	{
		_Unit = new UnitStruct();
	}
	public override PacketId packetType
	{
		get { return PacketId.UNIT_INSPECTED; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		_Result = BinaryStreamReader.ReadInt32(stream);
		// Parsed whatever _Result holds, so a NOT_HAVE_UNIT reply must still contain unit bytes.
		_Unit.ReadResponseBinary(stream);

		return true;
	}
}
