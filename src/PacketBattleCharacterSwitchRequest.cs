/*
 * Builds the client's character-switch request: the caller sets the from and to character numbers
 * and a position, and WriteRequestBody appends them to the stream as the body.
 */
using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// キャラクター交代パケットリクエスト.
/// </summary>
public sealed class PacketBattleCharacterSwitchRequest : RequestPacket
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

    /// <summary>
    /// パケットのタイプ.
    /// </summary>
    public override PacketId packetType {
        get { return PacketId.BATTLE_CHARACTER_SWITCH; }
    }
    #endregion

    #region  Methods

    public override void WriteRequestBody(MemoryStream stream)
    {
		// Field order here is the wire order, and it matches what
		// PacketBattleCharacterSwitchResponse reads back: from, to, then position.
		BinaryStreamWriter.Write(stream, CharacterFrom);
		BinaryStreamWriter.Write(stream, CharacterTo);
		BinaryStreamWriter.Write(stream, Position);
    }
    #endregion
    
}
