/*
 * Sends an edited guild profile: guild number, name and description, then the recruit, country and
 * trophy-limit values, written in declaration order.
 */
using System.IO;
using System.Text;

using IO;

/// <summary>
/// ギルドプロフィール編集パケットリクエスト.
/// </summary>
public sealed class PacketGuildEditProfileRequest : RequestPacket
{  
    #region public members

    /// <summary>
    /// ギルドNo
    /// </summary>
    public int _GuildNo = 0;

    /// <summary>
    /// ギルド名
    /// </summary>
    public string _GuildName;

    /// <summary>
    /// 説明文章
    /// </summary>
    public string _Description;

    /// <summary>
    /// 募集可否
    /// </summary>
    public int _RecruitType = 0;

    /// <summary>
    /// 国籍比率
    /// </summary>
    public int _CountryType = 0;

    /// <summary>
    /// トロフィー制限
    /// </summary>
    public int _TorophyLimit = 0;

    #endregion

    public override PacketId packetType {
        get { return PacketId.GUILD_EDIT_PROFILE; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {
        BinaryStreamWriter.Write(stream,  _GuildNo);
        // Name and description are the only strings and have no defaults, so they are null unless
        // set; the ints all start at 0.
        BinaryStreamWriter.Write(stream,  _GuildName, Encoding.UTF8);
        BinaryStreamWriter.Write(stream,  _Description, Encoding.UTF8);
        // The three trailing ints follow the variable-length strings, so their position in the
        // body depends on the text lengths.
        BinaryStreamWriter.Write(stream,  _RecruitType);
        BinaryStreamWriter.Write(stream,  _CountryType);
        BinaryStreamWriter.Write(stream,  _TorophyLimit);
    }
}
