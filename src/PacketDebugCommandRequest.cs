/*
 * Sends a debug command and its parameter to the server as two UTF-8 strings, command first.
 */
using System.IO;
using System.Text;

using IO;

/// <summary>
/// デバックコマンドパケットリクエスト.
/// </summary>
public sealed class PacketDebugCommandRequest : RequestPacket
{  
    #region public members

    /// <summary>
    /// Command
    /// </summary>
    public string Command;

    /// <summary>
    /// Parameter
    /// </summary>
    public string Parameter;
    #endregion

    public override PacketId packetType {
        get { return PacketId.DEBUG_COMMAND; }
    }

    public override void WriteRequestBody(MemoryStream stream)
    {
        // PacketDebugCommandResult, under the same DEBUG_COMMAND id, reads a command string and
        // then a result string in the same encoding.
        BinaryStreamWriter.Write(stream,  Command, Encoding.UTF8);
        BinaryStreamWriter.Write(stream,  Parameter, Encoding.UTF8);
    }
}
