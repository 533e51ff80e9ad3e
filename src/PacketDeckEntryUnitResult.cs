using System.IO;
using UnityEngine;

using IO;

/// <summary>
/// デッキユニット登録結果レスポンス.
/// </summary>
public sealed class PacketDeckEntryUnitResult : ResponsePacket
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
        /// ユニットが所持していない
        /// </summary>
        NOT_HAVE_UNIT = 402,

        /// <summary>
        /// 同じユニットを所持している
        /// </summary>
        ALREADY_SAME_UNIT_IN_DECK = 403,

        /// <summary>
        /// 不正なデッキ内の場所を指定した
        /// </summary>
        INVALID_DECK_INDEX = 404,

        /// <summary>
        /// 不正なデッキNoを指定した
        /// </summary>
        INVALID_DECK_NO = 405,
    }

    /// <summary>
    /// 結果
    /// </summary>
    public int _Result;

    /// <summary>
    /// Created at declaration and again in the constructor, so it is never null before a read.
    /// </summary>
    public DeckStruct _Deck = new DeckStruct();


    public override PacketId packetType {
        get { return PacketId.DECK_ENTRY_UNIT; }
    }

    public PacketDeckEntryUnitResult()
    {
        _Deck = new DeckStruct();
    }

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // The result comes first, then the deck, which is read even on failure codes.
        _Result = BinaryStreamReader.ReadInt32(stream);
        _Deck.ReadResponseBinary(stream);
        return true;
    }
}
