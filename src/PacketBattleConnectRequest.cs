/*
 * Builds the battle-connect request, whose body is only the matching number set by the caller.
 */
using System.IO;
using IO;

/// <summary>
/// バトル接続パケットリクエスト.
/// </summary>
public sealed class PacketBattleConnectRequest : RequestPacket
{
    #region  Constants/Fields
	/// <summary>
	/// マッチングNoです
	/// </summary>
	public long MatchingNo;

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

    public override void WriteRequestBody(MemoryStream stream)
    {
		// MatchingNo is declared long, so the long overload of BinaryStreamWriter.Write is chosen;
		// changing its type changes the body layout.
		BinaryStreamWriter.Write(stream, MatchingNo);
    }
    #endregion
    
}
