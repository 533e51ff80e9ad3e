using System.IO;
using IO;

/// <summary>
/// バトル接続パケットレスポンス.
/// </summary>
public sealed class PacketBattleConnectResponse : ResponsePacket
{
	/// <summary>
	/// レスポンス結果
	/// </summary>
	public enum Result
	{
        /// <summary>
        /// The values are implicit, so SUCCESS is 0 and each later entry counts up from it.
        /// Inserting or reordering entries changes how server codes are read.
        /// </summary>
        SUCCESS,                // 成功
        ERROR_MATCHING_NO,      // マッチングNoがない
        ERROR_TOKEN,            // トークンが一致しない
        ERROR_BATTLE_FINISH,    // バトル終了済み
        ERROR_UNKNOWN_CLIENT,   // 定義されていないClientIDだった
        ERROR_PORT,             // ポートが取得できない
        ERROR_UNKNOWN,          // その他のエラー
	}

    #region  Constants/Fields
    /// <summary>
    /// 接続結果.
    /// </summary>
    public int ErrorCode;
    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    /// <summary>
    /// パケットのタイプ.
    /// </summary>
    public override PacketId packetType {
        get { return PacketId.BATTLE_CONNECT; }
    }
    #endregion

    #region  Methods
    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // Kept as a raw int so that codes outside the enum are still held; cast it to Result to
        // compare.
        ErrorCode = BinaryStreamReader.ReadInt32(stream);

        return true;
    }
    #endregion
}
