/*
 * Signals that battle loading has finished; WriteRequestBody adds nothing, so this BATTLE_LOAD_END
 * request has an empty body.
 */
using System.IO;
using UnityEngine;
/// <summary>
/// バトルロード完了パケットリクエスト.
/// </summary>
public sealed class PacketBattleLoadingEnd : RequestPacket
{
    #region  Constants/Fields
    #endregion

    #region  Constructors
    #endregion

    #region  Properties

    /// <summary>
    /// パケットのタイプ.
    /// </summary>
    public override PacketId packetType {
        get { return PacketId.BATTLE_LOAD_END; }
    }
    #endregion

    #region  Methods

    public override void WriteRequestBody(MemoryStream stream)
    {
    }
    #endregion
    
}
