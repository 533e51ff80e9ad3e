/*
 * Marks the end of a battle; the packet has no body, so ReadResponseBinary reads nothing and its
 * arrival alone carries the meaning.
 */
using System.IO;
using UnityEngine;

/// <summary>
///  バトル終了パケット
/// </summary>
public sealed class PacketBattleEnd : ResponsePacket
{
    #region  Constants/Fields
    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    public override PacketId packetType {
        get { return PacketId.BATTLE_END; }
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
