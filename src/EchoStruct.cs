/*
 * A packet object carrying an int and a string. It writes a signed 16-bit body length, the int,
 * then the string in UTF-8, and reads them back through a length-checked private copy of the body.
 */
using System.Text;
using System.Net.Sockets;
using System.IO;

using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;
using IO;

public sealed class EchoStruct : PacketObject
{
	// 変数定義
	public int echo_no;
	public string echo_string;

	public EchoStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(echo_no);
			// The measured size must equal what the UTF-8 write below emits for the same string,
			// or the prefix will not match the body.
			body_memory.writeString(echo_string);
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, echo_no);
		BinaryStreamWriter.Write(output_stream, echo_string, Encoding.UTF8);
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
		echo_no = BinaryStreamReader.ReadInt32(body_stream);
		// The string is read from the body copy with the same UTF-8 encoding used when writing.
		echo_string = BinaryStreamReader.ReadString(Encoding.UTF8, body_stream);

		return true;
	}
}
