/*
 * Tests whether an upright body centered at pos, with the given radius and height, overlaps a
 * cylinder, first by vertical extents and then by horizontal distance against the cylinder radius
 * scaled by adjust.
 */
using UnityEngine;


namespace ZENVITEC.Context
{
    /// <summary>
    /// Cylinder拡張
    /// </summary>
    public static class Cylinder3_Extension
    {
        /// <summary>
        /// 当たり判定
        /// </summary>
        public static bool IsHit(this Cylinder3 cylinder, float adjust, Vector3 pos, float colisionRadius, float height)
        {
            // 上と下を超えた
            if ((pos.y + height / 2) < (cylinder.center.y - cylinder.halfHeight) ||
                (pos.y - height / 2) > (cylinder.center.y + cylinder.halfHeight))
            {
                return false;
            }
            
            // Yを除いて距離計算する
            Vector3 sub = cylinder.center - pos;
            sub.y = 0;

            // Touching exactly at the edge counts as a hit.
            return ((cylinder.radius * adjust) + colisionRadius) - sub.magnitude >= 0;
        }
    }
}
