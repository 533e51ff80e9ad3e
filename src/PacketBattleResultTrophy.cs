/*
 * Decodes the post-battle trophy change: the delta is read first, then the trophy total after
 * applying it.
 */
using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// バトルリザルトトロフィーパケットレスポンス.
/// </summary>
public sealed class PacketBattleResultTrophy : ResponsePacket
{
    #region  Constants/Fields

	/// <summary>
	/// 変動値
	/// </summary>
	public int DeltaValue;

	/// <summary>
	/// 変動後のトロフィー数
	/// </summary>
	public int Trophy;
    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    /// <summary>
    /// パケットのタイプ.
    /// </summary>
    public override PacketId packetType {
        get { return PacketId.BATTLE_RESULT_TROPHY; }
    }
    #endregion

    #region  Methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		// Both are ints in this order; for example, a delta of -12 with a total of 488 would mean
		// the player held 500 before the battle.
		DeltaValue = BinaryStreamReader.ReadInt32(stream);
		Trophy = BinaryStreamReader.ReadInt32(stream);
        return true;
    }


    #endregion
}
