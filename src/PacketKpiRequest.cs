using System.IO;
using IO;

/// <summary>
/// KPI탐색 요청
/// </summary>
public sealed class PacketKpiRequest : RequestPacket
{
	/// <summary>
	/// Logging category, sent as an int; see TYPE for the defined values 0 to 2.
	/// </summary>
	public int type;
	/// <summary>
	/// No reply type exists for this id, so nothing is read back.
	/// </summary>
	public enum TYPE {
		GAMESETUP = 0,  //0: 게임설정저장
		MAKINGSETUP = 1,  //1: 계정설정하기
		TITLESETUP = 2,  //2: 칭호변경
	}
	
	
	public PacketKpiRequest() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.KPI; } }

	/// <summary>
	/// Request 패킷 Binary Write 한다.
	/// </summary>
	/// <param name="stream"> Stream </param>
	override public void WriteRequestBody(MemoryStream stream)
	{
		// @NetField{doCount:false} int type
		BinaryStreamWriter.Write(stream, type);
		
	}
}
