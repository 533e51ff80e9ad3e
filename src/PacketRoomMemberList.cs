using System.IO;
using System.Collections.Generic;
using IO;

/// <summary>
/// 룸 멤버 정보 목록 응답
/// </summary>
public sealed class PacketRoomMemberList : ResponsePacket
{
	/// <summary>
	/// Appended during the read, so a reused instance would keep old members.
	/// </summary>
	public List<AccountInfoStruct> AccountInfo = new List<AccountInfoStruct>();

	public PacketRoomMemberList() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROOM_MEMBER_LIST; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		// A count prefix; zero or a negative value leaves the list empty.
		int __AccountInfoCount = BinaryStreamReader.ReadInt32(stream);
		for (int __AccountInfoIndex = 0; __AccountInfoIndex < __AccountInfoCount; ++__AccountInfoIndex) {
			AccountInfoStruct _AccountInfo = new AccountInfoStruct();
			_AccountInfo.ReadResponseBinary(stream);
			AccountInfo.Add(_AccountInfo);
		}
		
		return true;
	}
}
