/*
 * Requests the unit list with an empty body and decodes a status code, a count and then that many
 * units.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using IO;


public sealed class PacketUnitListRequest : RequestPacket
{

	public override PacketId packetType
	{
		get { return PacketId.UNIT_LIST; }
	}

	public override void WriteRequestBody(MemoryStream stream)
	{
	}	
}


public sealed class PacketUnitListResult : ResponsePacket
{
	public enum Result
	{
		SUCCESS                       =	1001   ,
		SYSTEM_FAIL                   =	1099   , // 시스템 실패/알수없는 오류
	}
	public int _Result;
	/// <summary>
	/// Never cleared, so a second read into the same object appends units.
	/// </summary>
	public List<UnitStruct> _UnitList	= new List<UnitStruct>();
	

	public override PacketId packetType
	{
		get { return PacketId.UNIT_LIST; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		_Result = BinaryStreamReader.ReadInt32(stream);
		// The count is read even after a SYSTEM_FAIL code, so the body must still contain it. A
		// count of zero or less leaves the list empty.
		int unitCount = BinaryStreamReader.ReadInt32(stream);
		for ( int i=0; i<unitCount; ++i )
		{
			UnitStruct unit = new UnitStruct();
			unit.ReadResponseBinary(stream);
			_UnitList.Add(unit);
		}

		return true;
	}
}
