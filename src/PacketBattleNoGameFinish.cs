/*
 * Notifies that the battle room is closing before play begins; it has no body, so
 * ReadResponseBinary consumes nothing from the stream and returns true.
 */
using System.IO;
using UnityEngine;

/// <summary>
///  バトルゲーム開始前にルーム終了するパケット
/// </summary>
public sealed class PacketBattleNoGameFinish : ResponsePacket
{
    #region  Constants/Fields
    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    public override PacketId packetType {
        get { return PacketId.BATTLE_NO_GAME_FINISH; }
    }
    #endregion

    #region  Methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {

        return true;
    }
    #endregion
}
