/*
 * Decodes the result of switching the active deck, reading the deck number as a single int into
 * _DeckNo, which holds 0 until the read overwrites it.
 */
using System.IO;
using UnityEngine;

using IO;

/// <summary>
/// デッキアクティブ変更結果パケット.
/// </summary>
public sealed class PacketDeckActiveResult : ResponsePacket
{
    #region  Constants/Fields

    /// <summary>
    /// _DeckNo
    /// </summary>
    public int _DeckNo = 0;

    #endregion

    public override PacketId packetType {
        get { return PacketId.DECK_ACTIVE; }
    }

    #region public methods
    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        _DeckNo = BinaryStreamReader.ReadInt32(stream);
        return true;
    }
    #endregion public methods
}
