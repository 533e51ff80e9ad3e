/*
 * Receives the encryption key and pattern strings from the server, each read from the stream as
 * UTF-8 text, key first.
 */
using System.IO;
using System.Text;
using UnityEngine;

using IO;

/// <summary>
/// 暗号キー通知パケット.
/// </summary>
public sealed class PacketCryptKeyNotify : ResponsePacket
{
    #region public members

    /// <summary>
    /// 暗号キー文字列.
    /// </summary>
    public string Key;

    /// <summary>
    /// 暗号パターン文字列
    /// </summary>
    public string Pattern;

    #endregion

	public override PacketId packetType {
		get { return PacketId.CRYPT_KEY_NOTIFY; }
	}
    #region public methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // Both strings use the same encoding argument; the order, Key then Pattern, must match the
        // sender's layout.
        Key = BinaryStreamReader.ReadString(Encoding.UTF8, stream);
        Pattern = BinaryStreamReader.ReadString(Encoding.UTF8, stream);

        return true;
    }

    #endregion public methods
}
