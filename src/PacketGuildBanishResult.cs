using System.IO;
using UnityEngine;

using IO;

/// <summary>
/// ギルド追放結果レスポンス.
/// </summary>
public sealed class PacketGuildBanishResult : ResponsePacket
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
        /// ギルドが存在しない
        /// </summary>
        NOT_EXIST_GUILD = 105,

        /// <summary>
        /// 権限がない
        /// </summary>
        NOT_HAVE_AUTH = 113,

        /// <summary>
        /// ギルド所属していない
        /// </summary>
        NOT_GUILD_MEMBER = 109,

        /// <summary>
        /// リーダー,サブリーダーは追放できない
        /// </summary>
        CANNOT_BANISH_ROLE_MEMBER = 115,
    }

    /// <summary>
    /// 結果
    /// </summary>
    public int _Result;


    /// <summary>
    /// The codes are explicit; success is 1001 and the failure codes are non-contiguous.
    /// </summary>
    public override PacketId packetType {
        get { return PacketId.GUILD_BANISH; }
    }

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // Only the result int is returned.
        _Result = BinaryStreamReader.ReadInt32(stream);
        return true;
    }
}
