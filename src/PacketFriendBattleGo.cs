/*
 * Decodes the friend-battle start notice: the matching number, the host and port of the battle
 * server to connect to, and the battle length in seconds.
 */
using System.IO;
using System.Text;
using UnityEngine;
using IO;


/// <summary>
///  フレンド対戦の戦闘開始パケット
/// </summary>
public sealed class PacketFriendBattleGo : ResponsePacket
{
	#region  Constants/Fields
	/// <summary>
	/// マッチングNo
	/// </summary>
	public long MatchingNo;

	/// <summary>
	/// 接続するバトルサーバーのホスト
	/// </summary>
	public string BattleServerHost;

	/// <summary>
	/// 接続するバトルサーバーのポート
	/// </summary>
	public int BattleServerPort;

	/// <summary>
	/// バトル時間
	/// </summary>
	public int BattleTimeSecond;

    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    public override PacketId packetType {
        get { return PacketId.ROOM_FRIEND_BATTLE_GO; }
    }
    #endregion

    #region  Methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // The field order is long, UTF-8 string, int, int; the host string has variable length, so
        // the port can be found only after the string is fully read.
        MatchingNo = BinaryStreamReader.ReadInt64(stream);
        BattleServerHost = BinaryStreamReader.ReadString(Encoding.UTF8, stream);
        BattleServerPort = BinaryStreamReader.ReadInt32(stream);
        BattleTimeSecond = BinaryStreamReader.ReadInt32(stream);

        return true;
    }


    #endregion
}
