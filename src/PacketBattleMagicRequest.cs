/*
 * Asks to use a magic in battle: the caller sets MasterNo, and WriteRequestBody writes it as the
 * only body field.
 */
using System.IO;
using IO;

/// <summary>
/// バトル内魔法使用パケットリクエスト.
/// </summary>
public sealed class PacketBattleMagicRequest : RequestPacket
{
	#region  Constants/Fields
	/// <summary>
	///  どの魔法を
	/// </summary>
	public int MasterNo;
	#endregion

	#region  Constructors
	#endregion

	#region  Properties

	/// <summary>
	/// パケットのタイプ.
	/// </summary>
	public override PacketId packetType {
		get { return PacketId.BATTLE_MAGIC_USE; }
	}
	#endregion

	#region  Methods

	public override void WriteRequestBody(MemoryStream stream)
	{
		// The response type under the same BATTLE_MAGIC_USE id reads a team type before its
		// MasterNo, so the two bodies differ.
		BinaryStreamWriter.Write(stream, MasterNo);
	}
	#endregion
	
}
