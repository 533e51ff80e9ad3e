/*
 * Serializes a player summary as a length-prefixed record: a 16-bit byte count, then id, name,
 * level, win count and max trophy. Writing first measures the fields in a BinaryNullStream to get
 * that count. Reading copies exactly that many bytes into a private buffer and parses from there.
 */
using UnityEngine;
using System.IO;
using System.Text;
using IO;


public sealed class PlayerStruct : PacketObject
{
	public string _PlayerId;
	public string _Name;
	public int _Level;
	public int _WinCount;
	public int _MaxTrophy;


	public override void WriteRequestBody(MemoryStream output_stream)
	{
		// The measured fields must be the same, and in the same order, as the writes below;
		// otherwise the prefix will not match the body.
		int dataLength = 0;
		BinaryNullStream temp_stream = new BinaryNullStream();
		temp_stream.writeString(_PlayerId);
		temp_stream.writeString(_Name);
		temp_stream.WriteInt(_Level);
		temp_stream.WriteInt(_WinCount); 
		temp_stream.WriteInt(_MaxTrophy);
		dataLength = temp_stream.Size;
		// Cast to short, so the body must stay below 32768 bytes to keep a correct prefix.
		BinaryStreamWriter.Write(output_stream, (short)dataLength);
		BinaryStreamWriter.Write(output_stream, _PlayerId, Encoding.UTF8);
		BinaryStreamWriter.Write(output_stream, _Name, Encoding.UTF8);
		BinaryStreamWriter.Write(output_stream, _Level);
		BinaryStreamWriter.Write(output_stream, _WinCount);
		BinaryStreamWriter.Write(output_stream, _MaxTrophy);
	}
	
	
	public override bool ReadResponseBinary(MemoryStream input_stream)
	{
		int dataLength = BinaryStreamReader.ReadInt16(input_stream);
		// A negative prefix makes this array allocation throw.
		byte[] temp_buffer = new byte[dataLength];
		// Taking the whole prefixed length keeps the outer stream on the next record, even if the
		// body holds bytes beyond the five fields.
		input_stream.Read(temp_buffer, 0, dataLength);
		MemoryStream temp_stream = new MemoryStream(temp_buffer);
		_PlayerId = BinaryStreamReader.ReadString(Encoding.UTF8, temp_stream);
		_Name = BinaryStreamReader.ReadString(Encoding.UTF8, temp_stream);
		_Level = BinaryStreamReader.ReadInt32(temp_stream);
		_WinCount = BinaryStreamReader.ReadInt32(temp_stream);
		_MaxTrophy = BinaryStreamReader.ReadInt32(temp_stream);

		return true;
	}
}
