/*
 * Requests unlocking a magic slot in a deck, sending the deck number and then the slot index as
 * ints; both default to 0.
 */
using System.IO;

using IO;

/// <summary>
/// デッキマジック開放パケットリクエスト.
/// </summary>
public sealed class PacketDeckOpenMagicIndexRequest : RequestPacket
{  
    #region public members

    /// <summary>
    /// デッキNo
    /// </summary>
    public int _DeckNo = 0;

    /// <summary>
    /// デッキ内の位置
    /// </summary>
    public int _Index = 0;

    #endregion

    public override PacketId packetType {
        get { return PacketId.DECK_OPEN_MAGIC_INDEX; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {
        // These match the first two fields of the magic-entry request.
        BinaryStreamWriter.Write(stream,  _DeckNo);
        BinaryStreamWriter.Write(stream,  _Index);
    }
}
