using System.IO;

using UnityEngine;
using IO;

/// <summary>
/// One magic-card slot of a team in the battle (PacketBattleStartCharacterList.MagicList). The body
/// is four ints, 16 bytes: TeamType, MasterNo (0 for an empty slot), Level, OpenedFlg (0 while the
/// slot is locked), as DeckMagicSingleStruct carries them for a deck.
/// </summary>
public sealed class BattleMagicInfoStruct : PacketObject
{
	// 変数定義
	public int TeamType;
	public int MasterNo;
	public int Level;
	public int OpenedFlg;

	public BattleMagicInfoStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(TeamType);
			body_memory.WriteInt(MasterNo);
			body_memory.WriteInt(Level);
			body_memory.WriteInt(OpenedFlg);

			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, TeamType);
		BinaryStreamWriter.Write(output_stream, MasterNo);
		BinaryStreamWriter.Write(output_stream, Level);
		BinaryStreamWriter.Write(output_stream, OpenedFlg);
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
		TeamType = BinaryStreamReader.ReadInt32(body_stream);
		MasterNo = BinaryStreamReader.ReadInt32(body_stream);
		Level = BinaryStreamReader.ReadInt32(body_stream);
		OpenedFlg = BinaryStreamReader.ReadInt32(body_stream);

		return true;
	}
}
