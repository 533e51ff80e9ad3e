/*
 * Requests removing an account from a guild by sending the guild number and the target account
 * number as two ints, guild first; both default to 0.
 */
using System.IO;

using IO;

/// <summary>
/// ギルド追放パケットリクエスト.
/// </summary>
public sealed class PacketGuildBanishRequest : RequestPacket
{  
    #region public members

    /// <summary>
    /// ギルドNo
    /// </summary>
    public int _GuildNo = 0;

    /// <summary>
    /// 追放対象のアカウントNo
    /// </summary>
    public int _TargetAccountNo = 0;

    #endregion

    public override PacketId packetType {
        get { return PacketId.GUILD_BANISH; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {
        BinaryStreamWriter.Write(stream,  _GuildNo);
        BinaryStreamWriter.Write(stream,  _TargetAccountNo);
    }
}
