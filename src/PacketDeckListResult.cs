/*
 * Decodes the deck list response: a result code, then a count and that many DeckStruct entries,
 * each parsing its own bytes from the stream.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

using IO;

/// <summary>
/// デッキ一覧結果レスポンス.
/// </summary>
public sealed class PacketDeckListResult : ResponsePacket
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
        /// システム障害が起きました。
        /// </summary>
        SYSTEM_FAIL = 1099
    }

    /// <summary>
    /// 結果
    /// </summary>
    public int _Result;

    /// <summary>
    /// デッキ一覧
    /// </summary>
    public List<DeckStruct> _DeckList = new List<DeckStruct>();


    public override PacketId packetType {
        get { return PacketId.DECK_LIST; }
    }

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // The list is read even when _Result is not SUCCESS, so check _Result against the Result
        // values before using _DeckList.
        _Result = BinaryStreamReader.ReadInt32(stream);
        int count = BinaryStreamReader.ReadInt32(stream);
        // With a count of 4 the loop appends four decks; a count of zero or less leaves the list
        // empty.
        for (int i = 0; i < count; i++)
        {
            DeckStruct st = new DeckStruct();
            st.ReadResponseBinary(stream);
            _DeckList.Add(st);
        }
        return true;
    }
}
