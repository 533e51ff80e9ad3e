/*
 * Requests placing a unit into a deck slot, writing the deck number, slot index and unit master
 * number as three ints; unset fields go out as 0.
 */
using System.IO;

using IO;

/// <summary>
/// デッキユニット登録パケットリクエスト.
/// </summary>
public sealed class PacketDeckEntryUnitRequest : RequestPacket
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
    /// ユニットマスターNo
    /// </summary>
    public int _UnitMasterNo = 0;
    #endregion

    public override PacketId packetType {
        get { return PacketId.DECK_ENTRY_UNIT; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {
        // Only the packet id tells this body apart from PacketDeckEntryMagicRequest's, which has
        // the same layout.
        BinaryStreamWriter.Write(stream,  _DeckNo);
        BinaryStreamWriter.Write(stream,  _Index);
        BinaryStreamWriter.Write(stream,  _UnitMasterNo);
    }
}
