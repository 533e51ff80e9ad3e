/*
 * Defines packet objects for a deck: one with a counted list of unit entries followed by a counted
 * list of magic entries, one with only the magic list, and the two entry types themselves. Each
 * writes a signed 16-bit body length and then its fields. Each list is a 4-byte count followed by
 * entries that carry their own length prefix. Reading checks the outer length and parses from a
 * private copy of the body, letting each entry consume its own prefix and body in turn.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;

using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;
using IO;

// パケットで使用しているStruct型はBufStructsを参考に定義すること。

public sealed class DeckStruct : PacketObject
{

	// 変数定義
	
	public List<DeckSingleStruct> UnitList = new List<DeckSingleStruct>();
	/// <summary>
	/// Written after UnitList and read in that same order, so the two lists cannot be swapped on
	/// one side only.
	/// </summary>
	public List<DeckMagicSingleStruct> MagicList = new List<DeckMagicSingleStruct>();

	public DeckStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			// The measured size covers both lists: each count and each entry's own body.
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(UnitList.Count);
			// Each entry is serialized into its own scratch stream so its prefix is counted; for 2
			// units and 1 magic entry the body is 4 + 2×(2+12) + 4 + (2+16) = 54 bytes.
			foreach (DeckSingleStruct temp_send in UnitList) { MemoryStream entry = new MemoryStream(); temp_send.WriteRequestBody(entry); body_memory.WriteBytes(entry.ToArray()); }
			body_memory.WriteInt(MagicList.Count);
			foreach (DeckMagicSingleStruct temp_send in MagicList) { MemoryStream entry = new MemoryStream(); temp_send.WriteRequestBody(entry); body_memory.WriteBytes(entry.ToArray()); }
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む

		BinaryStreamWriter.Write(output_stream, UnitList.Count);
		// Entries are written straight after the count with nothing between them, matching the
		// reader's one-after-another loop.
		foreach (DeckSingleStruct temp_send in UnitList)
		{
			temp_send.WriteRequestBody(output_stream);
		}	

		BinaryStreamWriter.Write(output_stream, MagicList.Count);
		foreach (DeckMagicSingleStruct temp_send in MagicList)
		{
			temp_send.WriteRequestBody(output_stream);
		}	
	}

	// サーバからレスポンスが帰ってきた時に呼ばれるメソッド
	public override bool ReadResponseBinary(System.IO.MemoryStream input_stream)
	{
		// ヘッダー情報に記述された大きさ取得
		int body_size = BinaryStreamReader.ReadInt16(input_stream);
		// A negative prefix, or one longer than the bytes left, throws InvalidDataException and
		// leaves both lists untouched.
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

		int unitCount = BinaryStreamReader.ReadInt32(body_stream);
		// Every entry needs at least its 2-byte prefix, so a count above the remaining bytes is
		// rejected; a negative count passes, but the loop then adds nothing.
		if (unitCount > body_stream.Length - body_stream.Position)
		{
			throw new InvalidDataException();
		}
		for(int i = 0; i < unitCount; i++)
		{
			DeckSingleStruct temp_receive = new DeckSingleStruct();
			
			temp_receive.ReadResponseBinary(body_stream);
			// Entries are appended, so an object read twice keeps the entries from the first read.
			UnitList.Add(temp_receive);
		}
		
		// The magic count can be read only after all unit entries, since the unit loop is what
		// moves body_stream past them.
		int magicCount = BinaryStreamReader.ReadInt32(body_stream);
		if (magicCount > body_stream.Length - body_stream.Position)
		{
			throw new InvalidDataException();
		}
		for(int i = 0; i < magicCount; i++)
		{
			DeckMagicSingleStruct temp_receive = new DeckMagicSingleStruct();
			
			temp_receive.ReadResponseBinary(body_stream);
			MagicList.Add(temp_receive);
		}	

		return true;
	}
}


/// <summary>
/// One deck slot for a unit: three ints make a 12-byte body, 14 bytes on the wire.
/// </summary>
public sealed class DeckSingleStruct : PacketObject
{

	// 変数定義
	public int DeckNo;
	public int DeckIndex;
	public int UnitMasterNo;

	public DeckSingleStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(DeckNo);
			body_memory.WriteInt(DeckIndex);
			body_memory.WriteInt(UnitMasterNo);
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, DeckNo);
		BinaryStreamWriter.Write(output_stream, DeckIndex);
		BinaryStreamWriter.Write(output_stream, UnitMasterNo);
		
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
		DeckNo = BinaryStreamReader.ReadInt32(body_stream);
		DeckIndex = BinaryStreamReader.ReadInt32(body_stream);
		UnitMasterNo = BinaryStreamReader.ReadInt32(body_stream);

		return true;
	}
}


/// <summary>
/// Uses the same encoding as the magic half of DeckStruct, on its own; with 3 entries its body is 4
/// + 3×(2+16) = 58 bytes.
/// </summary>
public sealed class DeckMagicStruct : PacketObject
{

	// 変数定義
	public List<DeckMagicSingleStruct> MagicList = new List<DeckMagicSingleStruct>();

	public DeckMagicStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(MagicList.Count);
			foreach (DeckMagicSingleStruct temp_send in MagicList) { MemoryStream entry = new MemoryStream(); temp_send.WriteRequestBody(entry); body_memory.WriteBytes(entry.ToArray()); }
			
			// The size block builds the same bytes as the write below: the count, then each entry
			// in full with its prefix.
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む

		BinaryStreamWriter.Write(output_stream, MagicList.Count);
		foreach (DeckMagicSingleStruct temp_send in MagicList)
		{
			temp_send.WriteRequestBody(output_stream);
		}	
		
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

		int magicCount = BinaryStreamReader.ReadInt32(body_stream);
		// As in DeckStruct, this bound holds because each entry occupies at least two bytes of the
		// body.
		if (magicCount > body_stream.Length - body_stream.Position)
		{
			throw new InvalidDataException();
		}
		for(int i = 0; i < magicCount; i++)
		{
			DeckMagicSingleStruct temp_receive = new DeckMagicSingleStruct();
			
			temp_receive.ReadResponseBinary(body_stream);
			MagicList.Add(temp_receive);
		}	

		return true;
	}
}


/// <summary>
/// One deck slot for a magic card: four ints make a 16-byte body, 18 bytes with its prefix;
/// OpenedFlg goes over the wire as a full int.
/// </summary>
public sealed class DeckMagicSingleStruct : PacketObject
{

	// 変数定義
	public int DeckNo;
	public int DeckIndex;
	public int MagicCardMasterNo;
	public int OpenedFlg;

	public DeckMagicSingleStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(DeckNo);
			body_memory.WriteInt(DeckIndex);
			body_memory.WriteInt(MagicCardMasterNo);
			body_memory.WriteInt(OpenedFlg);
		
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, DeckNo);
		BinaryStreamWriter.Write(output_stream, DeckIndex);
		BinaryStreamWriter.Write(output_stream, MagicCardMasterNo);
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
		DeckNo = BinaryStreamReader.ReadInt32(body_stream);
		DeckIndex = BinaryStreamReader.ReadInt32(body_stream);
		MagicCardMasterNo = BinaryStreamReader.ReadInt32(body_stream);
		// OpenedFlg is the last field, so bytes after it inside the body are ignored; input_stream
		// already sits past the whole body.
		OpenedFlg = BinaryStreamReader.ReadInt32(body_stream);

		return true;
	}
}
