/*
 * A packet object describing a guild: an int flag and number, two UTF-8 strings, then three ints.
 * It writes a signed 16-bit body length and the fields, and reads by checking that length, copying
 * the body and parsing the fields in the same order.
 */
using System.Text;
using System.Net.Sockets;
using System.IO;

using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;
using IO;

public sealed class GuildInfoStruct : PacketObject
{
	// 変数定義
	public int _IsOwnGuild;
	public int _GuildNo;
	public string _GuildName;
	public string _GuildMasterName;
	public int _Torophy;
	public int _MemberCount;
	public int _MemberMax;

	public GuildInfoStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(_IsOwnGuild);
			body_memory.WriteInt(_GuildNo);
			// Both strings are counted through writeString, which has to measure them as the UTF-8
			// writes below encode them; a longer name changes the prefix.
			body_memory.writeString(_GuildName);
			body_memory.writeString(_GuildMasterName);
			body_memory.WriteInt(_Torophy);
			body_memory.WriteInt(_MemberCount);
			body_memory.WriteInt(_MemberMax);
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, _IsOwnGuild);
		BinaryStreamWriter.Write(output_stream, _GuildNo);
		// The strings sit between the ints, so the reader must decode them in place before it can
		// reach _Torophy and the member counts.
		BinaryStreamWriter.Write(output_stream, _GuildName, Encoding.UTF8);
		BinaryStreamWriter.Write(output_stream, _GuildMasterName, Encoding.UTF8);
		BinaryStreamWriter.Write(output_stream, _Torophy);
		BinaryStreamWriter.Write(output_stream, _MemberCount);
		BinaryStreamWriter.Write(output_stream, _MemberMax);
		
	}

	// サーバからレスポンスが帰ってきた時に呼ばれるメソッド
	public override bool ReadResponseBinary(System.IO.MemoryStream input_stream)
	{
		// ヘッダー情報に記述された大きさ取得
		int body_size = BinaryStreamReader.ReadInt16(input_stream);
		// The bound rejects a negative prefix or a body larger than the remaining stream, throwing
		// before any field is set.
		if (body_size < 0 || body_size > input_stream.Length - input_stream.Position)
		{
			throw new InvalidDataException();
		}

		// ヘッダー情報以降の通信データをバイト配列として取得
		byte[] body_data = new byte[body_size];
		input_stream.Read(body_data, 0, body_size);

		// 取得したバイト配列をMemoryStreamに突っ込む
		MemoryStream body_stream = new MemoryStream(body_data);

		// データを取得する
		_IsOwnGuild = BinaryStreamReader.ReadInt32(body_stream);
		_GuildNo = BinaryStreamReader.ReadInt32(body_stream);
		_GuildName = BinaryStreamReader.ReadString(Encoding.UTF8, body_stream);
		_GuildMasterName = BinaryStreamReader.ReadString(Encoding.UTF8, body_stream);
		_Torophy = BinaryStreamReader.ReadInt32(body_stream);
		_MemberCount = BinaryStreamReader.ReadInt32(body_stream);
		_MemberMax = BinaryStreamReader.ReadInt32(body_stream);

		return true;
	}
}
