using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;
using IO;

/// <summary>
/// One member of a friend-battle room (PacketRoomMemberList.AccountInfo). The body is AccountCode,
/// Name, Trophy, then the deck list (an int count, then each DeckStruct with its own length header).
/// </summary>
public sealed class AccountInfoStruct : PacketObject
{
	// 変数定義
	public uint AccountCode;
	public string Name;
	public int Trophy;
	public List<DeckStruct> DeckList = new List<DeckStruct>();

	public AccountInfoStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// The size of each nested deck is known only once it is written, so the body is written
		// to its own stream first and measured there.
		MemoryStream body_stream = new MemoryStream();
		BinaryStreamWriter.Write(body_stream, AccountCode);
		BinaryStreamWriter.Write(body_stream, Name, Encoding.UTF8);
		BinaryStreamWriter.Write(body_stream, Trophy);

		BinaryStreamWriter.Write(body_stream, DeckList.Count);
		foreach (DeckStruct temp_send in DeckList)
		{
			temp_send.WriteRequestBody(body_stream);
		}

		// ヘッダー情報以外の大きさを書き込んで
		BinaryStreamWriter.Write(output_stream, (short)body_stream.Length);

		// データを書き込む
		body_stream.WriteTo(output_stream);
	}

	// サーバからレスポンスが帰ってきた時に呼ばれるメソッド
	public override bool ReadResponseBinary(System.IO.MemoryStream input_stream)
	{
		// ヘッダー情報に記述された大きさ取得
		int body_size = BinaryStreamReader.ReadInt16(input_stream);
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
		AccountCode = BinaryStreamReader.ReadUInt32(body_stream);
		Name = BinaryStreamReader.ReadString(Encoding.UTF8, body_stream);
		Trophy = BinaryStreamReader.ReadInt32(body_stream);

		int deckCount = BinaryStreamReader.ReadInt32(body_stream);
		if (deckCount > body_stream.Length - body_stream.Position)
		{
			throw new InvalidDataException();
		}
		for (int i = 0; i < deckCount; i++)
		{
			DeckStruct temp_receive = new DeckStruct();
			temp_receive.ReadResponseBinary(body_stream);
			DeckList.Add(temp_receive);
		}

		return true;
	}
}
