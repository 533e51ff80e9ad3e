/*
 * Asks the server to make a deck active; the body is only _DeckNo, which stays 0 unless the caller
 * sets it.
 */
using System.IO;

using IO;

/// <summary>
/// デッキアクティブパケットリクエスト.
/// </summary>
public sealed class PacketDeckActiveRequest : RequestPacket
{  
    #region public members

    /// <summary>
    /// _DeckNo
    /// </summary>
    public int _DeckNo = 0;


    #endregion

    public override PacketId packetType {
        get { return PacketId.DECK_ACTIVE; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {
        BinaryStreamWriter.Write(stream,  _DeckNo);
    }
}
