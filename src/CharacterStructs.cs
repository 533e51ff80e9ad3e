/*
 * Defines five packet objects for a character: info, position, skill level and status, where the
 * info object nests one status and a counted list of skill levels. Every object writes a signed
 * 16-bit body length followed by its fields. It reads by checking that length against the bytes
 * left, copying the body into its own stream and parsing from that copy. Nested objects carry
 * their own length prefix, so the outer body contains the inner prefixes too. The size
 * measurement, the write order and the read order must list fields identically.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;

using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;
using IO;

// パケットで使用しているStruct型はBufStructsを参考に定義すること。

public sealed class CharacterInfoStruct : PacketObject
{
	// 変数定義
	public int UnitNo;
	public int MasterNo;
	public int Exp;
	public int TeamType;

	/// <summary>
	/// Created at construction so reading can fill it in place; its serialized form, with its own
	/// prefix, sits between TeamType and the skill count.
	/// </summary>
	public CharacterStatusStruct Status = new CharacterStatusStruct();
	/// <summary>
	/// Reading appends to this list without clearing it, so reading into the same object twice
	/// keeps the earlier entries.
	/// </summary>
	public List<CharacterSkillLevelStruct> SkillLevel = new List<CharacterSkillLevelStruct>();

	public CharacterInfoStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			// The measured size covers the four int fields, Status's own body, the skill count and each skill's body.
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(UnitNo);
			body_memory.WriteInt(MasterNo);
			body_memory.WriteInt(Exp);
			body_memory.WriteInt(TeamType);
			// The nested objects are written for real into a scratch stream so that their prefixes
			// are counted; with a 40-byte status body and three 8-byte skills the total is 16 +
			// (2+40) + 4 + 3×(2+8) = 92.
			MemoryStream nested = new MemoryStream();
			Status.WriteRequestBody(nested);
			BinaryStreamWriter.Write(nested, SkillLevel.Count);
			foreach (CharacterSkillLevelStruct temp_send in SkillLevel) { temp_send.WriteRequestBody(nested); }
			body_memory.WriteBytes(nested.ToArray());
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, UnitNo);
		BinaryStreamWriter.Write(output_stream, MasterNo);
		BinaryStreamWriter.Write(output_stream, Exp);
		BinaryStreamWriter.Write(output_stream, TeamType);
		
		//Statusクラス書き出し
		Status.WriteRequestBody(output_stream);
		
		// The count is a 4-byte int written before the entries, so the reader knows how many
		// prefixed skill bodies follow.
		BinaryStreamWriter.Write(output_stream, SkillLevel.Count);
		foreach (CharacterSkillLevelStruct temp_send in SkillLevel)
		{
			temp_send.WriteRequestBody(output_stream);
		}	
	}

	// サーバからレスポンスが帰ってきた時に呼ばれるメソッド
	public override bool ReadResponseBinary(System.IO.MemoryStream input_stream)
	{
		// ヘッダー情報に記述された大きさ取得
		int body_size = BinaryStreamReader.ReadInt16(input_stream);
		// A negative prefix, or one claiming more bytes than remain, throws InvalidDataException
		// before any field is assigned.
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
		UnitNo = BinaryStreamReader.ReadInt32(body_stream);
		MasterNo = BinaryStreamReader.ReadInt32(body_stream);
		Exp = BinaryStreamReader.ReadInt32(body_stream);
		TeamType = BinaryStreamReader.ReadInt32(body_stream);
		

		//Statusクラスデータ取得
		Status.ReadResponseBinary(body_stream);
		// Status has consumed its own prefix and body from body_stream, so the count is read right
		// after them.
		int skillLevelCount = BinaryStreamReader.ReadInt32(body_stream);
		// Each skill entry takes at least its 2-byte prefix, so a count larger than the bytes left
		// cannot be valid; a negative count passes this test but makes the loop below run zero
		// times.
		if (skillLevelCount > body_stream.Length - body_stream.Position)
		{
			throw new InvalidDataException();
		}
		for(int i = 0; i < skillLevelCount; i++)
		{
			// A fresh object per entry reads its own prefix and moves body_stream on to the next
			// entry.
			CharacterSkillLevelStruct skillLevel = new CharacterSkillLevelStruct();
			skillLevel.ReadResponseBinary(body_stream);
			SkillLevel.Add(skillLevel);
		}

		return true;
	}
}


/// <summary>
/// Holds a unit number plus a Vector3 position; the size counts the vector through WriteVector3 and
/// the reader takes it back with ReadVector3, so the two must agree on its byte length.
/// </summary>
public sealed class CharacterPositionStruct : PacketObject
{
	// 変数定義
	public int UnitNo;
	public Vector3 Position;

	public CharacterPositionStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(UnitNo);
			body_memory.WriteVector3(Position);
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, UnitNo);
		BinaryStreamWriter.Write(output_stream, Position);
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
		UnitNo = BinaryStreamReader.ReadInt32(body_stream);
		// Nothing follows the position, so any extra bytes in the body are dropped when this
		// returns, since input_stream was already moved past the whole body.
		Position = BinaryStreamReader.ReadVector3(body_stream);
		

		return true;
	}
}


/// <summary>
/// The smallest of these objects: two ints make an 8-byte body, 10 bytes on the wire with its
/// prefix.
/// </summary>
public sealed class CharacterSkillLevelStruct : PacketObject
{
	// 変数定義
	public int SkillNo;
	public int Level;

	public CharacterSkillLevelStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(SkillNo);
			body_memory.WriteInt(Level);
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, SkillNo);
		BinaryStreamWriter.Write(output_stream, Level);
		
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
		SkillNo = BinaryStreamReader.ReadInt32(body_stream);
		Level = BinaryStreamReader.ReadInt32(body_stream);

		return true;
	}
}


/// <summary>
/// Ten ints in a fixed order make a 40-byte body, 42 bytes with the prefix; a new field has to go
/// into the size block, the write list and the read list at the same position.
/// </summary>
public sealed class CharacterStatusStruct : PacketObject
{
	// 変数定義
	public int MaxHp;
	public int MaxSp;
	public int Level;

	public int PhysicalMinAttack;
	public int PhysicalMaxAttack;
	public int PhyisicalDef;
	public int MagicalMinAttack;
	public int MagicalMaxAttack;
	public int MagicalDef;
	public int Critical;

	public CharacterStatusStruct() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(MaxHp);
			body_memory.WriteInt(MaxSp);
			body_memory.WriteInt(Level);
			
			body_memory.WriteInt(PhysicalMinAttack);
			body_memory.WriteInt(PhysicalMaxAttack);
			body_memory.WriteInt(PhyisicalDef);
			body_memory.WriteInt(MagicalMinAttack);
			body_memory.WriteInt(MagicalMaxAttack);
			body_memory.WriteInt(MagicalDef);
			body_memory.WriteInt(Critical);
			
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, MaxHp);
		BinaryStreamWriter.Write(output_stream, MaxSp);
		BinaryStreamWriter.Write(output_stream, Level);
		
		
		BinaryStreamWriter.Write(output_stream, PhysicalMinAttack);
		BinaryStreamWriter.Write(output_stream, PhysicalMaxAttack);
		BinaryStreamWriter.Write(output_stream, PhyisicalDef);
		BinaryStreamWriter.Write(output_stream, MagicalMinAttack);
		BinaryStreamWriter.Write(output_stream, MagicalMaxAttack);
		BinaryStreamWriter.Write(output_stream, MagicalDef);
		BinaryStreamWriter.Write(output_stream, Critical);
		
		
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
		MaxHp = BinaryStreamReader.ReadInt32(body_stream);
		MaxSp = BinaryStreamReader.ReadInt32(body_stream);
		Level = BinaryStreamReader.ReadInt32(body_stream);
		
		PhysicalMinAttack = BinaryStreamReader.ReadInt32(body_stream);
		PhysicalMaxAttack = BinaryStreamReader.ReadInt32(body_stream);
		PhyisicalDef = BinaryStreamReader.ReadInt32(body_stream);
		MagicalMinAttack = BinaryStreamReader.ReadInt32(body_stream);
		MagicalMaxAttack = BinaryStreamReader.ReadInt32(body_stream);
		MagicalDef = BinaryStreamReader.ReadInt32(body_stream);
		Critical = BinaryStreamReader.ReadInt32(body_stream);

		return true;
	}
}
