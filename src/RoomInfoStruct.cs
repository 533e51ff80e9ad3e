/*
 * Serializes room connection details as a length-prefixed record: password flag, room limit, host
 * string, port and room code. The write side sizes the fields with a BinaryNullStream before
 * emitting them. The read side parses from a copy of exactly the prefixed bytes.
 */
using UnityEngine;
using System.IO;
using System.Text;
using IO;


public sealed class RoomInfoStruct : PacketObject
{
	public int NeedPassword;
	public int RoomLimit;
	public string Host;
	public int port;
	public int RoomCode;

	public override void WriteRequestBody(MemoryStream output_stream)
	{
		int dataLength = 0;
		BinaryNullStream temp_stream = new BinaryNullStream();
		temp_stream.WriteInt(NeedPassword);
		temp_stream.WriteInt(RoomLimit);
		// Host is the only variable-length field, so the prefix grows with the host string's
		// encoded length.
		temp_stream.writeString(Host);
		temp_stream.WriteInt(port);
		temp_stream.WriteInt(RoomCode);
		dataLength = temp_stream.Size;
		// The 16-bit prefix limits the whole record, host included, to under 32768 bytes.
		BinaryStreamWriter.Write(output_stream, (short)dataLength);
		BinaryStreamWriter.Write(output_stream, NeedPassword);
		BinaryStreamWriter.Write(output_stream, RoomLimit);
		BinaryStreamWriter.Write(output_stream, Host, Encoding.UTF8);
		BinaryStreamWriter.Write(output_stream, port);
		BinaryStreamWriter.Write(output_stream, RoomCode);
	}
	
	
	public override bool ReadResponseBinary(MemoryStream input_stream)
	{
		int dataLength = BinaryStreamReader.ReadInt16(input_stream);
		byte[] temp_buffer = new byte[dataLength];
		// For example, a prefix of 40 copies 40 bytes when that many remain, and the outer stream
		// moves on by that amount whatever the fields use.
		input_stream.Read(temp_buffer, 0, dataLength);
		MemoryStream temp_stream = new MemoryStream(temp_buffer);
		NeedPassword = BinaryStreamReader.ReadInt32(temp_stream);
		RoomLimit = BinaryStreamReader.ReadInt32(temp_stream);
		Host = BinaryStreamReader.ReadString(Encoding.UTF8, temp_stream);
		port = BinaryStreamReader.ReadInt32(temp_stream);
		RoomCode = BinaryStreamReader.ReadInt32(temp_stream);

		return true;
	}
}
