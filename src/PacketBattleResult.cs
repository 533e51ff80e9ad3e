using System.IO;
using System.Collections.Generic;
using UnityEngine;
using IO;

/// <summary>
/// バトル結果パケットレスポンス.
/// </summary>
public sealed class PacketBattleResult : ResponsePacket
{
	/// <summary>
	/// 終了要因
	/// </summary>
	public enum FinishFactor
	{
		/// <summary>
		/// 時間切れ
		/// </summary>
		FINISH_TIME_OVER,

		/// <summary>
		/// スコア終了
		/// </summary>
		FINISH_SCORE,

		/// <summary>
		/// ログアウト(片方のユーザー)
		/// </summary>
		FINISH_LOGOUT,

		/// <summary>
		/// その他
		/// </summary>
		FINISH_OTHER,
	}

    #region  Constants/Fields

	/// <summary>
	/// 勝利チームナンバー
	/// </summary>
	public int WinTeamNo;

	/// <summary>
	/// 終了要因
	/// </summary>
	public int Factor;

	/// <summary>
	/// プレイヤー別のスコア情報
	/// </summary>
	public List<ScoreChangeStruct> Score = new List<ScoreChangeStruct>();

	/// <summary>
	/// キルログ情報
	/// </summary>
	public List<KillLogStruct> KillLog = new List<KillLogStruct>();

    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    /// <summary>
    /// パケットのタイプ.
    /// </summary>
    public override PacketId packetType {
        get { return PacketId.BATTLE_RESULT; }
    }
    #endregion

    #region  Methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		// Layout: score count and scores, the winning team, kill-log count and entries, then the
		// factor. Factor is declared first but read last.
		int count = BinaryStreamReader.ReadInt32(stream);
		for (int i = 0; i < count; i++)
		{
			ScoreChangeStruct value = new ScoreChangeStruct();
			value.ReadResponseBinary(stream);
			Score.Add(value);
		}
		// The winning team sits between the two lists, so it must be read after every score entry.
		WinTeamNo = BinaryStreamReader.ReadInt32(stream);
		count = BinaryStreamReader.ReadInt32(stream);
		for (int i = 0; i < count; i++)
		{
			KillLogStruct value = new KillLogStruct();
			value.ReadResponseBinary(stream);
			KillLog.Add(value);
		}
		// Stored as an int; cast it to FinishFactor, whose values start at 0 in declaration order.
		Factor = BinaryStreamReader.ReadInt32(stream);
        return true;
    }
    #endregion
}
