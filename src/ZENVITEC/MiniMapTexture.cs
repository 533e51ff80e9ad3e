using UnityEngine;

namespace ZENVITEC
{
    /// <summary>
    /// ミニマップ用テクスチャ
    /// Marks the object of a map prefab that carries the mini-map image; MapManager finds it when
    /// the map loads. Nothing in the client reads from it yet.
    /// </summary>
    public class MiniMapTexture : MonoBehaviour
    {
    }
}
