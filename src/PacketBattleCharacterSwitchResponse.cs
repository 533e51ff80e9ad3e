/*
 * Decodes the character-switch result, whose body mirrors the request: two int character numbers
 * followed by a Vector3 position, stored in the public fields for the caller to apply.
 */
using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// キャラクター交代パケットレスポンス.
/// </summary>
public sealed class PacketBattleCharacterSwitchResponse : ResponsePacket
{
    #region  Constants/Fields
	/// <summary>
	/// どのキャラクターから
	/// </summary>
	public int CharacterFrom;

	/// <summary>
	/// どのキャラクターに
	/// </summary>
	public int CharacterTo;

	/// <summary>
	/// 位置
	/// </summary>
	public Vector3 Position;

    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    public override PacketId packetType {
		// Shares BATTLE_CHARACTER_SWITCH with the request class, so the id alone does not tell
		// sent packets from received ones.
		get { return PacketId.BATTLE_CHARACTER_SWITCH; }
	}

    #endregion

    #region  Methods

    // バイナリ用
	public override bool ReadResponseBinary(MemoryStream stream)
	{
		CharacterFrom = BinaryStreamReader.ReadInt32(stream);
		CharacterTo = BinaryStreamReader.ReadInt32(stream);
		Position = BinaryStreamReader.ReadVector3(stream);

		return true;
	}

    #endregion
}
