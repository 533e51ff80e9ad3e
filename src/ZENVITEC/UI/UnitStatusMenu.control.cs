/*
 * Fills the unit status menu from a unit's data and the master tables. CreateControl attaches the
 * component, clears the labels and creates one UnitStatusDetailControl per status row. SetUnitData
 * finds the master row for the unit's current level and, through the nested context, sets names,
 * icon, experience, gold, the level-up and lock widgets and the status rows. SetUnitExperience
 * sets IsLevelUp, which SetUnitStatus reads to decide whether rows show an increase.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZENVITEC.Context;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI
{
    public class UnitStatusMenuControl : Solnemex.SolnemexBehaviour
    {
        #region field
		/// <summary>
		/// Master number of the last unit shown; an icon is loaded only when SetUnitData receives a
		/// different one.
		/// </summary>
		private	int				    		unitNo;
        private UnitStatusMenu      		viewMenu;   
        private L10NString			  		nicknameLocalize;
        private L10NString			  		namelocalize;
		private	L10NString					countstopLocalize;
		private	L10NString					rarityLocalize;
		private	L10NString					typeLocalize;
		private	L10NString					sellLocalize;
		/// <summary>
		/// One entry per viewMenu.unitStatusDetailList element in the same order, so entry i shows
		/// status index i.
		/// </summary>
		private	List<UnitStatusDetailControl> 	statusDetailControl = new List<UnitStatusDetailControl>();
		#endregion

        #region public field
		/// <summary>
		/// True when the gauge is full, gold covers NeedGold and the unit is below the rank's level
		/// cap.
		/// </summary>
		public bool IsLevelUp
		{
			get;
			set;
		}
        #endregion
        
        #region method
		/// <summary>
		/// Abstract and reached only through static methods; nesting lets them write the control's
		/// private fields.
		/// </summary>
		protected abstract class UnitStatusMenuControlContext : LobbyContextAbstract
		{
			/// <summary>
			/// ユニットデータをViewに反映
			/// </summary>
			public static void SetUnitData(UnitStatusMenuControl control,UnitStruct unitData)
			{
				Data.Unit unit = masterDataManager.unit.Find( unitData.UnitMasterNo );
				Data.UnitLevel[] unitLevel = masterDataManager.unitLevel.Finds( unitData.UnitMasterNo );
				Data.UnitRare rarity = masterDataManager.unitRare.Find( unit.rare );
				Data.AbilityType atype = masterDataManager.abilityType.Find( unit.ability_type );

				// If no row matches unitData.Level, nothing is updated and the menu keeps its
				// previous contents.
				for(int i = 0 ; i < unitLevel.Length ; i++)
				{
					if( unitLevel[i].level == unitData.Level )
					{
						Data.UnitLevel nextUnitLevel = null;
						// The element after the match is used as the next level; at the last
						// element it stays null.
						if( i < unitLevel.Length - 1 )
						{
							nextUnitLevel = unitLevel[i+1];
						}
						
				        control.nicknameLocalize= systemManager.localizeManager.LocalizeString( unit.nickname );
						// Each call makes a new L10NString, but the handler reads
						// control.nicknameLocalize when raised, so it writes the most recently
						// assigned string.
						control.nicknameLocalize.onStringChanged += () => control.viewMenu.nickName.text = control.nicknameLocalize;

				        control.namelocalize= systemManager.localizeManager.LocalizeString( unit.name );
						control.namelocalize.onStringChanged += () => control.viewMenu.characterName.text = control.namelocalize;

				        control.typeLocalize= systemManager.localizeManager.LocalizeString( atype.name );
						control.typeLocalize.onStringChanged += () => control.viewMenu.type.text = control.typeLocalize;

				        control.rarityLocalize= systemManager.localizeManager.LocalizeString( rarity.name );
						control.rarityLocalize.onStringChanged += () => control.viewMenu.rarity.text = control.rarityLocalize;
				
						// Skips the remote load when the same unit is shown again; the loaded
						// sprite goes to both icons.
						if(control.unitNo != unitData.UnitMasterNo)
						{
							Context.Load.LoadSpriteFromRemote(dst =>{	
								control.viewMenu.characterIcon.sprite = dst;
								control.viewMenu.animationIcon.sprite = dst;
							},Environment.Path.CommonImagePath(unit.icon));
						}
						control.unitNo = unitData.UnitMasterNo;

						// Must run before SetUnitStatus, which reads the IsLevelUp set here.
						SetUnitExperience(control , unitData , unitLevel[i] , lobbyDataManager.Gold );
						SetUnitStatus(control,unitLevel[i],nextUnitLevel);
						
						control.viewMenu.level.text = UtilUI.GetLevelText(unitData.Level);

						// Selling is possible only with experience above 0; Exp 0 disables the
						// button.
						control.viewMenu.sellButton.interactable = unitData.Exp > 0 ;
						
						break;
					}
				}
			}
			public static void SetUnitExperience(UnitStatusMenuControl control , UnitStruct nowUnitData , Data.UnitLevel needUnitLevel , int gold)
			{
				control.viewMenu.exp.text = UtilUI.GetExperienceText( nowUnitData.Exp , needUnitLevel.NeedExp );		
				control.viewMenu.expGauge.fillAmount = UtilUI.GetExperienceScale( nowUnitData.Exp , needUnitLevel.NeedExp );	

				// True only when the fill equals exactly 1, so it depends on GetExperienceScale
				// returning 1 once Exp reaches NeedExp.
				var hasEnoughExp = control.viewMenu.expGauge.fillAmount == 1;
				var hasEnoughGold = (gold >= needUnitLevel.NeedGold);

				Data.PlayerRank rank = masterDataManager.playerRank.Find( lobbyDataManager.Rank );

				// Level 20 with a rank cap of 20 counts as max, so IsLevelUp is false even with
				// full experience and enough gold.
				var isMaxLevel = nowUnitData.Level >= rank.UnitLevelCap;					

				control.IsLevelUp = (hasEnoughExp && hasEnoughGold && (isMaxLevel == false));
				//レベルアップボタンが押せるかどうかを確認
				SetLevelUpButtonState(control.viewMenu,nowUnitData, hasEnoughGold  , hasEnoughExp );
				
				// Hides the counter-stop text on each update by disabling its Text component.
				SetLevelCounterStopButton(control,false);
				SetLevelOther(control,false);

				// SetLevelUpButtonState has already colored this red if gold is short.
				control.viewMenu.gold.text = needUnitLevel.NeedGold.ToString();
			}
			public static void SetLevelUpButtonState(UnitStatusMenu menu,UnitStruct unitData, bool hasEnoughGold , bool hasEnoughExp )
			{
				Data.PlayerRank rank = masterDataManager.playerRank.Find( lobbyDataManager.Rank );
				var isOverUnitLevelCap = rank.UnitLevelCap <= unitData.Level;
				bool isMaxLevel = CheckMaxLevel( unitData );

				// Locked when the player rank's cap is reached or CheckMaxLevel finds no next
				// level row.
				bool isLockVisible = isOverUnitLevelCap ? true : isMaxLevel;
				menu.lockImage.SetActive( isLockVisible  );

				menu.gold.color = hasEnoughGold ? Color.white : Color.red;

				// Level-up is offered only with enough gold and full experience; the lock
				// overrides it below.
				var isLevelUpVisible = hasEnoughGold ? hasEnoughExp : false;
				menu.levelUpTextImage.gameObject.SetActive( isLevelUpVisible && !isLockVisible );
				menu.unLevelUpTextImage.gameObject.SetActive( !isLevelUpVisible && !isLockVisible );
				menu.levelUp.SetActive( isLevelUpVisible && !isLockVisible  );
				// The un- objects are the exact complement of the level-up ones, so a locked unit
				// with enough gold and experience still shows unLevelUp and unLevelUpButtonObject.
				menu.unLevelUp.SetActive( isLevelUpVisible ? isLockVisible : true );

				menu.newIcon.gameObject.SetActive(isLevelUpVisible && !isLockVisible );
				menu.levelUpButtonObject.SetActive(isLevelUpVisible && !isLockVisible );
				menu.unLevelUpButtonObject.SetActive(isLevelUpVisible ? isLockVisible : true );
				menu.soulObject.SetActive(!isLockVisible );
				// Runs after the earlier SetActive on this object, so it must repeat the same
				// condition.
				menu.unLevelUpTextImage.SetActive( !isLevelUpVisible && !isLockVisible );
			}
			/// <summary>
			/// Toggles only newIcon's Image component, while SetLevelUpButtonState toggles its
			/// GameObject.
			/// </summary>
			public static void SetLevelUpButton(UnitStatusMenuControl control, bool visible)
			{
				control.viewMenu.newIcon.enabled = visible;
				control.viewMenu.levelUp.SetActive(visible);
			}
			public static void SetLevelCounterStopButton(UnitStatusMenuControl control, bool visible)
			{
				control.viewMenu.countStopText.enabled = visible;
			}
			public static void SetLevelOther(UnitStatusMenuControl control, bool visible)
			{
			}
			public static void SetUnitStatus(UnitStatusMenuControl control,Data.UnitLevel unitLevelData , Data.UnitLevel nextLevelData = null )
			{
				// unitStatus, and unitNextStatus when IsLevelUp, must have at least as many
				// entries as statusDetailControl.
				int[] unitStatus = UtilUI.GetUnitStatus(unitLevelData);
				int?[] unitNextStatus = null;
				if(control.IsLevelUp)
				{
					unitNextStatus = UtilUI.GetUnitNextStatus(unitLevelData, nextLevelData);
				}
                for (int i = 0; i < control.statusDetailControl.Count; i++)
                {
					// Rows get null when IsLevelUp is false, so no increase is drawn.
					control.statusDetailControl[i].SetStatusElement(
																	i,unitStatus[i],
																	control.IsLevelUp ? unitNextStatus[i] : new int?()
																	);
                }
			}
			public static bool CheckMaxLevel(UnitStruct unitData)
			{	
				// A unit at level 50 whose master rows end at 50 finds no row for 51, so this
				// returns true.
				Data.UnitLevel needData = masterDataManager.unitLevel.Find(unitData.UnitMasterNo, (unitData.Level+1) );
				return needData.IsNull();
			}
		}

        #endregion
		
		#region method
		/// <summary>
		/// UnitStatusMenuControl のインスタンスの生成
		/// </summary>		
		public static UnitStatusMenuControl CreateControl( UnitStatusMenu viewMenu )
        {
            // viewMenu must be set before Initialize, which reads it.
            UnitStatusMenuControl control = viewMenu.gameObject.AddComponent<UnitStatusMenuControl>(); 
            control.viewMenu = viewMenu;

            control.Initialize();

            return control;
        }
        /// <summary>
        /// UnitStatusMenuControl を初期化
        /// </summary>
        public void Initialize()
        {
            viewMenu.level.text = string.Empty;
            viewMenu.exp.text = string.Empty;
            viewMenu.gold.text = string.Empty;

            viewMenu.nickName.text = string.Empty;
            viewMenu.characterName.text = string.Empty;
            viewMenu.animationIcon.gameObject.SetActive(false);

			// These two labels are bound once here, while name labels are rebound on each
			// SetUnitData.
			countstopLocalize = SystemManager.instance.localizeManager.LocalizeString( "UI_unitmenu_044" );
			countstopLocalize.onStringChanged += () => viewMenu.countStopText.text = countstopLocalize;

			sellLocalize = SystemManager.instance.localizeManager.LocalizeString( "UI_unitmenu_043" );
			sellLocalize.onStringChanged += () => viewMenu.sellButtonText.text = sellLocalize;


			// A second Initialize appends another set of row controls, doubling
			// statusDetailControl.
			for(int i = 0 ; i < viewMenu.unitStatusDetailList.Length ; i++)
            {
				statusDetailControl.Add(UnitStatusDetailControl.CreateControl(viewMenu.unitStatusDetailList[i]));
            }
        }
        /// <summary>
        /// ステータスの状態をViewに反映
        /// </summary>
        /// <param name="unitData">ユニットデータ</param>
        public void SetUnitData(UnitStruct unitData)
        {
			UnitStatusMenuControlContext.SetUnitData(this, unitData);
        }
        #endregion
    }
}
