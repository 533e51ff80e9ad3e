/*
 * Decodes the battle reward result: a treasure box type, a counted list of TreasureRewardStruct
 * entries and a status code, read in that order. The status is kept as a plain int, so compare it
 * with the Status values by casting.
 */
using System.IO;
using System.Collections.Generic;
using IO;

/// <summary>
/// バトル報酬結果レスポンス.
/// </summary>
public sealed class PacketBattleRewardResult : ResponsePacket
{
    /// <summary>
    /// ステータス.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Values start at 1, so a zero in _Status, its value before ReadResponseBinary runs,
        /// matches no named member.
        /// </summary>
        GET_REWARD = 1, // 報酬獲得
        TREASURE_BOX_FULL = 2, // 宝箱満杯
        NO_REWARD = 3,  // リザルト無し
        ERR_EMPTY = 4,  // 報酬情報が空
    }

    #region  Constants/Fields
    /// <summary>
    /// 取得した宝箱タイプ.
    /// </summary>
    public int _TreasureBoxType;

    /// <summary>
    /// ステータス.
    /// </summary>
    public int _Status;

    /// <summary>
    /// 取得した報酬リスト.
    /// </summary>
    public List<TreasureRewardStruct> _RewardList = new List<TreasureRewardStruct>();
    #endregion

    #region  Constructors
    #endregion

    #region  Properties
    
    /// <summary>
    /// パケットのタイプ.
    /// </summary>
    public override PacketId packetType {
        get { return PacketId.BATTLE_REWARD; }
    }
    #endregion

    #region  Methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        _TreasureBoxType = BinaryStreamReader.ReadInt32(stream);
        int count = BinaryStreamReader.ReadInt32(stream);
        for (int i = 0; i < count; i++)
        {
            TreasureRewardStruct st = new TreasureRewardStruct();
            st.ReadResponseBinary(stream);
            _RewardList.Add(st);
        }
        // Status follows the list, so every reward entry must be fully consumed before it can be
        // read; with a count of 2, two entries sit between the box type and the status.
        _Status = BinaryStreamReader.ReadInt32(stream);
        return true;
    }
   
    #endregion
}
