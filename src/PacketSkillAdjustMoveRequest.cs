using System.IO;
using UnityEngine;
using IO;

/// <summary>
/// 보정 스킬 패킷 요청
/// </summary>
public sealed class PacketSkillAdjustMoveRequest : RequestPacket
{
	/// <summary>
	/// Wire order is unit, skill, start position, direction, then the selection flag.
	/// </summary>
	public int UnitNo;
	public int SkillNo;
	public Vector3 StartPosition;
	public Vector3 Direction;
	/// <summary>
	/// Written as the last int in the body.
	/// </summary>
	public int TargetPostSelected;
	
	/// <summary>
	/// No reply type exists for this id, so nothing is read back.
	/// </summary>
	public PacketSkillAdjustMoveRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.SKILL_ADJUST_MOVE; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int UnitNo
		BinaryStreamWriter.Write(stream, UnitNo);
		// @NetField{doCount:false} int SkillNo
		BinaryStreamWriter.Write(stream, SkillNo);
		// @NetField{dataType:Vector3} Vector3 StartPosition
		BinaryStreamWriter.Write(stream, StartPosition);
		// @NetField{dataType:Vector3} Vector3 Direction
		BinaryStreamWriter.Write(stream, Direction);
		// @NetField{doCount:false} int TargetPostSelected
		BinaryStreamWriter.Write(stream, TargetPostSelected);
	}
}
