/*
 * Asks the server for an encryption key; the request has no body, as WriteRequestBody writes
 * nothing.
 */
using System.IO;


/// <summary>
/// 暗号キー要求パケット.
/// </summary>
public sealed class PacketCryptKeyRequest : RequestPacket
{
    public override PacketId packetType {
        get { return PacketId.CRYPT_KEY_REQUEST; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {

    }
}
