using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// 패킷 요청
/// </summary>
public sealed class PacketRollingRequest : RequestPacket
{
	/// <summary>
	/// Wire order is unit, start position, then direction.
	/// </summary>
	public int UnitNo;
    public Vector3 StartPosition;
    /// <summary>
    /// Written as a Vector3 through the same overload as the start position.
    /// </summary>
    public Vector3 Direction;
	
	public PacketRollingRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
    /// </summary> 
	override public PacketId packetType { get { return PacketId.ROLLING; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int UnitNo
		BinaryStreamWriter.Write(stream, UnitNo);
		// @NetField{dataType:Vector3} Vector3 StartPosition
        BinaryStreamWriter.Write(stream, StartPosition);
        // @NetField{dataType:Vector3} Vector3 Direction
        BinaryStreamWriter.Write(stream, Direction);
	}
}

/// <summary>
/// 패킷 응답
/// </summary>
public sealed class PacketRollingResponse : ResponsePacket
{
	/// <summary>
	/// Read back in the same order as the request writes it.
	/// </summary>
	public int UnitNo;
    public Vector3 StartPosition;
	public Vector3 Direction;
    
	public PacketRollingResponse() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.ROLLING; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		UnitNo = BinaryStreamReader.ReadInt32(stream);
        StartPosition = BinaryStreamReader.ReadVector3(stream);
		// Direction is the last field read.
		Direction = BinaryStreamReader.ReadVector3(stream);
		
		return true;
	}
}
