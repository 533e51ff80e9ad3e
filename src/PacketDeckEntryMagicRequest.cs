/*
 * Requests placing a magic into a deck slot, with the deck number, slot index and magic master
 * number written in that order; all three default to 0.
 */
using System.IO;

using IO;

/// <summary>
/// デッキマジック登録パケットリクエスト.
/// </summary>
public sealed class PacketDeckEntryMagicRequest : RequestPacket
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

    /// <summary>
    /// マジックマスターNo
    /// </summary>
    public int _MagicMasterNo = 0;
    #endregion

    public override PacketId packetType {
        get { return PacketId.DECK_ENTRY_MAGIC; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {
        // The layout is the same three ints as PacketDeckEntryUnitRequest; only the id and the
        // meaning of the third value differ.
        BinaryStreamWriter.Write(stream,  _DeckNo);
        BinaryStreamWriter.Write(stream,  _Index);
        BinaryStreamWriter.Write(stream,  _MagicMasterNo);
    }
}
