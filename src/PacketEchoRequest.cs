/*
 * Builds an echo request: a UTF-8 string followed by an EchoStruct, which writes its own fields
 * into the same stream.
 */
using System.IO;
using System.Text;
using IO;

/// <summary>
/// Echoパケットリクエスト.
/// </summary>
public sealed class PacketEchoRequest : RequestPacket
{
    #region public members

    /// <summary>
    /// エコーする文字列
    /// </summary>
    public string EchoString;
	public EchoStruct echo_struct = new EchoStruct();
    #endregion

	public PacketEchoRequest()
	{
		echo_struct = new EchoStruct();
	}

    public override PacketId packetType {
        get { return PacketId.ECHO; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {
        BinaryStreamWriter.Write(stream,  EchoString, Encoding.UTF8);
		// The struct is written after the string, matching PacketEchoResult, which reads the
		// string before the struct.
		echo_struct.WriteRequestBody(stream);
    }
}
