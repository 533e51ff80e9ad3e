using System.IO;
using System.Collections.Generic;
using IO;

/// <summary>
/// 스코어 체인지
/// </summary>
public sealed class PacketScoreChange : ResponsePacket
{
    /// <summary>
    /// One entry per team, filled from the count-prefixed list on the wire.
    /// </summary>
    public List<ScoreChangeStruct> TeamInfo = new List<ScoreChangeStruct>();

	public PacketScoreChange() {}

	/// <summary> 
	/// 패킷 타입을 반환 한다.
	/// </summary> 
	override public PacketId packetType { get { return PacketId.SCORE_CHANGE; } }

	/// <summary>
	///  Response패킷 Binary Read
	/// </summary>
	/// <param name="stream"> Stream </param>
	/// <returns> bool 성공 여부</returns>
	override public bool ReadResponseBinary(MemoryStream stream)
	{
        // A team count prefix; zero or a negative value means no entries.
        int TeamCount = BinaryStreamReader.ReadInt32(stream);
        for (int i = 0; i < TeamCount; ++i)
        {
            // A new struct per team, so entries do not share state.
            ScoreChangeStruct scoreChangeInfo = new ScoreChangeStruct();
            scoreChangeInfo.ReadResponseBinary(stream);
            TeamInfo.Add(scoreChangeInfo);
        }
		
		return true;
	}
}
