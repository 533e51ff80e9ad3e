/*
 * Decodes the battle-ready response into a list of character positions: a count followed by that
 * many CharacterPositionStruct records, each parsing its own bytes.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using IO;


/// <summary>
/// バトル準備パケットレスポンス.
/// </summary>
public sealed class PacketBattleReady : ResponsePacket
{
    #region  Constants/Fields

	/// <summary>
	/// 位置情報
	/// </summary>
	public List<CharacterPositionStruct> CharacterPosition = new List<CharacterPositionStruct>();
    #endregion

    #region  Constructors
    #endregion

    #region  Properties
    /// <summary>
    /// パケットのタイプ.
    /// </summary>
    public override PacketId packetType {
        get { return PacketId.BATTLE_READY; }
    }
    #endregion

    #region  Methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
		// A count of 3 reads three records in turn; zero or a negative count leaves the list as it
		// was, since the loop never runs.
		int count = BinaryStreamReader.ReadInt32(stream);
		for (int i = 0; i < count; i++)
		{
			CharacterPositionStruct value = new CharacterPositionStruct();
			value.ReadResponseBinary(stream);
			CharacterPosition.Add(value);
		}
        return true;
    }


    #endregion
}
