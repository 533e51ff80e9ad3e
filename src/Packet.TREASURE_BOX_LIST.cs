/*
 * Requests the treasure box list with an empty body and decodes the reply as a count followed by
 * that many boxes.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using IO;


public sealed class PacketTreasureBoxListRequest : RequestPacket
{
	public override PacketId packetType
	{
		get { return PacketId.TREASURE_BOX_LIST; }
	}

	/// <summary>
	/// Writes no body bytes, so the packet id alone identifies this request.
	/// </summary>
	public override void WriteRequestBody(MemoryStream stream)
	{
	}	
}


public sealed class PacketTreasureBoxListResult : ResponsePacket
{
	public List<TreasureBoxStruct> _BoxList	= new List<TreasureBoxStruct>();
	

	public override PacketId packetType
	{
		get { return PacketId.TREASURE_BOX_LIST; }
	}

    public override bool ReadResponseBinary(MemoryStream stream)
    {
		// _BoxList is never cleared, so a second read into the same object appends to it. A count
		// of zero or less skips the loop and leaves the list empty.
		int boxCount = BinaryStreamReader.ReadInt32(stream);
		for ( int i=0; i<boxCount; ++i )
		{
			TreasureBoxStruct box = new TreasureBoxStruct();
			box.ReadResponseBinary(stream);
			_BoxList.Add(box);
		}

		return true;
	}
}
