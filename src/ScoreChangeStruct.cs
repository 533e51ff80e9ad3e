/*
 * Serializes a team's score as a length-prefixed record holding TeamNo and Score.
 */
using UnityEngine;
using System.IO;
using IO;


public sealed class ScoreChangeStruct : PacketObject
{
	public int TeamNo;
	public int Score;


	public override void WriteRequestBody(MemoryStream output_stream)
	{
		int dataLength = 0;
		BinaryNullStream temp_stream = new BinaryNullStream();
		temp_stream.WriteInt(TeamNo);
		temp_stream.WriteInt(Score);
		// Only these two ints are measured, so a new field must be added to both the measuring
		// step and the writing step.
		dataLength = temp_stream.Size;
		BinaryStreamWriter.Write(output_stream, (short)dataLength);
		BinaryStreamWriter.Write(output_stream, TeamNo);
		BinaryStreamWriter.Write(output_stream, Score);
	}
	
	
	public override bool ReadResponseBinary(MemoryStream input_stream)
	{
		int dataLength = BinaryStreamReader.ReadInt16(input_stream);
		byte[] temp_buffer = new byte[dataLength];
		// If the prefix exceeds the eight bytes that two Int32 fields take, say 12, the extra four
		// bytes are copied into the buffer and skipped with it.
		input_stream.Read(temp_buffer, 0, dataLength);
		MemoryStream temp_stream = new MemoryStream(temp_buffer);
		TeamNo = BinaryStreamReader.ReadInt32(temp_stream);
		Score = BinaryStreamReader.ReadInt32(temp_stream);

		return true;
	}
}
