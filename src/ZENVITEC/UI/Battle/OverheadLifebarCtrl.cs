/*
 * Controls the floating bar over one unit. CreateInstance builds the ally or enemy prefab under
 * the given parent, finds its OverheadLifebar, and subscribes the HP, SP and buff handlers to the
 * unit's game data. It also shows the SP bar and buff icons only for player units, and reapplies
 * that choice when the unit's module is rebound. Each frame the bar moves toward the unit's
 * overlay position, or hides when off screen, hidden by the system, or at zero HP. Buff updates
 * keep at most one icon per buff master id.
 */
using System;
using System.Collections.Generic;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZENVITEC.UI.Battle
{
    /// <summary>
    /// 頭上ライフバーから参照されるクラス
    /// </summary>
    public class OverheadLifebarCtrl : Solnemex.SolnemexBehaviour
    {
        /// <summary>
        /// 頭上ライフバー制御情報生成
        /// </summary>
        public static OverheadLifebarCtrl CreateInstance(Transform parent, Unit.UnitControllerAbstract unit, bool isAlly)
        {
            OverheadLifebarCtrl instance = Util.InstantiateUI<OverheadLifebarCtrl>(
                isAlly ? Environment.Resource.OverheadAllyLifebar : Environment.Resource.OverheadEnemyLifebar,
                parent);

            instance.lifeBarUi = Util.FindReference<OverheadLifebar>(instance);
            instance.target = unit.unitModule;
            // The dictionary must exist before RegistEvent below lets buff events reach
            // UpdateBuffIcon.
            instance.buffIcons = new Dictionary<int, GameObject>();
            // InitUi reads target and lifeBarUi, so it has to come after both are assigned.
            instance.InitUi();

            InternalContext.RegistEvent(instance, unit.unitNo);
            InternalContext.InitDispSetting(instance.lifeBarUi, unit);

            // On rebind the bar is looked up by unitNo through battleCanvasManager rather than
            // captured here.
            unit.onRebindModule.AddListener((newUnit) => InternalContext.InitDispSetting(newUnit));

            return instance;
        }

        /// <summary>
        /// Lerp factor per second. At 60 fps, 30 × 1/60 = 0.5, so the bar closes half the remaining
        /// gap each frame.
        /// </summary>
        const float LerpRatio = 30f;
        protected Unit.UnitModule target { get; set; }
        protected OverheadLifebar lifeBarUi { get; set; }
        protected Dictionary<int, GameObject> buffIcons { get; set; }

        static UnityAction<Unit.UnitControllerAbstract> tc;


        protected abstract class InternalContext : Context.BattleContextAbstract
        {
            public static void RegistEvent(OverheadLifebarCtrl lifeBarCtrl, int unitNo)
            {
                UnitGameData targetStatus = battleGameDataManager.FindUnitData(unitNo);

                // If no unit data matches, no gauge or buff events are subscribed and the bars
                // keep their prefab values.
                if (!targetStatus.IsNull())
                {
                    targetStatus.onHpChanged += lifeBarCtrl.UpdateHpGauge;
                    targetStatus.onSpChanged += lifeBarCtrl.UpdateSpGauge;

                    targetStatus.buffStatus.onBuffStatusUpdate.AddListener(lifeBarCtrl.UpdateBuffIcon);
                }
            }

            public static void LoadBuffIcon(Image icon, string iconPath)
            {
                Context.Load.LoadSpriteFromLocalResource((spr) =>
                {
                    // If the sprite callback runs later, the image may already have been destroyed
                    // by a newer buff update, so it is checked first.
                    if (!icon.IsNull())
                    {
                        icon.enabled = true;
                        icon.sprite = spr;
                    }
                }, iconPath);
            }

            public static void UpdatePosition(OverheadLifebar lifeBar, Unit.UnitModule target)
            {
                Vector2? visualPos = Context.CameraContext.WorldToOverlayCanvasPos(target.transform.position + Environment.Unit.OverheadLifebarOffset);

                //画面上にレンダリングされた場合、座標を更新
                if (visualPos != null && !target.isSystemHide && target.hp > 0)
                {
                    lifeBar.canvasGroup.Visible(true);
                    // Uses unscaled time so the bar keeps following the unit when time scale
                    // changes.
                    lifeBar.rectTra.localPosition = Vector3.Lerp(lifeBar.rectTra.localPosition, visualPos.Value, LerpRatio * UnityEngine.Time.unscaledDeltaTime);
                }
                else
                {
                    lifeBar.canvasGroup.Visible(false);
                }
            }

            public static void InitDispSetting(Unit.UnitControllerAbstract unit)
            {
                // Matches on the module's unitNo, so this needs a bar for the unit to have been
                // created already.
                OverheadLifebarCtrl hud = battleCanvasManager.overheadLifebars.Find((bar) => bar.target.unitNo == unit.unitNo);
                OverheadLifebar lifebar = hud.lifeBarUi;

                InitDispSetting(lifebar, unit);
            }

            public static void InitDispSetting(OverheadLifebar lifeBar, Unit.UnitControllerAbstract unit)
            {
                // Only player units show the SP bar and buff icons; all other units hide both.
                if (unitControllerManager.IsPlayerUnit(unit))
                {
                    lifeBar.spBarObj.SetActive(true);
                    lifeBar.buffIconParent.gameObject.SetActive(true);
                }
                else
                {
                    lifeBar.spBarObj.SetActive(false);
                    lifeBar.buffIconParent.gameObject.SetActive(false);
                }
            }
        }

        protected virtual void InitUi()
        {
            // Writes the level without padding, unlike the HUD's two-digit format.
            lifeBarUi.level.text = target.unitInfo.Status.Level.ToString();
        }

        public void Update()
        {
            if (target.IsNull() || lifeBarUi.IsNull())
                return;

            InternalContext.UpdatePosition(lifeBarUi, target);
        }

        protected void UpdateBuffIcon(BuffDefine.STATUS_TYPE type, float value)
        {
            Data.BuffIcon mstData = SystemManager.instance.masterDataManager.buffIcon.Find(type);
            if (mstData.IsNull())
                return;

            // Any existing icon for this buff id is removed first, so an update replaces the icon
            // instead of stacking one.
            GameObject buff = buffIcons.TryGetValue(mstData.id);

            if (!buff.IsNull())
            {
                Util.DestroyUnityObject(buff);
                buffIcons.Remove(mstData.id);
            }

            // A value of zero only removes the icon.
            if (value == 0)
                return;

            // A positive value picks the up icon and a negative value picks the down icon, both
            // sharing one slot per buff id.
            string iconStr = value > 0 ? mstData.up_icon : mstData.down_icon;
            string iconPath = PathExtension.Combine(Environment.Path.buffIconDirectory, iconStr);

            var icon = Util.CreateEmptyUguiGameObject<Image>(lifeBarUi.buffIconParent, iconStr);
            // The image stays disabled until LoadBuffIcon assigns its sprite, so no blank image
            // shows in the meantime.
            icon.enabled = false;
            buffIcons.Add(mstData.id, icon.gameObject);

            InternalContext.LoadBuffIcon(icon, iconPath);
        }

        protected void UpdateHpGauge(int prevHp, int currentHp, int maxHp)
        {
            // Example: 45 of 90 gives a fill of 0.5. The previous value is not used.
            lifeBarUi.hpGauge.fillAmount = (float)currentHp / (float)maxHp;
        }

        protected void UpdateSpGauge(int prevSp, int currentSp, int maxSp)
        {
            lifeBarUi.spGauge.fillAmount = (float)currentSp / (float)maxSp;
        }
    }
}
