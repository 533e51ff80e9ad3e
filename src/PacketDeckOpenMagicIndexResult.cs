/*
 * Decodes the magic-slot unlock result: an int result code followed by a DeckStruct that parses
 * itself into _Deck.
 */
using System.IO;
using UnityEngine;

using IO;

/// <summary>
/// デッキマジック開放結果レスポンス.
/// </summary>
public sealed class PacketDeckOpenMagicIndexResult : ResponsePacket
{
    /// <summary>
    /// 結果
    /// </summary>
    public enum Result
    {
        /// <summary>
        /// 成功
        /// </summary>
        SUCCESS = 1001,

        /// <summary>
        /// すでに開放されている
        /// </summary>
        ALREADY_OPENED_DECK_MAGIC = 411,

        /// <summary>
        /// 所持金が足りない
        /// </summary>
        NOT_HAVE_ENOUGH_MONEY = 409,
    }

    /// <summary>
    /// 結果
    /// </summary>
    public int _Result;
    public DeckStruct _Deck = new DeckStruct();

    public override PacketId packetType {
        get { return PacketId.DECK_OPEN_MAGIC_INDEX; }
    }

    public PacketDeckOpenMagicIndexResult()
    {
        // The constructor replaces the field's initial DeckStruct with a fresh one;
        // ReadResponseBinary then fills that instance rather than creating another.
        _Deck = new DeckStruct();
    }

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // The deck is read whatever the result code is, so a caller must check _Result before
        // using _Deck.
        _Result = BinaryStreamReader.ReadInt32(stream);
        _Deck.ReadResponseBinary(stream);
        return true;
    }
}
