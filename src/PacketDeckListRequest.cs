/*
 * Requests the deck list; it has no parameters, so WriteRequestBody leaves the body empty.
 */
using System.IO;


/// <summary>
/// デッキ一覧パケットリクエスト.
/// </summary>
public sealed class PacketDeckListRequest : RequestPacket
{  
    public override PacketId packetType {
        get { return PacketId.DECK_LIST; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {

    }
}
