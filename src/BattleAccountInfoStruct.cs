using System.IO;
using System.Text;

using UnityEngine;
using IO;

/// <summary>
/// One player of the battle (PacketBattleStartCharacterList.AccountList). The body is Name, then
/// TeamType.
/// </summary>
public sealed class BattleAccountInfoStruct : PacketObject
{
	// 変数定義
	public string Name;
	public int TeamType;

	public BattleAccountInfoStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			// The body is written once to a counting stream only to learn its size, because the
			// size goes ahead of the body. These two writes must stay in step with the real writes
			// below, or the size no longer matches.
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.writeString(Name);
			body_memory.WriteInt(TeamType);

			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, Name, Encoding.UTF8);
		BinaryStreamWriter.Write(output_stream, TeamType);
	}

	// サーバからレスポンスが帰ってきた時に呼ばれるメソッド
	public override bool ReadResponseBinary(System.IO.MemoryStream input_stream)
	{
		// ヘッダー情報に記述された大きさ取得
		int body_size = BinaryStreamReader.ReadInt16(input_stream);
		// The size is a signed 16-bit value. A negative size, or one larger than what is left of
		// the stream, throws before any buffer is made.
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
		Name = BinaryStreamReader.ReadString(Encoding.UTF8, body_stream);
		TeamType = BinaryStreamReader.ReadInt32(body_stream);

		// Bad data throws rather than returning false.
		return true;
	}
}
