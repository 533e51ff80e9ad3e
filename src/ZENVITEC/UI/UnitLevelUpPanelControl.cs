using System;
using UnityEngine;
using UnityEngine.Events;
using Solnemex;
using Solnemex.Extension.Standard;
using static ZENVITEC.Environment;
using ZENVITEC.Context;

using Object = UnityEngine.Object;

namespace ZENVITEC.UI
{
	/// <summary>
	/// Drives the level-up sequence on both the landscape and portrait layouts at once: Phase1
	/// drains the old gauge, Phase2 shows the level-up effect, Phase3 refills to the new level,
	/// Phase4 waits for the final tap.
	/// </summary>
	public class UnitLevelUpPanelControl : UIVariablePanel, DesignScriptEditor.IDesignScript
	{
		private UnitStruct prevUnitData			= null;
		private UnitStruct curUnitData			= null;

		private Data.UnitLevel prevUnitLevel	= null;
		private Data.UnitLevel curUnitLevel		= null;

		/// <summary>
		/// Reset to zero at the start of each timed phase; Update adds frame time so each phase can
		/// compute its own 0..1 ratio.
		/// </summary>
		private float progressTime				= 0;

		private UnitLevelUpPanel menuLandScape	= null;
		private UnitLevelUpPanel menuPortrait	= null;

		private TouchEvent _touchEvent			= new TouchEvent();

		private readonly float phase1Time		= 2.0f;
		private readonly float phase2Time		= 2.0f;
		private readonly float phase3Time		= 2.0f;

		/// <summary>
		/// Each phase adds its own listener and removes all listeners when it ends, so only the
		/// current phase reacts to a tap.
		/// </summary>
		private class TouchEvent : UnityEvent { } // 端末の画面を押下した際、進行中のフェーズをスキップさせる

		private System.Collections.Generic.List<UnitStatusDetail> landUnitParamList = new System.Collections.Generic.List<UnitStatusDetail>();
		private System.Collections.Generic.List<UnitStatusDetail> portUnitParamList = new System.Collections.Generic.List<UnitStatusDetail>();

		private TouchEvent touchEvent { get { return _touchEvent; } }

		private LobbyDataManager lobbyDataManager { get { return LobbySceneManager.instance.lobbyDataManager; } }



		public UnitLevelUpPanel LandScapeMenu
		{
			get
			{
				// Looked up once from the prefab object and cached; later calls return the cached
				// reference.
				return menuLandScape.IsNull() ? menuLandScape = Util.FindReference<UnitLevelUpPanel>(landscapePrefabObject) : menuLandScape;
			}
		}

		public UnitLevelUpPanel PortraitMenu
		{
			get
			{
				return menuPortrait.IsNull() ? menuPortrait = Util.FindReference<UnitLevelUpPanel>(portraitPrefabObject) : menuPortrait;
			}
		}



		// Process
		protected override void Update()
		{
			base.Update();
			progressTime += Time.deltaTime;
		}



		// Initialize
		public void Initialize()
		{
			InternalContext.Initialize(PortraitMenu);
			InternalContext.Initialize(LandScapeMenu);

			// The close button raises the touch event instead of closing, so a tap skips the
			// running phase or, in Phase4, opens the unit details.
			PortraitMenu.closeButton.onClick.AddListener(() => { touchEvent.Invoke(); });
			LandScapeMenu.closeButton.onClick.AddListener(() => { touchEvent.Invoke(); });
		}



		// Build
		public System.Collections.IEnumerator SetLevelUpUnitData(UnitStruct prevData, UnitStruct curData)
		{
			prevUnitData = prevData;
			curUnitData = curData;

			// Must run before Phase1Init below, which reads prevUnitLevel.NeedExp.
			InternalContext.SetUnitLevelData(this);

			InternalContext.Phase1Init(LandScapeMenu, prevUnitData.Exp, prevUnitLevel.NeedExp);
			InternalContext.Phase1Init(PortraitMenu, prevUnitData.Exp, prevUnitLevel.NeedExp);

			yield return StartCoroutine(InternalContext.SetUnitData(LandScapeMenu, prevData, curData));
			yield return StartCoroutine(InternalContext.SetUnitData(PortraitMenu, prevData, curData));
			// Runs after both SetUnitData calls, so the status rows are created only once the
			// icons have loaded.
			yield return StartCoroutine(InternalContext.SetParam(this, LandScapeMenu.contentRect, PortraitMenu.contentRect));
		}

		// Animation
		public System.Collections.IEnumerator StartLevelUp()
		{
			progressTime = 0;

			yield return StartCoroutine(Phase1());
		}

		public System.Collections.IEnumerator Phase1()
		{
			bool isTouch = false;
			progressTime = 0;

			touchEvent.AddListener(() => { isTouch = true; });
			InternalContext.Phase1Init(LandScapeMenu, prevUnitData.Exp, prevUnitLevel.NeedExp);
			InternalContext.Phase1Init(PortraitMenu, prevUnitData.Exp, prevUnitLevel.NeedExp);

			// Ends on a tap or once the time passes phase1Time; after a tap the last drawn frame
			// stays until Phase2Init overwrites it.
			while (!isTouch && !(progressTime > phase1Time))
			{
				InternalContext.Phase1Exec(this, progressTime / phase1Time);
				yield return null;
			}
			// RemoveAllListeners also drops the close-button-driven listener of this phase only;
			// the button's own onClick listeners stay.
			touchEvent.RemoveAllListeners();

			yield return StartCoroutine(Phase2());
		}

		public System.Collections.IEnumerator Phase2()
		{
			bool isTouch = false;
			progressTime = 0;

			touchEvent.AddListener(() => { isTouch = true; });
			InternalContext.Phase2Init(LandScapeMenu, curUnitData.Exp, prevUnitLevel.NeedExp);
			InternalContext.Phase2Init(PortraitMenu, curUnitData.Exp, prevUnitLevel.NeedExp);

			while (!isTouch && !(progressTime > phase2Time))
			{
				yield return null;
			}
			touchEvent.RemoveAllListeners();

			yield return StartCoroutine(Phase3());
		}

		public System.Collections.IEnumerator Phase3()
		{
			bool isTouch = false;
			progressTime = 0;

			touchEvent.AddListener(() => { isTouch = true; });
			InternalContext.Phase3Init(LandScapeMenu, curUnitData.Exp, prevUnitLevel.NeedExp);
			InternalContext.Phase3Init(PortraitMenu, curUnitData.Exp, prevUnitLevel.NeedExp);

			while (!isTouch && !(progressTime > phase3Time))
			{
				InternalContext.Phase3Exec(this, progressTime / phase3Time);
				yield return null;
			}
			touchEvent.RemoveAllListeners();

			yield return StartCoroutine(Phase4());
		}

		public System.Collections.IEnumerator Phase4()
		{
			// This listener is never removed here, so every tap from now on raises the unit-detail
			// event.
			touchEvent.AddListener(() => { lobbyDataManager.onClickUnitLevelUp_ToUnitDetail.Invoke(); });

			InternalContext.Phase4Init(LandScapeMenu, curUnitData.Exp, curUnitLevel.NeedExp);
			InternalContext.Phase4Init(PortraitMenu, curUnitData.Exp, curUnitLevel.NeedExp);

			yield break;
		}



		protected abstract class InternalContext : LobbyContextAbstract
		{
			public static void Initialize(UnitLevelUpPanel panel)
			{
				panel.icon.gameObject.SetActive(false);
				panel.animationIcon.gameObject.SetActive(false);
				panel.levelUpImage.gameObject.SetActive(false);
				panel.maskGauge.fillAmount = 1.0f;
				panel.beforeGauge.gameObject.SetActive(true);
				panel.afterGauge.gameObject.SetActive(false);
				panel.exp.text = UtilUI.GetExperienceText(0, 0);
				panel.textArea.SetActive(false);
			}

			public static System.Collections.IEnumerator SetUnitData(UnitLevelUpPanel panel, UnitStruct prevData, UnitStruct curData)
			{
				yield return UtilUI.LoadUnitIcon(
					(dst) =>
					{
						panel.icon.sprite = dst;
						panel.animationIcon.sprite = dst;
						panel.icon.gameObject.SetActive(true);
						panel.animationIcon.gameObject.SetActive(false);
					}, prevData.UnitMasterNo);
			}

			public static void SetUnitLevelData(UnitLevelUpPanelControl control)
			{
				control.prevUnitLevel = masterDataManager.unitLevel.Find(control.prevUnitData.UnitMasterNo, control.prevUnitData.Level);
				control.curUnitLevel = masterDataManager.unitLevel.Find(control.curUnitData.UnitMasterNo, control.curUnitData.Level);
			}

			public static System.Collections.IEnumerator SetParam(UnitLevelUpPanelControl control, RectTransform landscapeParent, RectTransform portraitParent)
			{
				int[] prevUnitStatus = UtilUI.GetUnitStatus(control.prevUnitLevel);
				int[] curUnitStatus = UtilUI.GetUnitStatus(control.curUnitLevel);

				// Only stats whose value changed get a row, so an unchanged unit shows no rows.
				// Both arrays are indexed in step and assumed to have the same length.
				for (int i = 0; i < prevUnitStatus.Length; ++i)
				{
					if (prevUnitStatus[i] == curUnitStatus[i]) continue;
					
					string iconPath = UtilConst.GetUnitStatusIconPath(i);
					var landscape = Util.InstantiateUI<UnitStatusDetail>(Resource.LobbyUnitStatusValue, landscapeParent);
					var portrit = Util.InstantiateUI<UnitStatusDetail>(Resource.LobbyUnitStatusValue, portraitParent);
					// A row without an icon path is still created and shown, just without its icon
					// sprite.
					if (iconPath != string.Empty)
					{
						yield return Context.Load.LoadSpriteFromLocalResource(
							(dst) =>
							{
								landscape.statusIcon.sprite = dst;
								portrit.statusIcon.sprite = dst;
							}, iconPath);
					}

					// Example: old 120, new 135 gives "120 <color=lime>→ 135</color>", with the
					// new value drawn in lime by rich text.
					string param = prevUnitStatus[i].ToString() + " <color=lime>→ " + curUnitStatus[i].ToString() + "</color>";
					landscape.statusValue.text = param;
					portrit.statusValue.text = param;

					control.landUnitParamList.Add(landscape);
					control.portUnitParamList.Add(portrit);
				}
			}

			public static void Phase1Init(UnitLevelUpPanel panel, int prevExp, int prevNeedExp)
			{
				panel.maskGauge.fillAmount = 1;
				panel.beforeGauge.gameObject.SetActive(true);
				panel.afterGauge.gameObject.SetActive(false);
				panel.levelUpImage.gameObject.SetActive(false);
				panel.exp.text = UtilUI.GetExperienceText(prevExp, prevNeedExp);
				panel.textArea.SetActive(false);
			}

			public static void Phase1Exec(UnitLevelUpPanelControl control, float ratio)
			{
				// Counts down from curExp + prevNeedExp to curExp as ratio goes 0 to 1. Example:
				// curExp 30, prevNeedExp 200, ratio 0.25 gives 30 + 150 = 180.
				int nowExp = (int)(control.curUnitData.Exp + (control.prevUnitLevel.NeedExp * (1.0f - ratio)));
				// The gauge fill goes from full to empty over the phase.
				InternalContext.Phase1SetData(control.LandScapeMenu, 1.0f - ratio, nowExp, control.prevUnitLevel.NeedExp);
				InternalContext.Phase1SetData(control.PortraitMenu, 1.0f - ratio, nowExp, control.prevUnitLevel.NeedExp);
			}

			public static void Phase1SetData(UnitLevelUpPanel panel, float gageRatio, int nowExp, int needExp)
			{
				panel.exp.text = UtilUI.GetExperienceText(nowExp, needExp);
				panel.maskGauge.fillAmount = gageRatio;
			}

			public static void Phase2Init(UnitLevelUpPanel panel, int curExp, int prevNeedExp)
			{
				panel.beforeGauge.gameObject.SetActive(false);
				panel.maskGauge.fillAmount = 0;
				panel.afterGauge.gameObject.SetActive(true);
				panel.levelUpImage.gameObject.SetActive(true);
				panel.exp.text = UtilUI.GetExperienceText(curExp, prevNeedExp);
				panel.animationIcon.gameObject.SetActive(true);
				panel.textArea.SetActive(true);
			}

			public static void Phase2Exec(UnitLevelUpPanelControl control, float ratio)
			{
			}

			public static void Phase2Exec()
			{
			}

			public static void Phase3Init(UnitLevelUpPanel panel, int curExp, int prevNeedExp)
			{
				panel.beforeGauge.gameObject.SetActive(false);
				panel.maskGauge.fillAmount = 0;
				panel.afterGauge.gameObject.SetActive(true);
				panel.levelUpImage.gameObject.SetActive(true);
				panel.exp.text = UtilUI.GetExperienceText(curExp, prevNeedExp);
				panel.animationIcon.gameObject.SetActive(false);
				panel.textArea.SetActive(true);
			}

			public static void Phase3Exec(UnitLevelUpPanelControl control, float ratio)
			{
				// Linear blend of the required experience from the old level's value to the new
				// one. Example: 200 to 300 at ratio 0.5 gives 250.
				int nowNeedExp = (int)(control.prevUnitLevel.NeedExp + ((control.curUnitLevel.NeedExp - control.prevUnitLevel.NeedExp) * ratio));
				InternalContext.Phase3SetData(control.LandScapeMenu, ratio, control.curUnitData.Exp, nowNeedExp, control.curUnitLevel.NeedExp);
				InternalContext.Phase3SetData(control.PortraitMenu, ratio, control.curUnitData.Exp, nowNeedExp, control.curUnitLevel.NeedExp);
			}

			public static void Phase3SetData(UnitLevelUpPanel panel, float ratio, int curExp, int nowNeedExp, int curNeedExp)
			{
				float scale = UtilUI.GetExperienceScale(curExp, curNeedExp);
				// The fill's target is capped at a full gauge and then grown by ratio, so it rises
				// from empty to the final fill.
				panel.maskGauge.fillAmount = (scale > 1 ? 1 : scale) * ratio;
				panel.exp.text = UtilUI.GetExperienceText(curExp, nowNeedExp);
			}

			public static void Phase4Init(UnitLevelUpPanel panel, int curExp, int curNeedExp)
			{
				panel.beforeGauge.gameObject.SetActive(false);
				// Sets the final resting fill without the cap used in Phase3SetData.
				panel.maskGauge.fillAmount = UtilUI.GetExperienceScale(curExp, curNeedExp);
				panel.exp.text = UtilUI.GetExperienceText(curExp, curNeedExp);
				panel.textArea.SetActive(true);
			}
		}
	}

}
