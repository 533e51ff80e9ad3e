/*
 * Requests creating a guild; the body is only the guild name as a UTF-8 string, and since
 * _GuildName has no default it is null until set.
 */
using System.IO;
using System.Text;

using IO;

/// <summary>
/// ギルド作成パケットリクエスト.
/// </summary>
public sealed class PacketGuildCreateRequest : RequestPacket
{  
    #region public members

    /// <summary>
    /// ギルド名
    /// </summary>
    public string _GuildName;

    #endregion

    public override PacketId packetType {
        get { return PacketId.GUILD_CREATE; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {
        BinaryStreamWriter.Write(stream,  _GuildName, Encoding.UTF8);
    }
}
