/*
 * Carries the server's battle start command; the body is empty, so ReadResponseBinary reads
 * nothing and the packet's arrival is the signal.
 */
using System.IO;
using UnityEngine;

/// <summary>
///  バトルスタートコマンド
/// </summary>
public sealed class PacketBattleStart : ResponsePacket
{
    #region  Constants/Fields
    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    public override PacketId packetType {
        get { return PacketId.BATTLE_START; }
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
