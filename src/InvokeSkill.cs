using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// 패킷 요청
/// </summary>
public sealed class PacketInvokeSkill : RequestPacket
{
	/// <summary>
	/// Field order here is the wire order: skill, target position, start position, selection flag,
	/// owner unit.
	/// </summary>
	public int SkillNo;
	public Vector3 TargetPosition;
    public Vector3 StartPosition;
    /// <summary>
    /// Sent as a 32-bit int.
    /// </summary>
    public int TargetPostSelected;
    public int OwnerUnitNo;
	
	public PacketInvokeSkill() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.INVOKE_SKILL; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int SkillNo
		BinaryStreamWriter.Write(stream, SkillNo);
		// @NetField{dataType:Vector3} Vector3 TargetPosition
		BinaryStreamWriter.Write(stream, TargetPosition);
        // @NetField{dataType:Vector3} Vector3 StartPosition
        BinaryStreamWriter.Write(stream, StartPosition);
        // @NetField{doCount:false} int TargetPostSelected
        BinaryStreamWriter.Write(stream, TargetPostSelected);
        // @NetField{doCount:false} int OwnerUnitNo
        BinaryStreamWriter.Write(stream, OwnerUnitNo);
	}
}

/// <summary>
/// 패킷 응답
/// </summary>
public sealed class PacketInvokeSkillResponse : ResponsePacket
{
	/// <summary>
	/// Mirrors the request fields, and they are read back in the same order they were written.
	/// </summary>
	public int SkillNo;
	public Vector3 TargetPosition;
    public Vector3 StartPosition;
    public int TargetPostSelected;
    public int OwnerUnitNo;
	
	public PacketInvokeSkillResponse() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.INVOKE_SKILL; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
		SkillNo = BinaryStreamReader.ReadInt32(stream);
		// Each Vector3 is read through ReadVector3, matching the Vector3 overload used to write
		// it.
		TargetPosition = BinaryStreamReader.ReadVector3(stream);
        StartPosition = BinaryStreamReader.ReadVector3(stream);
        TargetPostSelected = BinaryStreamReader.ReadInt32(stream);
        OwnerUnitNo = BinaryStreamReader.ReadInt32(stream);
		
		return true;
	}
}
