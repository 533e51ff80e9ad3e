/*
 * Decodes the character information sent when a battle starts. ReadResponseBinary reads an error
 * code and the receiver's own team type, then three counted sections in fixed order: characters,
 * battle magics and accounts. Each section is an int count followed by that many records, which
 * parse themselves from the same stream.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using IO;

/// <summary>
///  バトルスタート時のキャラクター情報一覧パケット
/// </summary>
public sealed class PacketBattleStartCharacterList : ResponsePacket
{
    #region  Constants/Fields

	/// <summary>
	/// エラーコード
	/// </summary>
	public int ErrorCode;

    /// <summary>
    /// 自分のチーム
    /// </summary>
    public int YourTeamType;

    /// <summary>
    /// キャラリスト
    /// </summary>
    public List<CharacterInfoStruct> CharacterList = new List<CharacterInfoStruct>();

    /// <summary>
    /// 魔法一覧
    /// </summary>
    public List<BattleMagicInfoStruct> MagicList = new List<BattleMagicInfoStruct>();

    /// <summary>
    /// アカウント一覧
    /// </summary>
    public List<BattleAccountInfoStruct> AccountList = new List<BattleAccountInfoStruct>();


    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    public override PacketId packetType {
        get { return PacketId.BATTLE_CHARA_LIST; }
    }
    #endregion

    #region  Methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        // ErrorCode is read but not checked here; the lists are filled whatever its value, so
        // callers must inspect it themselves.
        ErrorCode = BinaryStreamReader.ReadInt32(stream);
        YourTeamType = BinaryStreamReader.ReadInt32(stream);

        // The count variable is reused for each section, so the sections must stay in this order;
        // a count of 0 skips straight to the next count.
        int count = BinaryStreamReader.ReadInt32(stream);
        for (int i = 0; i < count; ++i)
        {
            CharacterInfoStruct st = new CharacterInfoStruct();
            st.ReadResponseBinary(stream);
            CharacterList.Add(st);
        }

        count = BinaryStreamReader.ReadInt32(stream);
        for (int i = 0; i < count; ++i)
        {
            BattleMagicInfoStruct st = new BattleMagicInfoStruct();
            st.ReadResponseBinary(stream);
            MagicList.Add(st);
        }

        count = BinaryStreamReader.ReadInt32(stream);
        for ( int i = 0 ; i < count ; ++i )
        {
            BattleAccountInfoStruct st = new BattleAccountInfoStruct();
            st.ReadResponseBinary(stream);
            AccountList.Add(st);
        }

        return true;
    }
    #endregion
}
