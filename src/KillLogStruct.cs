/*
 * A packet object holding three ints. It writes a signed 16-bit body length and then the ints, and
 * reads them back by checking that length and parsing from a private copy of the body.
 */
using System.Net.Sockets;
using System.IO;

using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;
using IO;

public sealed class KillLogStruct : PacketObject
{
	// 変数定義
	public int AttackUnitNo;
	public int DestroyUnitNo;
	public int Point;

	public KillLogStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			// Three ints make a 12-byte body, so the object takes 14 bytes on the wire with its
			// prefix.
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(AttackUnitNo);
			body_memory.WriteInt(DestroyUnitNo);
			body_memory.WriteInt(Point);
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, AttackUnitNo);
		BinaryStreamWriter.Write(output_stream, DestroyUnitNo);
		BinaryStreamWriter.Write(output_stream, Point);
		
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
		// The bound check above means this copy gets the full body and leaves input_stream right
		// after it.
		input_stream.Read(body_data, 0, body_size);

		// 取得したバイト配列をMemoryStreamに突っ込む
		MemoryStream body_stream = new MemoryStream(body_data);

		// データを取得する
		AttackUnitNo = BinaryStreamReader.ReadInt32(body_stream);
		DestroyUnitNo = BinaryStreamReader.ReadInt32(body_stream);
		// Point is read last; any bytes left in the body after it are dropped.
		Point = BinaryStreamReader.ReadInt32(body_stream);

		return true;
	}
}
