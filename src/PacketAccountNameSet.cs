/*
 * A request that writes only the UTF-8 name, and its response that reads one int error code; both
 * report ACCOUNT_NAME_SET as their packet id.
 */
using System.Text;
using System.Net.Sockets;
using System.IO;

using UnityEngine;
using IO;

public sealed class PacketAccountNameSetRequest : RequestPacket
{
	public string Name;
	
	public PacketAccountNameSetRequest()
	{

	}

	public override PacketId packetType
	{
		get
		{
        	return PacketId.ACCOUNT_NAME_SET;
		}
	}

	public override void WriteRequestBody(System.IO.MemoryStream stream)
	{
		BinaryStreamWriter.Write(stream, Name, Encoding.UTF8);
	}
}

public sealed class PacketAccountNameSetResponse : ResponsePacket
{
	public int ErrorCode;
	/// <summary>
	/// Members have implicit values, so SUCCESS is 0 and ERROR_EMPTY is 3; reordering them changes
	/// how a received ErrorCode maps to a member.
	/// </summary>
	public enum ErrorCodeType : int{
		SUCCESS,						// 成功
		ERROR_NG_WORD,					// 名前に禁句を使用している
		ERROR_TOO_LONG,					// 名前が長すぎる
		ERROR_EMPTY,					// 名前が未入力
	};
	
	public PacketAccountNameSetResponse()
	{

	}

	public override PacketId packetType
	{
		get
		{
        	return PacketId.ACCOUNT_NAME_SET;
		}
	}

	public override bool ReadResponseBinary(System.IO.MemoryStream stream)
	{
		ErrorCode = BinaryStreamReader.ReadInt32(stream);
		return true;
	}
}
