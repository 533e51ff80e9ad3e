using System;
using UnityEngine;
using Solnemex.Extension.Standard;
using ZENVITEC.Unit;

namespace ZENVITEC.Context
{
    /// <summary>
    /// The battle camera: its shake, and world points seen through it on the battle canvas.
    /// </summary>
    public abstract class CameraContext : BattleContextAbstract
    {
        /// <summary>
        /// Shakes the camera when the player's unit takes an attack (heals do not shake it).
        /// </summary>
        public static void SetCameraShake(UnitModule unit, HitTestResult[] hitResults)
        {
            var cameraController = unitControllerManager.unitCameraController;
            if (cameraController.IsNull() || !unitControllerManager.IsPlayerUnit(unit.unitNo))
            {
                return;
            }

            if (!Array.Exists(hitResults, IsAttackHit))
            {
                return;
            }

            cameraController.cameraShaker.SetShake(
                Environment.Camera.Shake.DefaultTime,
                Environment.Camera.Shake.DefaultAmpV,
                Environment.Camera.Shake.DefaultIntervalV,
                Environment.Camera.Shake.DefaultAmpH,
                Environment.Camera.Shake.DefaultIntervalH
            );
        }

        /// <summary>
        /// Where a world point shows on the battle canvas, as a local position in its world area
        /// (where the overhead UI lives); null when the point is behind the unit camera or the
        /// canvas has no world area.
        /// </summary>
        public static Vector2? WorldToOverlayCanvasPos(Vector3 worldPosition)
        {
            if (unitControllerManager.unitCamera.IsNull())
            {
                return null;
            }

            var screenPos = unitControllerManager.WorldToScreenPoint(worldPosition);
            if (screenPos.z < 0f)
            {
                return null;
            }

            var frame = battleCanvasManager.frame;
            var area = frame.worldArea;
            if (area.IsNull())
            {
                return null;
            }
            // An overlay canvas takes screen pixels as they are; a camera canvas goes through its
            // UI camera.
            var canvas = area.GetComponentInParent<Canvas>();
            var uiCamera = (canvas.IsNull() || canvas.renderMode == RenderMode.ScreenSpaceOverlay) ? null : frame.uiCamera;

            Vector2 localPos;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(area, screenPos, uiCamera, out localPos))
            {
                return null;
            }
            return localPos;
        }
    }
}
