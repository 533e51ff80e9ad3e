/*
 * Decodes a debug command result into the command text and its result text, both read as UTF-8
 * strings in that order.
 */
using System.IO;
using System.Text;
using UnityEngine;

using IO;

/// <summary>
/// デバックコマンド実行結果レスポンス.
/// </summary>
public sealed class PacketDebugCommandResult : ResponsePacket
{
    #region public members

    /// <summary>
    /// Command
    /// </summary>
    public string Command;

    /// <summary>
    /// Result
    /// </summary>
    public string Result;
    #endregion

    public override PacketId packetType {
        get { return PacketId.DEBUG_COMMAND; }
    }

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        Command = BinaryStreamReader.ReadString(Encoding.UTF8, stream);
        Result = BinaryStreamReader.ReadString(Encoding.UTF8, stream);
        // Returns true without checking the strings; empty or unexpected results are left for the
        // caller to handle.
        return true;
    }
}
