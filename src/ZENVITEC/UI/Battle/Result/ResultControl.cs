/*
 * Builds the post-battle result screen on both the landscape and portrait layouts. Initialize
 * resolves the two ResultPanel instances, then InternalContext fills each one with the win, lose,
 * draw and time-up banners, the kill and death counts and icons for each unit, and the OK button
 * wiring. Reward and trophy packets may not have arrived yet. If present they are applied at once;
 * otherwise the control's InitializeReward and InitializeTrophy are registered on the data
 * manager's update events and fill both layouts when the packet arrives. The chest and gold areas
 * start hidden and only the reward and trophy steps show them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Solnemex;
using Solnemex.Extension.Standard;
using DesignScriptEditor;
using ZENVITEC.Context;
using ZENVITEC.Unit;
using UnityEngine.Events;

namespace ZENVITEC.UI.Battle.Result
{
	public class ResultControl : UIVariablePanel
	{
		protected ResultPanel	landscapeUi	{ get; set; }
		protected ResultPanel	portraitUi	{ get; set; }

		private L10NString okButtonLocalize;
		private L10NString chestLocalize;
		private L10NString timeLineLocalize;

		public virtual void Initialize()
		{
			// Both panels must be resolved before InternalContext.Initialize, which reads
			// portraitUi and landscapeUi from this instance.
			landscapeUi		= Util.FindReference<ResultPanel>(landscapePrefabObject);
			portraitUi		= Util.FindReference<ResultPanel>(portraitPrefabObject);

			InternalContext.Initialize(this);
		}

		protected virtual void InitializeReward(PacketBattleRewardResult reward)
		{
			InternalContext.InitializeReward(this, portraitUi, reward);
			InternalContext.InitializeReward(this, landscapeUi, reward);
		}

		protected virtual void InitializeTrophy(PacketBattleResultTrophy trophy)
		{
			InternalContext.InitializeTrophy(portraitUi, trophy);
			InternalContext.InitializeTrophy(landscapeUi, trophy);
		}

		protected abstract class InternalContext : BattleContextAbstract
		{
			// External.
			public static void Initialize(ResultControl instance)
			{
				// The localized strings are stored on the control and shared by both layouts, and
				// each layout attaches its own change handler to them.
				instance.okButtonLocalize = systemManager.localizeManager.LocalizeString("UI_battle_008");
				instance.chestLocalize = systemManager.localizeManager.LocalizeString("UI_battle_012");
				// The panels are set up before the reward and trophy are applied because the panel
				// setup hides the chest and gold areas. The reverse order would hide what the
				// reward step had just shown.
				Initialize(instance, instance.portraitUi);
				Initialize(instance, instance.landscapeUi);

				var reward = battleGameDataManager.packetBattleReward;
				if (!reward.IsNull())
				{
					InitializeReward(instance, instance.portraitUi, reward);
					InitializeReward(instance, instance.landscapeUi, reward);
				}
				else
				{
					battleGameDataManager.onPacketBattleRewardResultUpdate.AddListener(instance.InitializeReward);
				}
				var trophy = battleGameDataManager.packetBattleResultTrophy;
				if(!trophy.IsNull())
				{
					InitializeTrophy(instance.portraitUi, trophy);
					InitializeTrophy(instance.landscapeUi, trophy);
				}
				else
				{
					battleGameDataManager.onPacketBattleResultTrophyUpdate.AddListener(instance.InitializeTrophy);
				}
			}

			public static void Initialize(ResultControl control, ResultPanel instance)
			{
				var battleResult = battleGameDataManager.packetBattleResult;
				var myTeamType = unitControllerManager.myTeamType;

				// The OK label is written only when the localized string raises onStringChanged,
				// and never directly here.
				control.okButtonLocalize.onStringChanged += () => {
					instance.okButtonText.text = control.okButtonLocalize;
				};

				foreach (var item in instance.killTexts)
				{
					item.text = "kill";
				}

				foreach (var item in instance.deathTexts)
				{
					item.text = "death";
				}

				// Take myTeamType 1 as an example. WinTeamNo 1 shows win, WinTeamNo 2 shows lose,
				// and any WinTeamNo below 1 shows draw. The time-up banner is decided separately
				// by Factor and can appear together with any of these.
				instance.winObj.SetActive(battleResult.WinTeamNo == myTeamType);
				instance.loseObj.SetActive(battleResult.WinTeamNo != myTeamType && battleResult.WinTeamNo > 0);
				instance.drawObj.SetActive(battleResult.WinTeamNo < 1);
				instance.timeupObj.SetActive(battleResult.Factor == 0);

				instance.okButton.onClick.AddListener(battleGameDataManager.onResultCloseClick.Invoke);

				// GameContent.
				{
					// Tallies the KillLog by unit number. The entries A→B, A→C and B→A give kills
					// A=2 and B=1, and deaths B=1, C=1 and A=1.
					var killCountByUnit = new Dictionary<int, int>();
					var deathCountByUnit = new Dictionary<int, int>();

					foreach (var item in battleResult.KillLog)
					{
						if (!killCountByUnit.ContainsKey(item.AttackUnitNo))
						{
							killCountByUnit.Add(item.AttackUnitNo, 0);
						}

						if (!deathCountByUnit.ContainsKey(item.DestroyUnitNo))
						{
							deathCountByUnit.Add(item.DestroyUnitNo, 0);
						}
						killCountByUnit[item.AttackUnitNo]++;
						deathCountByUnit[item.DestroyUnitNo]++;
					}
					{
						List<UnitInfo> infoList = null;
						UnitInfo currentInfo = null;
						int slotIndex = 0;
						// Starting at -1 makes the first module open a new team group. Slots
						// restart at 0 whenever teamType differs from the previous module's, so
						// each team's modules must be contiguous in allModules or earlier slots
						// get overwritten.
						int previousTeamType = -1;
						int unit_idx = -1;
						{
							int attackScore = 0;
							int deathScore = 0;

							foreach ( var item in unitControllerManager.allModules )
							{
								if ( previousTeamType != item.teamType )
								{
									unit_idx++;
									infoList =
										item.teamType != myTeamType ? instance.rightUnitInfoList : instance.leftUnitInfoList;
									slotIndex = 0;
								}

								attackScore = 0;
								deathScore = 0;

								// A unit missing from a dictionary gets 0 from TryGetValue, so
								// units with no kills or deaths show "0".
								deathCountByUnit.TryGetValue(item.unitNo, out deathScore);

								killCountByUnit.TryGetValue(item.unitNo, out attackScore);

								// Units beyond the side's slot count are skipped, so the length of
								// each UnitInfo list caps how many units that side shows.
								if ( infoList.IsNull() || infoList.Count <= slotIndex )
								{
									continue;
								}

								currentInfo = infoList[slotIndex];
								currentInfo.killCount.text	= attackScore.ToString();
								currentInfo.deathCount.text = deathScore.ToString();
								currentInfo.characterIcon.sprite = battleGameDataManager.GetUnitIconSprite(item.masterNo);
								currentInfo.gameObject.SetActive(true);

								slotIndex++;
								previousTeamType = item.teamType;
							}

							// These areas stay hidden until InitializeReward or InitializeTrophy
							// runs for this panel.
							instance.chestArea.gameObject.SetActive(false);
							instance.goldArea.SetActive(false);
						}
					}
				}
			}

			public static void InitializeReward(ResultControl control, ResultPanel instance, PacketBattleRewardResult reward)
			{
				// Only these two statuses show the chest area, and any other status leaves it
				// hidden.
				switch ((PacketBattleRewardResult.Status)reward._Status)
				{
					case PacketBattleRewardResult.Status.GET_REWARD:
					{
						// Runs once per layout, so each panel gets its own locked treasure box
						// icon under chestArea.
						var icon = TreasureBoxIconPanel.Create(0, 0, reward._TreasureBoxType, TreasureBoxStruct.Status.STATUS_LOCKED);
						icon.transform.SetParent(instance.chestArea, false);
						instance.chestArea.gameObject.SetActive(true);
						break;
					}
					case PacketBattleRewardResult.Status.TREASURE_BOX_FULL:
					{
						control.chestLocalize.onStringChanged += () => {
							instance.chestText.text = control.chestLocalize;
						};
						instance.chestArea.gameObject.SetActive(true);
						break;
					}
				}
			}

			public static void InitializeTrophy(ResultPanel instance, PacketBattleResultTrophy trophy)
			{
				// A positive delta gets a leading "+", while zero and negative values print as is.
				// For example, 15 gives "+15", 0 gives "0" and -8 gives "-8".
				instance.goldText.text = trophy.DeltaValue <= 0 ? trophy.DeltaValue.ToString() : "+" + trophy.DeltaValue;
				instance.goldArea.SetActive(true);
			}
		}
	}
}
