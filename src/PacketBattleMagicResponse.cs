/*
 * Decodes the battle magic-use result, reading the requester's team type and then the used magic's
 * master number as two ints.
 */
using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// バトル内魔法使用パケットレスポンス.
/// </summary>
public sealed class PacketBattleMagicResponse : ResponsePacket
{
    #region  Constants/Fields
    /// <summary>
    /// リクエスト時のチームタイプ.
    /// </summary>
    public int TeamType;

    /// <summary>
    /// リクエスト時の使用したマスターNo.
    /// </summary>
    public int MasterNo;
    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    /// <summary>
    /// パケットのタイプ.
    /// </summary>
    public override PacketId packetType {
        get { return PacketId.BATTLE_MAGIC_USE; }
    }
    #endregion

    #region  Methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // TeamType comes first on the wire, unlike the request body, which carries MasterNo alone;
        // reordering these reads would swap the two values.
        TeamType = BinaryStreamReader.ReadInt32(stream);
        MasterNo = BinaryStreamReader.ReadInt32(stream);

        return true;
    }
    #endregion
}
