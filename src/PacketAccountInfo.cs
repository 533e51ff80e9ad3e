/*
 * A response packet that reads a player name, three counted lists of deck, unit and magic objects,
 * and then six ints. It reads straight from the stream it is given, with no length prefix of its
 * own. Each list element reads its own length-prefixed body, so the stream is left positioned for
 * the next list.
 */
using System.Text;
using System.Net.Sockets;
using System.IO;

using UnityEngine;
using System.Collections.Generic;
using IO;

public sealed class PacketAccountInfo : ResponsePacket
{
	public string Name;                        // プレイヤー名
	public int ActiveDeckNo;
	public int Gold;
	public int Trophy;
	public int Rank;
	public int Exp;
	public int ArenaLevel;

	public List<DeckStruct> DeckList = new List<DeckStruct>();
	public List<UnitStruct> UnitList = new List<UnitStruct>();
	public List<MagicStruct> MagicList = new List<MagicStruct>();

	public PacketAccountInfo()
	{

	}

	public override PacketId packetType
	{
		get
		{
        	return PacketId.ACCOUNT_INFO;
		}
	}

	public override bool ReadResponseBinary(System.IO.MemoryStream stream)
	{
		Name = BinaryStreamReader.ReadString(Encoding.UTF8, stream);

		// Each deck, unit and magic element takes at least its own prefix bytes, so a count larger
		// than what remains is rejected; a negative count passes but reads nothing.
		int deckCount = BinaryStreamReader.ReadInt32(stream);
		if (deckCount > stream.Length - stream.Position)
		{
			throw new InvalidDataException();
		}
		for(int i = 0; i < deckCount; i++)
		{
			DeckStruct temp_receive = new DeckStruct();
			temp_receive.ReadResponseBinary(stream);
			DeckList.Add(temp_receive);
		}

		int unitCount = BinaryStreamReader.ReadInt32(stream);
		if (unitCount > stream.Length - stream.Position)
		{
			throw new InvalidDataException();
		}
		for(int i = 0; i < unitCount; i++)
		{
			UnitStruct temp_receive = new UnitStruct();
			temp_receive.ReadResponseBinary(stream);
			UnitList.Add(temp_receive);
		}

		int magicCount = BinaryStreamReader.ReadInt32(stream);
		if (magicCount > stream.Length - stream.Position)
		{
			throw new InvalidDataException();
		}
		for(int i = 0; i < magicCount; i++)
		{
			MagicStruct temp_receive = new MagicStruct();
			temp_receive.ReadResponseBinary(stream);
			MagicList.Add(temp_receive);
		}
		
		// These six ints come after all three lists on the wire, unlike their order in the field
		// declarations, so they can be read only once every list element has been consumed.
		ActiveDeckNo = BinaryStreamReader.ReadInt32(stream);
		Gold = BinaryStreamReader.ReadInt32(stream);
		Trophy = BinaryStreamReader.ReadInt32(stream);
		Rank = BinaryStreamReader.ReadInt32(stream);
		Exp = BinaryStreamReader.ReadInt32(stream);
		ArenaLevel = BinaryStreamReader.ReadInt32(stream);

		return true;
	}
}
