/*
 * Builds the post-battle kill timeline on both the landscape and portrait layouts. For each
 * KillLog entry, in order, it clones the ally or enemy row template into the content area. It
 * keeps running point totals so that each row shows both sides' cumulative points after that kill,
 * with the local team always on the left. Title and time labels follow localized strings, and the
 * close button forwards to the data manager's close event.
 */
using UnityEngine;
using UnityEngine.UI;

using Solnemex;
using DesignScriptEditor;
using ZENVITEC.Context;
using UnityEngine.Events;

namespace ZENVITEC.UI.Battle.Result
{
	public class TimelineControl : UIVariablePanel
	{
		private L10NString titleLocalize;
		private L10NString timeLabelLocalize;

		/// <summary>
		/// Row backgrounds use light blue for kills by the local team and light red for kills by
		/// the opposing team.
		/// </summary>
		private static readonly Color AllyKillColor = new Color(0.5f, 0.7f, 1f);
		private static readonly Color EnemyKillColor = new Color(1f, 0.6f, 0.6f);

		protected TimelinePanel landscapeUi { get; set; }
		protected TimelinePanel portraiuUi { get; set; }

		public virtual void Initialize()
		{
			landscapeUi = Util.FindReference<TimelinePanel>(landscapePrefabObject);
			portraiuUi = Util.FindReference<TimelinePanel>(portraitPrefabObject);
			InternalContext.Initialize(this, landscapeUi);
			InternalContext.Initialize(this, portraiuUi);
		}


		protected abstract class InternalContext : BattleContextAbstract
		{
			public static void Initialize(TimelineControl control, TimelinePanel instance)
			{
				var battleResult = battleGameDataManager.packetBattleResult;
				var myTeamType = unitControllerManager.myTeamType;

				// Each panel's call overwrites this field, but each handler stays attached to the
				// string object created during its own call.
				control.titleLocalize = systemManager.localizeManager.LocalizeString("タイムライン");
				control.titleLocalize.onStringChanged += () => {
					instance.titleText.text = control.titleLocalize;
				};
				control.timeLabelLocalize = systemManager.localizeManager.LocalizeString("時間");
				control.timeLabelLocalize.onStringChanged += () => {
					instance.timeLabel.text = control.timeLabelLocalize;
				};
				instance.leftPointLabel.text = "Points";
				instance.rightPointLabel.text = "Points";

				// Events.
				instance.closeButton.onClick.AddListener(battleGameDataManager.onResultTimelineCloseClick.Invoke);

				// GameContent.
				int leftTeamPoints = 0;
				int rightTeamPoints = 0;

				TimelineCell cell = null;
				foreach (var kill in battleResult.KillLog)
				{
					var attackUnitData = battleGameDataManager.FindUnitData(kill.AttackUnitNo);
					var destroyUnitData = battleGameDataManager.FindUnitData(kill.DestroyUnitNo);
					// The kill is classed by the attacker's team, so the data found for both unit
					// numbers is dereferenced without checks.
					var isAllyKill = myTeamType == attackUnitData.unitInfo.TeamType;
					if (isAllyKill)
					{
						// The totals accumulate across rows. Ally 100, enemy 50, then ally 100
						// gives rows showing 100/0, 100/50 and 200/50.
						leftTeamPoints += kill.Point;
						cell = ContextAbstract.Util.InstantiateUI<TimelineCell>(instance.allyKillCellMaster.gameObject, instance.contentArea);
					}
					else
					{
						rightTeamPoints += kill.Point;
						cell = ContextAbstract.Util.InstantiateUI<TimelineCell>(instance.enemyKillCellMaster.gameObject, instance.contentArea);
					}
					var attackName = $"Kill {attackUnitData.unitMasterData.nickname}";
					var destroyName = $"Death {destroyUnitData.unitMasterData.nickname}";
					// The skill text is not taken from the kill entry, so every row gets this same
					// text, and the time text below is likewise fixed.
					var attackSkillName = $"なんとかスキル {UtilUI.GetLevelText(1)}";

					cell.timeText.text = "00:00";
					cell.leftPoints.text = leftTeamPoints.ToString();
					cell.rightPoints.text = rightTeamPoints.ToString();
					// The names are swapped by side so the local team's unit is always on the
					// left: its kill reads "Kill" on the left, and its death reads "Death" on the
					// left.
					cell.leftName.text = isAllyKill ? attackName : destroyName;
					cell.rightName.text = isAllyKill ? destroyName : attackName;
					cell.centerText.text = isAllyKill ? "→" : "←";
					cell.leftKillSkill.text = isAllyKill ? attackSkillName : string.Empty;
					cell.rightKillSkill.text = isAllyKill ? string.Empty : attackSkillName;
					cell.background.color = isAllyKill ? AllyKillColor : EnemyKillColor;
					// Each clone is switched on explicitly, so the row appears whatever the
					// template's active state is.
					cell.gameObject.SetActive(true);
				}
			}
		}
	}
}
