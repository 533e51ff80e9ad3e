/*
 * Holds two numbered enums of buff and status kinds, plus a one-field packet object whose only
 * payload is a single int. Writing emits a signed 16-bit body length and then the int. Reading
 * takes the length and checks it, then copies exactly that many bytes into a private stream and
 * parses the int from that copy.
 */
using System.Net.Sockets;
using System.IO;

using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;
using IO;

public sealed class BuffDefine : PacketObject
{
	public enum BUFF_TYPE : int
	{
		BUFF_TYPE_NONE = 0,
		BUFF_TYPE_STATUS = 1,
		BUFF_TYPE_POISON = 2,
		BUFF_TYPE_STUN = 3,
		BUFF_TYPE_SICK = 4,
		BUFF_TYPE_SLEEP = 5,
		BUFF_TYPE_SILENCE = 6,
		BUFF_TYPE_REGIST = 7,
	}

	/// <summary>
	/// MAX_STATUS_TYPE is 28, one past the last real entry, so it equals the number of entries 0
	/// through 27.
	/// </summary>
	public enum STATUS_TYPE : int
	{
		STATUS_TYPE_NONE = 0,
		STATUS_TYPE_MHP = 1,
		STATUS_TYPE_MSP = 2,
		STATUS_TYPE_ATTACK = 3,
		STATUS_TYPE_DEF = 4,
		STATUS_TYPE_MAGATTACK = 5,
		STATUS_TYPE_MAGDEF = 6,
		STATUS_TYPE_CRITICAL_RATE = 7,
		STATUS_TYPE_CRITICAL_RATE_DEF = 8,
		STATUS_TYPE_RESIST_PHYS = 9,
		STATUS_TYPE_RESIST_MAG = 10,
		STATUS_TYPE_HP_R = 11,
		STATUS_TYPE_SP_R = 12,
		STATUS_TYPE_MIN_ATTACK = 13,
		STATUS_TYPE_MAX_ATTACK = 14,
		STATUS_TYPE_MIN_MAGATTACK = 15,
		STATUS_TYPE_MAX_MAGATTACK = 16,
		STATUS_TYPE_RESIST_STUN = 17,
		STATUS_TYPE_RESIST_POISON = 18,
		STATUS_TYPE_RESIST_SLEEP = 19,
		STATUS_TYPE_MOVE_SPEED = 20,
		STATUS_TYPE_COLLISION_RATE = 21,
		STATUS_TYPE_RANGE_RATE = 22,
		STATUS_TYPE_HIDE = 23,
		STATUS_TYPE_HIDE_WALK_RATE = 24,
		STATUS_TYPE_HIDE_DEF_RATE = 25,
		STATUS_TYPE_ATTACK_SPEED = 26,
		STATUS_TYPE_CAST_SPEED = 27,
		MAX_STATUS_TYPE = 28,
	}



	// 変数定義
	public int dummy;

	public BuffDefine() : base()
	{

	}

	// リクエスト通信時に呼ばれるメソッド
	public override void WriteRequestBody(System.IO.MemoryStream output_stream)
	{
		// ヘッダー情報を除いたボディ部分のサイズを取得
		int body_size = 0;
		{
			// The size comes from feeding the same field, in the same order, to a
			// BinaryNullStream; one Int32 gives a body of 4 bytes.
			BinaryNullStream body_memory = new BinaryNullStream();
			body_memory.WriteInt(dummy);
			
			body_size = body_memory.Size;
		}

		// ヘッダー情報以外の大きさを書き込んで
		//SaveDataが大きすぎるデータのとき
		//PacketLengthにOverflowが発生。
		BinaryStreamWriter.Write(output_stream, (short)body_size);

		// データを書き込む
		BinaryStreamWriter.Write(output_stream, dummy);
	}

	// サーバからレスポンスが帰ってきた時に呼ばれるメソッド
	public override bool ReadResponseBinary(System.IO.MemoryStream input_stream)
	{
		// ヘッダー情報に記述された大きさ取得
		int body_size = BinaryStreamReader.ReadInt16(input_stream);
		// The length prefix is a signed 16-bit value, so only bodies of 0 to 32767 bytes that also
		// fit in what is left of the stream pass; anything else throws before any field changes.
		if (body_size < 0 || body_size > input_stream.Length - input_stream.Position)
		{
			throw new InvalidDataException();
		}

		// ヘッダー情報以降の通信データをバイト配列として取得
		byte[] body_data = new byte[body_size];
		// Because the check above ensures enough bytes remain, this MemoryStream read fills the
		// whole buffer and leaves input_stream just past the body, even if the body holds more
		// than the fields parsed below.
		input_stream.Read(body_data, 0, body_size);

		// 取得したバイト配列をMemoryStreamに突っ込む
		MemoryStream body_stream = new MemoryStream(body_data);

		// データを取得する
		dummy = BinaryStreamReader.ReadInt32(body_stream);

		return true;
	}
}
