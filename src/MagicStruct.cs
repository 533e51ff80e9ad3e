/*
 * A packet object holding three ints and a 16-bit IsNew value. It writes them behind a signed
 * 16-bit body length and reads them back through a length-checked copy of the body.
 */
using System.Net.Sockets;
using System.IO;

using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;
using IO;

// パケットで使用しているStruct型はBufStructsを参考に定義すること。

public sealed class MagicStruct : PacketObject
{

	// 変数定義
	public int MagicMasterNo;
	public int Level;
	public int Exp;
	public short IsNew;

	public MagicStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(MagicMasterNo);
			body_memory.WriteInt(Level);
			body_memory.WriteInt(Exp);
			// IsNew is measured with WriteShort and read with ReadInt16, so the body is 4+4+4+2 =
			// 14 bytes and 16 with the prefix; widening it to int would mean changing all three
			// places.
			body_memory.WriteShort(IsNew);
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, MagicMasterNo);
		BinaryStreamWriter.Write(output_stream, Level);
		BinaryStreamWriter.Write(output_stream, Exp);
		// IsNew is a short, so this Write call takes the 16-bit overload, matching the 2 bytes
		// counted above.
		BinaryStreamWriter.Write(output_stream, IsNew);
		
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
		MagicMasterNo = BinaryStreamReader.ReadInt32(body_stream);
		Level = BinaryStreamReader.ReadInt32(body_stream);
		Exp = BinaryStreamReader.ReadInt32(body_stream);
		IsNew = BinaryStreamReader.ReadInt16(body_stream);

		return true;
	}
}
