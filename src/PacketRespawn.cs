using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// 리스폰 통지
/// </summary>
public sealed class PacketRespawn : ResponsePacket
{
	/// <summary>
	/// A server notice with no matching request, so it only reads.
	/// </summary>
	public int UnitNo;
	public Vector3 Position;
	public int Hp;

	public PacketRespawn() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.RESPAWN; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		UnitNo = BinaryStreamReader.ReadInt32(stream);
		// Position is read before Hp, following the wire order.
		Position = BinaryStreamReader.ReadVector3(stream);
		Hp = BinaryStreamReader.ReadInt32(stream);
		
		return true;
	}
}
