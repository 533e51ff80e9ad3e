/*
 * Decodes the echo response: a UTF-8 string, then an EchoStruct parsed in place into echo_struct,
 * mirroring the request body.
 */
using System.IO;
using System.Text;
using UnityEngine;

using IO;

/// <summary>
/// Echoパケットレスポンス.
/// </summary>
public sealed class PacketEchoResult : ResponsePacket
{
    #region public members

    public string EchoString;
	public EchoStruct echo_struct = new EchoStruct();

    #endregion

	public PacketEchoResult()
	{
		echo_struct = new EchoStruct();
	}

	public override PacketId packetType {
		get { return PacketId.ECHO; }
	}

    #region public methods

    // バイナリ用
    public override bool ReadResponseBinary(MemoryStream stream)
    {
        EchoString = BinaryStreamReader.ReadString(Encoding.UTF8, stream);
		// The struct reads from wherever the string read left the stream, so the string must be
		// consumed first.
		echo_struct.ReadResponseBinary(stream);
        return true;
    }

    #endregion public methods
}
