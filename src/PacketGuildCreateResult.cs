using System.IO;
using UnityEngine;

using IO;

/// <summary>
/// ギルド作成結果レスポンス.
/// </summary>
public sealed class PacketGuildCreateResult : ResponsePacket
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
        /// ギルド数がMAXのため作成できない
        /// </summary>
        CANNOT_CREATE_GUILD = 102,

        /// <summary>
        /// すでにギルドに所属している
        /// </summary>
        ALREADY_ACCOUNT_IN_GUILD = 104,
    }

    /// <summary>
    /// 結果
    /// </summary>
    public int _Result;


    public override PacketId packetType {
        // Success is 1001; the failure codes sit in the low hundreds.
        get { return PacketId.GUILD_CREATE; }
    }

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // The reply carries only the result, with no guild data.
        _Result = BinaryStreamReader.ReadInt32(stream);
        return true;
    }
}
