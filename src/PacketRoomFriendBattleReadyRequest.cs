using System.IO;
using IO;

/// <summary>
/// 친구 대전 준비
/// </summary>
public sealed class PacketRoomFriendBattleReadyRequest : RequestPacket
{
	/// <summary>
	/// Ready state sent as an int.
	/// </summary>
	public int Ready;
	
	
	public PacketRoomFriendBattleReadyRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_FRIEND_BATTLE_READY; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int Ready
		BinaryStreamWriter.Write(stream, Ready);
		
	}
}
