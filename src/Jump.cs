using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// 점프 패킷 클라언트 서버 통신용
/// </summary>
public sealed class PacketJumpRequest : RequestPacket
{
    /// <summary>
    /// Unit that jumps; written first in the body.
    /// </summary>
    public int UnitNo;
    /// <summary>
    /// The two direction components are written as separate 32-bit floats, horizontal then
    /// vertical, before the start position.
    /// </summary>
    public float DirectionH;
    public float DirectionV;
    public Vector3 StartPosition;

	public PacketJumpRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.BATTLE_JUMP; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
        // @NetField{doCount:false} int UnitNo
        BinaryStreamWriter.Write(stream, UnitNo);
        // @NetField{doCount:false} float DirectionH
        BinaryStreamWriter.Write(stream, DirectionH);
        // @NetField{doCount:false} float DirectionV
        BinaryStreamWriter.Write(stream, DirectionV);
        // @NetField{dataType:Vector3} Vector3 StartPosition
        BinaryStreamWriter.Write(stream, StartPosition);
	}
}

/// <summary>
/// 점프 패킷 클라언트 서버 통신용
/// </summary>
public sealed class PacketJumpResponse : ResponsePacket
{
    /// <summary>
    /// Same layout as the request: unit, two floats, then a Vector3.
    /// </summary>
    public int UnitNo;
    public float DirectionH;
    public float DirectionV;
    public Vector3 StartPosition;
	

	public PacketJumpResponse() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.BATTLE_JUMP; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
        UnitNo = BinaryStreamReader.ReadInt32(stream);
        // ReadSingle pairs with the float writes in the request, so horizontal comes before
        // vertical here too.
        DirectionH = BinaryStreamReader.ReadSingle(stream);
        DirectionV = BinaryStreamReader.ReadSingle(stream);
        StartPosition = BinaryStreamReader.ReadVector3(stream);
		
		return true;
	}
}
