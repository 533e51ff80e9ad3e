/*
 * An authentication request that writes three UTF-8 strings and then an int KPI type, in that
 * order. Its response reads an int error code followed by an unsigned account code. Both sides
 * report PacketId.AUTH.
 */
using System.Text;
using System.Net.Sockets;
using System.IO;

using UnityEngine;
using IO;

public sealed class PacketAuthRequest : RequestPacket
{
	public string GarnorexId;
	public string GarnorexToken;
	public string AppVersion;

	/// <summary>
	/// KPI_TYPEを判定するenum型
	/// KPIの成否判定に使われるので、値を勝手に編集しないでください
	/// 各国向けに配布する時は、配布時の販売環境と同じ値をH_KPIにいれること
	/// </summary>
	public enum KPI_TYPE : int{
		NORTH_AMERICA     = 0   , //北米向け
		KOREA             = 1   , //韓国向け
		TAIWAN            = 2   , //台湾向け
		CHINA             = 3   , //中国向け
		JAPAN             = 4   , //日本向け
		KPI_MAX           = 5   , //最大値
	}

	/// <summary>
	/// A plain int written as 4 bytes; nothing here limits it to the KPI_TYPE range 0 to 4.
	/// </summary>
	public int KpiType;


	public PacketAuthRequest()
	{

	}

	public override PacketId packetType
	{
		get
		{
			return PacketId.AUTH;
		}
	}

	public override void WriteRequestBody(System.IO.MemoryStream stream)
	{
		BinaryStreamWriter.Write(stream, GarnorexId, Encoding.UTF8);
		BinaryStreamWriter.Write(stream, GarnorexToken, Encoding.UTF8);
		BinaryStreamWriter.Write(stream, AppVersion, Encoding.UTF8);
        BinaryStreamWriter.Write(stream, KpiType);
    }
}

public sealed class PacketAuthResult : ResponsePacket
{
	public int error_code;

	public uint AccountCode;


	public PacketAuthResult()
	{

	}

	public override PacketId packetType
	{
		get
		{
			return PacketId.AUTH;
		}
	}

	public override bool ReadResponseBinary(System.IO.MemoryStream stream)
	{
		error_code = BinaryStreamReader.ReadInt32(stream);
		// AccountCode is read after error_code whatever that value is, so the stream has to hold
		// both fields even when the code reports an error.
		AccountCode = BinaryStreamReader.ReadUInt32(stream);
		return true;
	}

	/// <summary>
	/// Values are explicit, 0 through 8, for comparison against error_code.
	/// </summary>
	public enum Result : int{
		SUCCESS                    = 0,  //正常
		ERROR_UNKNOWN              = 1,  //サーバー側が正常処理できなかった(SQLの処理に失敗したなど)とか。リトライ推奨
		ERROR_DOUBLE_LOGIN         = 2,  //各パケットで送ったOpenIDが、同じ端末から同時に接続された時
		ERROR_LOGIN_MAX            = 3,  //同時ログインの上限に達した?
		ERROR_GARNOREX_TOKEN        = 4,  //TOKENチェックエラー
		ERROR_GARNOREX_TOKEN2       = 5,  //TOKENチェックエラー
		ERROR_GARNOREXID_INVALID    = 6,  //IDがBANされている
		ERROR_MENTENANS            = 7,  //メンテナンス中
		ERROR_BAN                  = 8,  //個人BANされている
	}
}
