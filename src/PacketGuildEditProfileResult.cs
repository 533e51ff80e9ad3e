using System.IO;
using UnityEngine;

using IO;

/// <summary>
/// ギルドプロフィール編集結果レスポンス.
/// </summary>
public sealed class PacketGuildEditProfileResult : ResponsePacket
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
        /// 禁止されている文字列の入力
        /// </summary>
        PROHIBITED_STRING = 117,
    }

    /// <summary>
    /// 結果
    /// </summary>
    public int _Result;


    public override PacketId packetType {
        // Success is 1001; PROHIBITED_STRING reports rejected name or description text.
        get { return PacketId.GUILD_EDIT_PROFILE; }
    }

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // Only the result int is read.
        _Result = BinaryStreamReader.ReadInt32(stream);
        return true;
    }
}
