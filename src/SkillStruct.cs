/*
 * Serializes a skill entry as a length-prefixed record of master number, level and position.
 * Writing measures the fields through a BinaryNullStream first; reading parses them from a copied
 * buffer.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class SkillStruct : PacketObject
{
	public int SkillMasterNo;
	public int Level;
	public int Position;


	public override void WriteRequestBody(MemoryStream output_stream)
	{
		int dataLength = 0;
		BinaryNullStream temp_stream = new BinaryNullStream();
		temp_stream.WriteInt(SkillMasterNo);
		temp_stream.WriteInt(Level);
		temp_stream.WriteInt(Position);
		dataLength = temp_stream.Size;
		// The null stream's Size becomes the 16-bit prefix that ReadResponseBinary uses to decide
		// how many bytes to take.
		BinaryStreamWriter.Write(output_stream, (short)dataLength);
		BinaryStreamWriter.Write(output_stream, SkillMasterNo);
		BinaryStreamWriter.Write(output_stream, Level);
		BinaryStreamWriter.Write(output_stream, Position);
	}
	
	
	public override bool ReadResponseBinary(MemoryStream input_stream)
	{
		int dataLength = BinaryStreamReader.ReadInt16(input_stream);
		byte[] temp_buffer = new byte[dataLength];
		input_stream.Read(temp_buffer, 0, dataLength);
		// Parsing from the copy means a short prefix cannot make these reads consume bytes
		// belonging to the next record.
		MemoryStream temp_stream = new MemoryStream(temp_buffer);
		SkillMasterNo = BinaryStreamReader.ReadInt32(temp_stream);
		Level = BinaryStreamReader.ReadInt32(temp_stream);
		Position = BinaryStreamReader.ReadInt32(temp_stream);

		return true;
	}
}
